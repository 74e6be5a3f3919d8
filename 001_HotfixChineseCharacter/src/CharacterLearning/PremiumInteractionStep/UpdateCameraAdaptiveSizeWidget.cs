/*
 * Watches the field of view of the Camera on the widget's object and re-applies screen adaptation
 * whenever it changes. The update handler is registered in Initialize and removed in OnDispose.
 * Each check runs after at least 0.1 s of accumulated frame time, and passes the new FOV to
 * CameraScreenAdapterV2 when it differs from the last applied value by more than 0.01.
 */
using App.Main;
using UnityEngine;
using XPI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
    public class UpdateCameraAdaptiveSizeWidget : BaseWidgetWithSObject
    {
        private Camera _camera;
        private CameraScreenAdapterV2 _cameraScreenAdapter;
        private float _lastFrameFov;
        private float _time;

        protected override void Initialize()
        {
            base.Initialize();
            _camera = gameObject.GetComponent<Camera>();
            // Adds the adapter component if the camera object does not already have one.
            _cameraScreenAdapter = gameObject.GetOrAddComponent<CameraScreenAdapterV2>();
            _lastFrameFov = _camera.fieldOfView;
            gameObject.HandleUpdateEvent(OnUpdate);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleUpdateEvent(OnUpdate);
        }

        private bool _isUpdate = true;


        private void OnUpdate()
        {
            if (!_isUpdate)
            {
                return;
            }

            // Frame time accumulates until it reaches 0.1 s, and only then is the FOV compared.
            // Example: last 60 and now 60.005 makes no call, while now 61 applies 61 and stores it
            // as the new reference.
            if (_time < 0.1f)
            {
                _time += Time.deltaTime;
                return;
            }
            
            _time = 0;
            Log.Error($"========={Mathf.Abs(_lastFrameFov - _camera.fieldOfView)}====={_lastFrameFov}====={_camera.fieldOfView}==");
            if (Mathf.Abs(_lastFrameFov - _camera.fieldOfView) > 0.01f)
            {
                _lastFrameFov = _camera.fieldOfView;
                _cameraScreenAdapter.CheckScaleApplyFOV(_lastFrameFov);
            }
        }
        
        
        protected UpdateCameraAdaptiveSizeWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
