/*
 * Turns four direction actions, a mouse-down action and a touch action from a Unity PlayerInput
 * component into move press, release and hold callbacks. Init registers or reuses the scene proxy
 * named PlayerInputProxy, hands it this widget, subscribes the action handlers and adds a
 * per-frame loop. OnDispose unsubscribes the same handlers, removes the loop and removes the
 * proxy. Key state lives in the proxy: each started or canceled handler first updates it, and the
 * press and release paths then consult it before invoking the callbacks. While a mouse or touch
 * press is active, keyboard press, release and per-frame hold are ignored, and a time scale of
 * zero or below releases everything.
 */
using System;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Hotfix.ChineseCharacter
{
    public class PlayerInputWidget : BaseWidget
    {
        /// <summary>
        /// Taken from this transform in Init and null until then, which is why OnDispose and
        /// ButtonListenSwitch check it before use.
        /// </summary>
        protected PlayerInput _playerInput;
        /// <summary>
        /// Callbacks supplied by the owner. _onMoveHold is cleared by a mouse or touch press and by
        /// ReleaseAll, so the owner must set it again after either one.
        /// </summary>
        protected Action _onMovePress;
        protected Action _onMoveRelease;
        protected Action _onMoveHold;
        /// <summary>
        /// Handle of the frame loop that runs Update. It is kept so that Init adds the loop only
        /// once and OnDispose can remove it.
        /// </summary>
        protected ILRuntime.Redstone.ITimeHandler _moveHoldITimeHandler;
        /// <summary>
        /// True between a mouse or touch started event and its canceled event. While it is true,
        /// keyboard press, release and hold are skipped.
        /// </summary>
        protected bool _isHandleMouseDown;
        private PlayerInputProxy _playerInputProxy;
        /// <summary>
        /// Created anew on each Init and passed as the owner object when the frame loop is added.
        /// </summary>
        public ISObject RefSObject { get; private set; }

        protected PlayerInputWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            Init();
        }

        protected override void OnDispose()
        {
            // Must mirror Init: the same six action names and handler pairs are unsubscribed,
            // because a leftover subscription would keep calling into this disposed widget.
            if (_playerInput != null)
            {
                InputAction leftAction = _playerInput.actions["Up"];
                InputAction downAction = _playerInput.actions["Down"];
                InputAction lefftAction = _playerInput.actions["Left"];
                InputAction rightAction = _playerInput.actions["Right"];
                InputAction mouseDownAction = _playerInput.actions["MouseDown"];
                InputAction netsweepAction = _playerInput.actions["TouchScreen"];

                leftAction.started -= OnUpStarted;
                leftAction.canceled -= OnUpCanceled;

                downAction.started -= OnDownStarted;
                downAction.canceled -= OnDownCanceled;

                lefftAction.started -= OnLeftStarted;
                lefftAction.canceled -= OnLeftCanceled;

                rightAction.started -= OnRightStarted;
                rightAction.canceled -= OnRightCanceled;

                mouseDownAction.started -= OnMouseDown;
                mouseDownAction.canceled -= OnMouseUp;

                netsweepAction.started -= OnMouseDown;
                netsweepAction.canceled -= OnMouseUp;
            }

            // The null-conditional chain turns this into a no-op when there is no current scene or
            // time service.
            ILRSTunnel.CurrentScene?.Time?.Remove(_moveHoldITimeHandler);

            // 关掉场景就不需要这个数据了
            AppCore.Facade.RemoveProxy("PlayerInputProxy");
        }

        public void Init()
        {
            RefSObject = new SObjectInternal();

            // Reuses a proxy that is already registered and otherwise creates and registers one,
            // so key state is held in the proxy rather than in this widget.
            _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
            if (_playerInputProxy == null)
            {
                _playerInputProxy = new PlayerInputProxy();
                AppCore.Facade.RegisterSceneProxy(_playerInputProxy);
            }
            _playerInputProxy.SetPlayerInputWidget(this);

            // The result is dereferenced at once, so the transform must carry a PlayerInput whose
            // actions include all six of these names.
            _playerInput = transform.GetComponent<PlayerInput>();
            InputAction leftAction = _playerInput.actions["Up"];
            InputAction downAction = _playerInput.actions["Down"];
            InputAction lefftAction = _playerInput.actions["Left"];
            InputAction rightAction = _playerInput.actions["Right"];
            InputAction mouseDownAction = _playerInput.actions["MouseDown"];
            InputAction netsweepAction = _playerInput.actions["TouchScreen"];

            leftAction.started += OnUpStarted;
            leftAction.canceled += OnUpCanceled;

            downAction.started += OnDownStarted;
            downAction.canceled += OnDownCanceled;

            lefftAction.started += OnLeftStarted;
            lefftAction.canceled += OnLeftCanceled;

            rightAction.started += OnRightStarted;
            rightAction.canceled += OnRightCanceled;

            mouseDownAction.started += OnMouseDown;
            mouseDownAction.canceled += OnMouseUp;

            // Touch shares the mouse handlers, so either input sets and clears the same flag.
            netsweepAction.started += OnMouseDown;
            netsweepAction.canceled += OnMouseUp;

            // If there is no scene time service, the handle stays null and a later Init tries
            // again.
            if (_moveHoldITimeHandler == null)
                _moveHoldITimeHandler = ILRSTunnel.CurrentScene?.Time?.AddFrameLoop(RefSObject, Update, true);
        }

        public void SetMoveButtonCallBack(Action onMovePress, Action onMoveRelease)
        {
            _onMovePress = onMovePress;
            _onMoveRelease = onMoveRelease;
        }

        public void SetHoldMoveButtonCallBack(Action onMoveHold)
        {
            _onMoveHold = onMoveHold;
        }

        /// <summary>
        /// Runs every frame. While the proxy reports a held key and no mouse press is active, the
        /// hold callback fires on every frame. While the time scale is zero or below, ReleaseAll
        /// runs on every frame, which also invokes the release callback on each paused frame.
        /// </summary>
        private void Update(float time)
        {
            if (_playerInputProxy.IsHoldKey && !_isHandleMouseDown)
            {
                _onMoveHold?.Invoke();
            }

            if (Time.timeScale <= 0)
                OnPause(true);
        }

        public void OnPause(bool isPause)
        {
            if (isPause)
                ReleaseAll();
        }

        private void ReleaseAll()
        {
            // Clears the hold callback and the mouse flag, fires release and resets the proxy's
            // held-key state. Hold only resumes after SetHoldMoveButtonCallBack is called again.
            _isHandleMouseDown = false;
            _onMoveHold = null;
            _onMoveRelease?.Invoke();
            _playerInputProxy.ReSetHoldKey();
        }

        protected virtual void OnPressTVMoveButton()
        {
            // Ignored during a mouse press or a pause. Otherwise it marks a key as held in the
            // proxy, recomputes the direction and notifies press.
            if (_isHandleMouseDown)
                return;

            if (Time.timeScale <= 0)
                return;

            _playerInputProxy.HoldKey();
            _playerInputProxy.UpdateMoveDirection();
            _onMovePress?.Invoke();
        }

        protected virtual void OnReleaseTVMoveButton()
        {
            if (_isHandleMouseDown)
                return;

            if (Time.timeScale <= 0)
                return;

            // While the proxy's CheckHoldKey returns true, neither the direction update nor the
            // release callback happens.
            if (_playerInputProxy.CheckHoldKey())
                return;

            _playerInputProxy.UpdateMoveDirection();
            _onMoveRelease?.Invoke();
        }

        public virtual void ButtonListenSwitch(bool enable)
        {
            // Does nothing before Init has found the component.
            if (_playerInput != null)
                _playerInput.enabled = enable;
        }
        
        #region 鼠标点击控制
        private void OnMouseDown(InputAction.CallbackContext context)
        {
            //赋值为空主要是针对于不穿鞋子的状况，保证起步
            _onMoveHold = null;
            _isHandleMouseDown = true;          
        }

        private void OnMouseUp(InputAction.CallbackContext context)
        {
            _isHandleMouseDown = false;
        }
        #endregion

        #region 键盘回调

        private void OnUpStarted(InputAction.CallbackContext context)
        {
            _playerInputProxy.OnUpStarted();
            OnPressTVMoveButton();
        }

        private void OnUpCanceled(InputAction.CallbackContext context)
        {
            // The proxy's return value chooses the path: true reports a release, and false reports
            // a press again with a recomputed direction, so a key release can end up as a press
            // notification.
            if (_playerInputProxy.OnUpCanceled() == true)
                OnReleaseTVMoveButton();
            else
                OnPressTVMoveButton();
        }

        private void OnDownStarted(InputAction.CallbackContext context)
        {
            _playerInputProxy.OnDownStarted();
            OnPressTVMoveButton();
        }

        private void OnDownCanceled(InputAction.CallbackContext context)
        {
            if (_playerInputProxy.OnDownCanceled() == true)
                OnReleaseTVMoveButton();
            else
                OnPressTVMoveButton();
        }

        private void OnLeftStarted(InputAction.CallbackContext context)
        {
            _playerInputProxy.OnLeftStarted();
            OnPressTVMoveButton();
        }

        private void OnLeftCanceled(InputAction.CallbackContext context)
        {
            if (_playerInputProxy.OnLeftCanceled() == true)
                OnReleaseTVMoveButton();
            else
                OnPressTVMoveButton();
        }

        private void OnRightStarted(InputAction.CallbackContext context)
        {
            _playerInputProxy.OnRightStarted();
            OnPressTVMoveButton();
        }

        private void OnRightCanceled(InputAction.CallbackContext context)
        {
            if (_playerInputProxy.OnRightCanceled() == true)
                OnReleaseTVMoveButton();
            else
                OnPressTVMoveButton();
        }

        #endregion
    }
}
