/*
 * Drives a lifting contraption built from the children of a platform parent, which are laid out as
 * evenly spaced steps between a lower and an upper marker. Trigger zones choose the layout. A car
 * entering the upper-setting trigger builds a rising sequence, and so does the transfer trigger
 * while the car proxy reports a transfer; the other area trigger builds a descending one. While
 * the car is inside, an update event sent along with car movement finds the platform under the car
 * and tweens it to a neighbour's height, with the car parented to it so it rides along. Leaving
 * unparents the car, stops the update and rebuilds the layout for the nearer end.
 */
using Babybus.Uno;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class CtpLiftingPlatformWidget : ContraptionWidget
    {
        public GameObject PlatformParent { get; private set; }

        public GameObject SetHighTriggerObj { get; private set; }
        public GameObject CAreaTriggerObj { get; private set; }
        public GameObject TransferTriggerObj { get; private set; }

        public GameObject TowardPos { get; private set; }
        public GameObject HigherPos { get; private set; }
        public GameObject LowerPos { get; private set; }

        /// <summary>
        /// Holds the step platforms in travel order, with the end marker as the last element; the
        /// update scan skips that element, and moves read it only as a target height.
        /// </summary>
        List<Transform> _platforms = new List<Transform>();
        private bool _isEnterConstraption;
        /// <summary>
        /// Stays -1 until the update scan matches a platform; the move code indexes _platforms with
        /// it and with its neighbours.
        /// </summary>
        private int _curIndex = -1;
        private Vector3 _constrapForward;
        private Transform _carTrans;
        /// <summary>
        /// Used as seconds per unit of height, not as a speed: a 5-unit move takes 1.5 s.
        /// </summary>
        private float _platformMoveSpeed = 0.3f;
        /// <summary>
        /// Step height between platforms. Each layout method overwrites it, and its sign depends on
        /// which marker is subtracted from which.
        /// </summary>
        private float _distance = 4.7f;
        public const string AB = "vehicleworld/prefab/contraptions/ctpliftingplatform.prefab";

        /// <summary>
        /// Set while a platform tween runs, so the update scan cannot start another move until the
        /// tween completes.
        /// </summary>
        private bool _isPlatformMoving = false;
        /// <summary>
        /// Position of the first platform in the current layout, recorded when the layout is built
        /// so that index 0 can be sent back to it.
        /// </summary>
        private Vector3 _enterPlatformOriPos;
        /// <summary>
        /// Handed to the car-move commands while the car is inside; InitIdleStatus adds
        /// UpdateMethod to it.
        /// </summary>
        private Babybus.Uno.SimpleEvent _update = new SimpleEvent();

        protected CtpLiftingPlatformWidget(Transform transform)
            : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            PlatformParent = BaseView.FindObject("升降台", transform);
            SetHighTriggerObj = BaseView.FindObject("SetHighTriggerObj", transform);
            CAreaTriggerObj = BaseView.FindObject("CAreaTriggerObj", transform);
            TransferTriggerObj = BaseView.FindObject("TransferTriggerObj", transform);

            // Requires SetHighTriggerObj to have at least one child.
            TowardPos = SetHighTriggerObj.transform.GetChild(0).gameObject;
            HigherPos = BaseView.FindObject("HigherPos", transform);
            LowerPos = BaseView.FindObject("LowerPos", transform);

        }

        public override void InitIdleStatus()
        {
            SetHighTriggerObj.HandleOnTriggerEnterEvent(OnTriggerEntertSetUpForward);
            CAreaTriggerObj.HandleOnTriggerEnterEvent(OnTriggerEnterSetDownFoward);
            TransferTriggerObj.HandleOnTriggerEnterEvent(TransferingOnTriggerEnter);
            // Starts from the descending layout, with no platform selected and the car outside.
            _curIndex = -1;
            _isEnterConstraption = false;
            _update.AddListener(UpdateMethod);
            SetInitLiftDown();
        }

        public override void DisposeHandleEvnet()
        {
            base.DisposeHandleEvnet();
            SetHighTriggerObj.UnHandleOnTriggerEnterEvent(OnTriggerEntertSetUpForward);
            CAreaTriggerObj.UnHandleOnTriggerEnterEvent(OnTriggerEnterSetDownFoward);
            TransferTriggerObj.UnHandleOnTriggerEnterEvent(TransferingOnTriggerEnter);
        }

        private void OnTriggerEnterSetDownFoward(object obj)
        {
            Collider col = (Collider)obj;
            // Only colliders whose name contains "Car" rebuild the layout; others are ignored.
            if (col.transform.name.Contains("Car"))
            {
                _carTrans = col.transform;
                SetInitLiftDown();
            }
        }

        CarProxy _cp;
        private void TransferingOnTriggerEnter(object obj)
        {
            // The car proxy is looked up once and cached on first use.
            if (_cp == null)
            {
                _cp = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
            }
            // This trigger only counts while a transfer is in progress, and then acts exactly like
            // the upper-setting trigger.
            if (!_cp.isTransfering)
            {
                return;
            }
            OnTriggerEntertSetUpForward(obj);
        }

        private void OnTriggerEntertSetUpForward(object obj)
        {
            Collider col = (Collider)obj;
            if (col.transform.name.Contains("Car"))
            {
                _carTrans = col.transform;
                SetInitLiftUp();
            }
        }
        private void SetInitLiftUp()
        {
            _platforms.Clear();
            // Steps from the lower marker toward the upper one. With lower y 0, upper y 9 and
            // three children, _distance is -3, so children 0, 1 and 2 go to y 0, 3 and 6, and the
            // upper marker is appended as the final target at 9.
            _distance = (LowerPos.transform.position.y - HigherPos.transform.position.y) / PlatformParent.transform.childCount;
            for (int i = 0; i < PlatformParent.transform.childCount; i++)
            {
                Transform trans = PlatformParent.transform.GetChild(i);
                trans.position = new Vector3(trans.position.x, LowerPos.transform.position.y - i * _distance, trans.position.z);
                _platforms.Add(trans);
            }
            _platforms.Add(HigherPos.transform);
            _enterPlatformOriPos = _platforms[0].position;
        }

        private void SetInitLiftDown()
        {
            _platforms.Clear();
            // Mirror of SetInitLiftUp, filled from the last child back. With upper y 9, lower y 0
            // and three children, _distance is 3, so children 2, 1 and 0 go to y 9, 6 and 3, and
            // the lower marker is appended as the final target at 0.
            _distance = (HigherPos.transform.position.y - LowerPos.transform.position.y) / PlatformParent.transform.childCount;
            for (int i = PlatformParent.transform.childCount - 1; i >= 0; i--)
            {
                Transform trans = PlatformParent.transform.GetChild(i);
                trans.position = new Vector3(trans.position.x, HigherPos.transform.position.y - (PlatformParent.transform.childCount - 1 - i) * _distance, trans.position.z);
                _platforms.Add(trans);
            }
            _platforms.Add(LowerPos.transform);
            _enterPlatformOriPos = _platforms[0].position;
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            _isEnterConstraption = true;
            _carTrans = enterTrans;
            // From here on, UpdateMethod runs through the shared event while the car moves.
            AppCore.Facade.SendNotification("movecarcmds_add_update_with_car_move", _update);
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            base.TriggerExitPerform(exitTrans);
            ManualInit();
        }

        private void ManualInit()
        {
            // There is nothing to reset if no car was ever recorded.
            if (_carTrans == null)
            {
                return;
            }
            _isEnterConstraption = false;
            AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent");
            AppCore.Facade.SendNotification("movecarcmds_remove_update_with_car_move", _update);
            // Within about 44.7 units of the widget (squared distance 2000), the layout follows
            // the end the car is closer to: near the lower marker the platforms are set to rise,
            // otherwise to descend. Farther away, the descending layout is used.
            if (Vector3.SqrMagnitude(_carTrans.position - transform.position) < 2000)
            {
                if (Mathf.Abs(_carTrans.position.y - LowerPos.transform.position.y) < Mathf.Abs(_carTrans.position.y - HigherPos.transform.position.y))
                {
                    SetInitLiftUp();
                }
                else
                {
                    SetInitLiftDown();
                }
            }
            else
            {
                SetInitLiftDown();
            }
        }

        public void UpdateMethod()
        {
            if (_isEnterConstraption && !_isPlatformMoving)
            {
                // The last element is the end marker, so it is not tested. A car within 0.5 units
                // (squared 0.25) of a platform's position selects that platform, and only the
                // first match in list order is used.
                for (int i = 0; i < _platforms.Count - 1; i++)
                {
                    if (Vector3.SqrMagnitude(_carTrans.position - _platforms[i].position) < 0.25f)
                    {
                        _curIndex = i;
                        CkeckTowardMovePaltform();
                        return;
                    }
                }
            }
        }

        public override void ResetEnterMap()
        {
            base.ResetEnterMap();
            ManualInit();
        }

        private void CkeckTowardMovePaltform()
        {
            // Horizontal direction from the next element to the current one. A car facing against
            // it (negative dot) is heading onward, so the platform moves to the next element's
            // height. Otherwise the platform returns to the previous element's height, or to its
            // recorded start for index 0. When both positions share x and z, the vector is zero,
            // the dot is 0, and the return branch is taken.
            _constrapForward = _platforms[_curIndex].position - _platforms[_curIndex + 1].position;
            _constrapForward.y = 0;
            if (Vector3.Dot(_carTrans.forward, _constrapForward) < 0)
            {
                PlatformMove(_platforms[_curIndex], _platforms[_curIndex + 1].transform.position.y);
                return;
            }
            if (_curIndex < 1)
            {
                PlatformMove(_platforms[_curIndex], _enterPlatformOriPos.y);
                return;
            }
            PlatformMove(_platforms[_curIndex], _platforms[_curIndex - 1].transform.position.y);
        }

        private void PlatformMove(Transform platform, float targetY)
        {
            // Parents the car to the platform so that the tween carries it.
            if (_carTrans.parent != _platforms[_curIndex])
                AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent", _platforms[_curIndex]);
            _isPlatformMoving = true;
            // Any existing tweens on this platform are stopped without being completed before the
            // new one starts.
            platform.DOKill(false);
            var time = Mathf.Abs(platform.position.y - targetY) * _platformMoveSpeed;
            // Moves shorter than about 0.033 units play no sound. A target more than 0.02 below
            // the platform picks the first clip, and any other move picks the second.
            if (time >= 0.01f)
            {
                if(platform.position.y - targetY > 0.02f)
                {
                    Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902008.ogg");
                }
                else
                {
                    Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902007.ogg");
                }
            }
            platform.DOMoveY(targetY, time).OnComplete(() =>
            {
                _isPlatformMoving = false;
                // Only moves lasting over 0.2 s, which means more than about 0.67 units, request a
                // nav mesh update.
                if (time > 0.2f)
                    AppCore.Facade.SendNotification("mapcmds_update_nav_mesh");
            });
        }
    }
}
