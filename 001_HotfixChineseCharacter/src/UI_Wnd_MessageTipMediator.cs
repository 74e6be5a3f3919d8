/*
 * Shows a single-message tip window that is driven by a positional argument array. The array
 * arrives with the show notice, is kept in the view's data, and is decoded by length in SetOpen;
 * SetInfo then applies the result to the widgets and the click guide. Confirm and close clicks
 * both go through Hide, which removes the remote and back-key hooks and hides the window, and then
 * send the stored command if it is non-empty. On TV the mediator registers its remote-control
 * manifest when registered, opens it and picks the default focus on each show, and closes it on
 * hide or removal. One specific confirm label also triggers an automatic confirm after five
 * seconds.
 */
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_MessageTipMediator : ViewMediator
    {

        public const string NAME = "UI_Wnd_MessageTipMediator";

        private readonly UI_Wnd_MessageTipView _view;

        /// <summary>
        /// These are the notification names sent after a confirm or close click. If one is null or
        /// empty, that click only hides the window.
        /// </summary>
        private string _confirmCmd = null;
        private string _cancelCmd = null;

        /// <summary>
        /// Holds the prefab's title font size, captured in OnInitData. SetOpen and Hide restore it,
        /// so a size passed for one message does not carry over to the next.
        /// </summary>
        private float _defaultSize = 0;

        /// <summary>
        /// Set from args[6]. When true, a click guide points at the confirm button, and Hide must
        /// send the matching hide notice.
        /// </summary>
        private bool _isGuideConfirm = false;

        /// <summary>
        /// Set from data[7] in OpenTvManifest on TV. It chooses whether Close or Confirm gets the
        /// default remote focus.
        /// </summary>
        private bool _isDefaultSelectClose = false;

        /// <summary>
        /// Records the manifest that was active when a remote button went down. OnReleaseTVButton
        /// acts only when this equals NAME, so a press that began in another manifest is ignored.
        /// </summary>
        string _currentManifestKey;
        public UI_Wnd_MessageTipMediator(System.Object viewComponent)
            : base(NAME, viewComponent)
        {
            // The as-cast yields null for any other view type, and every later widget access would
            // then throw.
            _view = viewComponent as UI_Wnd_MessageTipView;
        }

        protected override void OnRegistered()
        {
            // Runs before any show, so the manifest and its Close and Confirm entries exist before
            // OpenTvManifest opens it.
            BindTvButtons();
        }

        protected override void OnRemoved()
        {
        }

        public override List<string> ListenNotices()
        {
            var result = new List<string>();
            result.Add("appcmd_show_message_tip");
            return result;
        }

        public override void HandleNotices(string name, params object[] args)
        {
            if (name == "appcmd_show_message_tip")
            {
                // Storing the args on the view lets OpenTvManifest, which runs on show, read the
                // optional eighth element.
                _view.data = args;
                SetOpen(args);
            }
        }

        public override void OnInitData()
        {
            // This must run before SetOpen, because SetOpen first resets the title size to this
            // captured value.
            _defaultSize = _view.Title_TextMeshProUGUI.fontSize;
            _view.Confirm_info_TextMeshProUGUI.text = "确定";
            SetOpen(_view.data);
        }

        public override void OnInitWidget()
        {
            _view.Close_Button.onClick.AddListener(OnClickCloseBtn);
            _view.Close2_Button.onClick.AddListener(OnClickCloseBtn);
            _view.Confirm_Button.onClick.AddListener(OnClickConfirmBtn);
        }

        public override void OnShowed()
        {
            base.OnShowed();
            OpenTvManifest();
        }

        /// <summary>
        /// args[0] (the confirm command) and args[1] (the message) are required, so fewer than two
        /// elements throws. Each longer length adds one more element in fixed order, and lengths
        /// outside 3 to 8 keep every default beyond the first two. Example:
        /// ["cmdA","Hi","",false,"OK"] has length 5, giving an empty cancel command, a hidden Close
        /// button, the label "OK" and the default font size. The casts are unboxing, so args[3],
        /// args[6] and args[7] must be boxed bools and args[5] a boxed float; a boxed int or double
        /// throws.
        /// </summary>
        private void SetOpen(object[] args)
        {
            // These flags are reset for every message so values from the previous tip do not leak
            // into this one.
            _isGuideConfirm = false;
            _isDefaultSelectClose = false;
            _view.Title_TextMeshProUGUI.fontSize = _defaultSize;
            string confirmCmdStr = args[0].ToString();
            string infoText = args[1].ToString();
            string cancelCmdStr = string.Empty;
            bool isNeedCloseBtn = true;
            bool isClose2 = false;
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
                case 8:
                    cancelCmdStr = args[2].ToString();
                    isNeedCloseBtn = (bool)args[3];
                    confirmTex = args[4].ToString();
                    _view.Title_TextMeshProUGUI.fontSize = (float)args[5];
                    _isGuideConfirm = (bool)args[6];
                    // The same eighth element is read again by OpenTvManifest to choose the
                    // default focus.
                    isClose2 = (bool)args[7];
                    break;
            }
            SetInfo(confirmCmdStr, infoText, cancelCmdStr, isNeedCloseBtn, confirmTex, isClose2);
        }

        private void SetInfo(string confirmCmdStr,string infoText, string cancelCmdStr, bool isNeedCloseBtn,string confirmTex,bool isClose2)
        {
            _confirmCmd = confirmCmdStr;
            _view.Title_TextMeshProUGUI.text = infoText;
            _cancelCmd = cancelCmdStr;
            _view.Close.SetActive(isNeedCloseBtn);
            _view.Close2.SetActive(isClose2);
            _view.Confirm_info_TextMeshProUGUI.text = confirmTex;

            // Any guide already on screen is cleared before this tip optionally shows its own.
            SendNotification("appcmd_hide_guide");
            if (_isGuideConfirm)
            {
                // The guide is placed 100 units to the right of the confirm button's world
                // position.
                SendNotification("appcmd_show_click_guide", _view.Confirm.transform.position + new Vector3(100, 0, 0));
            }
            // Only this exact confirm label starts the auto-confirm; any other label waits for
            // user input.
            if (confirmTex.Equals("刷新"))
            {
                AutoConfirm();
            }
        }

        /// <summary>
        /// This is fire-and-forget. It waits five seconds under the mediator's Token, and
        /// SuppressCancellationThrow returns true instead of throwing when the wait is cancelled.
        /// It confirms only when the mediator is neither destroyed nor cancelled.
        /// </summary>
        private async void AutoConfirm()
        {

            bool isCanceled = await UniTask.Delay(TimeSpan.FromSeconds(5), cancellationToken: Token).SuppressCancellationThrow();
            if (!Destroyed & !isCanceled)
            {
                OnClickConfirmBtn();
            }
        }

        /// <summary>
        /// Listeners and TV or back-key hooks are removed so that no callback reaches a removed
        /// mediator.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            _view.Close_Button.onClick.RemoveAllListeners();
            _view.Close2_Button.onClick.RemoveAllListeners();
            _view.Confirm_Button.onClick.RemoveAllListeners();

            CloseTvManifest();
        }

        private void OnClickCloseBtn()
        {
            // The window is hidden and its hooks removed before the cancel command is sent.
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
        /// Steps run in this order: unhook remote and back key, hide the guide if shown, hide the
        /// window, then clear the title and restore its size for reuse.
        /// </summary>
        private void Hide()
        {
            CloseTvManifest();
            if (_isGuideConfirm)
            {
                SendNotification("appcmd_hide_click_guide");
            }
            _isGuideConfirm = false;
            AppCore.UI.Hide(Main.UIs.WndMessageTip);
            _view.Title_TextMeshProUGUI.text = "";
            _view.Title_TextMeshProUGUI.fontSize = _defaultSize;
        }

        private void BindTvButtons()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            SendNotification("tvremotecontrollercmds_add_manifest", NAME);
            // Only Close and Confirm are registered for remote navigation; Close2 is not part of
            // the manifest.
            SendNotification("tvremotecontrollercmds_add_button", NAME, _view.Close, _view.Confirm);
        }

        private void OpenTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // A length above 7 means index 7 exists.
                if (_view.data.Length > 7)
                {
                    _isDefaultSelectClose = (bool)_view.data[7];
                }
                SendNotification("tvremotecontrollercmds_open_manifest", NAME);
                SendNotification("tvremotecontrollercmds_set_default_item", NAME, _isDefaultSelectClose ? _view.Close : _view.Confirm);
                // These press and release handlers are removed again in CloseTvManifest.
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
            }
            // Uses the same condition as CloseTvManifest, so each register is matched by an
            // unregister.
            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private void CloseTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                SendNotification("tvremotecontrollercmds_close_manifest", NAME);
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);
            }
            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        bool OnPressEscape()
        {
            // On TV, Escape is handled through the remote release path instead. The method returns
            // true in every case.
            if (!ChineseCharacterUtility.IsTV() && (ChineseCharacterUtility.IsOpenBackButton()))
            {
                OnClickCloseBtn();
            }
            return true;
        }
        private void OnPressTVButton(object buttonObject)
        {
            _currentManifestKey = RemoteControlManager.CurrentManifest.key;
        }

        private void OnReleaseTVButton(object buttonObject)
        {

            // Releases are ignored unless the press began in this manifest and Close is visible,
            // so Escape cannot dismiss a tip whose close button is hidden. The key is cleared on
            // both paths.
            if (_currentManifestKey != NAME || !_view.Close.activeSelf)
            {
                _currentManifestKey = null;
                return;
            }
            _currentManifestKey = null;




            // Only Escape acts here; any other button does nothing in this handler.
            switch ((RemoteControlButton)buttonObject)
            {
                case RemoteControlButton.Escape:
                    OnClickCloseBtn();
                    break;
            }


        }

    }
}
