/*
 * Adds a second virtual camera, CMVCamDown, to the corner camera logic for slopes. While the car
 * is inside the trigger, both cameras follow it. Each car-move update then raises one camera's
 * priority by one, based on CarProxy.climbState. InitStatus caches CMVCamDown's starting pose,
 * follow offset and the main camera's priority, and InitVirCam restores them. The enter and exit
 * handlers use the inherited enter and exit counters to turn both cameras on and off together.
 * They also register or remove the slope update and set the blend time.
 */
using static Hotfix.AppCore;
using Babybus.Uno;
using Cinemachine;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class SlopeCornerCamWidget : CornerCamWidget
    {
        public const string AB = "vehicleworld/prefab/cornercamobjs/slopecornercam.prefab";
        public GameObject CMVCamDown { get; private set; }

        private CinemachineVirtualCamera _cmvCamDown;
        private CinemachineTransposer _cmvDownTransposer;
        private Vector3 _oriDownPos;
        private Vector3 _oriDownEulerAngles;
        private Vector3 _oriDownFollowOffset;
        /// <summary>
        /// The default is replaced in InitStatus by the main camera's priority, which both cameras
        /// are reset to.
        /// </summary>
        private int _oriPrority = 12;
        private SimpleEvent _updateInSlope;
        private CarProxy _carProxy;

        protected SlopeCornerCamWidget(Transform transform) : base(transform)
        {
        }


        protected override void InitFinder()
        {
            base.InitFinder();
            CMVCamDown = BaseView.FindObject("CMVCamDown", transform);
        }

        public override void InitStatus()
        {
            // The down camera stays inactive until a car enters.
            CMVCamDown.SetActive(false);

            _cmvCamDown = CMVCamDown.GetComponent<CinemachineVirtualCamera>();
            // The main camera follows nothing until TriggerEnterPerform assigns the entering
            // transform.
            _cmvCam.Follow = null;
            _oriPrority = _cmvCam.Priority;
            _oriDownPos = CMVCamDown.transform.position;
            _oriDownEulerAngles = CMVCamDown.transform.eulerAngles;
            // The transposer is optional. Without it, `_cmvDownTransposer` stays null and
            // InitVirCam skips restoring the offset.
            if (null != _cmvCamDown.GetCinemachineComponent<CinemachineTransposer>())
            {
                _cmvDownTransposer = _cmvCamDown.GetCinemachineComponent<CinemachineTransposer>();
                _oriDownFollowOffset = _cmvDownTransposer.m_FollowOffset;

            }

            // One instance is both added on enter and removed on exit, so the removal matches the
            // registration.
            _updateInSlope = new SimpleEvent();
            _updateInSlope.AddListener(UpdateInSlope);

            _carProxy = Facade.GetProxy<CarProxy>("CarProxy");

            // Sent as the camera blend time on enter and on exit.
            enterTime = 1f;
            exitTime = 1f;
        }

        public override void SetVirCamFieldOfView(float fov)
        {
            base.SetVirCamFieldOfView(fov);
            _cmvCamDown.m_Lens.FieldOfView = fov;
        }

        public override void InitVirCam()
        {
            base.InitVirCam();
            CMVCamDown.transform.position = _oriDownPos;
            CMVCamDown.transform.eulerAngles = _oriDownEulerAngles;
            if (_cmvDownTransposer)
            {
                _cmvDownTransposer.m_FollowOffset = _oriDownFollowOffset;
            }

            // Equal priorities mean neither camera wins until UpdateInSlope raises one of them.
            _cmvCamDown.Priority = _oriPrority;
            _cmvCam.Priority = _oriPrority;
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            // Activates only while the counters differ and both cameras are off, so another enter
            // while active is ignored. Follow targets and the reset pose are set before the
            // cameras turn on.
            if (_enterNum != _exitNum && !CMVCam.activeSelf && !CMVCamDown.activeSelf)
            {
                _cmvCam.Follow = enterTrans;
                _cmvCamDown.Follow = enterTrans;
                InitVirCam();
                Facade.SendNotification("camerascmds_set_cam_blend_time", enterTime);
                CMVCam.SetActive(true);
                CMVCamDown.SetActive(true);
                Facade.SendNotification("movecarcmds_add_update_with_car_move", _updateInSlope);
            }
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            // Deactivates only once the exits have caught up with the enters. It then zeroes both
            // counters and equalises the priorities.
            if (_enterNum == _exitNum)
            {
                Facade.SendNotification("camerascmds_set_cam_blend_time", exitTime);
                Facade.SendNotification("movecarcmds_remove_update_with_car_move", _updateInSlope);
                CMVCam.SetActive(false);
                CMVCamDown.SetActive(false);
                _cmvCam.Follow = null;
                _cmvCamDown.Follow = null;
                _enterNum = 0;
                _exitNum = 0;
                _cmvCamDown.Priority = _oriPrority;
                _cmvCam.Priority = _oriPrority;
            }
        }

        private void UpdateInSlope()
        {
            // With a base priority of 12, a climbState of -1 gives the main camera 13 against 12,
            // and 1 gives the down camera 13. Any other value changes nothing, so the last choice
            // stays.
            if (_carProxy.climbState == -1) //0 -> -1
            {
                _cmvCam.Priority = _oriPrority + 1;
                _cmvCamDown.Priority = _oriPrority;
            }
            else if (_carProxy.climbState == 1)  // 0 -> 1
            {
                _cmvCam.Priority = _oriPrority;
                _cmvCamDown.Priority = _oriPrority + 1;
            }
        }

        public override void ResetNumAndCam()
        {
            base.ResetNumAndCam();
            // The base reset does not cover CMVCamDown, so it is turned off here.
            CMVCamDown.SetActive(false);
        }
    }
}
