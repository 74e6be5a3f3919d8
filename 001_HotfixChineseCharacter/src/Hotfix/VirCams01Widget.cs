/*
 * Drives a set of Cinemachine virtual cameras found by path under a prefab: a follow camera and an
 * obstacle camera under a ClearShot, a 2D car camera, a prop camera and named area cameras.
 * InitFinder must run before Initialize, which reads the found objects' components and makes the
 * follow camera current. SetInitCMClearShot supplies the main camera, whose field of view is
 * copied to the virtual lenses; area cameras read it later. The switching methods activate or
 * deactivate camera objects and update _currentVirtualCam, which is the camera that Lock and
 * Unlock act on. Transitions are animated with DOTween, and Follow targets are attached once the
 * motion ends.
 */
using Cinemachine;
using DG.Tweening;
using UnityEngine;

namespace Hotfix
{
    public class VirCams01Widget : BaseWidget
    {
        private CinemachineVirtualCamera _virtualCam2DCar;
        private CinemachineVirtualCamera _virtualCamFollow;
        private CinemachineVirtualCamera _virtualCamObstacle;
        private CinemachineClearShot _virtualCamClearShot;
        private CinemachineVirtualCamera _virtualGetPropCam;
        private CinemachineVirtualCamera _currentVirtualCam;
        /// <summary>
        /// Holds the target saved by LockCurrentVirtualCamera; calling Unlock without an earlier
        /// Lock sets Follow to null.
        /// </summary>
        private Transform _followTrans;
        /// <summary>
        /// Null until SetInitCMClearShot runs; SetLookAreaCam reads its fieldOfView.
        /// </summary>
        private Camera _mainCam;

        public const string AB = "vehicleworld/prefab/virtualcameras/vircams01.prefab";

        protected VirCams01Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Paths are relative to this widget's transform; the follow and obstacle cameras are
            // children of the ClearShot.
            CMClearShot = BaseView.FindObject("MapCam/CMClearShot", transform);
            CMFollow = BaseView.FindObject("MapCam/CMClearShot/CMFollow", transform);
            CMObstacle = BaseView.FindObject("MapCam/CMClearShot/CMObstacle", transform);
            CM2DCar = BaseView.FindObject("MapCam/CM2DCar", transform);
            AreaCM = BaseView.FindObject("MapCam/AreaCM", transform);
            CMGetProp = BaseView.FindObject("MapCam/CMGetProp", transform);
        }

        protected override void Initialize()
        {
            _virtualCam2DCar = CM2DCar.GetComponent<CinemachineVirtualCamera>();
            _virtualCamFollow = CMFollow.GetComponent<CinemachineVirtualCamera>();
            _virtualCamObstacle = CMObstacle.GetComponent<CinemachineVirtualCamera>();
            _virtualCamClearShot = CMClearShot.GetComponent<CinemachineClearShot>();
            _virtualGetPropCam = CMGetProp.GetComponent<CinemachineVirtualCamera>();
            _currentVirtualCam = _virtualCamFollow;
        }

        public void SetInitCMClearShot(Camera mainCam, Transform followTf = null, Transform lookAtTf = null)
        {
            _mainCam = mainCam;
            // The lenses copy the main camera's FOV so switching cameras does not change zoom; the
            // 2D car camera is not updated here.
            _virtualCamFollow.m_Lens.FieldOfView = mainCam.fieldOfView;
            _virtualCamFollow.Follow = followTf;
            _virtualCamClearShot.LookAt = lookAtTf;
            _virtualGetPropCam.m_Lens.FieldOfView = mainCam.fieldOfView;
            _virtualCamObstacle.m_Lens.FieldOfView = mainCam.fieldOfView;
        }

        /// <summary>
        /// 开始小车引导
        /// </summary>
        public void SetLook2DCarCam(Transform followTf)
        {
            // The 2D camera starts at the follow camera's position, pitched 12 degrees, then moves
            // linearly over 0.7 s to a fixed world point with zero rotation.
            _currentVirtualCam = _virtualCam2DCar;
            var tf = _virtualCam2DCar.transform;
            tf.position = _virtualCamFollow.transform.position;
            tf.localEulerAngles = new Vector3(12, 0, 0);
            CM2DCar.SetActive(true);
            tf.DOMove(new Vector3(48.113f, 2.5125f, -2.35f), 0.7f).SetEase(Ease.Linear);
            tf.DORotate(Vector3.zero, 0.7f).SetEase(Ease.Linear);
            // The callback fires at 0.9 s, after both 0.7 s tweens have ended, so the follow
            // target and the 5.35-unit rear offset take over only once the scripted move is done.
            DOTween.Sequence().AppendInterval(0.9f).AppendCallback(() =>
            {
                _virtualCam2DCar.Follow = followTf;
                _virtualCam2DCar.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset =
                    new Vector3(0, 0, -5.35f);
            });
        }

        /// <summary>
        /// 跟随小车镜头
        /// </summary>
        public void SetLookFollow2DCar(Transform followTf, float time)
        {
            Vector3 offsetPos = new Vector3(0, 0, -5.35f);
            var toPos = followTf.position + offsetPos;
            // The destination is sampled at call time; for a target at (10,0,0) the camera heads
            // to (10,0,-5.35). If the target moves during the tween, the Follow set on completion
            // catches up from there.
            _virtualCam2DCar.transform.DOMove(toPos, time).OnComplete(() =>
            {
                _virtualCam2DCar.Follow = followTf;
                _virtualCam2DCar.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset = offsetPos;
            });
            _virtualCam2DCar.transform.DORotate(Vector3.zero, time);
        }

        /// <summary>
        /// 设置看汽车的相机
        /// </summary>
        public void SetLook3DCar()
        {
            // The 2D camera's Follow target is left as it was.
            _currentVirtualCam = _virtualCamFollow;
            CM2DCar.SetActive(false);
        }

        /// <summary>
        /// 锁定当前相机追踪目标
        /// </summary>
        public void LockCurrentVirtualCamera()
        {
            // Calling this twice in a row saves null over the first saved target, so the later
            // Unlock cannot restore it.
            _followTrans = _currentVirtualCam.Follow;
            _currentVirtualCam.Follow = null;
        }

        /// <summary>
        /// 解锁当前相机追踪目标
        /// </summary>
        public void UnlockCurrentVirtualCamera()
        {
            _currentVirtualCam.Follow = _followTrans;
        }

        public GameObject CMClearShot { get; private set; }
        public GameObject CMFollow { get; private set; }
        public GameObject CM2DCar { get; private set; }

        public GameObject AreaCM { get; private set; }

        public GameObject CMObstacle { get; private set; }
        public GameObject CMGetProp { get; private set; }

        public void SetLookAreaCam(string areaName)
        {
            // Matching is by substring, so several children can activate at once; an empty
            // areaName matches every child, and non-matching children are never switched off here.
            for (int i = 0; i < AreaCM.transform.childCount; i++)
            {
                var cm = AreaCM.transform.GetChild(i).gameObject;
                if (cm.name.Contains(areaName))
                {
                    cm.SetActive(true);
                    cm.GetComponent<CinemachineVirtualCamera>().m_Lens.FieldOfView = _mainCam.fieldOfView;
                }
            }
        }

        public void HideLookAreaCam()
        {
            for (int i = 0; i < AreaCM.transform.childCount; i++)
            {
                AreaCM.transform.GetChild(i).gameObject.SetActive(false);
            }
        }



        public void Rotate(float yValue, float interValTime)
        {
            // Pitch 12 matches the starting angle used in SetLook2DCarCam; the 0.3 s turn begins
            // after interValTime seconds.
            _virtualCamFollow.transform.DOLocalRotate(new Vector3(12, yValue, 0), 0.3f).SetEase(Ease.Linear)
                .SetDelay(interValTime);
        }

        public void EnterObstacle(Transform trans, bool isLeft)
        {
            _currentVirtualCam = _virtualCamObstacle;
            if (null != trans)
            {
                _currentVirtualCam.Follow = trans;
                // The camera is shifted one unit to the left of the target when isLeft is true and
                // one unit right otherwise, 4.45 up and 7.5 behind.
                var resPosValue = isLeft ? -1 : 1;
                _currentVirtualCam.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset =
                    new Vector3(resPosValue, 4.45f, -7.5f);
            }
            else
            {
                // With no target, the camera follows the follow camera's target with a centred,
                // slightly lower and closer offset.
                _currentVirtualCam.Follow = _virtualCamFollow.Follow;
                _currentVirtualCam.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset =
                    new Vector3(0, 4.3f, -7.22f);
            }

            CMObstacle.SetActive(true);
        }

        public void ExitObstacle()
        {
            // The obstacle camera's Follow target is not cleared, so the next EnterObstacle
            // overwrites it.
            _currentVirtualCam = _virtualCamFollow;
            CMObstacle.SetActive(false);
        }

        public void IsShowGetPropCam(bool isEnable)
        {
            // The follow target is copied on every call, including the call that disables the
            // camera.
            _virtualGetPropCam.m_Follow = _virtualCamFollow.m_Follow;
            CMGetProp.SetActive(isEnable);
        }
    }
}
