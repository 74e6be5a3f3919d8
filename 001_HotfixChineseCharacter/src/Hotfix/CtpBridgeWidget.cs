/*
 * Bridge contraption that starts flat and swings into its authored rotation when the car enters.
 * InitIdleStatus saves the mesh's authored local rotation, zeroes it and disables the collider on
 * its first child. On enter, it sends rebound and move-limit notifications and tweens back to the
 * saved rotation. When the tween ends, it enables the collider and sends the move-limit
 * notification again with true. On exit the trigger object is deactivated, so no further enter
 * events come from it.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class CtpBridgeWidget : ContraptionWidget
    {
        public GameObject BridgeMesh { get; private set; }

        public const string AB = "vehicleworld/prefab/contraptions/ctpbridge.prefab";

        /// <summary>
        /// Despite the name, holds the prefab's authored local rotation as a Quaternion. It is the
        /// target of the raise tween.
        /// </summary>
        private Quaternion _triggerEulerAngle;
        private MeshCollider _meshCollider;

        public override void InitIdleStatus()
        {
            _meshCollider = BridgeMesh.transform.GetChild(0).GetComponent<MeshCollider>();
            // Kept off until the raise tween completes, so the bridge has no collision while it is
            // flat or swinging.
            _meshCollider.enabled = false;
            _triggerEulerAngle = BridgeMesh.transform.localRotation;
            BridgeMesh.transform.localEulerAngles = Vector3.zero;
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            Facade.SendNotification("movecarcmds_car_rebound");
            Facade.SendNotification("vehicleworldcmds_car_move_limit",false);
            // 0.5 s rotation with a bouncing ease. The collider and the move limit change only in
            // OnComplete, after the bridge has landed.
            BridgeMesh.transform.DOLocalRotateQuaternion(_triggerEulerAngle, 0.5f).SetEase(Ease.OutBounce).OnComplete(
                () =>
                {
                    _meshCollider.enabled = true;
                    Facade.SendNotification("vehicleworldcmds_car_move_limit",true);
                });
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            base.TriggerExitPerform(exitTrans);

            _triggerObj.SetActive(false);
        }

        protected CtpBridgeWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The mesh object is found by its exact prefab name.
            BridgeMesh = BaseView.FindObject("宝莎拉蒂-山村-机关-桥01", transform);
        }
    }
}
