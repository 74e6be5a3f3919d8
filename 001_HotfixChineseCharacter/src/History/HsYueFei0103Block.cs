/*
 * Runs a round-based cooking stage: each right answer flies the item effect from the chosen item
 * to the pot, starts the boiling effect and moves the soup tint one step from the water colour
 * toward the soup colour. FindGameObject must fill the scene references before InitGameData reads
 * them to build the material instance, the colour step and the pot target point.
 * _currentRoundCount picks the tint step and is raised only after the tint tween ends. On the last
 * round the camera moves to its end point before base handling runs.
 */
using System;
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XPI;


namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsYueFei0103Block";
        /// <summary>
        /// 场景摄像机
        /// </summary>
        private Camera _sceneCamera;

        /// <summary>
        /// 锅对应点位
        /// </summary>
        private Transform _frame;

        /// <summary>
        /// 摄像机 - 锅 的终点
        /// </summary>
        private Transform _cameraEndPoint;

        /// <summary>
        /// 汤材料
        /// </summary>
        private MeshRenderer _soup;

        /// <summary>
        /// 道具特效
        /// </summary>
        private Transform _itemEffectTran;

        /// <summary>
        /// 锅位置（屏幕位置）
        /// </summary>
        private Vector3 _frameScreenPos;

        private Color _soupColor = new Color32(0xdd, 0xce, 0x7e, 172);
        private Color _waterColor = new Color32(0xca, 0xc6, 0xcd, 172);

        private Material _soupMaterial;

        private GameObject _boilWater;

        /// <summary>
        /// Per-round tint step, one twelfth of soup minus water; both colours have alpha 172, so
        /// the step's alpha is zero and the tint never changes transparency.
        /// </summary>
        private Color _lerpColorFactor;
        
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

            // Renderer.material returns a per-renderer instance, so the tint tweens affect only
            // this pot and not other renderers sharing the material.
            _soupMaterial = _soup.material;
            _lerpColorFactor = (_soupColor - _waterColor) / 12f;
            _soupMaterial.color = _waterColor;
            _frameScreenPos = OnSetPos(_frame.position,_sceneCamera);
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000019.ogg", Token, true);
            
            Transform burner = FindObjectInGame<Transform>("炉灶道具");
            for (int i = 0; i < burner.childCount; i++)
            {
                // Only stove children whose name contains 烤 get a flow effect sequence started.
                if (burner.GetChild(i).name.Contains("烤"))
                {
                    AddWidget<FlowEffectControllerWidget>(burner.GetChild(i)).
                        NewSequence(true,true);
                }
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove( _frameScreenPos,1.0f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                EffectManager.PlayHolders(_boilWater.name,_boilWater);
                Audio.Sound.PlayAsync("hscharacteryuefei.seg/audio/sound/yf0103001.ogg", Token, false);
                // Uses the count before it is raised: round 0 tweens to the plain water colour,
                // and round 3 tweens to water plus three steps, a quarter of the way to the soup
                // colour.
                _soupMaterial.DOColor(_waterColor + _lerpColorFactor * _currentRoundCount, 0.5f)
                    .SetLink(_soup.gameObject).OnComplete(() =>
                    {
                        if (++_currentRoundCount >= RoundCount)
                        {
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.0f).SetLink(_sceneCamera.gameObject);
                            // The 1.2 s wait outlasts the 1 s camera move, so base handling starts
                            // after the camera arrives; the boiling effect keeps playing on this
                            // last round.
                            AddTimeOut(() =>
                            {
                                base.OnAnswerRight(item);
                            },1.2f);
                        }
                        else
                        {
                            AddTimeOut(() =>
                            {
                                // Between rounds the boiling stops before base handling moves on.
                                EffectManager.StopHolders(_boilWater.name,_boilWater);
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
            _frame = FindObjectInGame<Transform>("炉灶道具/新汉字-陶渊明关卡-炒菜锅灶/FramePos");
            _cameraEndPoint = FindObjectInGame<Transform>("cep");
            _soup = FindObjectInGame<MeshRenderer>("炉灶道具/新汉字-陶渊明关卡-炒菜锅灶汤");
            _boilWater = FindObjectInGame("炉灶道具/新汉字-陶渊明关卡-炒菜锅灶汤/水面沸腾特效");
        }
    }
}
