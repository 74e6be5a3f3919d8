/*
 * Shows a tip window with confirm, cancel and close buttons, configured from a positional argument
 * array. The array comes either from the view's data at init or from the show notice. SetOpen
 * decodes up to seven elements by length, and SetInfo applies them to the widgets. Confirm clicks,
 * and cancel or close clicks, go through Hide and then send the matching stored command when it is
 * non-empty. OnShowed sets up the click guide and back-key handler, and Hide or OnRemove removes
 * them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_MessageTipMultiChoiceTypeMediator : ViewMediator
    {

        public const string NAME = "UI_Wnd_MessageTipMultiChoiceTypeMediator";

        private readonly UI_Wnd_MessageTipMultiChoiceTypeView _view;

        /// <summary>
        /// These are the commands sent after confirm, and after cancel or close. A null or empty
        /// value means the click only hides the window.
        /// </summary>
        private string _confirmCmd = null;
        private string _cancelCmd = null;

        /// <summary>
        /// Captured in OnInitData before any argument can override it; SetOpen and Hide restore it.
        /// </summary>
        private float _defaultSize = 0;

        /// <summary>
        /// Set from args[6]. OnShowed reads it to show the guide, and Hide reads it to remove the
        /// guide.
        /// </summary>
        private bool _isGuideConfirm = false;

        public UI_Wnd_MessageTipMultiChoiceTypeMediator(System.Object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_MessageTipMultiChoiceTypeView;
        }

        public override List<string> ListenNotices()
        {
            var result = new List<string>();
            result.Add("appcmd_show_multi_choice_message_tip");
            return result;
        }

        public override void HandleNotices(string name, params object[] args)
        {
            if (name == "appcmd_show_multi_choice_message_tip")
            {
                // These args are not stored in the view's data, which keeps the values it held at
                // init.
                SetOpen(args);
            }
        }

        public override void OnInitData()
        {
            _defaultSize = _view.Title_TextMeshProUGUI.fontSize;
            _view.ConfirmButtonTitle_TextMeshProUGUI.text = "确定";
            SetOpen(_view.data);
        }

        /// <summary>
        /// args[0] is required, and args[1] may be null. Lengths 3 to 7 each add one element in
        /// order, and any other length keeps the defaults. Example: length 4 with args[3]=false
        /// gives an empty-or-given cancel command, a hidden Close button, the default label and the
        /// default size. Boolean and size elements are unboxed, so they must be a boxed bool and a
        /// boxed float.
        /// </summary>
        private void SetOpen(object[] args)
        {
            _isGuideConfirm = false;
            _view.Title_TextMeshProUGUI.fontSize = _defaultSize;
            string confirmCmdStr = args[0].ToString();
            string infoText = null;
            if (args[1] != null)
            {
                infoText = args[1].ToString();
            }
            string cancelCmdStr = string.Empty;
            bool isNeedCloseBtn = true;
            string confirmTex = "确定";
            switch (args.Length)
            {
                case 3:
                    cancelCmdStr = args[2].ToString();
                    break;
                case 4:
                    cancelCmdStr = args[2].ToString();
                    isNeedCloseBtn = (bool)args[3];
                    break;
                case 5:
                    cancelCmdStr = args[2].ToString();
                    isNeedCloseBtn = (bool)args[3];
                    confirmTex = args[4].ToString();
                    break;
                case 6:
                    cancelCmdStr = args[2].ToString();
                    isNeedCloseBtn = (bool)args[3];
                    confirmTex = args[4].ToString();
                    _view.Title_TextMeshProUGUI.fontSize = (float)args[5];
                    break;
                case 7:
                    cancelCmdStr = args[2].ToString();
                    isNeedCloseBtn = (bool)args[3];
                    confirmTex = args[4].ToString();
                    _view.Title_TextMeshProUGUI.fontSize = (float)args[5];
                    _isGuideConfirm = (bool)args[6];
                    break;
            }
            SetInfo(confirmCmdStr, infoText, cancelCmdStr, isNeedCloseBtn, confirmTex);
        }

        private void SetInfo(string confirmCmdStr, string infoText, string cancelCmdStr, bool isNeedCloseBtn, string confirmTex)
        {
            _confirmCmd = confirmCmdStr;
            // A null or empty message leaves the current title text in place; after a Hide, that
            // text is empty.
            if (!string.IsNullOrEmpty(infoText))
            {
                _view.Title_TextMeshProUGUI.text = infoText;
            }
            _cancelCmd = cancelCmdStr;
            _view.CloseButton.SetActive(isNeedCloseBtn);
            _view.ConfirmButtonTitle_TextMeshProUGUI.text = confirmTex;
        }

        public override void OnInitWidget()
        {
            _view.CloseButton_Button.onClick.AddListener(OnClickCloseBtn);
            _view.ConfirmButton_Button.onClick.AddListener(OnClickConfirmBtn);
            // Cancel takes the same path as close.
            _view.CancelButton_Button.onClick.AddListener(OnClickCancelBtn);
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // The guide state is refreshed on every show, using the flag that SetOpen last set.
            SendNotification("appcmd_hide_guide");
            if (_isGuideConfirm)
            {
                SendNotification("appcmd_show_click_guide", _view.ConfirmButton.transform.position + new Vector3(100, 0, 0));
            }
            // Registered on each show; Hide and OnRemove unregister it.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }

        }

        public override void OnRemove()
        {
            base.OnRemove();
            _view.CloseButton_Button.onClick.RemoveAllListeners();
            _view.ConfirmButton_Button.onClick.RemoveAllListeners();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }

        }

        /// <summary>
        /// Cancel and close behave identically: both send _cancelCmd.
        /// </summary>
        private void OnClickCancelBtn()
        {
            OnClickCloseBtn();
        }

        private void OnClickCloseBtn()
        {
            Hide();
            if (!string.IsNullOrEmpty(_cancelCmd))
            {
                SendNotification(_cancelCmd);
            }
        }

        private void OnClickConfirmBtn()
        {
            Hide();
            if (!string.IsNullOrEmpty(_confirmCmd))
            {
                SendNotification(_confirmCmd);
            }

        }

        /// <summary>
        /// Hides the guide if shown, hides the window, clears the title and restores its size, and
        /// drops the back-key handler. Commands are sent only after this runs.
        /// </summary>
        private void Hide()
        {
            if (_isGuideConfirm)
            {
                SendNotification("appcmd_hide_click_guide");
            }
            AppCore.UI.Hide(Main.UIs.WndMessageTipMultiChoiceType);
            _view.Title_TextMeshProUGUI.text = "";
            _view.Title_TextMeshProUGUI.fontSize = _defaultSize;
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }


        /// <summary>
        /// Escape acts as a close click and returns true in every case.
        /// </summary>
        bool OnPressEscape()
        {
            OnClickCloseBtn();
            return true;
        }
    }
}
