/*
 * Logged-out panel of the account page. On a foreign channel, Initialize disables the head button,
 * hides the normal login button and shows the GoogleLogin and GoogleRegister buttons. Otherwise
 * the head and login buttons open login and, on TV, the login button is registered with the
 * remote-control commands. Login and register clicks share one one-second throttle. RefreshView
 * only acts on TV, where it makes the login button the default focus item.
 */
using UnityEngine.Events;

namespace Hotfix.ChineseCharacter
{
    public class UnLoginWidget : BaseWidget
    {
        /// <summary>
        /// Shared by both click handlers, so a login tap also blocks a register tap for one second,
        /// and the other way round.
        /// </summary>
        private float _lastClickTime;
        #region 生命周期

        protected override void Initialize()
        {
            base.Initialize();

            if (ChineseCharacterUtility.IsForeignChannel())
            {
                // The head button is disabled, not hidden, and gets no listener on this path.
                Head_Button.enabled = false;
                LoginObj.SetActive(false);
                GoogleLoginObj.SetActive(true);
                GoogleRegisterObj.SetActive(true);
                // The GoogleLogin button uses the same handler as the normal login button.
                GoogleLogin_Button.onClick.AddListener(OnClickLoginBtn);
                GoogleRegister_Button.onClick.AddListener(OnClickGoogleRegisterBtn);
            }
            else
            {
                Head_Button.onClick.AddListener(OnClickLoginBtn);
                Login_Button.onClick.AddListener(OnClickLoginBtn);
                BindTvButtons();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // All four buttons are cleared, whichever branch wired them.
            Head_Button.onClick.RemoveAllListeners();
            Login_Button.onClick.RemoveAllListeners();
            GoogleLogin_Button.onClick.RemoveAllListeners();
            GoogleRegister_Button.onClick.RemoveAllListeners();
        }

        #endregion

        #region  按钮事件

        /// <summary>
        /// 点击【登录/头像】按钮
        /// </summary>
        private void OnClickLoginBtn()
        {
            // Example: with the last accepted click at 10.2 s, a tap at 10.9 s is ignored (0.7 <
            // 1) and one at 11.3 s goes through. Since _lastClickTime starts at 0, taps in the
            // first second after startup are also ignored.
            if (UnityEngine.Time.realtimeSinceStartup - _lastClickTime < 1)
            {
                return;
            }
            _lastClickTime = UnityEngine.Time.realtimeSinceStartup;
            // The login source is sent as its enum name string.
            AppCore.Facade.SendNotification("appcmd_open_login", LoginSource.家长中心账户中心.ToString());
        }

        /// <summary>
        /// 点击谷歌注册
        /// </summary>
        private void OnClickGoogleRegisterBtn()
        {
            if (UnityEngine.Time.realtimeSinceStartup - _lastClickTime < 1)
            {
                return;
            }
            // The time is stamped before the network check, so an offline tap still starts the
            // one-second window.
            _lastClickTime = UnityEngine.Time.realtimeSinceStartup;
            NetworkStatusProxy networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            bool isConnected = networkStatusProxy.CheckNetworkConnected();
            if (!isConnected)
            {
                //网络异常提示
                AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
                return;
            }

            NativeProtocolProxy nativeProtocol = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            // Registration is opened through native code only when the network check passes.
            nativeProtocol.ShowRegister();
        }

        #endregion

        private void BindTvButtons()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            
            // Registers LoginObj, not the head button, as the TV focus target.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", "UI_Wnd_ParentCenterMediator", ParentCenterTVButtonType.登录头像, LoginObj);
        }
        
        public void RefreshView()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            
            // Called from AccountViewWidget.RefreshView each time the logged-out panel is shown.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", "UI_Wnd_ParentCenterMediator", LoginObj);
        }
        
        public UnityEngine.GameObject HeadObj
        {
            get;
            private set;
        }
        public UnityEngine.UI.Button Head_Button
        {
            get;
            private set;
        }
        public UnityEngine.GameObject LoginObj
        {
            get;
            private set;
        }
        public UnityEngine.UI.Button Login_Button
        {
            get;
            private set;
        }
        public UnityEngine.GameObject GoogleLoginObj
        {
            get;
            private set;
        }
        public UnityEngine.UI.Button GoogleLogin_Button
        {
            get;
            private set;
        }
        public UnityEngine.GameObject GoogleRegisterObj
        {
            get;
            private set;
        }
        public UnityEngine.UI.Button GoogleRegister_Button
        {
            get;
            private set;
        }   

        protected UnLoginWidget(UnityEngine.Transform trans) : base(trans)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Paths are found under this widget's transform, and each object's Button component is
            // read right after it.
            this.HeadObj = BaseView.FindObject("登录/头像", this.transform);
            this.Head_Button = this.HeadObj.GetComponent<UnityEngine.UI.Button>();
            this.LoginObj = BaseView.FindObject("登录/登录按钮", this.transform);
            this.Login_Button = this.LoginObj.GetComponent<UnityEngine.UI.Button>();
            this.GoogleLoginObj = BaseView.FindObject("登录/谷歌登录", this.transform);
            this.GoogleLogin_Button = this.GoogleLoginObj.GetComponent<UnityEngine.UI.Button>();
            this.GoogleRegisterObj = BaseView.FindObject("登录/谷歌注册", this.transform);
            this.GoogleRegister_Button = this.GoogleRegisterObj.GetComponent<UnityEngine.UI.Button>();
        }
    }

}
