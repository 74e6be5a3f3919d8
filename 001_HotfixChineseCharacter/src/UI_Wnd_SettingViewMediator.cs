/*
 * Runs a reusable confirm/cancel dialog whose text and follow-up commands come from the view's
 * data array on each show. OnInitData records the title's prefab font size. OnRegistered wires the
 * buttons, and OnShowed hides the guide, fills the dialog, plays a voice clip and, when the back
 * button is enabled, registers an escape handler. Confirm, close, cancel and escape all go through
 * Hide, which stops the voice, hides the window, restores the title and drops the escape handler.
 * Hide then sends the stored command if one is set. The mediator subscribes to no notices.
 */
using static Hotfix.AppCore;
using App.Main;
using static XPI.Aud;
using EscapeHandler = App.Main.EscapeHandler;

namespace Hotfix.ChineseCharacter
{
    using System.Collections.Generic;
    using DG.Tweening;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// UI_Wnd_SettingView
    /// </summary>
    public class UI_Wnd_SettingViewMediator : ViewMediator
    {
        /// <summary>
        /// UI_Wnd_SettingView
        /// </summary>
        public const string NAME = "UI_Wnd_SettingViewMediator";
        
        /// <summary>
        /// UI_Wnd_SettingView视图对象
        /// </summary>
        private readonly UI_Wnd_SettingViewView _view;

        /// <summary>
        /// Notice names supplied by the caller through data[1] and data[2]. An empty string means
        /// the button only closes the dialog.
        /// </summary>
        private string _confirmCmd;
        private string _cancelCmd;
        /// <summary>
        /// The title's font size as set in the prefab. A show with no size argument uses it, and
        /// Hide restores it.
        /// </summary>
        private float _defaultSize;
        

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="viewComponent">视图对象</param>
        public UI_Wnd_SettingViewMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_SettingViewView;
        }
        
        /// <summary>
        /// 监听通知
        /// </summary>
        public override List<string> ListenNotices()
        {
            // A null list means this mediator subscribes to no notices, so HandleNotices is never
            // given work.
            return null;
        }

        /// <summary>
        /// 通知处理
        /// </summary>
        /// <param name="name">通知名称</param>
        /// <param name="args">通知数据</param>
        public override void HandleNotices(string name, object[] args)
        {

        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void OnInitData()
        {
            _defaultSize = _view.Title_TextMeshProUGUI.fontSize;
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
            _view.Confirm_Button.onClick.AddListener(OnClickConfirm);
            _view.Close_Button.onClick.AddListener(OnClickClose);
            // Close and Cancel share one handler, so both send the cancel command.
            _view.Cancel_Button.onClick.AddListener(OnClickClose);
        }

        /// <summary>
        /// 视图移除事件
        /// </summary>
        protected override void OnRemoved()
        {
            _view.Confirm_Button.onClick.RemoveAllListeners();
            _view.Close_Button.onClick.RemoveAllListeners();
            _view.Cancel_Button.onClick.RemoveAllListeners();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        public override void OnShowed()
        {
            base.OnShowed();
            
            //强制引导隐藏
            SendNotification("appcmd_hide_guide");
            
            // Data layout: [0] title text, [1] confirm notice, [2] cancel notice, [3] show close
            // button, [4] confirm label, [5] font size as int. Only [0] is required. For example,
            // {"Delete?", "cmd_ok"} shows the text at the default size with the label 确定 and no
            // close button; Confirm sends cmd_ok and Cancel sends nothing.
            var infoText = _view.data[0].ToString();
            _confirmCmd = _view.data.Length > 1 ? _view.data[1].ToString() : "";
            _cancelCmd = _view.data.Length > 2 ? _view.data[2].ToString() : "";
            var isNeedCloseBtn = _view.data.Length > 3 && (bool)_view.data[3];
            var confirmShowText = _view.data.Length > 4 ? _view.data[4].ToString() : "确定";
            var infoSize = _view.data.Length > 5 ? (int)_view.data[5] : _defaultSize;
            SetInfo(infoText, infoSize, confirmShowText, isNeedCloseBtn);

            Audio.Voice.Play("_com/audio/voice/vhzty00001.ogg");
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                // Registered on every show and unregistered in Hide and OnRemoved, so escape
                // routes here only while the dialog is open.
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// 设置弹窗信息
        /// </summary>
        /// <param name="infoText">弹窗提示信息</param>
        /// <param name="infoSize">弹窗提示信息文字size</param>
        /// <param name="confirmText">确认按钮文本</param>
        /// <param name="isNeedCloseBtn">是否需要显示关闭按钮</param>
        private void SetInfo(string infoText, float infoSize, string confirmText, bool isNeedCloseBtn)
        {
            _view.Title_TextMeshProUGUI.text = infoText;
            _view.Title_TextMeshProUGUI.fontSize = infoSize;
            _view.Close.SetActive(isNeedCloseBtn);
            _view.Confirm_title_TextMeshProUGUI.text = confirmText;
        }

        private void OnClickConfirm()
        {
            // Hide runs before the command is sent, so a handler that reopens this window is not
            // followed by a Hide.
            Hide();
            if (!string.IsNullOrEmpty(_confirmCmd))
            {
                SendNotification(_confirmCmd);
            }
        }

        private void OnClickClose()
        {
            Hide();
            if (!string.IsNullOrEmpty(_cancelCmd))
            {
                SendNotification(_cancelCmd);
            }
        }

        private void Hide()
        {
            // Looks up the voice started in OnShowed by the same path and stops it if it is still
            // known to the voice channel.
            XPI.Aud.IAudioControl control = Audio.Voice.GetInfo("_com/audio/voice/vhzty00001.ogg");
            control?.Stop();
            //重置ui预制体的状态，避免在combine材质下关闭窗口导致下次OnShowed时其他文字提示显示不正常
            AppCore.UI.Hide(Main.UIs.WndSettingView);
            _view.Title_TextMeshProUGUI.text = "";
            // Restores the prefab size so a later show without a size argument does not inherit a
            // custom one.
            _view.Title_TextMeshProUGUI.fontSize = _defaultSize;
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        
        /// <summary>
        /// Escape behaves exactly like the close button and returns true to EscapeHandler.
        /// </summary>
        private bool OnPressEscape()
        {
            OnClickClose();
            return true;
        }
    }
}
