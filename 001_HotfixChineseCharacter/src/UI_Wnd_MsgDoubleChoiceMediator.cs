/*
 * Shows a two-button choice window, configured only from the view's data on each show. The
 * mediator subscribes to no notices, so a caller must fill data before showing the window. Buttons
 * are bound on registration and unbound on removal. Confirm sends the stored confirm command,
 * while cancel, close and the back key send the cancel command, each after Hide.
 */
using System;

namespace Hotfix.ChineseCharacter
{    /// <summary>
     /// 提示窗口
     /// </summary>
    public class UI_Wnd_MsgDoubleChoiceMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_MsgDoubleChoiceMediator";

        private readonly UI_Wnd_MsgDoubleChoiceView _view;

        /// <summary>
        /// These are filled fresh from data in every OnShowed. An empty value means the click only
        /// hides the window.
        /// </summary>
        private string _confirmCmd = null;
        private string _cancelCmd = null;

        /// <summary>
        /// Captured in OnInitData and used as the title size when no size is passed, and again when
        /// restoring in Hide.
        /// </summary>
        private float _defaultSize = 0;

        public UI_Wnd_MsgDoubleChoiceMediator(System.Object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_MsgDoubleChoiceView;
        }

        public override System.Collections.Generic.List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, params object[] args)
        {
        }

        public override void OnInitData()
        {
            _defaultSize = _view.Title_TextMeshProUGUI.fontSize;
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            // Bound once at registration rather than in OnInitWidget; OnRemoved removes them.
            _view.ConfirmButton_Button.onClick.AddListener(OnClickConfirm);
            _view.CancelButton_Button.onClick.AddListener(OnClickClose);
            _view.CloseButton_Button.onClick.AddListener(OnClickClose);
        }

        protected override void OnRemoved()
        {
            _view.ConfirmButton_Button.onClick.RemoveAllListeners();
            _view.CancelButton_Button.onClick.RemoveAllListeners();
            _view.CloseButton_Button.onClick.RemoveAllListeners();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }

        }

        public override void OnShowed()
        {
            base.OnShowed();
            SendNotification("appcmd_hide_guide");

            // data[0], the title, is required; each later index is optional. Example:
            // ["Quit?","cmd_quit"] gives an empty cancel command, a hidden Close button (false
            // whenever length is 3 or less), the default labels and the default size.
            var title = _view.data[0].ToString();
            _confirmCmd = _view.data.Length > 1 ? _view.data[1].ToString() : "";
            _cancelCmd = _view.data.Length > 2 ? _view.data[2].ToString() : "";
            var isNeedClose = _view.data.Length > 3 && (bool)_view.data[3];
            var confirmText = _view.data.Length > 4 ? _view.data[4].ToString() : "确定";
            var cancelText = _view.data.Length > 5 ? _view.data[5].ToString() : "取消";
            // data[6] is unboxed as int, so it must be a boxed int; the value widens to float for
            // fontSize.
            var titleSize = _view.data.Length > 6 ? (int)_view.data[6] : _defaultSize;
            
           
            SetInfo(title, titleSize, confirmText, cancelText, isNeedClose);
            // Registered on each show; Hide and OnRemoved unregister it.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }

        }

        private void SetInfo(string infoText,float infoSize,string confirmText,string cancelText,bool isNeedCloseBtn)
        {
            _view.Title_TextMeshProUGUI.text = infoText;
            _view.Title_TextMeshProUGUI.fontSize = infoSize;
            _view.CloseButton.SetActive(isNeedCloseBtn);
            _view.ConfirmButtonTitle_TextMeshProUGUI.text = confirmText;
            _view.CancelButtonTitle_TextMeshProUGUI.text = cancelText;

        }

        private void OnClickConfirm()
        {
            Hide();
            if (!string.IsNullOrEmpty(_confirmCmd))
            {
                SendNotification(_confirmCmd);
            }

        }

        private void OnClickClose()
        {
            Hide();
            if (!string.IsNullOrEmpty(_cancelCmd))
            {
                SendNotification(_cancelCmd);
            }
        }

        /// <summary>
        /// Hides the window, then clears the title and restores its default size, and drops the
        /// back-key handler.
        /// </summary>
        private void Hide()
        {
            AppCore.UI.Hide(Main.UIs.WndMsgDoubleChoice);
            _view.Title_TextMeshProUGUI.text = "";
            _view.Title_TextMeshProUGUI.fontSize = _defaultSize;
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Escape acts as the cancel path and returns true in every case.
        /// </summary>
        bool OnPressEscape()
        {
            OnClickClose();
            return true;
        }
    }
}
