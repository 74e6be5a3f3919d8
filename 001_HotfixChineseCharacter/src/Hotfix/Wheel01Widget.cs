/*
 * Wheel variant tagged WheelType 车轮01. It binds one named child with its PositionConstraint and
 * MeshRenderer and runs the base class's alpha and spin overrides on that child. DisposeMethod
 * kills its tweens when the base widget is disposed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Animations;
namespace Hotfix.VehicleWorld
{
    public class Wheel01Widget : WheelBaseWidget
    {
        public const string AB = "vehicleworld/prefab/prop/wheel/wheel01.prefab";
        protected override void Initialize()
        {
            base.Initialize();
            type = LoadAssetsDataProxy.WheelType.车轮01;
            // Same value as the base default of 0.22.
            WheelRadius = 0.22f;
        }
        //设置MeshRenderer 透明度
        public override void SetMeshRenderValue(float value)
        {
            // Unity's null check skips a missing or destroyed renderer. Reading the block first
            // keeps values already on it, such as a texture, so only _Alpha changes.
            if (WheelObj_MeshRenderer)
            {
                WheelObj_MeshRenderer.GetPropertyBlock(_prop);
                _prop.SetFloat("_Alpha", value);
                WheelObj_MeshRenderer.SetPropertyBlock(_prop);
            }
        }
        public override void WheelRotate(float wheelAngle, float time)
        {
            // Killing first stops a running spin where it is, so the new one adds wheelAngle
            // degrees around local X from that point instead of stacking. For example, 720 over 2s
            // turns the wheel twice.
            WheelObj.transform.DOKill();
            WheelObj.transform.DOBlendableLocalRotateBy(new Vector3(wheelAngle, 0, 0), time, RotateMode.LocalAxisAdd);
        }
        protected override void DisposeMethod()
        {
            WheelObj.transform.DOKill();
        }

        public GameObject WheelObj { get; private set; }
        public PositionConstraint WheelObj_PositionConstraint { get; private set; }
        public MeshRenderer WheelObj_MeshRenderer { get; private set; }

        protected Wheel01Widget(Transform transform)
            :base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WheelObj = BaseView.FindObject("宝莎拉蒂-轮胎-中-通用", transform);
            WheelObj_PositionConstraint = WheelObj.GetComponent<PositionConstraint>();
            WheelObj_MeshRenderer = WheelObj.GetComponent<MeshRenderer>();
        }
    }
}
