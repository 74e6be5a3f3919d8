/*
 * Runs the change-bound-phone dialog, which has close, contact-customer and confirm buttons plus
 * an optional back-key handler. OnShowed reads, from the view's first data entry, the notice name
 * to send on confirm. When the back button is enabled, it also registers OnPressEscape. Hide
 * closes the window and unregisters that handler, and OnRemoved clears the button listeners and
 * unregisters again.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using PureMVC.Interfaces;
using UnityEngine;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_ChangeBindPhoneMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_ChangeBindPhoneMediator";
        private readonly UI_Wnd_ChangeBindPhoneView _view;
        private string _confirmCmd;
        
        public UI_Wnd_ChangeBindPhoneMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ChangeBindPhoneView;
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
            _view.Close_Button.onClick.AddListener(OnClickClose);
            _view.Customer_Button.onClick.AddListener(OnClickCustomer);
            _view.Confirm_Button.onClick.AddListener(OnClickConfirm);
        }

        protected override void OnRemoved()
        {
            _view.Close_Button.onClick.RemoveAllListeners();
            _view.Customer_Button.onClick.RemoveAllListeners();
            _view.Confirm_Button.onClick.RemoveAllListeners();
            
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        public override void OnShowed()
        {
            base.OnShowed();
            
            // The first data entry must be present; it is turned into the notice name that
            // OnClickConfirm sends.
            _confirmCmd = _view.data[0].ToString();
            
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }
        
        /// <summary>
        /// The back key closes the dialog the same way as the close button, then returns true.
        /// </summary>
        private bool OnPressEscape()
        {
            Hide();
            return true;
        }
        
        private void Hide()
        {
            UI.Hide(Hotfix.ChineseCharacter.Main.UIs.WndChangeBindPhone);
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private void OnClickClose()
        {
            Hide();
        }

        private async void OnClickCustomer()
        {
            // Loads the parentcenter segment catalog before the local customer window can be
            // shown.
            bool resU = await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog("parentcenter", ProjectID.Main);
            
            // The await can outlast the mediator; once Destroyed is set, it returns without
            // showing or hiding anything.
            if(Destroyed)
                return;
            
            // If loading failed, the customer window is skipped, but the dialog is still hidden.
            if(resU)
                UI.Show(Hotfix.ChineseCharacter.Main.UIs.WndLocalCustom);
            
            Hide();
        }

        private void OnClickConfirm()
        {
            // Hides before sending, so the dialog is already closed when the confirm notice goes
            // out.
            Hide();
            SendNotification(_confirmCmd);
        }
    }
}
