/*
 * Drives one DIY tool model. InitFinder finds its mesh renderer and loads an effect under the
 * widget, hidden. BlinkTool and FadeTool tween the material's "_Alpha" float. PlayAnim plays a
 * sound, shows the effect and fires its callback after a short delay, and StopAnim hides the
 * effect and cancels a pending callback. SetUnselectMat and SetNormalMat swap the renderer's
 * material while remembering the one in use before the first swap.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
	public class DIYTool01Widget : DIYToolBaseWidget
    {
		protected override void Initialize()
		{
			base.Initialize();
            toolType = LoadAssetsDataProxy.ToolType.警笛;
		}

        private Tween _blinkTween;
        private Tween _fadeTween;

        public GameObject ToolObject {get; private set;}
		public MeshRenderer ToolObject_MeshRenderer{get; private set;}

		private Transform _effect;

		public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool01.prefab";

        protected DIYTool01Widget(Transform transform) : base(transform) {}

		protected override void InitFinder()
        {
			base.InitFinder();
			this.ToolObject = BaseView.FindObject("宝莎拉蒂-装备-警笛", this.transform);
			this.ToolObject_MeshRenderer = this.ToolObject.GetComponent<MeshRenderer>();
            _effect = App.Main.EffectManager.Load("vehicleworld/effect/警笛特效.prefab", transform);
            _effect.gameObject.SetActive(false);
		}

        public override void SetMat(Material m)
        {
            base.SetMat(m);
            ToolObject_MeshRenderer.material = m;
        }
        public override void BlinkTool()
        {
            // Loops forever in yoyo fashion, so alpha goes from 1 to 0.4 in 0.5 s and back again,
            // one full pulse per second, until StopBlinkTool kills it.
            _blinkTween = DOVirtual.Float(1, 0.4f, 0.5f, (value) => { ToolObject_MeshRenderer.material.SetFloat("_Alpha", value); });
            _blinkTween.SetLoops(-1, LoopType.Yoyo);
        }
        public override void StopBlinkTool()
        {
            _blinkTween?.Kill();
        }

        public override void FadeTool(bool isFade)
        {
            // Kills any running fade so two tweens never write alpha at once; the new fade starts
            // from the current alpha, so a fade-in from 0.4 climbs back to 1 over 0.3 s.
            _fadeTween?.Kill();
            float beginNum = ToolObject_MeshRenderer.material.GetFloat("_Alpha");
            float endNum = isFade ? 0.4f : 1;
            this._fadeTween = DOVirtual.Float(beginNum, endNum, 0.3f, (value) => { ToolObject_MeshRenderer.material.SetFloat("_Alpha", value); });
        }

        public override void StopFade()
        {
            _fadeTween?.Kill();
            // Puts alpha straight back to 1 instead of tweening, so the tool is fully opaque as
            // soon as this returns.
            ToolObject_MeshRenderer.material.SetFloat("_Alpha", 1);
        }

        private Tween _delayT;
        public override void PlayAnim(string triggerName, System.Action callBack, float dis = 0)
        {
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902083.ogg");
            _effect.gameObject.SetActive(true);
            // Killing the previous sequence means only the latest call's callback fires, 0.1 s
            // after that call; StopAnim kills it the same way, so a stopped tool never calls back.
            _delayT?.Kill();
            _delayT = DOTween.Sequence().AppendInterval(0.1f).AppendCallback(() => 
            {
                callBack?.Invoke();
            });
        }

        public override void StopAnim()
        {
            base.StopAnim();
            _delayT?.Kill();
            if (_effect != null)
                _effect.gameObject.SetActive(false);
        }

        public override void SetUnselectMat(Material m)
        {
            // Only the first swap caches the material, so repeated unselect calls keep the
            // original for SetNormalMat to restore.
            if (null == _narmalMat)
                _narmalMat = this.ToolObject_MeshRenderer.material;

            this.ToolObject_MeshRenderer.material = m;
        }

        public override void SetNormalMat()
        {
            if (null != _narmalMat)
                this.ToolObject_MeshRenderer.material = _narmalMat;
        }
    }
}
