/*
 * Owns the two cameras of a holiday mini-game and makes the race camera trail a target. InitCamera
 * finds the DIY and race cameras, makes the DIY one current and attaches a
 * HlHolidaySceneMoveWidget that watches the race camera. It has to run before any other method
 * here. While following, each update of the target eases the race camera toward the target plus a
 * fixed offset and then lets the scene mover recycle background pieces.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidayCameraBaseWidget : BaseWidget
    {
        private Camera _decorateCamera;

        private Camera _gameCamera;

        private Camera _currentCamera;
        
        private HlHolidaySceneMoveWidget _sceneMove;

        private Transform _target;

        private Vector3 _offset;

        private float _lerpTime;

        public void InitCamera(Transform sceneMove)
        {
            _decorateCamera = BaseView.FindObject("DIY镜头", transform).GetComponent<Camera>();
            _gameCamera = BaseView.FindObject("比赛镜头", transform).GetComponent<Camera>();
            _currentCamera = _decorateCamera;
            _sceneMove = AddWidget<HlHolidaySceneMoveWidget>(sceneMove);
            _sceneMove.InitFollowPos(_gameCamera.transform);
        }

        public void SetReStartGame()
        {
            _sceneMove.SetReStartGame();
            _gameCamera.transform.localPosition = new Vector3(-3.12f, 12.6f, -36.5f);
        }

        /// <summary>
        /// 1 shows only the DIY camera and 2 shows only the race camera. Any other value changes
        /// nothing.
        /// </summary>
        public void SwitchCamera(int cameraType)
        {
            switch (cameraType)
            {
                case 1:
                    _decorateCamera.gameObject.SetActive(true);
                    _gameCamera.gameObject.SetActive(false);
                    _currentCamera = _decorateCamera;
                    break;
                case 2:
                    _decorateCamera.gameObject.SetActive(false);
                    _gameCamera.gameObject.SetActive(true);
                    _currentCamera = _gameCamera;
                    break;
            }
        }

        /// <summary>
        /// 0 and any unlisted value return whichever camera SwitchCamera last made current.
        /// </summary>
        public Camera GetCurrentCamera(int cameraType)
        {
            switch (cameraType)
            {
                case 0:
                    return _currentCamera;
                case 1:
                    return _decorateCamera;
                case 2:
                    return _gameCamera;
                default:
                    return _currentCamera;
            }
        }

        public void StartCameraFollowCamera(Transform target)
        {
            _target = target;
            // The offset is taken once here, so the camera keeps the spacing it had when following
            // began.
            _offset = _gameCamera.transform.position - target.position; // 计算出摄像机与物体的偏移位置
            _target.gameObject.HandleUpdateEvent(UpdateFollowCamera);
        }

        public void RemoveCameraFollowCamera()
        {
            if (_target == null)
            {
                return;
            }

            _target.gameObject.UnHandleUpdateEvent(UpdateFollowCamera);
        }

        private void UpdateFollowCamera()
        {
            Vector3 followPosition = _target.position + _offset;
            // Each update closes 20% of the remaining gap: a gap of 10 becomes 8, then 6.4. The
            // camera eases toward the target instead of snapping.
            _gameCamera.transform.position = Vector3.Lerp(_gameCamera.transform.position, followPosition, 0.2f);
            _sceneMove.UpdateCheckCameraPos();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unsubscribes so that the target's update event stops calling into this widget after
            // disposal.
            RemoveCameraFollowCamera();
        }

        protected HlHolidayCameraBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
