/*
 * Drives a glass tank's liquid and straw visuals by tweening shader floats with DOTween.
 * InitFinder finds the straw, the liquid and three renderers under one fixed child path. The first
 * ChangeLiquidHeight call caches the first material of each renderer, then tweens "_high" and
 * "_amplitude" up or down; draining also plays the straw flow. SetStraw uses _matStrawUp, which is
 * cached only by that first call, so ChangeLiquidHeight must run first.
 */
using System;
using DG.Tweening;
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79cb
{
    /// <summary>
    /// 玻璃缸
    /// </summary>
    public class GlassController_034 : BaseWidgetWithSObject
    {
        protected override void InitFinder()
        {
            base.InitFinder();
            Straw = BaseView.FindObject("汉字新字教学@恐龙_果汁_NOani_0/新汉字-新字教学-第33课道具-吸管",transform);
            Liquid = BaseView.FindObject("汉字新字教学@恐龙_果汁_NOani_0/第33课道具-玻璃缸水",transform);
            // Same object as Liquid, read here for its mesh renderer.
            MR_Water =BaseView.FindObject("汉字新字教学@恐龙_果汁_NOani_0/第33课道具-玻璃缸水",transform).GetComponent<MeshRenderer>();
            MR_Straw_Up = BaseView.FindObject("汉字新字教学@恐龙_果汁_NOani_0/第33课道具-吸管水1",transform).GetComponent<SkinnedMeshRenderer>();
            MR_Straw_Down = BaseView.FindObject("汉字新字教学@恐龙_果汁_NOani_0/第33课道具-吸管水2",transform).GetComponent<SkinnedMeshRenderer>();
        }
        
        protected GlassController_034(Transform transform) : base(transform)
        {
        }

        public void FindOutside(Transform outParent)
        {
        }

        public GameObject Straw { get; private set; }
        public GameObject Liquid { get; private set; }
        public MeshRenderer MR_Water { get; private set; }
        public SkinnedMeshRenderer MR_Straw_Up { get; private set; }
        public SkinnedMeshRenderer MR_Straw_Down { get; private set; }
        
        
        private Material _matWater;
        private Material _matStrawUp;
        private Material _matStrawDown;
        public float tempTime = 2;
        
        /// <summary>
        /// 液面Shader变量 x为液面key的初始值，y为结束值
        /// 范围为（-0.03，0.66），
        /// </summary>
        public Vector2 height_Water = new Vector2(-0.03f, 0.66f);
        
        //液面晃动变量 x为晃动值key的初始值，y为结束值
        public Vector2 amplitude_Water = new Vector2(0f, 0.0166f);
        
        /// <summary>
        /// Guards the one-time material caching in Init.
        /// </summary>
        private bool _isInit;

        private void Init()
        {
            // Renderer.materials returns per-renderer material instances, so the tweens change
            // only these renderers.
            _matWater = MR_Water.materials[0];
            _matStrawUp = MR_Straw_Up.materials[0];
            _matStrawDown = MR_Straw_Down.materials[0];
        }
        
        /// <summary>
        /// 液面升高,默认为上边
        /// </summary>
        /// <param name="isUp"></param>
        /// <param name="d">过渡时间</param>
        /// <param name="callBack"></param>
        public void ChangeLiquidHeight(bool isUp, float d,Action callBack)
        {
            // Filling runs linearly, and draining starts slowly and speeds up.
            var ease = isUp ? Ease.Linear : Ease.InCubic;
            if (!_isInit)
            {
                Init();
                _isInit = true;
            }
            // Filling goes from x to y and draining from y to x. For example, draining runs _high
            // from 0.66 down to -0.03.
            float heightStart = isUp ? height_Water.x : height_Water.y;
            float heightEnd = isUp ? height_Water.y : height_Water.x;
            float valueStart = isUp ? amplitude_Water.x : amplitude_Water.y;
            float valueEnd = isUp ? amplitude_Water.y : amplitude_Water.x;
            //修改Wate
            _matWater.SetFloat("_high", heightStart);
            //设置动画
            _matWater.SetFloat("_amplitude", valueStart);  
            // The liquid is shown in both directions and hidden again only after a drain
            // completes.
            Liquid.SetActive(true);
            
            if (!isUp)
            {
                // Draining also starts the straw flow animation.
                ChangeStrawHeight();
                ChangeEffectHeight();
            }
            // Amplitude always tweens over 1 s whatever d is, so with d above 1 the wobble settles
            // before the level stops moving.
            _matWater.DOFloat(valueEnd, "_amplitude", 1).SetEase(ease).SetLink(gameObject);
            // callBack fires only when the height tween completes, not when the amplitude tween
            // does.
            _matWater.DOFloat(heightEnd, "_high", d).SetEase(ease).OnComplete(() =>
            {
                if (!isUp)
                {
                    Liquid.SetActive(false);
                }
                callBack?.Invoke();
            }).SetLink(gameObject);
        }

        /// <summary>
        /// 设置吸管
        /// </summary>
        public void SetStraw()
        {
            Straw.SetActive(true);
            // Resets the upper straw flow to its starting value, ready for ChangeStrawHeight to
            // tween it.
            _matStrawUp.SetFloat("_flow", -0.247f);
        }

        /// <summary>
        /// 设置吸管中液面状态
        /// </summary>
        private void ChangeEffectHeight()
        {
            
        }

        public void ChangeStrawHeight()
        {
            MR_Straw_Up.gameObject.SetActive(true);
            // The upper straw fills over 2.1 s. It then hides, and the lower segment appears and
            // sweeps from 0.474 to -0.482 over 0.8 s.
            _matStrawUp.DOFloat(0.494f, "_flow", 2.1f).OnComplete(() =>
            {
                MR_Straw_Up.gameObject.SetActive(false);
                _matStrawDown.SetFloat("_flow", 0.474f);
                MR_Straw_Down.gameObject.SetActive(true);
                _matStrawDown.DOFloat(-0.482f, "_flow", .8f).SetLink(gameObject);
            }).SetLink(gameObject);
        }
        protected override void OnDispose()
        {
            // Kills tweens on the cached materials. These stay null until the first
            // ChangeLiquidHeight call.
            if (_matStrawUp !=null)
            {
                _matStrawUp.DOKill();
            } if (_matWater !=null)
            {
                _matWater.DOKill();
            }
            base.OnDispose();
        }
    }
}
