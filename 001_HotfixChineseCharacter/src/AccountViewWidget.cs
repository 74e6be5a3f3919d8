/*
 * Builds the account page of the parent center. Initialize sets up one of two bottom bars: a
 * single privacy-center button on preinstall or TV builds, or three policy links otherwise. It
 * also writes the version label, attaches the logged-out panel, the logged-in panel and the
 * baby-info editor as child widgets, and fetches the proxies. Enter activates the object and calls
 * LoadData, which goes to RefreshView. RefreshView asks GameProxy whether an account is logged in
 * and shows exactly one of the two panels. The public methods pass confirmations, avatar changes
 * and network state on to the logged-in panel, and Initialize reads properties that only
 * InitFinder assigns.
 */
using System;
using Babybus.Evo.Gestures;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 账户中心
    /// </summary>
    public class AccountViewWidget : ParentCenterViewBaseWidget
    {
        #region 资源路径

        public const string AB = "_com#accountcenter/prefab/accountview.prefab";

        #endregion

        /// <summary>
        /// Child panels created in Initialize; only one is visible at a time, chosen by
        /// ChangeViewState.
        /// </summary>
        private UnLoginWidget _unLogin;
        private LoginedWidget _logined;
        

        /// <summary>
        /// Looked up by name in Initialize and used by RefreshView, the button handlers and the
        /// public forwarders.
        /// </summary>
        private StorageAccountDataProxy _accountDataProxy;
        private StorageBabyInfoProxy _babyInfoProxy;
        private NativeProtocolProxy _protocol;
        private GameProxy _gameProxy;

        protected override void Initialize()
        {
            // The click is bound to the version label's parent object, not to the label itself.
            GesturesExtension.OnClick(Version.transform.parent.gameObject, OnClickVersion);
            // 显示预装底板部
            if (ChineseCharacterUtility.IsPreinstall() || ChineseCharacterUtility.IsTV())
            {
                ShowPreinstallView();
            }
            else
            {
                ShowNormalView();
            }

            // Two spaces separate version and channel, e.g. version 1.2.0 shows "版本：1.2.0  "
            // followed by the channel value.
            Version_TextMeshProUGUI.text = "版本：" + UnityEngine.Application.version +"  "+  XPI.Sys.Info.Channel;

            _unLogin = this.AddWidget<UnLoginWidget>(UnLoginObj.transform);
            _logined = this.AddWidget<LoginedWidget>(LoginedObj.transform);
            EditorBabyInfoWidget userInfo = this.AddWidget<EditorBabyInfoWidget>(this.UserInfoObj.transform);

            // The logged-in panel receives the info editor, a logout handler that only shows a
            // confirmation tip, and a phone-binding callback that reloads this view.
            _logined.SetCallback(userInfo, OnClickLoginOutBtn, BindPhoneCallback);

            this._accountDataProxy = AppCore.Facade.GetProxy<StorageAccountDataProxy>("StorageAccountDataProxy");
            this._babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            this._protocol = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            this._gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
        }

        private void ShowPreinstallView()
        {
            Bottom.SetActive(false);
            PreinstallBottom.SetActive(true);
            PrivacyCenter_Button.onClick.AddListener(PrivacyCenterButtonOnClick);

            // Preinstall builds that are not TV stop here; TV builds also register the button with
            // the remote-control commands.
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            // Registers the privacy-center button under the parent-center mediator so the remote
            // cursor can reach it, then turns on cursor rotation at the edge for that entry.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", "UI_Wnd_ParentCenterMediator", ParentCenterTVButtonType.预装隐私中心, PrivacyCenter_Button.gameObject);
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_member_auto_rotate_cursor_at_edge", "UI_Wnd_ParentCenterMediator", ParentCenterTVButtonType.预装隐私中心, true);
        }

        private void ShowNormalView()
        {
            Bottom.SetActive(true);
            PreinstallBottom.SetActive(false);
            PrivacyPolicy_Button.onClick.AddListener(PrivacyPolicyButtonOnClick);
            UserAgreement_Button.onClick.AddListener(UserAgreementButtonOnClick);
            ChildrenPrivacy_Button.onClick.AddListener(ChildrenPrivacyButtonOnClick);

            // 海外或者苹果(ios)审核包去掉儿童隐私保护指引
            if (XPI.Sys.Info.IsIOSPlatform || ChineseCharacterUtility.IsForeignChannel())
            {
                ChildrenPrivacy.SetActive(false);
                // With ChildrenPrivacy hidden, the bottom bar is moved to the fixed anchored
                // position (175, 50).
                this.Bottom_Rect.anchoredPosition = new UnityEngine.Vector2(175, 50);
            }
        }
        
        #region 按钮事件

        private void OnClickVersion()
        {
           // On TV builds the version click does nothing.
           if (ChineseCharacterUtility.IsTV())
           {
               return;
           }
            _protocol.ShowChannel();
        }

        #endregion

        /// <summary>
        /// Clears all four buttons even though each build wires only one bar, so it behaves the
        /// same on either layout.
        /// </summary>
        protected override void OnDispose()
        {
            this.PrivacyPolicy_Button.onClick.RemoveAllListeners();
            this.UserAgreement_Button.onClick.RemoveAllListeners();
            this.ChildrenPrivacy_Button.onClick.RemoveAllListeners();
            this.PrivacyCenter_Button.onClick.RemoveAllListeners();
        }

        protected override void Enter()
        {
            // Activates the view before LoadData decides which panel is shown.
            this.gameObject.SetActive(true);
            this.LoadData();
        }

        protected override void RefreshView()
        {
            // The choice rests only on account login; every refresh re-applies it.
            if (_gameProxy.IsLoginAccount())
            {
                ChangeViewState(true);
                // The logged-in panel is re-initialized with the same three proxies on every
                // refresh, not only the first one.
                _logined.InitView(_accountDataProxy, _gameProxy, _babyInfoProxy);
            }
            else
            {
                ChangeViewState(false);
                // Null-conditional call; on non-TV builds UnLoginWidget.RefreshView returns
                // without doing anything.
                _unLogin?.RefreshView();
            }
        }

        protected override void LoadData()
        {
            this.RefreshView();
        }
        
        public override void ChangeNetConnect(bool isConnect)
        {
            // Only the logged-in panel reacts to network changes; nothing happens if it is null.
            _logined?.NetworkConnected(isConnect);
        }
        /// <summary>
        /// 设置界面状态
        /// </summary>
        /// <param name="isLogin"></param>
        private void ChangeViewState(bool isLogin)
        {
            // The two panels are always set to opposite states.
            this.UnLoginObj.SetActive(!isLogin);
            this.LoginedObj.SetActive(isLogin);
        }

        /// <summary>
        /// 绑定手机号的回调
        /// </summary>
        private void BindPhoneCallback()
        {
            // Re-runs the login check and panel refresh after a phone number is bound.
            LoadData(); 
        }

        /// <summary>
        /// 注销登录账号
        /// </summary>
        private void OnClickLoginOutBtn()
        {
            // Shows a tip whose text comes from text key 700003 with a "确定" button; this method
            // itself performs no logout.
            AppCore.Facade.SendNotification("appcmd_show_message_tip", "appcmd_parent_center_login_out", AppCore.GetText("700003"), string.Empty, true, "确定", 52f, false);
        }

        private void UserAgreementButtonOnClick()
        {
            this._protocol.ShowUserAgreement();
        }

        private void PrivacyPolicyButtonOnClick()
        {
            this._protocol.ShowPrivacyPolicy();
        }

        private void ChildrenPrivacyButtonOnClick()
        {
            this._protocol.ShowChildrenPrivacy();
        }

        /// <summary>
        /// 停止下载资源，继续选择宝宝
        /// </summary>
        public void ConfirmChangeBaby()
        {
            // Forwards to the logged-in panel; nothing happens if it is null.
            _logined?.ConfirmSelectBaby();
        }

        /// <summary>
        /// 刷新头像
        /// </summary>
        /// <param name="avatar"></param>
        public void RefreshUserHead(string avatar)
        {
            // Avatar updates are ignored unless GameProxy reports a logged-in baby.
            if (!_gameProxy.IsLoginBaby()) return;
            _logined?.RefreshHead(avatar);
        }

        /// <summary>
        /// 取消绑定华为账户
        /// </summary>
        public void ConfirmUnBindHuaWeiAccount()
        {
            _logined?.ConfirmUnBindHuaWeiAccount();
        }

        private void PrivacyCenterButtonOnClick()
        {
            // Opens the privacy-center window registered as Main.UIs.WndPrivacyCenter.
            AppCore.UI.Show(Main.UIs.WndPrivacyCenter);
        }

        /// <summary>
        /// The UI properties below are assigned only in InitFinder.
        /// </summary>
        public UnityEngine.GameObject Version
        {
            get;
            private set;
        }
        public TMPro.TextMeshProUGUI Version_TextMeshProUGUI
        {
            get;
            private set;
        }
        public UnityEngine.GameObject Bottom
        {
            get;
            private set;
        }
        public UnityEngine.RectTransform Bottom_Rect
        {
            get;
            private set;
        }
        public UnityEngine.GameObject PrivacyPolicy
        {
            get;
            private set;
        }
        public UnityEngine.UI.Button PrivacyPolicy_Button
        {
            get;
            private set;
        }
        public UnityEngine.GameObject UserAgreement
        {
            get;
            private set;
        }
        public UnityEngine.UI.Button UserAgreement_Button
        {
            get;
            private set;
        }
        public UnityEngine.GameObject ChildrenPrivacy
        {
            get;
            private set;
        }
        public UnityEngine.UI.Button ChildrenPrivacy_Button
        {
            get;
            private set;
        }
        public UnityEngine.GameObject PreinstallBottom
        {
            get;
            private set;
        }
        public UnityEngine.UI.Button PrivacyCenter_Button
        {
            get;
            private set;
        }
        public UnityEngine.GameObject UnLoginObj
        {
            get;
            private set;
        }
        public UnityEngine.GameObject LoginedObj
        {
            get;
            private set;
        }
        public UnityEngine.GameObject UserInfoObj
        {
            get;
            private set;
        }
        protected AccountViewWidget(UnityEngine.Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// All paths are looked up under this widget's transform. PrivacyCenter_Button is read
        /// straight from its object, so no GameObject property is kept for it.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            this.Version = BaseView.FindObject("用户隐私协议/版本/版本号", this.transform);
            this.Version_TextMeshProUGUI = this.Version.GetComponent<TMPro.TextMeshProUGUI>();
            this.Bottom = BaseView.FindObject("用户隐私协议/底板部", this.transform);
            this.Bottom_Rect = this.Bottom.GetComponent<UnityEngine.RectTransform>();
            this.PrivacyPolicy = BaseView.FindObject("用户隐私协议/底板部/隐私协议", this.transform);
            this.PrivacyPolicy_Button = this.PrivacyPolicy.GetComponent<UnityEngine.UI.Button>();
            this.UserAgreement = BaseView.FindObject("用户隐私协议/底板部/用户协议", this.transform);
            this.UserAgreement_Button = this.UserAgreement.GetComponent<UnityEngine.UI.Button>();
            this.ChildrenPrivacy = BaseView.FindObject("用户隐私协议/底板部/儿童隐私保护指引", this.transform);
            this.ChildrenPrivacy_Button = this.ChildrenPrivacy.GetComponent<UnityEngine.UI.Button>();
            this.PreinstallBottom = BaseView.FindObject("用户隐私协议/预装底板部", this.transform);
            this.PrivacyCenter_Button = BaseView.FindObject("用户隐私协议/预装底板部/法律条款与隐私中心", this.transform).GetComponent<UnityEngine.UI.Button>();
            this.UnLoginObj = BaseView.FindObject("未登录", this.transform);
            this.LoginedObj = BaseView.FindObject("已登录", this.transform);
            this.UserInfoObj = BaseView.FindObject("信息编辑弹窗", this.transform);
        }
    }
}
