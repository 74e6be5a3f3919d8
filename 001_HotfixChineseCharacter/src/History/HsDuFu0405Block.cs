/*
 * Runs a level where each right answer flies one effect from the answered item to a fixed point
 * over the pot. On arrival the boil effect plays and the soup material's color shifts one step
 * from the water color toward the soup color. InitGameData caches the material, computes that step
 * and starts a sequence on each child of the 菜 node. On the last round the camera moves to the CEP
 * point before the base handles the answer; earlier rounds hide the boil effect again first.
 */
using UnityEngine;
using App.Main;
using DG.Tweening;
using static XPI.Res;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0405Block: HsGameBaseBlock
    {
        public const string NAME = "HsDuFu0405Block";

        private Camera _sceneCamera;
        private Transform _frame;
        private Vector3 _frameScreenPos;
        private Transform _cameraEndPoint;
        //锅底相关
        private GameObject _boilEffect;
        private MeshRenderer _soup;
        private Material _soupMaterial;
        private Color _soupColor = new Color32(221, 206, 126, 172); //锅表面颜色
        private Color _waterColor = new Color32(202, 198,205,172);
        private Color _lerpColorFactor;

        private Transform _itemEffectTran;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            _soupMaterial = _soup.material;
            // One twelfth of the gap per round: red moves (221-202)/255/12, about 0.0062, each
            // time, and alpha stays 172 since both colors share it; twelve rounds reach the soup
            // color.
            _lerpColorFactor = (_soupColor - _waterColor) / 12;
            _soupMaterial.color = _waterColor;
            // Computed once here, so the flight target does not follow later moves of _frame or
            // the camera.
            _frameScreenPos = OnSetPos(_frame.position, _sceneCamera);
            
            //音效
            Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg", Token, true);
            
            
            var arr = this.FindObjectInGame<Transform>("道具/新汉字-陶渊明关卡-炒菜锅灶/菜");

            for (int i = 0; i < arr.childCount; i++)
            {
                var item = this.AddWidget<FlowEffectControllerWidget>(arr.GetChild(i));
                item.NewSequence(true,true);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            _itemEffectTran.transform.position = item.transform.position;
            // Deactivating then reactivating restarts the effect at its new position.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_frameScreenPos, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                App.Main.EffectManager.PlayHolders(_boilEffect.name, _boilEffect);
                _currentRoundCount++;
                // The counter rises before the tween, so round n targets the water color plus n
                // steps.
                _soupMaterial.DOColor(_waterColor+_lerpColorFactor * _currentRoundCount, 0.5f).SetLink(_soup.gameObject);
                this.AddTimeOut(() =>
                {
                    if (RoundCount == _currentRoundCount)
                    {
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1)
                            .SetLink(_sceneCamera.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
                    }
                    else
                    {
                        EffectManager.HideHolders(_boilEffect.name,_boilEffect);
                        base.OnAnswerRight(item);
                    }
                    
                }, 0.5f);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _frame = FindObjectInGame<Transform>("道具/pos");

            _soup = FindObjectInGame<MeshRenderer>("道具/新汉字-陶渊明关卡-炒菜锅灶/新汉字-陶渊明关卡-炒菜锅灶汤");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _boilEffect = FindObjectInGame("道具/新汉字-陶渊明关卡-炒菜锅灶/新汉字-陶渊明关卡-炒菜锅灶汤/水面沸腾特效");
        }
    }
}
