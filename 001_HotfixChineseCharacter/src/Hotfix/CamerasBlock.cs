/*
 * Drives the vehicle world's cameras from notices: most are forwarded to the virtual-camera widget
 * on the view, while blend times, impulse shakes and two overlay cameras are handled here.
 * OnRegistered looks up the main camera, its first two children as the prop and layer-nine overlay
 * cameras, the CinemachineBrain and the screen adapter. It then runs the screen adaptation before
 * giving the widget its initial clear-shot setup. The brain's default blend time is shared state:
 * the unlock-area, obstacle and explicit blend notices all overwrite it, and it keeps the last
 * value set.
 */
using Babybus.Evo.ScreenAdapter;
using Cinemachine;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class CamerasBlock : BlockMediator
    {
        public const string NAME = "CamerasBlock";

		/// <summary>
		/// 视图 - 车辆世界
		/// </summary>
		VehicleWorldSceneView _view = null;

		/// <summary>
		/// 车子
		/// </summary>
		Transform _carTrans = null;

		/// <summary>
		/// 主相机
		/// </summary>
		Camera _mainCam = null;

        /// <summary>
        /// 道具节目相机对象
        /// </summary>
        GameObject _propCamObj = null;

        /// <summary>
        /// Second child of the main camera, shown and hidden by the layer-nine notices with the
        /// main camera's field of view copied in.
        /// </summary>
        GameObject _layerNineCamObj = null;

        /// <summary>
        /// 主相机大脑
        /// </summary>
        CinemachineBrain _camBrain = null;

        /// <summary>
        /// Screen adapter on the main camera, re-run once in AdapterScreen at registration.
        /// </summary>
        CameraScreenAdapter _cameraScreenAdapter = null;

        public CamerasBlock() : base(NAME) { }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var tempList = new List<string>();

            tempList.Add("tunnelcmds_enter_tunnel_module");
            tempList.Add("tunnelcmds_exit_tunnel_module");
            tempList.Add("tunnelcmds_set_lerp_to_follow");
            tempList.Add("camerascmds_lock_camera_pos");
            tempList.Add("camerascmds_unlock_camera_pos");
            tempList.Add("camerascmds_set_cam_blend_time");
            tempList.Add("camerascmds_shake_camera");
            tempList.Add("camerascmds_enable_prop_cam");
            tempList.Add("camerascmds_disable_prop_cam");
            tempList.Add("camerascmds_enable_start_cam");
            tempList.Add("camerascmds_disable_start_cam");
            tempList.Add("camerascmds_enable_unlockarea_cam");
            tempList.Add("camerascmds_disable_unlockarea_cam");
            tempList.Add("camerascmds_rotate_y_value");

            tempList.Add("camerascmds_enter_obstacle");
            tempList.Add("camerascmds_exit_obstacle");

            tempList.Add("camerascmds_show_get_prop_cam");

            tempList.Add("camerascmds_enable_layer_nine_cam");
            tempList.Add("camerascmds_disable_layer_nine_cam");
            return tempList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "tunnelcmds_enter_tunnel_module":

                    Look2dCar(args[0] as Transform);
                    break;

                case "tunnelcmds_exit_tunnel_module":

                    ResetLook3dCar();
                    break;

                case "tunnelcmds_set_lerp_to_follow":

                    // args carry the 2D car transform and a boxed float, which are passed on to
                    // SetLookFollow2DCar.
                    _view.VirCams01Widget.SetLookFollow2DCar(args[0] as Transform, (float)args[1]);

                    break;

                case "camerascmds_lock_camera_pos":

                    _view.VirCams01Widget.LockCurrentVirtualCamera();

                    break;

                case "camerascmds_unlock_camera_pos":

                    _view.VirCams01Widget.UnlockCurrentVirtualCamera();

                    break;

                case "camerascmds_set_cam_blend_time":

                    var blendTime = (float)args[0];

                    SetChangeCamTime(blendTime);

                    break;

                case "camerascmds_shake_camera":

                    // Arguments are sent as power, time, frequency and passed to ShakeCam as
                    // time, amplitude, frequency.
                    var power = (float)args[0];
                    var time = (float)args[1];
                    var freq = (float)args[2];

                    ShakeCam(time, power, freq);

                    break;

                case "camerascmds_enable_prop_cam":

                    IsShowPropCam(true);

                    break;

                case "camerascmds_disable_prop_cam":

                    IsShowPropCam(false);

                    break;


                case "camerascmds_enable_layer_nine_cam":

                    IsShowLayerNineCam(true);

                    break;

                case "camerascmds_disable_layer_nine_cam":

                    IsShowLayerNineCam(false);

                    break;


                case "camerascmds_enable_start_cam":

                    _view.VirStartCam.SetActive(true);

                    break;

                case "camerascmds_disable_start_cam":
                    // Disabling the start camera also hides the prop camera, while enabling it
                    // leaves the prop camera alone.
                    _propCamObj.SetActive(false);
                    _view.VirStartCam.SetActive(false);

                    break;

                case "camerascmds_enable_unlockarea_cam":
                    // Unlock-area views blend over 1.5 s and leaving them sets 1 s, which then
                    // stays as the default for later camera changes.
                    SetChangeCamTime(1.5f);
                    _view.VirCams01Widget.SetLookAreaCam(args[0] as string);

                    break;

                case "camerascmds_disable_unlockarea_cam":
                    SetChangeCamTime(1f);
                    _view.VirCams01Widget.HideLookAreaCam();

                    break;

                case "camerascmds_rotate_y_value":
                    _view.VirCams01Widget.Rotate((float)args[0], (float)args[1]);
                    break;

                case "camerascmds_enter_obstacle":
                    // Obstacles use a short 0.3 s blend. With arguments, args[1] must be a boxed
                    // bool alongside the Transform; with none, the widget gets null and false.
                    _camBrain.m_DefaultBlend.m_Time = 0.3f;
                    if (args.Length > 0)
                    {
                        _view.VirCams01Widget.EnterObstacle(args[0] as Transform, (bool)args[1]);
                    }
                    else
                    {
                        _view.VirCams01Widget.EnterObstacle(null, false);
                    }
                    break;

                case "camerascmds_exit_obstacle":
                    _camBrain.m_DefaultBlend.m_Time = 0.3f;
                    _view.VirCams01Widget.ExitObstacle();
                    break;

                case "camerascmds_show_get_prop_cam":
                    _view.VirCams01Widget.IsShowGetPropCam((bool)args[0]);
                    break;
                default:

                    break;
            };
        }
        /// <summary>
        /// Sets the brain's default blend, which is used for later camera changes until it is set
        /// again.
        /// </summary>
        private void SetChangeCamTime(float time)
        {
            _camBrain.m_DefaultBlend.m_Time = time;
        }

		/// <summary>
		/// When shown, the prop camera takes the main camera's current field of view so the overlay
		/// lines up with the main view.
		/// </summary>
		public void IsShowPropCam(bool isShow)
		{
            if (null != _propCamObj)
            {
				_propCamObj.SetActive(isShow);
				if (isShow)
				{
					_propCamObj.GetComponent<Camera>().fieldOfView = _mainCam.fieldOfView;
				}
			}
		}

        /// <summary>
        /// Requires the main camera to have a second child; when shown, this overlay also copies
        /// the main camera's field of view.
        /// </summary>
        void IsShowLayerNineCam(bool isShow)
        {
            _layerNineCamObj.SetActive(isShow);
            if (isShow)
            {
                _layerNineCamObj.GetComponent<Camera>().fieldOfView = _mainCam.fieldOfView;
            }
        }

		void ResetLook3dCar()
        {
            _view.VirCams01Widget.SetLook3DCar();
        }

        /// <summary>
        /// 相机抖动
        /// </summary>
        /// <param name="time">时间</param>
        /// <param name="amplitude">晃动强度</param>
        /// <param name="frequency">频率</param>
        void ShakeCam(float time, float amplitude, float frequency)
        {
            // The impulse source sits on the brain's GameObject; sustain time, amplitude gain and
            // frequency gain are written onto its definition before GenerateImpulse fires.
            var imp = _camBrain.GetComponent<CinemachineImpulseSource>();

            var tempSource = imp.m_ImpulseDefinition;

            tempSource.m_TimeEnvelope.m_SustainTime = time;

            tempSource.m_AmplitudeGain = amplitude;

            tempSource.m_FrequencyGain = frequency;

            imp.GenerateImpulse();
        }

        /// <summary>
        /// 跟随car 2D 模型
        /// </summary>
        /// <param name="trans"></param>
        void Look2dCar(Transform trans)
        {
            _view.VirCams01Widget.SetLook2DCarCam(trans);
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as VehicleWorldSceneView;
			_mainCam = _view.MainCamera.GetComponent<Camera>();
			_propCamObj = _view.MainCamera.transform.GetChild(0).gameObject;
            // Child order matters: child 0 is the prop camera and child 1 is the layer-nine
            // camera.
            _layerNineCamObj = _view.MainCamera.transform.GetChild(1).gameObject;

            _cameraScreenAdapter = _view.MainCamera.GetComponent<CameraScreenAdapter>();
            _camBrain = _view.MainCameraBrain;
            _carTrans = _view.Car.transform;

            // The callback records the adapted field of view in GameProxy and has the widget set
            // up its clear shot, passing the main camera and the car transform twice.
            AdapterScreen(() =>
            {
                var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
                gameProxy.SetFieldOfView(_mainCam.fieldOfView);
                _view.VirCams01Widget.SetInitCMClearShot(_mainCam, _carTrans, _carTrans);
            });

            // The prop camera starts hidden; the layer-nine camera keeps whatever active state it
            // had.
            _propCamObj.SetActive(false);
        }

        void AdapterScreen(Action action)
        {
            // The brain stays disabled while the adapter is toggled off and on, which runs its
            // OnDisable and OnEnable, and while CheckScale runs for the current screen size. The
            // callback runs before the brain is re-enabled, so it reads the camera after
            // CheckScale.
            _camBrain.enabled = false;
            _cameraScreenAdapter.enabled = false;
            _cameraScreenAdapter.enabled = true;
            _cameraScreenAdapter.CheckScale(Screen.width, Screen.height);
            action?.Invoke();
            _camBrain.enabled = true;
        }

        protected override void OnRemoved()
        {
        }
    }
}
