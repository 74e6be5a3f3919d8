/*
 * Drives a camera that scrolls only along x, with one finger or the mouse dragging it and other
 * fingers handed to the input controls bound to them. Each frame OnUpdate picks a path. When
 * locked, it only forwards touches to the controls in _touchDic. In the editor, it runs either the
 * mouse drag or edge scrolling. On a device, it first picks the drag finger and then dispatches
 * every touch. Drags move a target x in _currentCameraPos, SetLimitPos clamps it, and the
 * transform lerps toward it; after release a capped speed decays until it stops. InitCamera must
 * run first, because it sets the scale, lerp factor and edge zones and registers OnUpdate.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCameraBaseWidget : BaseWidget
    {
        protected Camera _mainCamera;

        /// <summary>
        /// Drag state machine: BeginDrag on press, Drag once movement starts, EndDrag on release;
        /// inertia only runs in EndDrag.
        /// </summary>
        protected CameraState _cameraState;

        /// <summary>
        /// World units per screen pixel of drag, set in InitCamera. On a 16:9 screen it is 0.004,
        /// so a 100 px swipe moves the target 0.4 units.
        /// </summary>
        protected float _dragScale;
        /// <summary>
        /// Inertia speed in world units per second, taken from the last drag frame and capped to ±2
        /// on release.
        /// </summary>
        private float _speedX;
        /// <summary>
        /// Lerp fraction fixed once in InitCamera as three frame deltas; at 60 fps that is about
        /// 0.05, so each frame closes about 5% of the gap to the target.
        /// </summary>
        private float _lerpTime;

        /// <summary>
        /// Target the transform moves toward; drags and inertia change only its x.
        /// </summary>
        private Vector3 _currentCameraPos;

        /// <summary>
        /// Chooses between edge scrolling and mouse dragging, and is read only on the editor path.
        /// </summary>
        public bool isNeedJudgeScreenEdge;

        /// <summary>
        /// Pixels the mouse must travel while held before an editor press turns into a drag, so a
        /// plain click does not move the camera.
        /// </summary>
        private readonly float _minBeginDragValue = 10f;

        /// <summary>
        /// Width in pixels of the left and right screen zones that scroll the camera.
        /// </summary>
        private int _screenEdgeSize;

        /// <summary>
        /// World x bounds used by SetLimitPos and by every move method.
        /// </summary>
        protected float _rightEdge = 46;

        protected float _leftEdge = -0.4f;

        /// <summary>
        /// Last touch position of the drag finger; _prevMousePos below is its mouse counterpart for
        /// the editor path.
        /// </summary>
        private Vector2 _prevMousePos2 = Vector2.zero;

        private Vector3 _prevMousePos = Vector3.zero;
        private Vector3 _offSet = Vector3.zero;

        /// <summary>
        /// Scales a frame's drag offset before it becomes _speedX.
        /// </summary>
        private float _scale = 0.1f;
        /// <summary>
        /// Share of speed kept after one second, applied as rate^dt per frame; at 0.1 the speed
        /// falls to a tenth each second.
        /// </summary>
        public float _decelerationRate = 0.1f;

        protected Ray _ray;
        protected RaycastHit[] _hits;
        private float _screenEdgeLeft;
        private float _screenEdgeRight;
        private bool _isMoveLeft;
        private bool _isMoveRight;
        /// <summary>
        /// While true, OnUpdate skips all camera movement and only dispatches bound touches.
        /// </summary>
        private bool _isLock = true; //镜头锁定状态 快速点击遥控按钮 不应该出发相机缓动方案  而是直接移动位置
        /// <summary>
        /// Read only by OnDragCamera; BeginDragCamera and OnDownDragCalculate clear it.
        /// </summary>
        private bool _isForceStopMoveCamera;

        /// <summary>
        /// Edge scroll direction in x: -1, 0 or 1.
        /// </summary>
        private Vector3 _edgeMoveDirec = Vector3.zero;

        //滑动屏幕时的touchID
        private int _currentDragCameraTouchId = -1;

        /// <summary>
        /// When true, the drag finger's events and the editor mouse drag are skipped, but bound
        /// fingers still reach their controls.
        /// </summary>
        protected bool _isForceIgnoreDragCameraState;

        public void SetForceIgnoreDragCameraState(bool isIgnoreDragCameraState)
        {
            _isForceIgnoreDragCameraState = isIgnoreDragCameraState;
        }

        /// <summary>
        /// Finger id to the control that owns that finger; a finger found here is never used as the
        /// drag finger. ResetCameraTouchState empties it once no finger is down.
        /// </summary>
        protected Dictionary<int, HlInputControlBase> _touchDic = new();

        protected HlCameraBaseWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finger ids are reused after release, so touch state is rebuilt each frame in
        /// CheckCurrentTouch rather than kept across gestures.
        /// </summary>
        public virtual void InitCamera(Camera camera)
        {
            _mainCamera = camera;
            // Dividing by 16/9 makes the factor 1 on a 16:9 screen, so wider screens drag faster
            // per pixel.
            _dragScale = _mainCamera.aspect / (16 / 9f) * 0.004f;
            _lerpTime = GetTimeDelta() * 3;
            _cameraState = CameraState.EndDrag;
            _currentCameraPos = transform.position;
            _isLock = true;
            gameObject.HandleUpdateEvent(OnUpdate);
            // Narrow screens get wider zones: a 1920 px wide 16:9 screen uses 1920/13 = 147,
            // giving zones x <= 147 and x >= 1773.
            if (Screen.width * 1.0f / Screen.height < 1.5f)
            {
                _screenEdgeSize = Screen.width / 10;
                Log.Info("小于16：9  边界设定改为250");
            }
            else
            {
                _screenEdgeSize = Screen.width / 13;
            }

            _screenEdgeLeft = _screenEdgeSize;
            _screenEdgeRight = Screen.width - _screenEdgeSize;
        }

        public Vector2 GetSpriteMoveLimit()
        {
            // Range one world unit each side of the camera's current x.
            return new Vector2(transform.position.x - 1, transform.position.x + 1);
        }

        public void SetCamereLockState(bool isLock, string from)
        {
            Log.Info($"设置相机锁定状态：{isLock}  触发来自:{from}");
            _isLock = isLock;
            // Locking drops inertia and resyncs the target to the current position, so an unlock
            // starts from where the camera is.
            if (_isLock)
            {
                _speedX = 0;
                _currentCameraPos = transform.position;
                transform.position = _currentCameraPos;
            }
        }

        public bool GetLockState()
        {
            return _isLock;
        }

        public void SetIsForceStopMoveCamera(bool isForceStopMoveCamera)
        {
            _isForceStopMoveCamera = isForceStopMoveCamera;
        }

        public void AutoMoveToTaregt(float x, Action action = null, float t = -1)
        {
            // Ends any drag first, so drag or inertia does not fight the tween.
            ForceSetCameraEndDrag(true);
            var time = t;
            // With t = -1 the duration comes from distance at 2 units/s, clamped to 0.1–0.6 s; 3
            // units away gives 1.5, then 0.6 s. The distance uses x before clamping.
            if (t == -1)
            {
                time = Mathf.Abs(transform.position.x - x) / 2;
                time = Mathf.Clamp(time, 0.1f, 0.6f);
            }

            x = Mathf.Clamp(x, _leftEdge, _rightEdge);
            transform.DOMoveX(x, time).SetEase(Ease.Linear)
                .OnComplete(() => { action?.Invoke(); })
                .SetLink(gameObject);
        }

        //镜头移动的方法
        public void SetCameraToTargetArea(float posX, Action action = null)
        {
            // Instant jump with no tween; the callback runs at once.
            var deleteX = Mathf.Clamp(posX, _leftEdge, _rightEdge);
            var terminal = transform.position;
            terminal.x = deleteX;
            transform.position = terminal;
            action?.Invoke();
        }

        //镜头移动的方法
        public void AutoMoveCameraToTargetArea(float posX, Action action)
        {
            posX = Mathf.Clamp(posX, _leftEdge, _rightEdge);
            var terminal = transform.position;
            // Here 10 units away gives 2 s, capped to 1 s. Unlike AutoMoveToTaregt this does not
            // call ForceSetCameraEndDrag.
            var time = Mathf.Abs(terminal.x - posX) / 5; //速度为5
            if (time > 1)
            {
                time = 1f;
            }

            transform.DOMoveX(posX, time).SetEase(Ease.Linear)
                .OnComplete(() => { action?.Invoke(); }).SetLink(gameObject);
        }

        protected override void OnDispose()
        {
            // Stops the per-frame update registered in InitCamera.
            gameObject.UnHandleUpdateEvent(OnUpdate);
        }

        private void OnUpdate()
        {
            if (_isLock)
            {
                // Called with false each locked frame so a subclass can cancel a drag without
                // stopping its slow motion.
                ForceSetCameraEndDrag(false);
                UpdateCheckTouchInLockCamera();
                return;
            }

            // Subclass hook run each unlocked frame before any input is handled.
            SetCameraAreaType();
            if (Sys.Info.IsEditor)
            {
                if (isNeedJudgeScreenEdge)
                {
                    DragItemEdge();
                }
                else
                {
                    DragCalculate();
                }
            }
            else
            {
                // The drag finger is chosen before dispatch, so a newly chosen finger gets its
                // Began phase in the same frame.
                CheckCurrentTouch();
                UpdateCheckTouch();
            }
        }

        private bool CheckIsTouchInUi(Touch touch)
        {
            return ChineseCharacterUtility.IsPointerOverUIObject(touch);
        }

        public void SetTouchIdLinkInputControl(int fingerId, HlInputControlBase inputControl)
        {
            // The first binding for a finger wins; later ones are ignored.
            if (_touchDic.ContainsKey(fingerId))
            {
                return;
            }

            _touchDic.Add(fingerId, inputControl);
        }

        public void RemoveTouchIdLinkInputControl(int fingerId)
        {
            if (!_touchDic.ContainsKey(fingerId))
            {
                return;
            }

            _touchDic.Remove(fingerId);
        }

        /// <summary>
        /// Empty in this class; subclasses decide what ending a drag means.
        /// </summary>
        protected virtual void ForceSetCameraEndDrag(bool isStopSlowMotion)
        {
        }

        /// <summary>
        /// Empty in this class; subclasses override it.
        /// </summary>
        protected virtual void SetCameraAreaType()
        {
        }

        //新增方法 是否完全屏蔽目前触摸状态
        protected virtual bool CheckIsIgnoreInput()
        {
            // The base class never ignores input; a subclass returning true stops a new drag
            // finger being chosen.
            return false;
        }

        private void CheckCurrentTouch()
        {
            //新增方法 是否完全屏蔽目前触摸状态
            if (CheckIsIgnoreInput()) return;
            if (_currentDragCameraTouchId != -1) //说明已经被绑定为前滑屏幕对象
            {
                // The drag finger has since been bound to a control, so its drag is ended and a
                // new drag finger is searched for.
                if (_touchDic.ContainsKey(_currentDragCameraTouchId))
                {
                    //已被绑定指定输入事件 接触绑定状态  解除滑动屏幕状态
                    foreach (var item in Input.touches)
                    {
                        if (item.fingerId == _currentDragCameraTouchId)
                        {
                            EndDragCamera(item);
                        }
                    }

                    Log.Info($"{_currentDragCameraTouchId} 已被绑定对象 去除滑动屏幕目标", Color.yellow);
                    _currentDragCameraTouchId = -1;
                }
                else
                {
                    return; //说明正在滑动屏幕 不需要检查其他touchId
                }
            }

            foreach (var item in Input.touches) //找滑动屏幕对象
            {
                // The first unbound finger that is not over UI becomes the drag finger; fingers
                // over UI are passed over.
                if (!_touchDic.ContainsKey(item.fingerId))
                {
                    _currentDragCameraTouchId = item.fingerId;
                    if (CheckIsTouchInUi(item))
                    {
                        //触碰到了UI
                        _currentDragCameraTouchId = -1;
                    }
                    else
                    {
                        Log.Info($"检查到 ==== {item.fingerId} ==== 未绑定对象 列为滑动屏幕目标", Color.yellow);
                        return; //赋值为滑动屏幕目标的touchID
                    }
                }
                else if (_touchDic[item.fingerId].IsIgnoreInputState(item))
                {
                    Log.Info(
                        $"检查到 ==== {item.fingerId}   {_touchDic[item.fingerId].InputName} ==== 绑定对象IsIgnoreInputState判定成功啦 列为滑动屏幕目标",
                        Color.yellow);
                    // A click-only control whose finger has moved more than 30 px gives the finger
                    // up, and it becomes the drag finger.
                    _currentDragCameraTouchId = item.fingerId;
                    _touchDic.Remove(item.fingerId); //移除当前绑定触碰类缓存的绑定
                    return;
                }
            }
        }

        /// <summary>
        /// Only bound fingers are dispatched; unbound fingers do nothing while the camera is
        /// locked.
        /// </summary>
        protected void UpdateCheckTouchInLockCamera()
        {
            foreach (var item in Input.touches)
            {
                if (_touchDic.ContainsKey(item.fingerId))
                {
                    switch (item.phase)
                    {
                        case TouchPhase.Began:
                            _touchDic[item.fingerId].OnBeginInput(item);
                            break;
                        case TouchPhase.Moved:
                        case TouchPhase.Stationary:
                            _touchDic[item.fingerId].OnInput(item);
                            break;
                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            _touchDic[item.fingerId].OnEndInput(item);
                            break;
                    }
                }
            }

            ResetCameraTouchState();
        }

        protected virtual void ResetCameraTouchState()
        {
            // Once every finger is lifted, bindings and the drag finger are cleared so reused
            // finger ids start fresh.
            if (Input.touchCount == 0)
            {
                if (_touchDic.Count > 0)
                {
                    _touchDic.Clear();
                }

                _currentDragCameraTouchId = -1;
            }
        }

        public void ForceClearTouch()
        {
            // Drops all finger bindings and the drag finger at once, even while fingers are still
            // down.
            _touchDic.Clear();
            _currentDragCameraTouchId = -1;
        }

        private void UpdateCheckTouch()
        {
            foreach (var item in Input.touches)
            {
                if (_touchDic.ContainsKey(item.fingerId)) //说明此手指绑定了UI事件
                {
                    switch (item.phase)
                    {
                        case TouchPhase.Began:
                            _touchDic[item.fingerId].OnBeginInput(item);
                            break;
                        case TouchPhase.Moved:
                        case TouchPhase.Stationary:
                            _touchDic[item.fingerId].OnInput(item);
                            // A bound finger, for example one dragging an item, scrolls at the
                            // edges only when no finger is dragging the camera.
                            if (_currentDragCameraTouchId != -1) continue;
                            DragItemEdgeCallback(item); //传入UI的输入事件同时 直接调用边界检查方法
                            break;
                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            _touchDic[item.fingerId].OnEndInput(item);
                            break;
                    }
                }
                else if (item.fingerId == _currentDragCameraTouchId)
                {
                    //说明此手指用于屏幕滑动
                    if (_isForceIgnoreDragCameraState)
                    {
                        // This skips only the drag finger, so touches later in this frame are
                        // still dispatched.
                        continue;
                    }

                    switch (item.phase)
                    {
                        case TouchPhase.Began:
                            BeginDragCamera(item);
                            break;
                        case TouchPhase.Moved:
                        case TouchPhase.Stationary:
                            OnDragCamera(item);
                            break;
                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            EndDragCamera(item);
                            break;
                    }
                }
            }

            ResetCameraTouchState();

            // Inertia after release, the same as in DragCalculate.
            if (_cameraState == CameraState.EndDrag && _speedX != 0)
            {
                // With rate 0.1 and dt 0.02 the factor is 0.1^0.02 ≈ 0.955 per frame.
                _speedX *= Mathf.Pow(_decelerationRate, GetTimeDelta());
                if (Mathf.Abs(_speedX) < 0.3f) //0.1f的话 滑动会有慢晃动坐标削减的感觉
                {
                    AutoStopCameraEnd();
                }

                // After AutoStopCameraEnd sets the speed to 0 this adds nothing, but the lerp
                // still eases toward the target.
                _currentCameraPos.x += _speedX * GetTimeDelta();
                SetLimitPos();
                transform.position = Vector3.Lerp(transform.position, _currentCameraPos, _lerpTime);
            }
        }

        /// <summary>
        /// Inside an edge zone the camera moves 6 units/s toward that edge, which is 0.12 units per
        /// frame at dt 0.02. The position is set directly, not lerped.
        /// </summary>
        protected virtual void DragItemEdgeCallback(Touch touch)
        {
            if (touch.position.x >= _screenEdgeRight)
            {
                _isMoveRight = true;
                _isMoveLeft = false;
            }
            else if (touch.position.x <= _screenEdgeLeft)
            {
                _isMoveLeft = true;
                _isMoveRight = false;
            }
            else
            {
                _isMoveLeft = false;
                _isMoveRight = false;
            }


            _edgeMoveDirec.x = _isMoveLeft ? -1 : _isMoveRight ? 1 : 0;
            // The target is rebuilt from the current position even outside the zones, dropping any
            // drag target not yet reached.
            _currentCameraPos = transform.position + _edgeMoveDirec * GetTimeDelta() * 6;
            SetLimitPos();

            if (_isMoveLeft || _isMoveRight)
            {
                transform.position = _currentCameraPos;
            }
        }

        protected virtual void BeginDragCamera(Touch touch)
        {
            SetIsForceStopMoveCamera(false);
            Log.Info($" ++++++ {touch.fingerId} 屏幕开始位移 ++++++ ", Color.yellow);
            _cameraState = CameraState.BeginDrag;
            _currentCameraPos = transform.position;
            _prevMousePos2 = touch.position;
            _ray = _mainCamera.ScreenPointToRay(touch.position);
            // The hits are stored for subclasses; nothing in this class reads _hits.
            _hits = Physics.RaycastAll(_ray, 1000);
        }

        //单指滑动屏幕调用方法
        protected virtual void OnDragCamera(Touch touch)
        {
            if (_isForceStopMoveCamera)
            {
                return;
            }

            // On the first move after Began or inertia, the target and the reference point are
            // resynced, so the first offset is not measured from a stale point.
            if (_cameraState != CameraState.Drag)
            {
                _currentCameraPos = transform.position;
                _prevMousePos2 = touch.position;
            }

            _cameraState = CameraState.Drag;
            _offSet = touch.position - _prevMousePos2;
            // The sign is negated so the camera moves against the finger, making the scene follow
            // it.
            _offSet *= -_dragScale;
            _currentCameraPos.x += _offSet.x;
            SetLimitPos();
            transform.position = Vector3.Lerp(transform.position, _currentCameraPos, _lerpTime);
            _prevMousePos2 = touch.position;
            // A finger moving -100 px with _dragScale 0.004 gives offset 0.4, which becomes 0.04,
            // then 0.04 / 0.02 = 2 units/s.
            _offSet *= _scale;
            _speedX = _offSet.x / GetTimeDelta();
        }

        private float GetTimeDelta()
        {
            // Falls back to 0.02 when deltaTime is 0, NaN, infinite or subnormal, so the speed
            // division stays finite.
            if (float.IsNormal(Time.deltaTime) == false || Time.deltaTime == 0)
            {
                return 0.02f;
            }

            return Time.deltaTime;
        }

        protected virtual void EndDragCamera(Touch touch)
        {
            Log.Info($" ++++++ {_currentDragCameraTouchId} 屏幕终止位移 ++++++ ", Color.yellow);
            _cameraState = CameraState.EndDrag;
            SetLimitSpeed();
            // Applies one frame of inertia at once; UpdateCheckTouch continues it on later frames.
            _currentCameraPos.x += _speedX * GetTimeDelta();
            SetLimitPos();
            transform.position = Vector3.Lerp(transform.position, _currentCameraPos, _lerpTime);
            _currentDragCameraTouchId = -1;
        }

        //单指滑动屏幕调用方法
        private void DragCalculate()
        {
            if (_isForceIgnoreDragCameraState)
            {
                return;
            }

            // Press outside UI gives BeginDrag; holding and moving over 10 px gives Drag; moving
            // while held continues Drag.
            if (_cameraState == CameraState.EndDrag && Input.GetMouseButtonDown(0))
            {
                if (!ChineseCharacterUtility.IsPointerOverUIObject())
                    OnDownDragCalculate();
            }
            else if (_cameraState == CameraState.BeginDrag && Input.GetMouseButton(0))
            {
                if ((Input.mousePosition - _prevMousePos).magnitude > _minBeginDragValue)
                    OnBeginDragCalculate();
            }
            else if (_cameraState == CameraState.Drag && Input.GetMouseButton(0))
            {
                OnDragCalculate();
            }

            // Release is checked on every frame in any state, so releasing always ends the drag.
            if (Input.GetMouseButtonUp(0))
            {
                OnEndDragCalculate();
            }

            if (_cameraState == CameraState.EndDrag && _speedX != 0)
            {
                _speedX *= Mathf.Pow(_decelerationRate, GetTimeDelta());
                if (Mathf.Abs(_speedX) < 0.3f) //0.1f的话 滑动会有慢晃动坐标削减的感觉
                {
                    AutoStopCameraEnd();
                }

                _currentCameraPos.x += _speedX * GetTimeDelta();
                SetLimitPos();
                transform.position = Vector3.Lerp(transform.position, _currentCameraPos, _lerpTime);
            }
        }

        protected virtual void OnDownDragCalculate()
        {
            SetIsForceStopMoveCamera(false);
            _cameraState = CameraState.BeginDrag;
            _prevMousePos = Input.mousePosition;
            _currentCameraPos = transform.position;
            _ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
            // Ray range is 3000 here but 1000 for touches.
            _hits = Physics.RaycastAll(_ray, 3000);
        }

        protected virtual void OnBeginDragCalculate()
        {
            // Resetting the reference here keeps the 10 px dead zone from being applied as
            // movement.
            _prevMousePos = Input.mousePosition;
            _cameraState = CameraState.Drag;
        }

        //单指滑动屏幕调用方法
        protected virtual void OnDragCalculate()
        {
            _offSet = Input.mousePosition - _prevMousePos;
            _offSet *= -_dragScale;
            _currentCameraPos.x += _offSet.x;
            SetLimitPos();
            transform.position = Vector3.Lerp(transform.position, _currentCameraPos, _lerpTime);
            _prevMousePos = Input.mousePosition;
            _offSet *= _scale;
            _speedX = _offSet.x / GetTimeDelta();
        }

        protected virtual void OnEndDragCalculate()
        {
            // A release that never reached Drag, such as a click, adds no inertia.
            if (_cameraState == CameraState.Drag)
            {
                SetLimitSpeed();
                _currentCameraPos.x += _speedX * GetTimeDelta();
                SetLimitPos();
                transform.position = Vector3.Lerp(transform.position, _currentCameraPos, _lerpTime);
            }

            _cameraState = CameraState.EndDrag;
        }


        //当鼠标移动到屏幕左右侧调用
        protected virtual void DragItemEdge()
        {
            // Mouse counterpart of DragItemEdgeCallback, with the same zones and speed.
            if (Input.mousePosition.x >= _screenEdgeRight)
            {
                _isMoveRight = true;
                _isMoveLeft = false;
            }
            else if (Input.mousePosition.x <= _screenEdgeLeft)
            {
                _isMoveLeft = true;
                _isMoveRight = false;
            }
            else
            {
                _isMoveLeft = false;
                _isMoveRight = false;
            }


            _edgeMoveDirec.x = _isMoveLeft ? -1 : _isMoveRight ? 1 : 0;
            _currentCameraPos = transform.position + _edgeMoveDirec * GetTimeDelta() * 6;
            SetLimitPos();

            if (_isMoveLeft || _isMoveRight)
            {
                transform.position = _currentCameraPos;
            }
        }

        protected virtual void AutoStopCameraEnd()
        {
            // Also frees the drag finger, so the next frame's CheckCurrentTouch can choose again.
            _speedX = 0f;
            _currentDragCameraTouchId = -1;
        }

        private void SetLimitPos()
        {
            // If the camera is already outside a bound, the target may move back inside but not
            // further out; at x = 47 with right edge 46, the target is clamped to [-0.4, 47].
            if (transform.position.x > _rightEdge)
            {
                _currentCameraPos.x = Mathf.Clamp(_currentCameraPos.x, _leftEdge, transform.position.x);
            }
            else if (transform.position.x < _leftEdge)
            {
                _currentCameraPos.x = Mathf.Clamp(_currentCameraPos.x, transform.position.x, _rightEdge);
            }
            else
            {
                _currentCameraPos.x = Mathf.Clamp(_currentCameraPos.x, _leftEdge, _rightEdge);
            }
        }

        private void SetLimitSpeed()
        {
            // Limits release speed to ±2 units/s.
            if (_speedX >= 2f)
            {
                _speedX = 2f;
            }
            else if (_speedX < -2f)
            {
                _speedX = -2f;
            }
        }
    }
}
