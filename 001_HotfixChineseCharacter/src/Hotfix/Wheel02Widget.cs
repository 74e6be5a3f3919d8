/*
 * Wheel variant tagged WheelType 车轮02 that binds one named child with its MeshRenderer and
 * PositionConstraint. It runs the base class's alpha and spin overrides on that child. WheelRadius
 * stays at the base default of 0.22.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Animations;
namespace Hotfix.VehicleWorld
{
    public class Wheel02Widget : WheelBaseWidget
    {
        public const string AB = "vehicleworld/prefab/prop/wheel/wheel02.prefab";
        protected override void Initialize()
        {
            base.Initialize();
            type = LoadAssetsDataProxy.WheelType.车轮02;
        }
        //设置MeshRenderer 透明度
        public override void SetMeshRenderValue(float value)
        {
            // The renderer's current block is read into the shared _prop before _Alpha is set, so
            // other values on the block survive. A missing renderer is skipped.
            if (WheelObj_MeshRenderer)
            {
                WheelObj_MeshRenderer.GetPropertyBlock(_prop);
                _prop.SetFloat("_Alpha", value);
                WheelObj_MeshRenderer.SetPropertyBlock(_prop);
            }
        }
        public override void WheelRotate(float wheelAngle, float time)
        {
            // DOKill stops any spin in progress, so repeated calls replace the rotation rather
            // than adding tweens; LocalAxisAdd turns wheelAngle degrees around local X.
            WheelObj.transform.DOKill();
            WheelObj.transform.DOBlendableLocalRotateBy(new Vector3(wheelAngle, 0, 0), time, RotateMode.LocalAxisAdd);
        }

        protected override void DisposeMethod()
        {
            // Runs from the base OnDispose, so a spin still in progress stops before the widget
            // goes away.
            WheelObj.transform.DOKill();
        }
        public GameObject WheelObj { get; private set; }
        public MeshRenderer WheelObj_MeshRenderer { get; private set; }
        public PositionConstraint WheelObj_PositionConstraint { get; private set; }

        protected Wheel02Widget(Transform transform)
            :base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WheelObj = BaseView.FindObject("宝莎拉蒂-轮胎-小-美味西瓜", transform);
            WheelObj_MeshRenderer = WheelObj.GetComponent<MeshRenderer>();
            WheelObj_PositionConstraint = WheelObj.GetComponent<PositionConstraint>();
        }
    }
}
