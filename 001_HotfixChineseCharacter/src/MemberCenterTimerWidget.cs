/*
 * Shows a countdown for a limited-time member offer, computed from a proxy-supplied value against
 * the local clock and redrawn once a second by a scene interval timer. Show sets the shown flag
 * and callback and starts the timer. RefreshCheck, DisConnectNet and ReConnectNet do nothing until
 * that flag is set. Hide stops the timer and reports false through the same callback.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using TMPro;
using XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 限时优惠组件
    /// </summary>
    public class MemberCenterTimerWidget : BaseWidget
    { 
        NativeProtocolProxy _nativeProtocolProxy;
        NetworkStatusProxy _networkStatusProxy;
        long _leftTime;

        private ITimeHandler _timeHandler;

        bool _isShow = false;
        Action<bool> _showCallback;
        
        protected override void Initialize()
        {
            base.Initialize();
            _nativeProtocolProxy =
                AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _networkStatusProxy =
                AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_timeHandler);
            }
        }
        
        /// <summary>
        /// Divides the proxy value by 1000 and subtracts the converted local time, giving the whole
        /// seconds that SetTime counts down.
        /// </summary>
        void CheckLeftTime()
        {
            var localTime = ChineseCharacterUtility.ConvertDateTimeInt(DateTime.Now);
            var serverTime = (int)(_nativeProtocolProxy.GetLeftCountDownTime() / 1000);
            _leftTime = serverTime - localTime;
        }

        public void RefreshCheck()
        {
            if (!_isShow)
            {
                return;
            }
            
            // An inactive widget may have been hidden by a network drop or by expiry, so it reruns
            // all of Show's checks instead of only redrawing.
            if (gameObject.activeSelf)
            {
                CheckLeftTime();
                SetTime();
            }
            else
            {
                Show(_showCallback);
            }
        }

        public void DisConnectNet()
        {
            if (!_isShow)
            {
                return;
            }
            
            if(!gameObject.activeSelf)
                return;
            
            Hide();
        }
        
        public void ReConnectNet()
        {
            if (!_isShow)
            {
                return;
            }
            Show(_showCallback);
        }
        
        /// <summary>
        /// The channel and audit checks return before the flag is set, so later refresh or
        /// reconnect calls stay ignored. Later early returns leave the flag set, so those calls
        /// retry Show.
        /// </summary>
        public void Show(Action<bool> showAction)
        {
            if (ChineseCharacterUtility.IsForeignChannel())
            {
                return;
            }

            var auditState = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").GetAuditState();
            if (auditState)
            {
                return;
            }
            
            _isShow = true;
            _showCallback = showAction;
            CheckLeftTime();
            // Only 3 < _leftTime <= 86400 seconds is displayed.
            if (_leftTime <= 3 || _leftTime > 24 * 60 * 60)
            {
                Log.Info("会员中心优惠时间不足3秒/超过24小时，不显示会员中心倒计时 " + _leftTime);
                // 会员中心优惠时间不足3秒/超过24小时，不显示会员中心倒计时
                return;
            }

            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                Log.Info("断网不展示倒计时");
                return;
            }
            
            SetTime();

            // Removes any earlier interval first so the countdown never ticks twice per second.
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_timeHandler);
            }

            _timeHandler = SGlobal.CurrentScene.Time.AddInterval(SGlobal.CurrentScene, SetTime, 1f, true, false);
            gameObject.SetActive(true);
            _showCallback?.Invoke(true);
        }

        /// <summary>
        /// Draws the current value, then decrements it. For example, 3725 gives hours 1, min 2,
        /// second 5 and shows "01:02:05", then becomes 3724.
        /// </summary>
        void SetTime()
        {
            if (_leftTime <= 0)
            {
                Hide();
                return;
            }
            
            int hours =Mathf.FloorToInt((_leftTime / 3600));
            int min = Mathf.FloorToInt((_leftTime - hours * 3600) / 60);
            long second = _leftTime - hours * 3600 - min * 60;

            _time.text = $"{hours:00}:{min:00}:{second:00}";
            _leftTime--;

            // After "00:00:00" is drawn the value drops to -1 and the widget hides at once.
            if (_leftTime < 0)
            {
                Hide();
            }
        }

        /// <summary>
        /// _isShow stays true, so ReConnectNet or RefreshCheck can show the widget again.
        /// </summary>
        void Hide()
        {
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_timeHandler);
            }
            gameObject.SetActive(false);
            _showCallback?.Invoke(false);
        }

        private TextMeshProUGUI _time;

        public MemberCenterTimerWidget(Transform trans) : base(trans)
        {
        }

        protected MemberCenterTimerWidget(Transform trans, object parent) : base(trans, parent)
        {
        }

        /// <summary>
        /// The countdown text is taken from the child object named "Time" under this widget's
        /// transform.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            _time = BaseView.FindObject("Time", transform).GetComponent<TextMeshProUGUI>();
        }
    }
}
