/*
 * Mediates the back button frame. On registration it wires the button click to the back handler,
 * and also the escape key when ChineseCharacterUtility reports the back button as open. The
 * handler sends the click-back notice. The mediator also listens for notices that hide the button
 * or bring the frame to the front. OnRemoved undoes both registrations.
 */
using System.Collections.Generic;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_BackButtonMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_BackButtonMediator";

        private const string HistoryStoryCmds_HideBackButton = "historystorycmds_hide_back_button";
        private const string HistoryStoryCmds_SetBackButtonUp = "historystorycmds_set_back_button_up";
        private const string HistoryStoryCmds_ClickBackButton = "historystorycmds_click_back_button";

        private readonly UI_Frm_BackButtonView _view;

        public UI_Frm_BackButtonMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_BackButtonView;
        }

        public override List<string> ListenNotices()
        {
            var noticeList = new List<string>
            {
                HistoryStoryCmds_HideBackButton,
                HistoryStoryCmds_SetBackButtonUp,
            };

            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HistoryStoryCmds_HideBackButton:
                    _view.Back_Button.gameObject.SetActive(false);
                    break;
                case HistoryStoryCmds_SetBackButtonUp:
                    // Moving to the last sibling draws this frame after the other children of its
                    // parent, so it appears on top of them.
                    _view.transform.SetAsLastSibling();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _view.Back_Button.onClick.AddListener(OnClickBackButton);

            // The escape handler is registered only under the same condition that OnRemoved and
            // OnClickBackButton check before unregistering it.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private bool OnPressEscape()
        {
            OnClickBackButton();
            return true;
        }

        protected override void OnRemoved()
        {
            _view.Back_Button.onClick.RemoveAllListeners();

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private void OnClickBackButton()
        {
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                // Unregisters escape before sending, so later escape presses do not send the back
                // notice again; the button's click listener stays attached.
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
            SendNotification(HistoryStoryCmds_ClickBackButton);
        }
    }
}
