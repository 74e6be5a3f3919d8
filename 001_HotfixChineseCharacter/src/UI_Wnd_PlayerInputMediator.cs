/*
 * Passes app-level pause and button-listen notices to a PlayerInputWidget hosted on the
 * player-input window. OnInitWidget creates the widget and switches button listening on at once.
 * HandleNotices then forwards each of the three subscribed notices to the widget. Each call uses
 * ?., so a notice that arrives before the widget exists is dropped and does not throw.
 */
using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// UI_Wnd_PlayerInput
    /// </summary>
    public class UI_Wnd_PlayerInputMediator : ViewMediator
    {
        /// <summary>
        /// UI_Wnd_PlayerInput
        /// </summary>
        public const string NAME = "UI_Wnd_PlayerInputMediator";
        
        /// <summary>
        /// UI_Wnd_PlayerInput视图对象
        /// </summary>
        private readonly UI_Wnd_PlayerInputView _view;

        /// <summary>
        /// Set in OnInitWidget and null before that, which is why every forwarding call is
        /// null-conditional.
        /// </summary>
        private PlayerInputWidget _playerInputWidget;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="viewComponent">视图对象</param>
        public UI_Wnd_PlayerInputMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_PlayerInputView;
        }
        
        /// <summary>
        /// 监听通知
        /// </summary>
        public override List<string> ListenNotices()
        {
            var notificationList = new List<string>();
            notificationList.Add("appcmd_application_pause");
            notificationList.Add("appcmd_click_pause_button");
            notificationList.Add("appcmd_player_input_button_listen_switch");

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
                // The pause button carries no payload, so it always reports paused = true.
                case "appcmd_click_pause_button":
                    _playerInputWidget?.OnPause(true);
                    break;
                case "appcmd_application_pause":
                    // The application-pause notice carries its paused state as a bool in args[0],
                    // so both pausing and resuming are forwarded.
                    _playerInputWidget?.OnPause((bool) args[0]);
                    break;
                case "appcmd_player_input_button_listen_switch":
                    // args[0] turns the widget's button listening on or off. OnInitWidget sets the
                    // initial state to on.
                    _playerInputWidget?.ButtonListenSwitch((bool)args[0]);
                    break;
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void OnInitData()
        { }

        /// <summary>
        /// 初始化组件
        /// </summary>
        public override void OnInitWidget()
        {
            _playerInputWidget = AddWidget<PlayerInputWidget>(_view.PlayerInput.transform);
            // Button listening starts enabled as soon as the widget is created, before any switch
            // notice arrives.
            _playerInputWidget.ButtonListenSwitch(true);
        }

        /// <summary>
        /// 视图注册事件
        /// </summary>
        protected override void OnRegistered()
        { }

        /// <summary>
        /// 视图移除事件
        /// </summary>
        protected override void OnRemoved()
        { }
    }
}
