/*
 * Wheel variant tagged WheelType 车轮03 that finds one named child and keeps its MeshRenderer and
 * PositionConstraint. It runs the base alpha and spin overrides on that child and leaves
 * WheelRadius at the base default of 0.22.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Animations;

namespace Hotfix.VehicleWorld
{
    public class Wheel03Widget : WheelBaseWidget
    {
        public const string AB = "vehicleworld/prefab/prop/wheel/wheel03.prefab";
        protected override void Initialize()
        {
            base.Initialize();
            type = LoadAssetsDataProxy.WheelType.车轮03;
        }
        //设置MeshRenderer 透明度
        public override void SetMeshRenderValue(float value)
        {
            if (WheelObj_MeshRenderer)
            {
                // Reads the renderer's block into the shared _prop first so earlier values, such
                // as a texture, stay in place; only _Alpha is overwritten.
                WheelObj_MeshRenderer.GetPropertyBlock(_prop);
                _prop.SetFloat("_Alpha", value);
                WheelObj_MeshRenderer.SetPropertyBlock(_prop);
            }
        }
        public override void WheelRotate(float wheelAngle, float time)
        {
            // A running spin is killed where it stands, and the new rotation adds wheelAngle
            // degrees on local X from there. For example, 360 over 1s makes one turn.
            WheelObj.transform.DOKill();
            WheelObj.transform.DOBlendableLocalRotateBy(new Vector3(wheelAngle, 0, 0), time, RotateMode.LocalAxisAdd);
        }

        protected override void DisposeMethod()
        {
            // The base OnDispose calls this, so the spin tween is killed together with the blink
            // tween.
            WheelObj.transform.DOKill();
        }

        public GameObject WheelObj { get; private set; }
        public MeshRenderer WheelObj_MeshRenderer { get; private set; }
        public PositionConstraint WheelObj_PositionConstraint { get; private set; }

        protected Wheel03Widget(Transform transform)
            :base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WheelObj = BaseView.FindObject("宝莎拉蒂-轮胎-小-红白轮毂", transform);
            WheelObj_MeshRenderer = WheelObj.GetComponent<MeshRenderer>();
            WheelObj_PositionConstraint = WheelObj.GetComponent<PositionConstraint>();
        }
    }
}
