/*
 * Handles the two buttons of the enable-full-mode window: close hides the window, and enable asks
 * NativeProtocolProxy to switch to the full version. It listens to no notices and loads no data.
 * Listeners are added on registration and cleared on removal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_EnableFullModeMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_EnableFullModeMediator";

        private readonly UI_Wnd_EnableFullModeView _view;

        public UI_Wnd_EnableFullModeMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_EnableFullModeView;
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
            
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            _view.CloseBtn_Button.onClick.AddListener(OnClickCloseButton);
            _view.EnableBtn_Button.onClick.AddListener(OnClickEnableButton);
        }

        protected override void OnRemoved()
        {
            // RemoveAllListeners drops every listener on these buttons, including any not added in
            // OnRegistered.
            _view.CloseBtn_Button.onClick.RemoveAllListeners();
            _view.EnableBtn_Button.onClick.RemoveAllListeners();
        }
        
        private void OnClickCloseButton()
        {
            AppCore.UI.Hide(Main.UIs.WndEnableFullMode);
        }

        private void OnClickEnableButton()
        {
            // The proxy is looked up on each click rather than cached, and the window is not
            // hidden here.
            var nativeProtocol = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            nativeProtocol.UseTheFullVersion();
        }
    }
}
