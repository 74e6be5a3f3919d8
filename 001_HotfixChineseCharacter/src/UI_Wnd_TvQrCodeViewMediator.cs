/*
 * Runs a window that shows a customer-service phone number and a close button, with TV remote
 * support. OnInitData fills in the phone text from NativeProtocolProxy. OnRegistered wires the
 * close button and, on TV, registers a remote-control manifest keyed by NAME with Close as its
 * button. Each OnShowed opens that manifest, makes Close its default item, and subscribes press,
 * release and escape handlers; OnClickClose and OnRemoved undo these. A Menu release closes the
 * window only when the press and the release both happened while this manifest was current.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using Babybus.Uno;
using UnityEngine;
using UnityEngine.Events;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_TvQrCodeViewMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_TvQrCodeViewMediator";
        
        private readonly UI_Wnd_TvQrCodeViewView _view;
        
        private NativeProtocolProxy _protocolProxy;
        
        /// <summary>
        /// Manifest key captured when a remote button is pressed; it is compared on release and
        /// cleared there.
        /// </summary>
        private String _currentManifestKey;
		
        public UI_Wnd_TvQrCodeViewMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_TvQrCodeViewView;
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
            // The proxy is looked up by name, so it must already be registered with the facade
            // when data is initialised.
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _view.Phone_TextMeshProUGUI.text = _protocolProxy.GetServiceTel();
        }

        public override void OnInitWidget()
        {
        }
        protected override void OnRegistered()
        {
            _view.Close_Button.onClick.AddListener(OnClickClose);
            BindTvButtons();
        }

        protected override void OnRemoved()
        {
            _view.Close_Button.onClick.RemoveAllListeners();
            CloseTvManifest();
        }

        public override void OnShowed()
        {
            base.OnShowed();
            OpenTvManifest();
            // The guide is hidden every time this window is shown.
            this.SendNotification("appcmd_hide_guide");
        }
        
        private void OnClickClose()
        {
            // The window is hidden first; the TV manifest and its handlers are then released.
            AppCore.UI.Hide(Main.UIs.WndTvQrCodeView);
            CloseTvManifest();
        }
        
        /// <summary>
        /// Runs once at registration. It only declares the manifest and its Close button; opening
        /// and closing happen on each show and hide.
        /// </summary>
        private void BindTvButtons()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
		        
            // Manifest
            SendNotification("tvremotecontrollercmds_add_manifest",NAME);
		        
            // Button
            SendNotification("tvremotecontrollercmds_add_button",NAME,_view.Close);
        }
        
        /// <summary>
        /// On TV this opens the manifest, makes Close the selected item, and adds the remote and
        /// escape handlers. CloseTvManifest removes each of these with the same delegates.
        /// </summary>
        private void OpenTvManifest()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
		        
            // Manifest
            SendNotification("tvremotecontrollercmds_open_manifest",NAME);
		        
            // Item
            SendNotification("tvremotecontrollercmds_set_default_item",NAME,_view.Close);
		
            // EventTrigger
            RemoteControlManager.Caster.Add("HandlePress",OnPressTVButton);
            RemoteControlManager.Caster.Add("HandleRelease",OnReleaseTVButton);
		
            // EscapeHandler
            App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
        }
        
        /// <summary>
        /// Mirror of OpenTvManifest; the same IsTV guard keeps subscriptions and removals paired.
        /// </summary>
        private void CloseTvManifest()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            SendNotification("tvremotecontrollercmds_close_manifest",NAME);
            
            // EventTrigger
            RemoteControlManager.Caster.Remove("HandlePress",OnPressTVButton);
            RemoteControlManager.Caster.Remove("HandleRelease",OnReleaseTVButton);
		
            // EscapeHandler
            App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
        }
        
        /// <summary>
        /// Returns true and takes no other action, so escape never closes this window.
        /// </summary>
        private bool OnPressEscape()
        {
            return true;
        }
        
        private void OnPressTVButton(object buttonObject)
        {
            // Records which manifest had focus at press time, so the release can tell whether it
            // belongs to this window.
            _currentManifestKey = RemoteControlManager.CurrentManifest.key;
        }
        
        private void OnReleaseTVButton(object buttonObject)
        {
            // A release without a matching press on this manifest is dropped, and the key is
            // cleared either way so it cannot carry over to the next press.
            if(_currentManifestKey != NAME)
            {
                _currentManifestKey = null;
                return;
            }
            _currentManifestKey = null;
            
            // Focus is checked again at release: if it moved to another manifest between press and
            // release, nothing happens.
            if(RemoteControlManager.CurrentManifest.key != NAME)
            {
                return;   
            }

            RemoteControlButton button = (RemoteControlButton) buttonObject;
            // Only Menu closes the window; other buttons are left to the manifest's own
            // navigation.
            if (button == RemoteControlButton.Menu)
            {
                OnClickClose();
            }
        }
    }
}
