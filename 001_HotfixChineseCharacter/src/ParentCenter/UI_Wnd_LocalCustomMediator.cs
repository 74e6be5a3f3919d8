/*
 * Fills the customer-service window with the QQ group and phone number and hands QQ clicks to the
 * platform. OnInitData fetches NativeProtocolProxy from the facade, and OnShowed needs it, so it
 * must run first. OnInitWidget binds both QQ buttons to one handler and the cancel button to
 * close. Each showing re-reads the service config, and the QQ handler uses whatever that last read
 * returned. OnRemoved detaches exactly the listeners OnInitWidget added.
 */
using System.Collections.Generic;
using XPI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    /// <summary>
    /// Customer-service contacts: shows the QQ group and hotline from the platform's service
    /// config; the QQ entries ask the platform to join the group, and the cancel button closes.
    /// </summary>
    public class UI_Wnd_LocalCustomMediator : ViewMediator
    {
        /// <summary>
        /// Hides the base NAME and is passed to the base constructor as this mediator's
        /// registration name.
        /// </summary>
        public new const string NAME = "UI_Wnd_LocalCustomMediator";

        private readonly UI_Wnd_LocalCustomView _view;

        private NativeProtocolProxy _protocolProxy;
        /// <summary>
        /// Set only by OnShowed and read by OnClickQQ, so a click before the first showing, or
        /// after a showing that got no config, only logs a warning.
        /// </summary>
        private UserServiceResult _serviceConfig;

        public UI_Wnd_LocalCustomMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The view must be a UI_Wnd_LocalCustomView: with any other object the cast gives null
            // and the first button access in OnInitWidget throws.
            _view = viewComponent as UI_Wnd_LocalCustomView;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
        }

        public override void OnInitWidget()
        {
            _view.QQ_Button.onClick.AddListener(OnClickQQ);
            _view.QqCode_Button.onClick.AddListener(OnClickQQ);
            _view.Close_Button.onClick.AddListener(OnClickClose);
        }

        /// <summary>
        /// The config is read on every opening; without one the prefab's own texts stay.
        /// </summary>
        public override void OnShowed()
        {
            base.OnShowed();
            _serviceConfig = _protocolProxy.GetServiceConfig();
            if (_serviceConfig == null)
            {
                return;
            }
            // Each field is checked on its own, so a config with a group number but an empty phone
            // still changes the QQ text and leaves the phone text as it was.
            if (!string.IsNullOrEmpty(_serviceConfig.GroupNo))
            {
                _view.QQ_TextMeshProUGUI.text = _serviceConfig.GroupNo;
            }
            if (!string.IsNullOrEmpty(_serviceConfig.Mobile))
            {
                _view.Phone_TextMeshProUGUI.text = _serviceConfig.Mobile;
            }
        }

        private void OnClickQQ()
        {
            if (_serviceConfig == null || string.IsNullOrEmpty(_serviceConfig.GroupNo))
            {
                Log.Warning("客服配置为空, 无法加入QQ群");
                return;
            }
            // The group key follows the running platform: on iOS it is IOSGroupKey, and on every
            // other platform it is AndGroupKey.
            var key = Sys.Info.IsIOSPlatform ? _serviceConfig.IOSGroupKey : _serviceConfig.AndGroupKey;
            _protocolProxy.JoinQQGroup(_serviceConfig.GroupNo, key);
        }

        private void OnClickClose()
        {
            AppCore.UI.Hide(Main.UIs.WndLocalCustom);
        }

        protected override void OnRemoved()
        {
            _view.QQ_Button.onClick.RemoveListener(OnClickQQ);
            _view.QqCode_Button.onClick.RemoveListener(OnClickQQ);
            _view.Close_Button.onClick.RemoveListener(OnClickClose);
        }
    }
}
