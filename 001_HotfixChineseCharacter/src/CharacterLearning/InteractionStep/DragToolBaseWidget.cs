/*
 * Lets the player drag a 3D tool object and reports which collider whose name contains the target
 * name sits under the tool's ray point. Input comes either from a pointer through a
 * DragEvent3DWidget or, on TV, from a held direction button that moves the tool across a
 * camera-facing plane. InitTool must run before the other members: it creates the idle-hint
 * widget, stores the event camera and builds the drag controller. That controller's down, drag and
 * up events land in OnDown, OnDrag and OnUp, which scale the tool, run the hit check, forward
 * results to the hit callback and the extra pointer callbacks, and stop or restart the idle hint.
 * In, Out and MoveBack tween the tool between its remembered home position and an offset above it,
 * and each turns interaction off.
 */
using System;
using Babybus.Evo.Gestures;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    /// <summary>
    /// 可交互工具基类，仅支持DragEvent3D，需要有万向轮和物理碰撞
    /// </summary>
    public class DragToolBaseWidget : BaseWidgetWithSObject
    {
        /// <summary>
        /// Seconds between idle hints, copied into the hint widget by InitTool, so a later change
        /// here does not reach it.
        /// </summary>
        public          float                hintInterval          = 3;
        public          float                inOutDistance         = 5;
        public          float                inOutDuration         = .5f;
        /// <summary>
        /// Scale multiplier while pressed; with 1.12, a tool of scale 1 grows to 1.12 over 0.1 s on
        /// down and returns on up.
        /// </summary>
        public          float                downScaleChangeFactor = 1.12f;
        /// <summary>
        /// When true, OnUp, In and MoveBack restart the idle hint.
        /// </summary>
        public          bool                 isAutoHint;
        /// <summary>
        /// Used as the period argument of the OutElastic ease in In.
        /// </summary>
        public          float                elasticFactor      = 0.31f;
        /// <summary>
        /// When true, OnDrag passes the hit result to HitTarget even when nothing matched, so the
        /// hit callback also receives null.
        /// </summary>
        public          bool                 isCallbackNullHit;
        /// <summary>
        /// Home position, captured in Initialize or ResetLocalPos; In and MoveBack return the tool
        /// here.
        /// </summary>
        protected       Vector3              _oriLocalPos;
        protected       Vector3              _oriScale;
        protected       Coroutine            _waitToActionCor;
        /// <summary>
        /// Input window shown by AddTVInput on TV.
        /// </summary>
        private static readonly UIProfile   WndName      = UIs.WndPlayerInput;
        protected       Action<Collider>     _hitCallback; //目标碰撞回调
        /// <summary>
        /// Substring that CheckHit looks for in collider names; replaced through ResetTargetName.
        /// </summary>
        protected       string               _hitTargetName;
        protected       Transform            _eventCamTrans;
        protected       Camera               _eventCam;
        /// <summary>
        /// Result of the last CheckHit, or null when no collider matched.
        /// </summary>
        protected       Collider             _hitColl;
        private         Action<PointerEventData>      _onDownCallback;
        private         Action<PointerEventData>      _onDragCallback;
        private         Action<PointerEventData>      _onUpCallback;
        protected       NoOperationHintControlWidget _noOperationHint; //长时间不动手
        protected       DragEvent3D          _dragCtrl;
        /// <summary>
        /// TV-only cursor in screen pixels, moved by the held direction and clamped by
        /// UpdatePosition.
        /// </summary>
        private         Vector2              _screenPos;
        /// <summary>
        /// World offset between the tool and the plane point under its screen position, taken at
        /// button down and re-added on every TV drag step, so the tool keeps its grab point instead
        /// of jumping.
        /// </summary>
        private         Vector3              _initOffset;
        /// <summary>
        /// Camera-facing plane through the tool, built in AddTVInput; TV movement is projected onto
        /// it.
        /// </summary>
        private         Plane                _plane;
        private         Ray                  _ray;
        /// <summary>
        /// TV screen margins in real pixels, set by SetPositionLimit only when isTv.
        /// </summary>
        private         int                  _left, _right, _up, _down;
        private         PlayerInputProxy     _playerInputProxy;
        private         PlayerInputWidget    _playerInputWidget;
        /// <summary>
        /// TV cursor speed in pixels per second per unit of direction.
        /// </summary>
        private         float                _tvSpeed           = 200;
        /// <summary>
        /// Cleared by StopUpdatePosition to freeze TV movement while drag events keep firing.
        /// </summary>
        private         bool                 _isUpdateTvPosition = true;

        /// <summary>
        /// True between OnDown and OnUp.
        /// </summary>
        public bool isDowning;
        public bool isTv;
        public Transform dragTrans;
        /// <summary>
        /// World point whose screen projection defines the hit-check ray.
        /// </summary>
        public Transform rayPoint;
        public Transform hintTrans;
        
        
        protected DragToolBaseWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Records home position and scale before hiding the tool, which needs dragTrans to be set
        /// here; the tool stays inactive until In activates it.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _oriLocalPos    = dragTrans.localPosition;
            _oriScale       = dragTrans.localScale;
            dragTrans.gameObject.SetActive(false);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void SetPositionLimit(int left = 30, int right = 30, int up = 0, int down = 0,
            ScreenAdapterType screenAdapterType = ScreenAdapterType.ToWidth)
        {
            // On TV, margins given for a 1366 (ToWidth) or 1024 wide by 768 high reference screen
            // are scaled to the real screen with integer math. For example, left 30 on a 1920 wide
            // screen gives 30*1920/1366 = 42, and down 20 on 1080 high gives 28.
            if (isTv)
            {
                int screenWidth = screenAdapterType == ScreenAdapterType.ToWidth ? 1366 : 1024;
                _left = left * Screen.width / screenWidth;
                _right = right * Screen.width / screenWidth;
                _up = up * Screen.height / 768;
                _down = down * Screen.height / 768;
            }

            // Needs InitTool first, since _dragCtrl is created there; the controller receives the
            // unscaled values.
            _dragCtrl.SetPositionLimit(left, right, up, down, screenAdapterType);
        }

        /// <summary>
        /// 初始化工具
        /// </summary>
        /// <param name="eventCamera">事件触发摄像机</param>
        /// <param name="targetName">目标碰撞体名称</param>
        /// <param name="isUseTvInput">是否可使用Tv方向输入操作</param>
        /// <param name="hitCallback">目标碰撞体命中回调</param>
        public virtual void InitTool(Camera eventCamera, string targetName, bool isUseTvInput = false,
            Action<Collider> hitCallback = null)
        {
            // Hint members that call _noOperationHint without a null check (SetHintCallback, OnUp,
            // MoveBack, In with auto hint) depend on it being created here.
            _noOperationHint = AddWidget<NoOperationHintControlWidget>(transform);
            _noOperationHint.hintTrans    = hintTrans;
            _noOperationHint.hintInterval = hintInterval;
            _eventCam        = eventCamera;
            _eventCamTrans   = eventCamera.transform;
            // TV input applies only when the device is a TV and the caller allows it;
            // _eventCamTrans is already set, which AddTVInput needs for its plane.
            isTv             = ChineseCharacterUtility.IsTV() && isUseTvInput;
            if (isTv)
            {
                AddTVInput();
            }

            // Drag events attach to dragTrans when given, otherwise to the widget's own transform;
            // both routes feed OnDown, OnDrag and OnUp.
            if (dragTrans != null)
            {
                _dragCtrl = AddWidget<DragEvent3DWidget>(dragTrans)
                    .SetDrag(_eventCam, OnDown, OnDrag, OnUp);
            }
            else
            {
                _dragCtrl = AddWidget<DragEvent3DWidget>(transform)
                    .SetDrag(_eventCam, OnDown, OnDrag, OnUp);
            }

            _hitTargetName = targetName;
            _hitCallback   = hitCallback;

            isDowning = false;
        }

        public void AddCallbacks(Action<PointerEventData> onDownCallback, Action<PointerEventData> onDragCallback,
            Action<PointerEventData> onUpCallback = null)
        {
            // Delegates are combined, so repeated calls stack handlers rather than replace them; a
            // null argument adds nothing.
            _onDownCallback += onDownCallback;
            _onDragCallback += onDragCallback;
            _onUpCallback   += onUpCallback;
        }

        public void SetHintCallback(Action cb)
        {
            _noOperationHint.SetHintCallback(cb, null);
        }

        public void SetInteractable(bool isInteractable)
        {
            // Switches both input routes: TV button listening through a notification, and the
            // pointer drag controller's enabled flag.
            if (isTv)
            {
                TVButtonListenSwitch(isInteractable);
            }

            if (null != _dragCtrl)
            {
                _dragCtrl.enabled = isInteractable;
            }
        }

        public void ResetTargetName(string name)
        {
            _hitTargetName = name;
        }

        public void ResetLocalPos()
        {
            // Makes the current local position the new home for In and MoveBack.
            _oriLocalPos = dragTrans.localPosition;
        }

        protected virtual void OnDown(DragEvent3D obj)
        {
            isDowning = true;
            // DOKill stops every tween on dragTrans, including an unfinished In or MoveBack move,
            // so the grab takes over the position at once.
            dragTrans.DOKill();
            dragTrans.DOScale(_oriScale * downScaleChangeFactor, .1f).SetLink(dragTrans.gameObject);
            _noOperationHint?.StopHint();
            // The TV path passes null, so the extra callbacks receive null instead of pointer
            // data.
            if (null == obj)
            {
                _onDownCallback?.Invoke(null);
                return;
            }

            _onDownCallback?.Invoke(obj.PointerEventData);
        }

        protected virtual void OnDrag(DragEvent3D obj)
        {
            // The hit check runs on every drag step; with isCallbackNullHit false, moving off the
            // target simply stops hit callbacks rather than sending null.
            CheckHit();
            if (isCallbackNullHit)
            {
                HitTarget(_hitColl);
            }
            else if (null != _hitColl)
            {
                HitTarget(_hitColl);
            }

            if (null == obj)
            {
                _onDragCallback?.Invoke(null);
                return;
            }

            _onDragCallback?.Invoke(obj.PointerEventData);
        }

        protected virtual void HitTarget(Collider target)
        {
            _hitCallback?.Invoke(target);
        }

        protected virtual void OnUp(DragEvent3D obj)
        {
            isDowning = false;
            dragTrans.DOKill();
            dragTrans.DOScale(_oriScale, .1f).SetLink(dragTrans.gameObject);
            if (isAutoHint)
            {
                _noOperationHint.StartHint();
            }

            if (null == obj)
            {
                _onUpCallback?.Invoke(null);
                return;
            }

            _onUpCallback?.Invoke(obj.PointerEventData);
        }

        private Vector3 UpdatePosition()
        {
            // Clamps _screenPos in place to [_left, Screen.width - _right] horizontally and
            // [_down, Screen.height - _up] vertically, then returns where the camera ray through
            // it meets _plane. With width 1920 and _right 42, x 1900 becomes 1878, and writing
            // back keeps the cursor from drifting past the edge while held.
            if (_screenPos.x > Screen.width - _right)
            {
                _screenPos.x = Screen.width - _right;
            }
            else if (_screenPos.x < _left)
            {
                _screenPos.x = _left;
            }

            if (_screenPos.y > Screen.height - _up)
            {
                _screenPos.y = Screen.height - _up;
            }
            else if (_screenPos.y < _down)
            {
                _screenPos.y = _down;
            }

            _ray = _eventCam.ScreenPointToRay(_screenPos);
            _plane.Raycast(_ray, out var dis);
            return _ray.GetPoint(dis);
        }

        protected virtual void CheckHit()
        {
            // Projects rayPoint to the screen and casts the camera ray through that pixel up to
            // 100 units, so a hit is whatever lies behind the ray point from the camera's view.
            var hits = Physics.RaycastAll(_eventCam.ScreenPointToRay(_eventCam.WorldToScreenPoint(rayPoint.position)),
                100);
            for (var i = 0; i < hits.Length; i++)
            {
                // The first element of the hit array whose name contains the target name wins.
                if (hits[i].collider.name.Contains(_hitTargetName)) //按名字判定目标
                {
                    _hitColl = hits[i].collider;
                    return;
                }
            }

            _hitColl = null;
        }

        public Collider CheckHitTarget(string targetName)
        {
            // Same ray test as CheckHit but for any name, and it leaves _hitColl untouched.
            var hits = Physics.RaycastAll(_eventCam.ScreenPointToRay(_eventCam.WorldToScreenPoint(rayPoint.position)),
                100);
            for (var i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.name.Contains(targetName)) //按名字判定目标
                {
                    return hits[i].collider;
                }
            }

            return null;
        }

        public virtual void MoveBack()
        {
            if (isAutoHint)
            {
                _noOperationHint.StopHint();
            }

            // MoveBack leaves interaction off; the caller must call SetInteractable(true) to allow
            // another drag.
            SetInteractable(false);
            dragTrans.DOKill();
            dragTrans.DOScale(_oriScale, .1f).SetLink(dragTrans.gameObject);
            dragTrans.DOLocalMove(_oriLocalPos, .3f).SetLink(dragTrans.gameObject);
            if (isAutoHint)
            {
                _noOperationHint.StartHint();
            }
        }

        public virtual void In(bool isSnap = false)
        {
            // Activates the tool with interaction off, then puts it home either instantly or with
            // an elastic bounce over inOutDuration (amplitude 0.5, period elasticFactor).
            dragTrans.gameObject.SetActive(true);
            SetInteractable(false);
            if (isSnap)
            {
                dragTrans.localPosition = _oriLocalPos;
            }
            else
            {
                dragTrans.DOLocalMove(_oriLocalPos, inOutDuration).SetEase(Ease.OutElastic, 0.5f, elasticFactor).SetLink(dragTrans.gameObject);
            }

            if (isAutoHint)
            {
                _noOperationHint.StartHint();
            }

            PlayInSound();
        }

        public void In(Vector3 s, Vector3 e, float d, bool isLiner = false)
        {
            // Places the tool at s and tweens it to e over d seconds; with isLiner the ease is
            // linear and the extra ease arguments have no effect. The home position is not
            // changed.
            dragTrans.localPosition = s;
            dragTrans.gameObject.SetActive(true);
            SetInteractable(false);

            if (isLiner)
            {
                dragTrans.DOLocalMove(e, d).SetEase(Ease.Linear, 0.5f, elasticFactor).SetLink(dragTrans.gameObject);
            }
            else
            {
                dragTrans.DOLocalMove(e, d).SetEase(Ease.OutElastic, 0.5f, elasticFactor).SetLink(dragTrans.gameObject);
            }

            if (isAutoHint)
            {
                _noOperationHint.StartHint();
            }

            PlayInSound();
        }

        /// <summary>
        /// Empty hook called at the end of both In overloads.
        /// </summary>
        protected virtual void PlayInSound()
        {

        }

        public void StopUpdatePosition()
        {
            // Stops cursor movement on TV and position updates in the pointer controller; drag
            // callbacks and hit checks still run.
            if (isTv)
            {
                _isUpdateTvPosition = false;
            }

            _dragCtrl.SetUpdatePositionState(false);
        }

        public void StartUpdatePosition()
        {
            if (isTv)
            {
                _isUpdateTvPosition = true;
            }

            _dragCtrl.SetUpdatePositionState(true);
        }

        public virtual void Out(bool isSnap = false)
        {
            // Snap moves at once with Translate; otherwise the upward offset is added over
            // inOutDuration with InBack overshoot 2, so the tool dips slightly before rising. In
            // brings it back home.
            _noOperationHint?.StopHint();
            dragTrans.DOKill();
            SetInteractable(false);
            if (isSnap)
            {
                dragTrans.Translate(Vector3.up * inOutDistance);
            }
            else
            {
                dragTrans.DOBlendableMoveBy(Vector3.up * inOutDistance, inOutDuration).SetEase(Ease.InBack, 2)
                    .SetLink(dragTrans.gameObject);
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void HintOnce()
        {
            _noOperationHint?.HintOnce();
        }

        public void StartHint()
        {
            _noOperationHint?.StartHint();
        }

        public void StopHint()
        {
            _noOperationHint?.StopHint();
        }

        public void AddTVInput()
        {
            // Shows the input window, hooks the move button's down and up, and fixes the plane
            // through the tool's current position facing along the camera's forward axis.
            if (isTv)
            {
                AppCore.UI.Show(WndName);
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                _playerInputWidget.SetMoveButtonCallBack(OnDownTv, OnUpTv);
                if (dragTrans != null)
                {
                    _plane = new Plane(_eventCamTrans.forward, dragTrans.position);
                }
                else
                {
                    _plane = new Plane(_eventCamTrans.forward, transform.position);
                }
            }
        }

        private void OnDownTv()
        {
            // Starts the TV cursor at the tool's own screen position, so the first UpdatePosition
            // lands on the tool and _initOffset stays small.
            _screenPos = _eventCam.WorldToScreenPoint(dragTrans.position);
            _initOffset = dragTrans.position - UpdatePosition();
            OnDown(null);
            // The direction is sampled once at press and captured by the hold callback, so holding
            // keeps that direction until the next press.
            Vector2 direction = _playerInputProxy.GetMoveDirection2D(1f);
            _playerInputWidget.SetHoldMoveButtonCallBack(() =>
            {
                OnDragTv(Time.deltaTime, direction);
            });
        }

        private void OnUpTv()
        {
            OnUp(null);
        }

        private void OnDragTv(float t, Vector2 offset)
        {
            if (_isUpdateTvPosition)
            {
                // At 60 frames per second deltaTime is about 0.0167, so direction (1,0) moves the
                // cursor about 3.3 pixels per frame, 200 per second.
                _screenPos += t * _tvSpeed * offset;
                dragTrans.position = UpdatePosition() + _initOffset;
            }

            OnDrag(null);
        }

        private void TVButtonListenSwitch(bool enable)
        {
            // Does nothing unless on TV.
            if (isTv)
            {
                AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
            }
        }
    }
}
