/*
 * Drives a spraying tool. InitFinder starts three asynchronous loads of spray effects, one per
 * distance band, each instantiated hidden under a deep child of the model. PlayAnim reacts to the
 * trigger name. A name containing "on" picks an effect by distance, sprays for 0.6 s, then hides
 * it and fires the callback 0.7 s later; a name containing "up" loads a separate effect that a
 * scene coroutine shows and later destroys. _isWatering blocks a new spray while one runs, and
 * OnDispose kills the pending spray sequence.
 */
using System.Collections;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.VehicleWorld
{
	public class DIYTool03Widget : DIYToolBaseWidget
    {
		protected override void Initialize()
		{
			base.Initialize();
            _resProxy = Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            toolType = LoadAssetsDataProxy.ToolType.水枪;
		}

        public GameObject ToolObject {get; private set;}
		public SkinnedMeshRenderer ToolObject_SkinnedMeshRenderer{get; private set;}

        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool03.prefab";

        protected DIYTool03Widget(Transform transform) : base(transform) { }

        private Tween _blinkTween;

        private GameObject _curWaterFlowEffect;
        private bool _isWatering;
        private Tween _waitWaterT;
        /// <summary>
        /// Slots 0 to 2 hold the near, middle and far effects chosen in WaterFlow; a slot stays
        /// null until its load finishes, hence the null-conditional calls.
        /// </summary>
        private GameObject[] _waterFlowEffectList = new GameObject[3];

        private ResManagerProxy _resProxy;
        protected override void InitFinder()
        {
			base.InitFinder();
            // Each call is async void, so the loads may still be running after InitFinder returns
            // and can finish in any order.
            for (int i = 0; i < 3; i++)
                LoadWaterFlowEffect(i);

			this.ToolObject = BaseView.FindObject("宝莎拉蒂@水枪_NOani_0/宝莎拉蒂-装备-水枪", this.transform);
			this.ToolObject_SkinnedMeshRenderer = this.ToolObject.GetComponent<SkinnedMeshRenderer>();
		}

        public override void SetMat(Material m)
        {
            base.SetMat(m);
            ToolObject_SkinnedMeshRenderer.material = m;
        }

        private Tween _fadeTween;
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

        public override void PlayAnim(string triggerName, System.Action callBack, float dis = 0)
        {
            base.PlayAnim(triggerName, callBack, dis);
            // Both checks are substring tests, so any name containing "on" starts a spray; while
            // _isWatering is set, this branch is skipped and does not invoke this call's callback.
            if(!_isWatering && triggerName.Contains("on"))
            {
                _waitWaterT?.Kill();
                WaterFlow(dis);
                // Timeline: the effect is stopped and _isWatering cleared at 0.6 s, then it is
                // hidden and the callback fires at 1.3 s; a spray started in between kills this
                // sequence first, so its callback is dropped.
                _waitWaterT = DOTween.Sequence().AppendInterval(0.6f).AppendCallback(() => { _curWaterFlowEffect?.StopEffect(false); _isWatering = false; }).AppendInterval(0.7f).OnComplete(()=> { _curWaterFlowEffect?.SetActive(false); callBack?.Invoke(); });
            }
            if (triggerName.Contains("up"))
            {
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902076.ogg");
                var effect = App.Main.EffectManager.Load("vehicleworld/effect/喷泉灭火_水枪水炮.prefab",
                    transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetChild(4)).gameObject;
                effect.SetActive(false);
                var mapArea = SGlobal.CurrentScene.GetArea("MapArea");
                // The wait runs as a coroutine owned by the current scene's map area, not by this
                // widget.
                mapArea.Coroutine.Add(mapArea, WaitEffectOver(effect, () => callBack?.Invoke()));
            }
        }

        IEnumerator WaitEffectOver(GameObject effect, System.Action callBack)
        {
            // Total 4.1 s: the effect appears 1.1 s in, is destroyed 3 s later, and only then is
            // the callback invoked.
            yield return Coro.Wait(1.1f);
            effect.SetActive(true);
            yield return Coro.Wait(3f);
            Object.Destroy(effect);
            callBack?.Invoke();
        }
        private void WaterFlow(float dis)
        {
            // Bands: dis of 2.5001 or more uses slot 2, 1.996 or less slot 0, anything between
            // slot 1; e.g. the default dis 0 picks slot 0 and dis 2.2 picks slot 1.
            if (dis >= 2.5001f)
                _curWaterFlowEffect = _waterFlowEffectList[2];
            else if(dis <= 1.996f)
                _curWaterFlowEffect = _waterFlowEffectList[0];
            else
                _curWaterFlowEffect = _waterFlowEffectList[1];

            //根据距离大小设置不同水流特效
			_isWatering = true;
            // Deactivating before activating restarts an effect that is still active from an
            // earlier spray.
            _curWaterFlowEffect?.SetActive(false);
            _curWaterFlowEffect?.SetActive(true);
            // The int overload excludes the upper bound, so num is 0 or 1 and each sound has an
            // even chance.
            int num = Random.Range(0, 2);
            if(num == 0)
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902079.ogg");
            else if (num == 1)
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902080.ogg");
        }

        public override void SetUnselectMat(Material m)
        {
            if (null == _narmalMat)
                _narmalMat = this.ToolObject_SkinnedMeshRenderer.material;

            this.ToolObject_SkinnedMeshRenderer.material = m;
        }

        public override void SetNormalMat()
        {
            if (null != _narmalMat)
                this.ToolObject_SkinnedMeshRenderer.material = _narmalMat;
        }

        private async void LoadWaterFlowEffect(int num)
        {
            string ab = null;
            switch (num)
            {
                case 0:
                    ab = "vehicleworld/effect/灭火特效_水枪小.prefab";
                    break;
                case 1:
                    ab = "vehicleworld/effect/灭火特效_水枪中.prefab";
                    break;
                case 2:
                    ab = "vehicleworld/effect/灭火特效_水枪.prefab";
                    break;
            }
            if(this._resProxy == null)
                _resProxy = Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            IRes<GameObject> _obj = await this._resProxy.diyResManager.LoadAsync<GameObject>(ab);
            // A load that completes after disposal is not instantiated, and a null result leaves
            // its slot empty.
            if (null != _obj && !IsDisposed)
            {
                GameObject go = GameObject.Instantiate(_obj.Result, transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetChild(4));
                go.SetActive(false);
                _waterFlowEffectList[num] = go;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Killing the sequence keeps its delayed callbacks from running after disposal.
            _waitWaterT?.Kill();
        }
    }
}
