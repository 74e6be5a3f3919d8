/*
 * Shows one of several short status tips (device space, offline, no network, data-plan limits),
 * chosen by a SimpleTipType in data[0]. On each show, OnShowed clears every panel when the type
 * changes, kills any pending timer, reads the optional auto-hide and voice flags and calls
 * ShowTip. ShowTip activates the matching panel, picking a TV variant where one exists, and sets a
 * per-type duration. When auto-hide is on, a timer tween then calls Hide. Two notices also act on
 * the window: a network-connected notice closes a no-network tip, and appcmd_simple_tip_enter
 * routes to the parent-center map. The tip buttons open system settings or the parent center.
 */
using static Hotfix.AppCore;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter
{
    using System.Collections.Generic;
    using System;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// UI_Wnd_SimpleTip
    /// </summary>
    public class UI_Wnd_SimpleTipMediator : ViewMediator
    {
        /// <summary>
        /// UI_Wnd_SimpleTip
        /// </summary>
        public const string NAME = "UI_Wnd_SimpleTipMediator";

        /// <summary>
        /// UI_Wnd_SimpleTip视图对象
        /// </summary>
        private readonly UI_Wnd_SimpleTipView _view;

        /// <summary>
        /// From data[1], true when absent. Decides whether ShowTip starts the hide timer.
        /// </summary>
        private bool _isAutoHide;
        /// <summary>
        /// From data[2], true when absent. The 使用流量提示 type plays no voice either way.
        /// </summary>
        private bool _isPlayVoice;
        /// <summary>
        /// Remembers the last shown type so a repeat show can skip ResetState and so the connected
        /// notice can tell whether the visible tip is 使用流量提示's no-network sibling, 无网络提示.
        /// </summary>
        private SimpleTipType _currentTipType;

        /// <summary>
        /// The auto-hide timer. It is killed on each show, in Hide and in OnRemoved, so a stale
        /// timer cannot close a newer tip early.
        /// </summary>
        private Tween _tween;

        private GameProxy _gameProxy;
        private ConfigProxy _configProxy;
        private bool _isTV;
        /// <summary>
        /// Set by ShowTip per type: 15 s, 10 s or 5 s. A type not matched in the switch keeps the
        /// previous value, 3 s at first.
        /// </summary>
        private float _showTime = 3f;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="viewComponent">视图对象</param>
        public UI_Wnd_SimpleTipMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_SimpleTipView;
        }

        /// <summary>
        /// 监听通知
        /// </summary>
        public override List<string> ListenNotices()
        {
            var notificationList = new List<string>();
            notificationList.Add("networkstatuscmds_network_connected");
            notificationList.Add("appcmd_simple_tip_enter");
            return notificationList;
        }

        /// <summary>
        /// 通知处理
        /// </summary>
        /// <param name="name">通知名称</param>
        /// <param name="args">通知数据</param>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "networkstatuscmds_network_connected":
                    // Only a no-network tip is dismissed when the connection returns. Other tip
                    // types stay until their timer or the user closes them.
                    if (_currentTipType == SimpleTipType.无网络提示)
                    {
                        Hide();
                    }

                    break;
                case "appcmd_simple_tip_enter":
                    // This is the notice name OnClickOpenParentCenter passes to the verification
                    // step, handled here by EnterParentCenter.
                    EnterParentCenter();
                    break;
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void OnInitData()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        public override void OnInitWidget()
        {
        }

        /// <summary>
        /// 视图注册事件
        /// </summary>
        protected override void OnRegistered()
        {
            _view.OpenSet_Button.onClick.AddListener(OnClickOpenSetNetwork);
            _view.OpenParentCenter_Button.onClick.AddListener(OnClickOpenParentCenter);
            _view.EnterParentCenter_Button.onClick.AddListener(OnClickOpenParentCenter);
            // Read once at registration. It selects between the normal and the TV panels in
            // ShowTip.
            _isTV = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// 视图移除事件
        /// </summary>
        protected override void OnRemoved()
        {
            _view.OpenSet_Button.onClick.RemoveAllListeners();
            _view.OpenParentCenter_Button.onClick.RemoveAllListeners();
            _view.EnterParentCenter_Button.onClick.RemoveAllListeners();
            // Kill(false) does not fire OnComplete, so removing the view does not also call Hide.
            _tween?.Kill(false);
        }

        public override void OnShowed()
        {
            // Without a tip type there is nothing to show, so the window closes at once.
            if (_view.data == null || _view.data.Length == 0)
            {
                Hide();
                return;
            }

            var tipType = (SimpleTipType)_view.data[0];
            // Panels are cleared only on a type change. Repeating the same type leaves its panel
            // active and just restarts the timer.
            if (_currentTipType != tipType)
            {
                ResetState();
            }

            // Stops the previous countdown before ShowTip may start a new one, so a repeat show
            // extends the tip's time and does not stack timers.
            _tween?.Kill(false);

            _currentTipType = tipType;
            // Example: data = {无网络提示} gives auto-hide and voice both true. On a TV,
            // NetworkUnConnectedTV is shown, a voice plays, and Hide runs after 10 s.
            if (_view.data.Length > 1)
            {
                _isAutoHide = (bool)_view.data[1];
            }
            else
            {
                _isAutoHide = true;
            }

            if (_view.data.Length > 2)
            {
                _isPlayVoice = (bool)_view.data[2];
            }
            else
            {
                _isPlayVoice = true;
            }

            ShowTip();
        }

        private void ShowTip()
        {
            switch (_currentTipType)
            {
                case SimpleTipType.设备空间不足:
                    _showTime = 15f;
                    _view.DeviceSpaceTip.SetActive(true);
                    if (_isPlayVoice)
                    {
                        // The Token argument lets the async playback be cancelled together with
                        // this mediator's token.
                        Audio.Voice.PlayAsync("_com/audio/voice/vhzty00001.ogg", Token);
                    }

                    break;
                case SimpleTipType.离线状态提醒:
                    _showTime = 15f;
                    _view.OfflineTip.SetActive(true);
                    if (_isPlayVoice)
                    {
                        Audio.Voice.PlayAsync("_com/audio/voice/vhzty00001.ogg", Token);
                    }

                    break;
                case SimpleTipType.无网络提示:
                    _showTime = 10f;
                    // The three network and data types each have a TV panel. Only one of the pair
                    // is activated, and ResetState clears both.
                    if (_isTV)
                    {
                        _view.NetworkUnConnectedTV.SetActive(true);
                    }
                    else
                    {
                        _view.NetworkUnConnected.SetActive(true);
                    }

                    if (_isPlayVoice)
                    {
                        Audio.Voice.PlayAsync("_com/audio/voice/vhzty00004.ogg", new PlayOptions()
                        {
                            PlayPolicy = PlayPolicy.Single
                        }, Token);
                    }

                    break;
                case SimpleTipType.流量不足提示:
                    _showTime = 10f;
                    if (_isTV)
                    {
                        _view.NetFlowOverTV.SetActive(true);
                    }
                    else
                    {
                        _view.NetFlowOver.SetActive(true);
                    }

                    if (_isPlayVoice)
                    {
                        Audio.Voice.PlayAsync("_com/audio/voice/vhzty00004.ogg", new PlayOptions()
                        {
                            PlayPolicy = PlayPolicy.Single
                        }, Token);
                    }

                    break;
                // This type shows its panel with no voice, regardless of _isPlayVoice.
                case SimpleTipType.使用流量提示:
                    _showTime = 5f;
                    if (_isTV)
                    {
                        _view.UseNetFlowTV.SetActive(true);
                    }
                    else
                    {
                        _view.UseNetFlow.SetActive(true);
                    }

                    break;
            }

            if (_isAutoHide)
            {
                // An empty tween from 0 to 1 serves purely as a timer. SetUpdate(true) makes it
                // run independent of Time.timeScale, and SetLink kills it with the view object.
                _tween = DOTween.To(() => 0, x => { }, 1, _showTime)
                    .OnComplete(Hide).SetUpdate(true).SetLink(_view.gameObject);
            }
        }

        /// <summary>
        /// Deactivates all eight panels, normal and TV, so only the newly chosen one ends up
        /// visible.
        /// </summary>
        private void ResetState()
        {
            _view.DeviceSpaceTip.SetActive(false);
            _view.OfflineTip.SetActive(false);
            _view.NetworkUnConnected.SetActive(false);
            _view.NetFlowOver.SetActive(false);
            _view.UseNetFlow.SetActive(false);
            _view.NetworkUnConnectedTV.SetActive(false);
            _view.NetFlowOverTV.SetActive(false);
            _view.UseNetFlowTV.SetActive(false);
        }

        private void Hide()
        {
            AppCore.UI.Hide(Main.UIs.WndSimpleTip);
            _tween?.Kill();
        }

        private void OnClickOpenSetNetwork()
        {
            ChineseCharacterUtility.OpenSettings();
        }

        private void OnClickOpenParentCenter()
        {
            // Three outcomes. If the parent center is already open, the tip closes and a toast
            // points the user to the settings tab. If a parent center is configured, it opens on
            // tab 1. Otherwise a verification step is requested.
            var isShowParentCenter = AppCore.UI.IsShowing(Hotfix.ChineseCharacter.Main.UIs.WndParentCenter);
            if (isShowParentCenter)
            {
                Hide();
                SendNotification("appcmd_skip_show_toast", "请点击切换到“学习设置”界面进行修改");
            }
            else if (_configProxy.HasParentCenter())
            {
                SendNotification("globaleventhandlecmds_open_parent_center", 1, false); //切换页签到“学习设置”
            }
            else
            {
                // The second argument is the notice this mediator listens for, which leads on to
                // EnterParentCenter.
                SendNotification("appcmd_open_verification",
                    "appcmd_simple_tip_enter");
            }
        }

        private void EnterParentCenter()
        {
            Hide();
            // Sets the forced entry type before reloading the current map, so the load lands on
            // 家长中心_学习设置.
            _gameProxy.SetMapForceEnterType(MapForceEnterType.家长中心_学习设置);
            SendNotification("appcmd_load_map", _gameProxy.CurrentMapID);
        }
    }
}
