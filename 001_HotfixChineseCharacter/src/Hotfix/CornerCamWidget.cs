/*
 * Turns on a Cinemachine virtual camera while a car is inside the Colliders trigger area. Trigger
 * events count entries and exits of objects whose name contains "Car" and send notifications
 * carrying this widget and that transform. TriggerEnterPerform and TriggerExitPerform compare
 * those counts to activate the camera following the car or to switch it off. InitStatus,
 * UpdateCheckMethod, InitVirCam and DisposeHandleEvnet are virtual hooks for subclasses. The
 * per-frame hook runs through an event handed over by notification in Initialize.
 */
using Babybus.Uno;
using Cinemachine;
using UnityEngine;

namespace Hotfix
{
    public class CornerCamWidget : BaseWidget
    {
        /// <summary>
        /// Gets the colliders.
        /// </summary>
        /// <value> The colliders.</value>
        public GameObject Colliders { get; private set; }

        /// <summary>
        /// Gets the cmvCam.
        /// </summary>
        /// <value> The cmvCam.</value>
        public GameObject CMVCam { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CornerCamWidget"/> class.
        /// </summary>
        protected CornerCamWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Inits the finder. Usually in the form "Transform XXXXX; void InitFinder(){ this.XXXXX = this.transform.Find("%XXXXX"); }".
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            Colliders = FindObject("Colliders", transform);
            CMVCam = FindObject("CMVCam", transform);
        }

        #region CinemachineVirtual Camera

        public const string AB = "vehicleworld/prefab/cornercamobjs/cornercam.prefab";

        /// <summary>
        /// Passed in a notification with UpdateCheckMethod as its listener, so whoever invokes the
        /// event drives the per-frame check.
        /// </summary>
        private SimpleEvent _update = new SimpleEvent();

        protected CinemachineVirtualCamera _cmvCam;
        protected CinemachineTransposer _cmvTransposer;
        private Vector3 _oriPos;
        private Vector3 _oriEulerAngles;
        private Vector3 _oriFollowOffset;
        private bool _isCamActive;
        /// <summary>
        /// Counts of qualifying enter and exit events since the last reset; unequal counts are
        /// treated as a car inside, equal counts as none.
        /// </summary>
        protected int _enterNum, _exitNum;
        /// <summary>
        /// Blend durations sent by notification just before the camera is turned on or off.
        /// </summary>
        public float enterTime = 1.5f, exitTime = 1.5f;

        protected override void Initialize()
        {
            base.Initialize();

            _update.AddListener(UpdateCheckMethod);
            AppCore.Facade.SendNotification("mapcmds_add_update_listener", _update);

            _cmvCam = CMVCam.GetComponent<CinemachineVirtualCamera>();
            CMVCam.SetActive(false);
            _cmvCam.Follow = null;

            // The starting pose is snapshotted once; InitVirCam restores it every time the camera
            // activates.
            _oriPos = CMVCam.transform.position;
            _oriEulerAngles = CMVCam.transform.eulerAngles;

            // The transposer is optional; without it, _cmvTransposer stays null and the follow
            // offset is neither saved nor restored.
            if (null != _cmvCam.GetCinemachineComponent<CinemachineTransposer>())
            {
                _cmvTransposer = _cmvCam.GetCinemachineComponent<CinemachineTransposer>();
                _oriFollowOffset = _cmvTransposer.m_FollowOffset;
            }

            Colliders.HandleOnTriggerEnterEvent(OnTriggerEnter);
            Colliders.HandleOnTriggerExitEvent(OnTriggerExit);

            InitStatus();

            InitVirCam();
        }

        public virtual void InitVirCam()
        {
            CMVCam.transform.position = _oriPos;
            CMVCam.transform.eulerAngles = _oriEulerAngles;

            // Unity's object-to-bool conversion, false when the transposer is missing.
            if (_cmvTransposer)
            {
                _cmvTransposer.m_FollowOffset = _oriFollowOffset;
            }
        }

        public virtual void SetVirCamFieldOfView(float fov)
        {
            _cmvCam.m_Lens.FieldOfView = fov;
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            if (null != Colliders)
            {
                Colliders.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
                Colliders.UnHandleOnTriggerExitEvent(OnTriggerExit);
            }

            DisposeHandleEvnet();
        }

        private void OnTriggerEnter(object obj)
        {
            var c = (Collider)obj;
            // Only colliders whose transform name contains "Car" are counted; all others are
            // ignored.
            if (c.transform.name.Contains("Car"))
            {
                _enterNum++;
                AppCore.Facade.SendNotification("cornercameracmds_trigger_enter", this, c.transform);
            }
        }

        private void OnTriggerExit(object obj)
        {
            var c = (Collider)obj;
            if (c.transform.name.Contains("Car"))
            {
                _exitNum++;
                AppCore.Facade.SendNotification("cornercameracmds_trigger_exit", this, c.transform);
            }
        }

        public virtual void TriggerEnterPerform(Transform enterTrans)
        {
            // Example: the first enter makes the counts 1 and 0, so this activates; later enters
            // while active only add to the count.
            if (!_isCamActive && _enterNum != _exitNum)
            {
                _isCamActive = true;
                _cmvCam.Follow = enterTrans;
                // The follow target is set before the pose reset, and the blend time is sent
                // before activation, so the camera blends in from its saved pose.
                InitVirCam();
                AppCore.Facade.SendNotification("camerascmds_set_cam_blend_time", enterTime);
                CMVCam.SetActive(true);
            }
        }

        public virtual void TriggerExitPerform(Transform exitTrans)
        {
            // Two enters and one exit keep the camera on; the second exit switches it off and
            // resets both counts to zero.
            if (_isCamActive && _enterNum == _exitNum)
            {
                _isCamActive = false;
                AppCore.Facade.SendNotification("camerascmds_set_cam_blend_time", exitTime);
                CMVCam.SetActive(false);
                _cmvCam.Follow = null;
                _enterNum = 0;
                _exitNum = 0;
            }
        }

        /// <summary>
        /// Hides the camera and clears the counters without sending a blend time.
        /// </summary>
        public virtual void ResetNumAndCam()
        {
            CMVCam.SetActive(false);
            ResetNum();
        }

        public void ResetNum()
        {
            _isCamActive = false;
            _enterNum = 0;
            _exitNum = 0;
        }

        public virtual void UpdateCheckMethod()
        {
        }

        public virtual void InitStatus()
        {
        }

        #endregion

        public virtual void DisposeHandleEvnet()
        {
        }
    }
}
