/*
 * Shows a low-storage notice guarded by a parent check. Both buttons request the verification
 * window with PARENTTIP_VER as its argument, and _isOpenSetting records which button was used.
 * When a PARENTTIP_VER notice arrives, VerificationPass opens the device settings if confirm
 * started it, then hides the window and unregisters the back-key handler.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 这是一个弹窗，空间不足的弹窗(家长验证，首次不通过弹窗，返回拉起设置按钮)
    /// </summary>
    public class UI_Wnd_ParentTipMediator : ViewMediator
    {
        #region 成员变量

        /// <summary>
        /// 视图标识, 值为 "UI_Wnd_ParentTipMediator"
        /// </summary>
        public new const string NAME = "UI_Wnd_ParentTipMediator";

        private readonly UI_Wnd_ParentTipView _view;
        /// <summary>
        /// True only after the confirm button; cleared by the close button and by each show.
        /// </summary>
        private bool _isOpenSetting;

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public UI_Wnd_ParentTipMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ParentTipView;
        }

        #region 通知

        /// <summary>
        /// 获取通知监听名称列表
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            var noticeList = new List<string>();
            noticeList.Add(AppCmd.PARENTTIP_VER);
            return noticeList;
        }
        
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // 处理通知: 监听家长验证界面通过调用
                case AppCmd.PARENTTIP_VER:
                    VerificationPass();
                    break;
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 初始化界面数据
        /// </summary>
        /// <remarks>可重写此方法，以实现初始化界面数据的逻辑</remarks>
        public override void OnInitData()
        {
        }

        /// <summary>
        /// 初始化界面组件
        /// </summary>
        /// <remarks>可重写此方法, 以实现初始化界面组件的逻辑</remarks>
        public override void OnInitWidget()
        {
        }

        #endregion

        #region 内部方法

        /// <summary>
        /// 注册
        /// </summary>
        protected override void OnRegistered()
        {
            _view.Close_Button.onClick.AddListener(OnClickClose);
            _view.Confirm_Button.onClick.AddListener(OnClickConfirm);
        }

        /// <summary>
        /// 移除
        /// </summary>
        protected override void OnRemoved()
        {
            _view.Close_Button.onClick.RemoveAllListeners();
            _view.Confirm_Button.onClick.RemoveAllListeners();
            
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        
        /// <summary>
        /// 当 UI 的显示过程结束, 过渡动画播放完毕时, 调用此方法, 子类重写此方法可监听此时刻
        /// </summary>
        public override void OnShowed()
        {
            base.OnShowed();
            _isOpenSetting = false;
            var msg = "设备空间不足，请及时清理闲置应用，释放空间。";
            // A non-empty data array replaces the default message with data[0].
            if (_view.data.Length > 0)
                msg = _view.data[0].ToString();
            SetMessage(msg);
            Audio.Voice.PlayAsync("_com/audio/voice/vhzty00001.ogg", Token, false);
            SendNotification("appcmd_hide_guide");
            
            // Registered only when the back button is enabled; both VerificationPass and OnRemoved
            // unregister it.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }
        
        private void SetMessage(string msg)
        {
            _view.Title_TextMeshProUGUI.text = msg;
        }

        private void OnClickClose()
        {
            // Cleared so that a later pass only hides the window without opening settings.
            _isOpenSetting = false;
            // 拉起家长验证窗口
            SendNotification(AppCmd.OPEN_VERIFICATION, AppCmd.PARENTTIP_VER);
        }

        private bool OnPressEscape()
        {
            // The back key behaves like close and always returns true.
            OnClickClose();
            return true;
        }
        
        private void VerificationPass()
        {
            // For example, confirm then a pass opens the settings and hides the window, while
            // close then a pass only hides it.
            if (_isOpenSetting)
            {
                ChineseCharacterUtility.OpenSettings();
            }

            AppCore.UI.Hide(Main.UIs.WndParentTip);
            
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private void OnClickConfirm()
        {
            _isOpenSetting = true;
            // 拉起家长验证窗口
            SendNotification(AppCmd.OPEN_VERIFICATION, AppCmd.PARENTTIP_VER);
            
        }
        #endregion
    }
}
