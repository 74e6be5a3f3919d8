/*
 * Wheel variant with three size children, only one of which is shown at a time through
 * SetShowTypeWheel. SetShowTypeWheel also stores a snapshot of that child's property block.
 * BlinkWheel and StopBlinkWheel override the base versions: they pulse the _Color alpha on the
 * shown child and then restore the snapshot, so SetShowTypeWheel must run before either.
 */
using UnityEngine;
using DG.Tweening;
namespace Hotfix.VehicleWorld
{
    public class WheelUnselectWidget : WheelBaseWidget
    {
        public const string AB = "vehicleworld/prefab/prop/wheel/wheelunselect.prefab";
        private MaterialPropertyBlock _originBlock = new MaterialPropertyBlock();
        /// <summary>
        /// Alpha pulses from 0.6 to 0.2 over 0.5s and back, without end, with RGB taken from the
        /// snapshot. Unlike the base version it ignores the alpha-material flag and builds a new
        /// tween on every call.
        /// </summary>
        public override void BlinkWheel()
        {
            Color origin = _originBlock.GetColor("_Color");
            _blinkTween = DOVirtual.Float(0.6f, 0.2f, 0.5f, (value)=>
            {
                origin.a = value;
                WheelObj_MeshRenderer.GetPropertyBlock(_prop);//获得属性块
                _prop.SetColor("_Color", origin);
                WheelObj_MeshRenderer.SetPropertyBlock(_prop);//设置属性块
            });
            _blinkTween.SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Restoring the snapshot replaces the whole block and drops the blinking _Color.
        /// BlinkWheel must have run first, because _blinkTween is used directly.
        /// </summary>
        public override void StopBlinkWheel()
        {
            _blinkTween.Kill();
            WheelObj_MeshRenderer.SetPropertyBlock(_originBlock);
        }
        public void SetShowTypeWheel(LoadAssetsDataProxy.WheelSizeType sizeType)
        {
            // After a matching case exactly one child is active and WheelObj_MeshRenderer points
            // at it. For any other value nothing is toggled and the previous renderer is kept.
            switch (sizeType)
            {
                case LoadAssetsDataProxy.WheelSizeType.小:
                    WheelObj.SetActive(true);
                    WheelObj_Center.SetActive(false);
                    WheelObj_Big.SetActive(false);
                    WheelObj_MeshRenderer = WheelObj.GetComponent<MeshRenderer>();
                    break;
                case LoadAssetsDataProxy.WheelSizeType.中:
                    WheelObj.SetActive(false);
                    WheelObj_Center.SetActive(true);
                    WheelObj_Big.SetActive(false);
                    WheelObj_MeshRenderer = WheelObj_Center.GetComponent<MeshRenderer>();
                    break;
                case LoadAssetsDataProxy.WheelSizeType.大:
                    WheelObj.SetActive(false);
                    WheelObj_Center.SetActive(false);
                    WheelObj_Big.SetActive(true);
                    WheelObj_MeshRenderer = WheelObj_Big.GetComponent<MeshRenderer>();
                    break;
            }
            // StopBlinkWheel restores this snapshot, and BlinkWheel reads its base colour from it.
            WheelObj_MeshRenderer.GetPropertyBlock(_originBlock);
        }
        protected override void DisposeMethod()
        {
            // Only WheelObj, the child shown for 小, has its tweens killed here.
            WheelObj.transform.DOKill();
        }

        public GameObject WheelObj_Big { get; private set; }
        public GameObject WheelObj_Center { get; private set; }
        public GameObject WheelObj { get; private set; }
        public MeshRenderer WheelObj_MeshRenderer { get; private set; }

        protected WheelUnselectWidget(Transform transform)
            :base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WheelObj = BaseView.FindObject("Unselect-轮胎-小-通用", transform);
            WheelObj_Center = BaseView.FindObject("Unselect-轮胎-中-通用", transform);
            WheelObj_Big = BaseView.FindObject("Unselect-轮胎-大-通用", transform);
        }
    }
}
