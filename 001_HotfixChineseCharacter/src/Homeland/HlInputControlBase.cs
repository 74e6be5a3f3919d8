/*
 * Holds the callbacks for one on-screen input and the finger it owns. HlCameraBaseWidget calls
 * OnBeginInput, OnInput and OnEndInput by touch phase, and asks IsIgnoreInputState whether the
 * finger should be handed to camera dragging. SetInputCallback must run first, because it creates
 * the lists used by RefreshHangingSpriteName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlInputControlBase
    {
        public string InputName { get; private set; }

        public int TouchId { get; private set; }

        private Action _startInputCallback;
        private Action<Touch> _onInputCallback;
        private Action _endInputCallback;
        private Action _forceEndInputCallback;

        /// <summary>
        /// Click-only mode is set by StartInput and cleared by EndInput and ForceEndInput.
        /// </summary>
        private bool _isOnlyClick;

        private Vector3 _startPos;
        
        protected List<string> _hangingSpriteName;
        protected List<string> _removeSpriteName;

        public virtual void SetInputCallback(string inputName, Action startInputCallback, Action<Touch> onInputCallback,
            Action endInputCallback, Action forceEndInpuCallback)
        {
            InputName = inputName;
            // Moves are not forwarded until SetTouchId gives a real id.
            TouchId = -1;
            _startInputCallback = startInputCallback;
            _onInputCallback = onInputCallback;
            _endInputCallback = endInputCallback;
            _forceEndInputCallback = forceEndInpuCallback;
            _hangingSpriteName = new List<string>();
            _removeSpriteName = new List<string>();
        }

        //使继承与ButtonInputBase的类目成员变量nputName值更新
        public void ResetInputName(string inputName)
        {
            InputName = inputName;
        }

        public void SetTouchId(int touchId)
        {
            TouchId = touchId;
        }

        public bool IsIgnoreInputState(Touch touch)
        {
            // Distance from the start point; starting at (100,100) and touching at (130,110) gives
            // about 31.6, so it returns true.
            if (_isOnlyClick && Vector3.Distance(_startPos, touch.position) > 30f)
            {
                //点击模式下且距离超过规定值 赋值为true
                return true;
            }

            return false;
        }

        /// <summary>
        /// 点击或长按可以开始时调用
        /// </summary>
        public virtual void StartInput(Transform parent = null, bool isOnlyClick = false, Vector3 startPos = default)
        {
            _isOnlyClick = isOnlyClick;
            _startPos = startPos;
        }

        /// <summary>
        /// 时间结束或触屏Cancel调用
        /// </summary>
        public virtual void EndInput()
        {
            _isOnlyClick = false; //关键参数 关闭点击模式
        }

        public void OnBeginInput(Touch touch)
        {
            _startInputCallback?.Invoke();
        }

        public void OnInput(Touch touch)
        {
            // Begin and end callbacks still fire when TouchId is -1; only moves are dropped.
            if (TouchId == -1) return;
            _onInputCallback?.Invoke(touch);
        }

        public void OnEndInput(Touch touch)
        {
            _endInputCallback?.Invoke();
        }

        public void ForceEndInput()
        {
            _isOnlyClick = false; //关键参数 关闭点击模式
            _forceEndInputCallback?.Invoke();
        }
        
        /// <summary>
        /// Returns names that were held before but are missing from spriteName, then replaces the
        /// held list with spriteName and sends enterCmd for every name in it, including names
        /// already held. The returned list is a reused field, cleared on the next call.
        /// </summary>
        public List<string> RefreshHangingSpriteName(List<string> spriteName,string enterCmd)
        {
            _removeSpriteName.Clear();
            for (int i = 0; i < _hangingSpriteName.Count; i++)
            {
                if (!spriteName.Contains(_hangingSpriteName[i]))
                {
                    _removeSpriteName.Add(_hangingSpriteName[i]);
                }
            }
            _hangingSpriteName.Clear();
            _hangingSpriteName.AddRange(spriteName);
            for (int i = 0; i < _hangingSpriteName.Count; i++)
            {
                AppCore.Facade.SendNotification(enterCmd, _hangingSpriteName[i]);
            }

            return _removeSpriteName;
        }

        public bool CheckIsExistSpriteName(string spriteName)
        {
            return _hangingSpriteName.Contains(spriteName);
        }
    }
}
