/*
 * Turns four Unity input actions (Up, Down, Left, Right) into a press, hold and release stream
 * that carries a direction offset. SetInput must run before SetEnable or any key event, because it
 * fetches the PlayerInput, allocates the key-state array and subscribes the started and canceled
 * handlers; RemoveInput undoes this and runs on dispose. Each key handler updates the shared
 * key-state array, then either recomputes the offset through OnPressTVButton or tries to end the
 * hold through OnReleaseTVButton. While a hold is active, the per-tick Update passes elapsed time
 * and the current offset to the update callback given to Init.
 */
using System;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning;
using UnityEngine;
using UnityEngine.InputSystem;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class TvInputWidget : BaseWidgetWithSObject
    {
        /// <summary>
        /// Set by every offset recompute and cleared only when no key is active, or by RemoveInput;
        /// it gates the per-tick update callback.
        /// </summary>
        public bool isPressingButton = false;
        private PlayerInput _playerInput;
        /// <summary>
        /// Each axis is -1, 0 or 1, with y positive for Up and x positive for Right.
        /// </summary>
        private Vector2 _offset;
        public Vector2 Offset => _offset;
        /// <summary>
        /// Makes SetInput subscribe at most once and lets RemoveInput unsubscribe only after a
        /// subscription.
        /// </summary>
        private bool _isSetInput = false;

        Action<float, Vector2> _update;
        Action<Vector2> _press;
        Action<Vector2> _release;
        Action<bool> _listenSwitch;

        /// <summary>
        /// Indexed Up=0, Down=1, Left=2, Right=3: 1 is held and active, 0 is released, -1 is held
        /// but suppressed because the opposite key was pressed later.
        /// </summary>
        int[] _isHoldKeys;

        protected TvInputWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Update is called from here on, but it only forwards to the callback while
            // isPressingButton is true.
            RefSObject.AddUpdate(Update);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            RemoveInput();
        }

        /// <summary>
        /// 开启TV按键
        /// </summary>
        /// <param name="isEnable"></param>
        public void SetEnable(bool isEnable)
        {
            // Only the offset is cleared on disable; the key states and isPressingButton are left
            // as they are.
            if (!isEnable)
                _offset = Vector2.zero;

            // _playerInput is assigned only in SetInput.
            _playerInput.enabled = isEnable; //开启关闭输入
            _listenSwitch?.Invoke(isEnable);
        }

        public void SetTVListenEnableAction(Action<bool> action)
        {
            _listenSwitch = action;
        }

        public void Init(Action<Vector2> press, Action<Vector2> release, Action<float, Vector2> update)
        {
            _press = press;
            _release = release;
            _update = update;
        }

        void OnPressTVButton()
        {
            // Rebuilds the offset from the active keys alone. Suppressed keys hold -1, so only the
            // newer of two opposite keys counts. Up held then Down pressed gives [-1,1,0,0] and an
            // offset of (0,-1); Up with Right gives (1,1).
            _offset = Vector3.zero;
            if (_isHoldKeys[0] == 1)
            {
                _offset.y += 1;
            }
            else if (_isHoldKeys[1] == 1)
            {
                _offset.y -= 1;
            }

            if (_isHoldKeys[2] == 1)
            {
                _offset.x -= 1;
            }
            else if (_isHoldKeys[3] == 1)
            {
                _offset.x += 1;
            }

            isPressingButton = true;
            // Recomputes caused by key releases also reach this call, so the press callback fires
            // again with the new offset.
            _press?.Invoke(_offset);
        }


        void Update(float t)
        {
            if (isPressingButton)
            {
                _update?.Invoke(t, _offset);
            }
        }


        void OnReleaseTVButton()
        {
            // Any key still at 1 keeps the hold going and leaves the offset unchanged.
            for (int i = 0; i < _isHoldKeys.Length; i++)
            {
                if (_isHoldKeys[i] == 1)
                {
                    return;
                }
            }

            isPressingButton = false;
            // The release callback gets the last offset computed, not zero.
            _release?.Invoke(_offset);
        }
        
        /// <summary>
        /// Repeated calls are ignored until RemoveInput clears the flag.
        /// </summary>
        public void SetInput()
        {
            if (_isSetInput)
            {
                return;
            }
            _isSetInput = true;
            _playerInput = transform.GetComponent<PlayerInput>();
            // A new array means that every key starts released after each setup.
            _isHoldKeys = new int[4];
            var upAction = _playerInput.actions["Up"];
            var downAction = _playerInput.actions["Down"];
            var leftAction = _playerInput.actions["Left"];
            var rightAction = _playerInput.actions["Right"];
            upAction.started += OnUpStarted;
            upAction.canceled += OnUpCanceled;

            downAction.started += OnDownStarted;
            downAction.canceled += OnDownCanceled;

            leftAction.started += OnLeftStarted;
            leftAction.canceled += OnLeftCanceled;


            rightAction.started += OnRightStarted;
            rightAction.canceled += OnRightCanceled;
        }
        
        public void RemoveInput()
        {  
            // The hold flag is cleared even if nothing was subscribed.
            isPressingButton = false;

            if (!_isSetInput)
            {
                return;
            }
            _isSetInput = false;
            var upAction = _playerInput.actions["Up"];
            var downAction = _playerInput.actions["Down"];
            var leftAction = _playerInput.actions["Left"];
            var rightAction = _playerInput.actions["Right"];
            upAction.started -= OnUpStarted;
            upAction.canceled -= OnUpCanceled;

            downAction.started -= OnDownStarted;
            downAction.canceled -= OnDownCanceled;

            leftAction.started -= OnLeftStarted;
            leftAction.canceled -= OnLeftCanceled;


            rightAction.started -= OnRightStarted;
            rightAction.canceled -= OnRightCanceled;
        }

        private void OnUpStarted(InputAction.CallbackContext context)
        {
            // Pressing a key while its opposite is held suppresses the opposite, so the newest
            // direction takes over that axis.
            _isHoldKeys[0] = 1;
            if (_isHoldKeys[1] == 1)
            {
                _isHoldKeys[1] = -1; //长按下不能按
            }

            OnPressTVButton();
        }

        private void OnUpCanceled(InputAction.CallbackContext context)
        {
            // Releasing Up brings a suppressed Down back into effect and recomputes the offset to
            // point down.
            _isHoldKeys[0] = 0;
            //  1.某个键虚假按下，又恢复
            if (_isHoldKeys[1] == -1) //如果另一个键正虚假按下
            {
                _isHoldKeys[1] = 1; //这个键恢复按下
                OnPressTVButton();
                return;
            }

            //2.下键没有按下
            if (_isHoldKeys[1] == 0)
            {
                //有左右键按下，重置
                if (_isHoldKeys[2] == 1 || _isHoldKeys[3] == 1)
                {
                    // Drops the vertical part but keeps the hold; Up with Right, after Up is
                    // released, becomes (1,0).
                    OnPressTVButton();
                    return;
                }
            }

            // Also reached while Down is active, and there OnReleaseTVButton returns early.
            OnReleaseTVButton();
        }

        private void OnDownStarted(InputAction.CallbackContext context)
        {
            // Mirrors OnUpStarted with Up and Down swapped.
            _isHoldKeys[1] = 1;
            if (_isHoldKeys[0] == 1)
            {
                _isHoldKeys[0] = -1; //长按下不能按
            }

            OnPressTVButton();
        }

        private void OnDownCanceled(InputAction.CallbackContext context)
        {
            // Mirrors OnUpCanceled: a suppressed Up is restored, or the horizontal hold continues
            // without the vertical part.
            _isHoldKeys[1] = 0;
            //  1.某个键虚假按下，又恢复
            if (_isHoldKeys[0] == -1) //如果另一个键正虚假按下
            {
                _isHoldKeys[0] = 1; //这个键恢复按下
                OnPressTVButton();
                return;
            }

            //2.上键没有按下
            if (_isHoldKeys[0] == 0)
            {
                //有左右键按下，重置
                if (_isHoldKeys[2] == 1 || _isHoldKeys[3] == 1)
                {
                    OnPressTVButton();
                    return;
                }
            }

            OnReleaseTVButton();
        }

        private void OnLeftStarted(InputAction.CallbackContext context)
        {
            // Left and Right suppress each other in the same way as Up and Down.
            _isHoldKeys[2] = 1;
            if (_isHoldKeys[3] == 1)
            {
                _isHoldKeys[3] = -1; //长按下不能按
            }

            OnPressTVButton();
        }

        private void OnLeftCanceled(InputAction.CallbackContext context)
        {
            // A suppressed Right comes back into effect; otherwise a held vertical key keeps the
            // hold going with x reset.
            _isHoldKeys[2] = 0;
            //  1.某个键虚假按下，又恢复
            if (_isHoldKeys[3] == -1) //如果另一个键正虚假按下
            {
                _isHoldKeys[3] = 1; //这个键恢复按下
                OnPressTVButton();
                return;
            }

            //2.另一个键（右键）没有按下
            if (_isHoldKeys[3] == 0)
            {
                //有上下键按下，重置
                if (_isHoldKeys[0] == 1 || _isHoldKeys[1] == 1)
                {
                    OnPressTVButton();
                    return;
                }
            }

            OnReleaseTVButton();
        }

        private void OnRightStarted(InputAction.CallbackContext context)
        {
            // Mirrors OnLeftStarted.
            _isHoldKeys[3] = 1;
            if (_isHoldKeys[2] == 1)
            {
                _isHoldKeys[2] = -1; //长按下不能按
            }

            OnPressTVButton();
        }

        private void OnRightCanceled(InputAction.CallbackContext context)
        {
            // Mirrors OnLeftCanceled with Left and Right swapped.
            _isHoldKeys[3] = 0;
            //  1.某个键虚假按下，又恢复
            if (_isHoldKeys[2] == -1) //如果另一个键正虚假按下
            {
                _isHoldKeys[2] = 1; //这个键恢复按下
                OnPressTVButton();
                return;
            }

            //2.另一个键（左键）没有按下
            if (_isHoldKeys[2] == 0)
            {
                //有上下键按下，重置
                if (_isHoldKeys[0] == 1 || _isHoldKeys[1] == 1)
                {
                    OnPressTVButton();
                    return;
                }
            }

            OnReleaseTVButton();
        }
    }
}
