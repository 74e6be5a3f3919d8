/*
 * Base for a button that binds or unbinds a third-party account through native code. Initialize
 * registers handlers for the native "BindThirdAccount" and "UnBindThirdAccount" replies, and
 * OnDispose removes the same delegates. Each reply is judged by whether its text contains
 * "success". The handler then shows a tip or a toast, asks for account data to be updated, and
 * calls UpdateBindHmsInfo. On success, UpdateBindHmsInfo rewires Self_Button to bind or unbind
 * depending on IsBindThird. Subclasses change the wording and bound state through the four virtual
 * methods, and within this class Self_Button only gets a listener from UpdateBindHmsInfo(true).
 */
using System;
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.Product;
using DG.Tweening;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 绑定界面基类
    /// </summary>
    public class BindBaseWidget : BaseWidget
    {
        public const string AB = "_com#accountcenter/prefab/account/bindbase.prefab";

        #region 成员变量

        /// <summary>
        /// Fetched in Initialize and open to subclasses.
        /// </summary>
        public StorageAccountDataProxy accountDataProxy;
        private NativeProtocolProxy _nativeProtocolProxy;
        private Action _bindCallback;
        /// <summary>
        /// Set by a bind click and cleared when any result arrives or an unbind is confirmed, so
        /// repeated taps send only one native bind request.
        /// </summary>
        private bool _isWaitingBindClick;

        #endregion
        #region 生命周期

        protected override void Initialize()
        {
            base.Initialize();
            this.accountDataProxy = AppCore.Facade.GetProxy<StorageAccountDataProxy>("StorageAccountDataProxy");
            this._nativeProtocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            // Handlers are registered by name; OnDispose unregisters the same method groups so a
            // disposed widget stops getting replies.
            NativeCallbackInterface.RegisterHandler("BindThirdAccount", BindThirdAccount);
            NativeCallbackInterface.RegisterHandler("UnBindThirdAccount", UnBindThirdAccount);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            NativeCallbackInterface.UnRegisterHandler("BindThirdAccount", BindThirdAccount);
            NativeCallbackInterface.UnRegisterHandler("UnBindThirdAccount", UnBindThirdAccount);
        }

        #endregion

        private void BindThirdAccount(Babybus.Uno.BBJsonObject json)
        {
            string backStr = json.AsString();
            XPI.Log.Info($"bblog bindThirdAccount: {backStr}");

            // The raw reply is logged and then tested as a substring, with no JSON parsing.
            bool isSuccess = backStr.Contains("success");
            if (isSuccess)
            {
                // With the default overrides the text is "绑定" + "" + "账" + "号成功".
                AppCore.Facade.SendNotification("appcmd_show_message_tip", "", "绑定" + GetDeviceName() + GetAccountStr() + "号成功", "", false, "好的");
            }
            else
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "绑定失败：" + backStr);
            }

            // Sent on both outcomes, before the button state is updated.
            AppCore.Facade.SendNotification("appcmd_update_account_data");

            UpdateBindHmsInfo(isSuccess);
        }

        private void UnBindThirdAccount(Babybus.Uno.BBJsonObject json)
        {
            string backStr = json.AsString();
            XPI.Log.Info($"bblog unbindThirdAccount: {backStr}");

            bool isSuccess = backStr.Contains("success");
            if (isSuccess)
            {
                AppCore.Facade.SendNotification("appcmd_show_message_tip", "", "解除" + GetDeviceName() + GetAccountStr() + "号成功", "", false, "好的");
            }
            else
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "解绑失败：" + backStr);
            }

            AppCore.Facade.SendNotification("appcmd_update_account_data");

            UpdateBindHmsInfo(isSuccess);
        }

        /// <summary>
        /// 设置名称
        /// </summary>
        /// <returns></returns>
        protected virtual string GetDeviceName()
        {
            return "";
        }

        protected virtual string GetAccountStr()
        {
            return "账";
        }

        /// <summary>
        /// 设置绑定文案
        /// </summary>
        /// <returns></returns>
        protected virtual string GetBindInfoString()
        {
            return "绑定";
        }

        /// <summary>
        /// 是否已经绑定
        /// </summary>
        /// <returns></returns>
        protected virtual bool IsBindThird()
        {
            // Subclasses report their real bound state; while this returns false, a successful
            // reply makes the button offer binding.
            return false;
        }

        #region 对外接口

        /// <summary>
        /// 设置绑定结果回调
        /// </summary>
        /// <param name="bindAction"></param>
        public void SetCallback(Action bindAction)
        {
            this._bindCallback = bindAction;
        }

        /// <summary>
        /// 确定解绑
        /// </summary>
        public void ConfirmUnBindHuaWeiAccount()
        {
            // Clears the wait flag and sends the native unbind request; the reply arrives through
            // UnBindThirdAccount.
            this._isWaitingBindClick = false;
            this._nativeProtocolProxy.UnBindThirdAccount();
        }

        /// <summary>
        /// 接受原生绑定回调
        /// </summary>
        /// <param name="isSuccess"></param>
        public void UpdateBindHmsInfo(bool isSuccess)
        {
            _isWaitingBindClick = false;
            // A failed reply only clears the flag; the button keeps its old text and listener.
            if (!isSuccess) return;
            // Removing first keeps exactly one handler on the button no matter how often this
            // runs.
            Self_Button.onClick.RemoveAllListeners();
            if (!IsBindThird())
            {
                this.Info_TextMeshProUGUI.text = GetBindInfoString();
                Self_Button.onClick.AddListener(OnClickBindThirdAccount);
            }
            else
            {
                this.Info_TextMeshProUGUI.text = "取消绑定";
                Self_Button.onClick.AddListener(OnClickUnBindThirdAccount);
            }
        }

        #endregion
        
        #region  按钮事件

        /// <summary>
        /// 绑定第三方账号
        /// </summary>
        private void OnClickBindThirdAccount()
        {
            if (_isWaitingBindClick) return;
            _isWaitingBindClick = true;
            _nativeProtocolProxy.BindThirdAccount();
        }

        /// <summary>
        /// 解绑第三方账号
        /// </summary>
        private void OnClickUnBindThirdAccount()
        {
            if (_isWaitingBindClick) return;
            // Unbinding does not set the wait flag; it only shows a confirmation tip, e.g.
            // "确认要解除账号绑定吗?" with the defaults.
            AppCore.Facade.SendNotification("appcmd_show_message_tip", "parentcenterpagecmds_confirm_unbind_hms_account", "确认要解除" + GetDeviceName() + GetAccountStr() + "号绑定吗?");
        }
        #endregion

        public UnityEngine.UI.Button Self_Button
        {
            get;
            private set;
        }
        public UnityEngine.GameObject Info
        {
            get;
            private set;
        }
        public TMPro.TextMeshProUGUI Info_TextMeshProUGUI
        {
            get;
            private set;
        }
        protected BindBaseWidget(UnityEngine.Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
            // Self_Button sits on this widget's own object; the label is the "info" child.
            this.Self_Button = this.transform.GetComponent<UnityEngine.UI.Button>();
            this.Info = BaseView.FindObject("info", this.transform);
            this.Info_TextMeshProUGUI = this.Info.GetComponent<TMPro.TextMeshProUGUI>();
        }
    }
}
