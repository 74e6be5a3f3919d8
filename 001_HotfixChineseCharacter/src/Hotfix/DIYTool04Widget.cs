/*
 * Drives a suction tool with two modes chosen by the trigger name. "openwind" runs continuous
 * mode: the trigger becomes "on", the wind effect's first child is shown, and _anim and the effect
 * stay on until StopAnim. Any other name runs a 1.2 s burst that a timer ends. The callback is
 * invoked right after base.PlayAnim returns. InitFinder loads the wind effect, hidden, under a
 * single parent transform it finds in the model.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
	public class DIYTool04Widget : DIYToolBaseWidget
    {
		protected override void Initialize()
		{
			base.Initialize();
            toolType = LoadAssetsDataProxy.ToolType.吸尘器;
		}

        public GameObject ToolObject {get; private set;}
		public SkinnedMeshRenderer ToolObject_SkinnedMeshRenderer{get; private set;}

        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool04.prefab";

        protected DIYTool04Widget(Transform transform) : base(transform) { }

        private GameObject _windEffect;

        List<Transform> _effectParentList;

        private Tween _blinkTween;

        private Tween _fadeTween;
        protected override void InitFinder()
        {
			base.InitFinder();
			this.ToolObject = BaseView.FindObject("宝莎拉蒂@清扫器_NOani_0/qsq", this.transform);
			this.ToolObject_SkinnedMeshRenderer = this.ToolObject.GetComponent<SkinnedMeshRenderer>();
            // The list holds one parent, and the effect is attached to entry 0.
            _effectParentList = new List<Transform>();
            _effectParentList.Add(BaseView.FindObject("宝莎拉蒂@清扫器_NOani_0/qsq_1/qsq_2", this.transform).transform);
            _windEffect = App.Main.EffectManager.Load("vehicleworld/effect/吸东西特效.prefab", _effectParentList[0]).gameObject;
            _windEffect.SetActive(false);
		}

        public override void SetMat(Material m)
        {
            base.SetMat(m);
            ToolObject_SkinnedMeshRenderer.material = m;
        }

        public override void BlinkTool()
        {
            _blinkTween = DOVirtual.Float(1, 0.4f, 0.5f, (value) => { ToolObject_SkinnedMeshRenderer.material.SetFloat("_Alpha", value); });
            _blinkTween.SetLoops(-1, LoopType.Yoyo);
        }
        public override void StopBlinkTool()
        {
            _blinkTween?.Kill();
        }

        public override void FadeTool(bool isFade)
        {
            _fadeTween?.Kill();
            float beginNum = ToolObject_SkinnedMeshRenderer.material.GetFloat("_Alpha");
            float endNum = isFade ? 0.4f : 1;
            this._fadeTween = DOVirtual.Float(beginNum, endNum, 0.3f, (value) => { ToolObject_SkinnedMeshRenderer.material.SetFloat("_Alpha", value); });
        }

        public override void StopFade()
        {
            _fadeTween?.Kill();
            ToolObject_SkinnedMeshRenderer.material.SetFloat("_Alpha", 1);
        }

        public override void StopAnim()
        {
            base.StopAnim();
            // Only continuous mode is switched off here; a burst is left to end through its 1.2 s
            // timer.
            if(!_isInterval)
            {
                if (null != _anim)
                    _anim.enabled = false;

                if (null != _windEffect)
                    StopWindEffect();
            }
        }

        public void StopWindEffect()
        {
            _windEffect.SetActive(false);
        }

        private bool _isInterval;
        private Tween _animTween;
        public override void PlayAnim(string triggerName, System.Action callBack, float dis = 0)
        {
            if(triggerName == "openwind")
            {
                _isInterval = false;
                triggerName = "on";
                // The effect's child 0 is shown only in continuous mode and hidden for bursts.
                _windEffect.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                _isInterval = true;
                _windEffect.transform.GetChild(0).gameObject.SetActive(false);
            }
            base.PlayAnim(triggerName, callBack, dis);
            // Fired before any timing, so callers continue at once in both modes.
            callBack?.Invoke();
            // A new call cancels a pending burst timer so it cannot switch off the animation just
            // started.
            _animTween?.Kill();
            if (_isInterval)
            {
                _anim.enabled = true;
                _windEffect.SetActive(false);
                _windEffect.SetActive(true);
                // Example: a burst started at time t keeps _anim enabled and the effect shown
                // until t + 1.2 s, unless another call or disposal kills the timer first.
                _animTween = DOTween.Sequence().AppendInterval(1.2f).OnComplete(()=> { _anim.enabled = false;  _windEffect.SetActive(false); });
            }
            else
            {
                // Toggling _anim off then on, and the effect likewise, restarts both; no timer is
                // set, so this mode runs until StopAnim or disposal.
                _anim.enabled = false;
                _anim.enabled = true;
                _windEffect.SetActive(false);
                _windEffect.SetActive(true);
            }
        }

        public override void SetUnselectMat(Material m)
        {
            // Caches only on the first swap, so the original material survives repeated unselects.
            if (null == _narmalMat)
                _narmalMat = this.ToolObject_SkinnedMeshRenderer.material;

            this.ToolObject_SkinnedMeshRenderer.material = m;
        }

        public override void SetNormalMat()
        {
            if (null != _narmalMat)
                this.ToolObject_SkinnedMeshRenderer.material = _narmalMat;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Kills the burst timer before switching things off so it cannot fire on a disposed
            // widget.
            _animTween?.Kill();
            _anim.enabled = false;
            _windEffect.SetActive(false);
        }
    }
}
