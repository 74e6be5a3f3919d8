/*
 * Controls a seesaw board that tilts ±15° on x toward the end the car is nearer to. On entering
 * the trigger the car is parented to the board, and an update callback is added to the car
 * movement loop. Each call measures which end is nearer. When that end changes, the board tweens
 * to the other tilt with a bounce and the off-mesh link's start and end are swapped. Leaving the
 * forward-setting trigger snaps the board to match the car's heading. Exiting the main trigger
 * unparents the car and removes the callback.
 */
using Cinemachine;
using DG.Tweening;
using System;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// 跷跷板
    /// </summary>
    public class CtpRockerBroadWidget : ContraptionWidget
    {
        /// <summary>
        /// Blocks repeat entries. TriggerEnterPerform acts only while this is false, and exit sets
        /// it back to false.
        /// </summary>
        private bool _isTriggerConstraption;

        public Transform RockerBoard { get; private set; }
        public Transform StartPos { get; private set; }
        public Transform EndPos { get; private set; }
        public GameObject SetFowardTrigger { get; private set; }
        public Transform TowardPos { get; private set; }

        private Transform _carTrans;
        private Vector3 _carCalculatePos;
        private Babybus.Uno.SimpleEvent _update;
        /// <summary>
        /// _isCarInStart is the end the board was last tilted for. _isCurCarInStart is the end most
        /// recently measured.
        /// </summary>
        private bool _isCarInStart = true;
        private bool _isCurCarInStart = true;

        public const string AB = "vehicleworld/prefab/contraptions/ctprockerbroad.prefab";

        public override void InitIdleStatus()
        {
            base.InitIdleStatus();
            SetFowardTrigger.HandleOnTriggerExitEvent(OnTriggerExitSetForward);
            _update = new Babybus.Uno.SimpleEvent();
            _update.AddListener(UpdateCheck);
            // The starting tilt is +15° on x. InitFinder must have run first, because this uses
            // the found objects.
            RockerBoard.localEulerAngles = new Vector3(15, 0, 0);
        }

        public override void DisposeHandleEvnet()
        {
            base.DisposeHandleEvnet();
            SetFowardTrigger.UnHandleOnTriggerExitEvent(OnTriggerExitSetForward);
        }

        private void OnTriggerExitSetForward(object obj)
        {
            var colTrans = ((Collider)obj).transform;
            if (colTrans.name.Contains("Car"))
            {
                _carTrans = colTrans;
                // The dot product compares the car's forward with the vector from TowardPos to the
                // trigger. A negative value means the car faces toward TowardPos, which gives
                // +15°. Zero or positive gives -15°.
                if (Vector3.Dot(_carTrans.forward, SetFowardTrigger.transform.position - TowardPos.transform.position) < 0)
                {
                    RockerBoard.localEulerAngles = new Vector3(15, 0, 0);
                }
                else
                {
                    RockerBoard.localEulerAngles = new Vector3(-15, 0, 0);
                }
            }
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            if (!_isTriggerConstraption)
            {
                _carTrans = enterTrans;
                AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent", RockerBoard);
                _isTriggerConstraption = true;
                AppCore.Facade.SendNotification("movecarcmds_add_update_with_car_move", _update);
                _carCalculatePos = _carTrans.position;
                // Y is flattened to StartPos height, so only horizontal distance decides the
                // nearer end. Squared lengths are enough for the comparison. An exact tie counts
                // as the end side.
                _carCalculatePos.y = StartPos.position.y;
                if (Vector3.SqrMagnitude(_carCalculatePos - StartPos.position) < Vector3.SqrMagnitude(_carCalculatePos - EndPos.position))
                {
                    _isCarInStart = true;
                }
                else
                {
                    _isCarInStart = false;
                }
            }
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            base.TriggerExitPerform(exitTrans);
            // Sent with no argument to release the car from the board.
            AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent");
            _isTriggerConstraption = false;
            AppCore.Facade.SendNotification("movecarcmds_remove_update_with_car_move", _update);
        }

        public void UpdateCheck()
        {
            if (_isTriggerConstraption)
            {
                _carCalculatePos = _carTrans.position;
                _carCalculatePos.y = StartPos.position.y;
                if (Vector3.SqrMagnitude(_carCalculatePos - StartPos.position) < Vector3.SqrMagnitude(_carCalculatePos - EndPos.position))
                {
                    _isCurCarInStart = true;
                }
                else
                {
                    _isCurCarInStart = false;
                }
                // Only a change of side starts a rotation, so the per-frame check does nothing
                // while the car stays on one half.
                if (_isCarInStart != _isCurCarInStart)
                {
                    RotateMethod();
                }
            }
        }

        private void RotateMethod()
        {
            // The new tilt depends on the old side. If the car was on the start side the board
            // goes to -15°, and if it was on the end side the board goes to +15°. Only then is the
            // new side recorded.
            Vector3 pos = new Vector3(-15, 0, 0);
            if (!_isCarInStart) pos = new Vector3(15, 0, 0);
            _isCarInStart = _isCurCarInStart;
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902034.ogg");
            // Kills any running tween without completing it, so a quick second change of side
            // starts from the current angle.
            RockerBoard.DOKill(false);
            RockerBoard.DOLocalRotate(pos, 0.8f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                if (this != null)
                {
                    // DeltaAngle maps the 0–360 euler x to -180..180, so 345 reads as -15 and
                    // takes the else branch. A positive tilt makes sibling 1 the link's start and
                    // sibling 0 its end. UpdatePositions then applies the new endpoints.
                    if (Mathf.DeltaAngle(0f, RockerBoard.localEulerAngles.x) > 0)
                    {
                        _offMeshLink.startTransform = _offMeshLink.startTransform.parent.GetChild(1);
                        _offMeshLink.endTransform = _offMeshLink.startTransform.parent.GetChild(0);
                    }
                    else
                    {
                        _offMeshLink.startTransform = _offMeshLink.startTransform.parent.GetChild(0);
                        _offMeshLink.endTransform = _offMeshLink.startTransform.parent.GetChild(1);
                    }
                    _offMeshLink.UpdatePositions();
                }
            });
        }

        protected CtpRockerBroadWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            RockerBoard = BaseView.FindObject("宝莎拉蒂-山村-机关-翘板01|A003Hide", transform).transform;
            StartPos = BaseView.FindObject("StartPos", transform).transform;
            EndPos = BaseView.FindObject("EndPos", transform).transform;
            SetFowardTrigger = BaseView.FindObject("SetFowardTrigger", transform);
            // TowardPos is the first child of the forward-setting trigger. It is the reference
            // point for the heading test.
            TowardPos = SetFowardTrigger.transform.GetChild(0);
        }
    }

}
