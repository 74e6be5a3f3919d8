/*
 * Drives the story map's side-scrolling camera by moving a follow target along x, which a
 * Cinemachine framing transposer tracks. Each frame OnUpdate runs a drag state machine (End,
 * BeginDrag, Drag, End) from either mouse input or, on TV with a touchscreen, the primary touch.
 * Drags past the proxy's config edges meet rubber-band resistance and snap back on release.
 * Callers can lock the follow target to the character through its PositionConstraint, or jump or
 * tween it to a point. The camera x is reported to the proxy every frame, and Initialize relies on
 * the components cached by InitFinder.
 */
using Babybus.Evo.RemoteControl;
using Cinemachine;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Animations;
using XPI;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMapCameraWidget : BaseWidget
    {
        public const string AB = "_com#storymap/prefab/storymapcamera.prefab";
        
        /// <summary>
        /// Supplies the character position and map edges and receives the camera x and drag status;
        /// OnUpdate does nothing while it is null.
        /// </summary>
        private StoryMapProxy _proxy;
        /// <summary>
        /// 最少触发拖拽的偏移量
        /// </summary>
        private readonly float _minBeginDragValue = 10;
        /// <summary>
        /// 最远触发弹性拖动的距离
        /// </summary>
        private readonly float _springBackValue = 2;
        /// <summary>
        /// 摄像机跟随中心
        /// </summary>
        private Transform _cameraFollowTransform;
        /// <summary>
        /// 摄像机对象 锁定触发
        /// </summary>
        private CinemachineFramingTransposer _cinemachineTransposer;
        /// <summary>
        /// 摄像机对象
        /// </summary>
        private Transform _cameraTransform;
        /// <summary>
        /// 摄像机拖拽状态
        /// </summary>
        private StoryMapProxy.CameraDragState _cameraDragState;
        /// <summary>
        /// 上一次拖拽位置
        /// </summary>
        private Vector3 _lastDragPosition;
        /// <summary>
        /// 摄像机是否被锁定
        /// </summary>
        private bool _isLockCamera;
        /// <summary>
        /// 屏幕像素到Unity世界单位的转换
        /// </summary>
        private float _dragScale;
        /// <summary>
        /// 弹性大小
        /// </summary>
        private float _springForce;
        /// <summary>
        /// 摄像机移动相关的Tween
        /// </summary>
        private Tween _cameraTween;
        /// <summary>
        /// 是否启用摄像机控制（移动、拖拽等）
        /// </summary>
        private bool _isEnableControl;
        /// <summary>
        /// 是否在等待摄像机停止后重新显示遥控器光标
        /// </summary>
        private bool _isCheckCameraPos;
        /// <summary>
        /// 上一帧的摄像机位置
        /// </summary>
        private float _lastFrameCameraPos = -100;
        /// <summary>
        /// 是否使用Touch管理拖拽
        /// </summary>
        private bool _isUseTouchInput;
        /// <summary>
        /// Set only when a touch starts off UI and cleared on its Ended phase; the touch release
        /// block runs only while it is set.
        /// </summary>
        private bool _isTouching;

        protected StoryMapCameraWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            _cameraFollowTransform = CameraFollow.transform;
            _cameraTransform = Camera.transform;
            // Visible world width divided by screen pixel width gives world units per pixel.
            // Example: size 5, aspect 1.778, 1920 px wide gives 17.78 / 1920 ≈ 0.00926, so a 100
            // px drag moves about 0.93 units. It is computed once here.
            _dragScale = Camera_Camera.orthographicSize * 2 * Camera_Camera.aspect / Screen.width;
            _cinemachineTransposer = VisualCamera_CinemachineVirtualCamera.GetCinemachineComponent<CinemachineFramingTransposer>()
                as CinemachineFramingTransposer;
            // The starting lock state mirrors whether the constraint is enabled in the prefab.
            _isLockCamera = CameraFollow_PositionConstraint.enabled;
            _isEnableControl = true;
            // On TV the remote move duration is shortened, horizontal damping is set to 0.5, and
            // the touch path is used only if a touchscreen is present.
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.GlobalMoveDuration = 0.2f;
                _cinemachineTransposer.m_XDamping = 0.5f;
                _isUseTouchInput = UnityEngine.InputSystem.Touchscreen.current != null;
            }
            // Looked up by name here; SetData can replace it later.
            _proxy = AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy");
            // Registers the per-frame handler; OnDispose removes it.
            gameObject.HandleUpdateEvent(OnUpdate);
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_scene_camera", Camera_Camera);
        }

        protected override void OnDispose()
        {
            gameObject.UnHandleUpdateEvent(OnUpdate);
        }

        /// <summary>
        /// 设置视口显示
        /// </summary>
        public void SetCameraEnable(bool enable)
        {
            // Only toggles rendering; drag handling in OnUpdate continues.
            Camera_Camera.enabled = enable;
        }
        public void SetControlEnable(bool enable)
        {
            // While false, the drag handlers end any drag in progress and clear the proxy's drag
            // flag.
            _isEnableControl = enable;
        }

        public void SetData(StoryMapProxy proxy)
        {
            _proxy = proxy;
        }

        /// <summary>
        /// 镜头锁定主角
        /// </summary>
        public void LockAtCharacter()
        {
            if (IsDisposed) return;
            // Stops a running DOMoveX so it no longer writes x while the constraint drives the
            // follow target.
            _cameraTween?.Kill();
            // While locked, both drag handlers skip input and force the drag state back to End.
            _isLockCamera = CameraFollow_PositionConstraint.enabled = true;
            CameraFollow_PositionConstraint.constraintActive = true;
        }

        /// <summary>
        /// 摄像机解封
        /// </summary>
        public void FreeCamera()
        {
            if (IsDisposed) return;
            _isLockCamera = CameraFollow_PositionConstraint.enabled = false;
            // Unlocking also returns the constraint's x offset to 0.
            ResetCameraFollowOffset();
        }

        /// <summary>
        /// 摄像机视角切换至主角
        /// </summary>
        public void LookToCharacter()
        {
            _cameraTween?.Kill();
            // Translating by (target minus current) moves the follow target along its own x axis
            // onto the character x at once; y and z stay as they are.
            _cameraFollowTransform.Translate(_proxy.CharacterPosition -
                                             _cameraFollowTransform.position.x, 0, 0);
        }

        /// <summary>
        /// 摄像机视角切换至目标
        /// </summary>
        public void LookToTarget(Vector3 target)
        {
            _cameraTween?.Kill();
            _cameraFollowTransform.Translate(target.x - _cameraFollowTransform.position.x, 0, 0);
        }

        /// <summary>
        /// 摄像机移动至主角
        /// </summary>
        public void TweenToCharacter()
        {
            // Despite the name this also jumps instantly. The damped camera still trails behind,
            // so on TV the cursor is hidden until OnUpdate sees the camera stop.
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.IsShowCursor = false;
                _isCheckCameraPos = true;
            }
            _cameraTween?.Kill();
            _cameraFollowTransform.Translate(_proxy.CharacterPosition - _cameraFollowTransform.position.x, 0, 0);
        }

        private void SendShowCursor()
        {
            AppCore.Facade.SendNotification("storymapcmds_show_television_cursor");
            RemoteControlManager.IsShowCursor = true;
        }

        /// <summary>
        /// 摄像机移动至目标
        /// </summary>
        public void TweenToTarget(Vector3 target, float duration = 1)
        {
            _cameraTween?.Kill();
            // Linear move over duration seconds (default 1); kept so any later move can kill it,
            // and linked to the object's lifetime.
            _cameraTween = _cameraFollowTransform.DOMoveX(target.x, duration).SetEase(Ease.Linear);
            _cameraTween.SetLink(gameObject);
        }

        /// <summary>
        /// 跟随机位控制组件默认偏移
        /// </summary>
        /// <param name="defaultVal"></param>
        public void SetCameraFollowOffset(float defaultVal = 0)
        {
            // Only the x offset varies; y and z use the same fixed values as
            // ResetCameraFollowOffset.
            CameraFollow_PositionConstraint.translationOffset = new Vector3(defaultVal, -4.28697f, -4f);
        }

        public void ResetCameraFollowOffset()
        {
            CameraFollow_PositionConstraint.translationOffset = new Vector3(0, -4.28697f, -4f);
        }

        public void SetLockAtTarget(Transform target)
        {
            // Existing sources remain, and the constraint blends all its sources by weight.
            CameraFollow_PositionConstraint.AddSource(new ConstraintSource() { sourceTransform = target, weight = 1 });
        }

        private void OnUpdate()
        {
            if (_cameraTransform == null || _proxy == null) return;
            // The touch path runs only when no mouse button is held, pressed or released this
            // frame; otherwise the mouse path handles input.
            if (_isUseTouchInput && Input.GetMouseButton(0) == false && Input.GetMouseButtonDown(0) == false && Input.GetMouseButtonUp(0) == false) DragCalculateTV();
            else DragCalculate();
            // Reported after the drag step, so the proxy sees this frame's position.
            _proxy.UpdateCameraPosition(_cameraTransform.position.x);
            if (_isCheckCameraPos)
            {
                // The cursor is forced hidden every frame while waiting for the camera to settle.
                RemoteControlManager.IsShowCursor = false;
                // The camera counts as stopped when its x matches the previous frame's within
                // 1e-8. The initial -100 keeps the first checked frame from matching unless the
                // camera really sits at -100.
                if (Mathf.Abs(_cameraTransform.position.x - _lastFrameCameraPos) < 0.00000001f)
                {
                    SendShowCursor();
                    _isCheckCameraPos = false;
                }
                _lastFrameCameraPos = _cameraTransform.position.x;
            }
        }

        private void DragCalculateTV()
        {
            if (_isLockCamera == false && _isEnableControl)
            {
                // Input System touch values are in screen pixels, the same space as
                // Input.mousePosition in the mouse path.
                var phase = UnityEngine.InputSystem.Touchscreen.current.primaryTouch.phase.value;
                Vector3 position = UnityEngine.InputSystem.Touchscreen.current.primaryTouch.position.value;
                // Moved is accepted as well as Began, so a touch already moving when drag tracking
                // becomes possible still starts a drag.
                if (_cameraDragState == StoryMapProxy.CameraDragState.End &&
                    (phase == UnityEngine.InputSystem.TouchPhase.Began || phase == UnityEngine.InputSystem.TouchPhase.Moved))
                {
                    // A touch over UI starts no drag, but the touch-down notification is still
                    // sent.
                    if (ChineseCharacterUtility.IsPointerOverUIObject() == false)
                    {
                        _isTouching = true;
                        _cameraDragState = StoryMapProxy.CameraDragState.BeginDrag;
                        _lastDragPosition = position;
                    }
                    AppCore.Facade.SendNotification("storymapcmds_finger_touch_down");
                }
                else if (_cameraDragState == StoryMapProxy.CameraDragState.BeginDrag &&
                    phase == UnityEngine.InputSystem.TouchPhase.Moved)
                {
                    // _lastDragPosition is not updated during BeginDrag, so distance is measured
                    // from the press point. A 6 px move stays in BeginDrag; a 12 px move passes
                    // the 10 px threshold.
                    if ((position - _lastDragPosition).magnitude > _minBeginDragValue)
                    {
                        _cameraDragState = StoryMapProxy.CameraDragState.Drag;
                        _proxy.UpdateDragCameraStatus(true);
                    }
                }
                else if (_cameraDragState == StoryMapProxy.CameraDragState.Drag &&
                         phase == UnityEngine.InputSystem.TouchPhase.Moved)
                {
                    // Passes only this frame's movement, then advances the reference point.
                    DragCamera(position - _lastDragPosition);
                    _lastDragPosition = position;
                }
                if (phase == UnityEngine.InputSystem.TouchPhase.Ended && _isTouching)
                {
                    _isTouching = false;
                    // Only a real drag snaps back to the edges; a tap just ends.
                    if (_cameraDragState == StoryMapProxy.CameraDragState.Drag)
                    {
                        DragCameraEnd();
                    }
                    _cameraDragState = StoryMapProxy.CameraDragState.End;
                    _proxy.UpdateDragCameraStatus(false);
                    AppCore.Facade.SendNotification("storymapcmds_finger_up");
                }
            } 
            else if (_cameraDragState != StoryMapProxy.CameraDragState.End)
            {
                _cameraDragState = StoryMapProxy.CameraDragState.End;
                _proxy.UpdateDragCameraStatus(false);
            }
        }

        private void DragCalculate()
        {
            if (_isLockCamera == false && _isEnableControl)
            {
                // Mouse version of the same state machine, driven by button-down, held and up
                // events.
                if (_cameraDragState == StoryMapProxy.CameraDragState.End && Input.GetMouseButtonDown(0))
                {
                    if (ChineseCharacterUtility.IsPointerOverUIObject() == false)
                    {
                        _cameraDragState = StoryMapProxy.CameraDragState.BeginDrag;
                        _lastDragPosition = Input.mousePosition;
                    }
                    AppCore.Facade.SendNotification("storymapcmds_finger_touch_down");
                }
                else if (_cameraDragState == StoryMapProxy.CameraDragState.BeginDrag && Input.GetMouseButton(0))
                {
                    if ((Input.mousePosition - _lastDragPosition).magnitude > _minBeginDragValue)
                    {
                        _cameraDragState = StoryMapProxy.CameraDragState.Drag;
                        _proxy.UpdateDragCameraStatus(true);
                    }
                }
                else if (_cameraDragState == StoryMapProxy.CameraDragState.Drag && Input.GetMouseButton(0))
                {
                    DragCamera(Input.mousePosition - _lastDragPosition);
                    _lastDragPosition = Input.mousePosition;
                }
                // Any release resets to End and sends finger_up, even for a press that began over
                // UI.
                if (Input.GetMouseButtonUp(0))
                {
                    if (_cameraDragState == StoryMapProxy.CameraDragState.Drag)
                    {
                        DragCameraEnd();
                    }
                    _cameraDragState = StoryMapProxy.CameraDragState.End;
                    _proxy.UpdateDragCameraStatus(false);
                    AppCore.Facade.SendNotification("storymapcmds_finger_up");
                }
            }
            else if (_cameraDragState != StoryMapProxy.CameraDragState.End)
            {
                _cameraDragState = StoryMapProxy.CameraDragState.End;
                _proxy.UpdateDragCameraStatus(false);
            }
        }

        /// <summary>
        /// 拖拽摄像机
        /// </summary>
        private void DragCamera(Vector3 delta)
        {
            // The proposed x is current minus delta times scale, so dragging right moves the
            // camera left. The branch is taken when that x would pass RightEdge, even if the
            // camera is still inside.
            if (_cameraFollowTransform.position.x - delta.x * _dragScale > _proxy.config.RightEdge)
            {
                // A negative delta pushes further right and meets resistance; a positive one moves
                // back inward freely.
                if (delta.x < 0)
                {
                    // Example: RightEdge 10, x 10.5, delta times scale 0.2 gives force (12 + 0.2 -
                    // 10.5) / 2 = 0.85. Squared it is 0.7225, so the move is 0.2 × 0.7225 / 2 ≈
                    // 0.072. At x 11.5 it falls to about 0.012, so resistance grows toward
                    // RightEdge + 2.
                    _springForce = (_proxy.config.RightEdge + _springBackValue) - delta.x * _dragScale 
                                   - _cameraFollowTransform.position.x;           // 计算弹性大小
                    _springForce /= _springBackValue;                             // 归一化弹性大小
                    _springForce *= _springForce;                                 // 变弹力从线性变为指数函数
                    _cameraFollowTransform.Translate(-delta.x * _dragScale * (_springForce / _springBackValue), 0, 0);
                    // The hard limit is RightEdge + 2; any overshoot is clamped back to it.
                    if (_cameraFollowTransform.position.x >
                        _proxy.config.RightEdge + _springBackValue)
                    {
                        _cameraFollowTransform.Translate((_proxy.config.RightEdge + _springBackValue) -
                                                         _cameraFollowTransform.position.x, 0, 0);
                    }
                }
                else
                {
                    _cameraFollowTransform.Translate(-delta.x * _dragScale, 0, 0);
                }
            }
            else if (_cameraFollowTransform.position.x - delta.x * _dragScale < _proxy.config.LeftEdge)
            {
                if (delta.x > 0)
                {
                    // Mirror of the right edge. The term is negative here, and squaring removes
                    // the sign: LeftEdge 0, x -0.5, delta times scale 0.2 gives -0.85, which
                    // squares to 0.7225.
                    _springForce = (_proxy.config.LeftEdge - _springBackValue) - delta.x * _dragScale
                                   - _cameraFollowTransform.position.x;            // 计算弹性大小
                    _springForce /= _springBackValue;                              // 归一化弹性大小
                    _springForce *= _springForce;                                  // 变弹力从线性变为指数函数
                    _cameraFollowTransform.Translate(-delta.x * _dragScale * (_springForce / _springBackValue), 0, 0);
                    // The hard limit is LeftEdge - 2.
                    if (_cameraFollowTransform.position.x < _proxy.config.LeftEdge - _springBackValue)
                    {
                        _cameraFollowTransform.Translate((_proxy.config.LeftEdge - _springBackValue) -
                                                         _cameraFollowTransform.position.x, 0, 0);
                    }
                }
                else
                {
                    _cameraFollowTransform.Translate(-delta.x * _dragScale, 0, 0);
                }
            }
            else
            {
                _cameraFollowTransform.Translate(-delta.x * _dragScale, 0, 0);
            }
        }

        /// <summary>
        /// 拖拽摄像机到边缘
        /// </summary>
        private void DragCameraEnd()
        {
            // Snaps instantly, without a tween, back to the nearer edge when the drag ended past
            // it; inside the edges nothing moves.
            if (_cameraFollowTransform.position.x > _proxy.config.RightEdge)
            {
                _cameraFollowTransform.Translate(_proxy.config.RightEdge - _cameraFollowTransform.position.x, 0, 0);
            }
            else if (_cameraFollowTransform.position.x < _proxy.config.LeftEdge)
            {
                _cameraFollowTransform.Translate(_proxy.config.LeftEdge - _cameraFollowTransform.position.x, 0, 0);
            }
        }

        /// <summary>
        /// mainCamera
        /// </summary>
        public GameObject Camera { get; private set; }

        /// <summary>
        /// mainCamera.Camera
        /// </summary>
        public UnityEngine.Camera Camera_Camera { get; private set; }

        /// <summary>
        /// mainCamera.VisualCamera
        /// </summary>
        public GameObject VisualCamera { get; private set; }

        /// <summary>
        /// mainCamera.VisualCamera.CinemachineVirtualCamera
        /// </summary>
        public CinemachineVirtualCamera VisualCamera_CinemachineVirtualCamera { get; private set; }

        /// <summary>
        /// mainCamera.CameraFollow
        /// </summary>
        public GameObject CameraFollow { get; private set; }

        /// <summary>
        /// mainCamera.CameraFollow
        /// </summary>
        public PositionConstraint CameraFollow_PositionConstraint { get; private set; }

        /// <summary>
        /// Finds the camera, virtual camera and follow objects by name under this widget and caches
        /// the components that Initialize and the movement methods use.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Camera = BaseView.FindObject("Main Camera", transform);
            Camera_Camera = Camera.GetComponent<UnityEngine.Camera>();
            VisualCamera = BaseView.FindObject("VisualCamera", transform);
            VisualCamera_CinemachineVirtualCamera = VisualCamera.GetComponent<CinemachineVirtualCamera>();
            CameraFollow = BaseView.FindObject("CameraFollow", transform);
            CameraFollow_PositionConstraint = CameraFollow.GetComponent<PositionConstraint>();
        }
    }
}
