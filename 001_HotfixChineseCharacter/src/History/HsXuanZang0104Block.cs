/*
 * Each right answer flies the single item effect from the chosen widget to the fire position,
 * boils the pot, and moves the soup one step from the water colour toward the soup colour. After
 * the final round the camera moves to a set point. InitData asks the base class for one item
 * effect, and InitGameData takes it. InitGameData also prepares a per-renderer soup material at
 * the water colour and starts a flow sequence on pot children whose names match. The round counter
 * is read for the colour and then advanced inside the tween callback, so base.OnAnswerRight runs
 * only after the colour change.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXuanZang0104Block : HsGameBaseBlock
    {
        public new const string NAME = "HsXuanZang0104Block";

        #region private var

        private Camera _sceneCamera;
        private Transform _itemeffect;
        private GameObject _boilWater;
        private Transform _cameraEndPoint;
        private Transform _frame;
        private MeshRenderer _soup;
        private Vector3 _frameScreenPos;
        private Material _soupMaterial;
        private Color _soupColor = new Color32(221,206,126,172);
        private Color _waterColor = new Color32(202,198,205,172);
        private Color _lerpColorFactor;

        #endregion private var
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemeffect = _itemEffectTrans[0];
            // Renderer.material gives this renderer its own material instance, so tinting it
            // affects only this soup.
            _soupMaterial = _soup.material;
            // Each round adds one twelfth of the gap between the two colours. Both colours share
            // alpha 172, so only RGB changes; red, for example, rises by (221-202)/12 ≈ 1.58 of
            // 255 per step.
            _lerpColorFactor = (_soupColor - _waterColor) / 12;
            _soupMaterial.color = _waterColor;
            _frameScreenPos = OnSetPos(_frame.position, _sceneCamera);
            
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg",Token,true);

            var root = FindObjectInGame<Transform>("道具/新汉字-陶渊明关卡-炒菜锅");
             for (int i = 0; i < root.childCount; i++)
             {
                 if (root.GetChild(i).name.Contains("白菜"))
                 {
                     // Children of the pot whose names contain the given text get a
                     // FlowEffectControllerWidget, which starts a sequence.
                     AddWidget<FlowEffectControllerWidget>(root.GetChild(i)).NewSequence(true, true);
                 }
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
            
            _itemeffect.position = item.transform.position;
            // Switching the effect off and back on restarts it at the widget's position on every
            // answer.
            _itemeffect.gameObject.SetActive(false);
            _itemeffect.gameObject.SetActive(true);
            _itemeffect.DOMove(_frameScreenPos, 1).SetLink(_itemeffect.gameObject).OnComplete(() =>
            {
            
                Audio.Sound.PlayAsync("hscharacterxuanzang.seg/audio/sound/xz0104001.ogg",Token,false);
                EffectManager.PlayHolders(_boilWater.name,_boilWater);
                // The counter is read before it is advanced, so the first answer tweens to the
                // water colour itself and answer n reaches water + (n-1) steps. For example, the
                // fourth answer lands on water + 3 × _lerpColorFactor.
                _soupMaterial.DOColor(_waterColor + _lerpColorFactor * _currentRoundCount, 0.5f).SetLink(_soup.gameObject).OnComplete(() =>
                {
                    // On the final round the boiling effect stays on, and the camera moves to
                    // CEP's position over 1 s before the base call. In other rounds the effect is
                    // hidden after 0.6 s.
                    if(++_currentRoundCount >= RoundCount)
                    {
                       _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        AddTimeOut(() =>
                        {
                            EffectManager.HideHolders(_boilWater.name,_boilWater);
                            base.OnAnswerRight(item);
                        },0.6f);
                    }
                });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _boilWater = FindObjectInGame("道具/新汉字-陶渊明关卡-炒菜锅/水面沸腾特效");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _frame = FindObjectInGame<Transform>("道具/新汉字-伯乐关卡1-篝火");
            _soup = FindObjectInGame<MeshRenderer>("道具/新汉字-陶渊明关卡-炒菜锅/新汉字-陶渊明关卡-炒菜锅灶汤");
        }
    }
}
