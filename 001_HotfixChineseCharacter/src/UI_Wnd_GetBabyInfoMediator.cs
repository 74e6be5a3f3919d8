// ReSharper disable InconsistentNaming

using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Mediator for a prompt to fetch baby info. View data gives a confirm command at [0] and a
    /// cancel command at [1]. Getting checks the network, then shows a waiting UI and sends the
    /// confirm command; Close and Continue both send the cancel command. On TV, the remote manifest
    /// is added once at registration, opened on each showing with Getting as the default item, and
    /// closed on hide.
    /// </summary>
    public class UI_Wnd_GetBabyInfoMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_GetBabyInfoMediator";
        private readonly UI_Wnd_GetBabyInfoView _view;

        private string _confirmCmd;
        private string _cancelCmd;
        private bool _isShow;
        /// <summary>
        /// The manifest key captured at press. A release acts only if the press happened while this
        /// window's manifest was current.
        /// </summary>
        private string _currentManifestKey;

        public UI_Wnd_GetBabyInfoMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_GetBabyInfoView;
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
            _view.Continue_Button.onClick.AddListener(OnClickContinue);
            _view.Getting_Button.onClick.AddListener(OnClickGetting);
            // The manifest is added only here, once for the mediator's lifetime; each showing only
            // opens and closes it.
            BindTvButtons();
        }

        protected override void OnRemoved()
        {
            _view.Close_Button.onClick.RemoveListener(OnClickClose);
            _view.Continue_Button.onClick.RemoveListener(OnClickContinue);
            _view.Getting_Button.onClick.RemoveListener(OnClickGetting);
            // Listeners are removed one by one, and CloseTvManifest drops the handlers registered
            // at show time.
            CloseTvManifest();
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // Both commands are reset on each showing so none from an earlier showing fires. data
            // must be non-null; for example, {"a"} gives confirm "a" and cancel "".
            _confirmCmd = "";
            _cancelCmd = "";
            if (_view.data.Length >= 1)
            {
                _confirmCmd = _view.data[0].ToString();
            }

            if (_view.data.Length > 1)
            {
                _cancelCmd = _view.data[1].ToString();
            }
            //不再显示进度提示进度
            SendNotification("appcmd_close_waiting_ui");
            _isShow = true;
            OpenTvManifest();
        }

        private void OnClickClose()
        {
            // Guarded by _isShow, so a second click or an escape after hiding does nothing. Unlike
            // Continue, this keeps _cancelCmd after sending it.
            if (!_isShow)
            {
                return;
            }
            HideUI();
            if (string.IsNullOrEmpty(_cancelCmd))
            {
                return;
            }
            SendNotification(_cancelCmd);
        }

        private void OnClickContinue()
        {
            if (!_isShow)
            {
                return;
            }
            // Sends the same cancel command as Close, but clears it afterwards.
            HideUI();
            if (string.IsNullOrEmpty(_cancelCmd))
            {
                return;
            }
            SendNotification(_cancelCmd);
            _cancelCmd = null;
        }

        private void OnClickGetting()
        {
            // The check runs before the _isShow guard. If either the platform info or Unity's
            // reachability reports no network, a toast with text "100003" is shown and the window
            // stays open.
            if (XPI.Sys.Info.NetworkInfo == XPI.Sys.NetworkInfoValue.None ||
                Application.internetReachability == NetworkReachability.NotReachable)
            {
                //提示网络异常
                AppCore.Facade.SendNotification("appcmd_skip_show_toast",
                    AppCore.GetText("100003"));
                return;
            }
            if (!_isShow)
            {
                return;
            }
            HideUI();

            if (string.IsNullOrEmpty(_confirmCmd))
            {
                return;
            }
            // The waiting UI is shown only when a confirm command exists, and is sent before that
            // command.
            SendNotification("appcmd_open_waiting_ui", "宝宝信息获取中，请勿退出应用", true);
            SendNotification(_confirmCmd);
            _confirmCmd = null;
        }

        private void HideUI()
        {
            // Cleared first so every click and key handler becomes a no-op once hidden.
            _isShow = false;
            AppCore.UI.Hide(Main.UIs.WndGetBabyInfo);
            CloseTvManifest();
        }

        #region TV机点击按钮相关

        //绑定TV机上的按钮
        private void BindTvButtons()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            SendNotification("tvremotecontrollercmds_add_manifest", NAME);
            SendNotification("tvremotecontrollercmds_add_button", NAME, _view.Getting, _view.Continue, _view.Close);
        }

        //开启TV遥控
        private void OpenTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Opens the manifest added at registration and gives focus to Getting by default.
                SendNotification("tvremotecontrollercmds_open_manifest",NAME);
                SendNotification("tvremotecontrollercmds_set_default_item", NAME, _view.Getting);
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
            }

            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        //关闭TV遥控Manifest
        private void CloseTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                //清理TV机上按钮
                SendNotification("tvremotecontrollercmds_close_manifest", NAME);
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);
            }


            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private bool OnPressEscape()
        {
            // On TV the Esc remote button is handled by OnReleaseTVButton, so escape here only
            // reports handled. Elsewhere it acts as Close.
            if (!ChineseCharacterUtility.IsTV())
            {
                OnClickClose();
            }
            return true;
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Recorded at press so the release can check that this window's manifest was current
            // when the button went down.
            _currentManifestKey = Babybus.Evo.RemoteControl.RemoteControlManager.CurrentManifest.key;
        }

        private void OnReleaseTVButton(object buttonObject)
        {
            if (_currentManifestKey != NAME)
            {
                _currentManifestKey = null;
                return;
            }

            // Cleared on every release so each press pairs with a single release. buttonObject
            // must be a boxed RemoteControlButton for the cast below.
            _currentManifestKey = null;
            //如果是esc键按下，关闭
            if ((Babybus.Evo.RemoteControl.RemoteControlButton)buttonObject == Babybus.Evo.RemoteControl.RemoteControlButton.Esc)
            {
                OnClickClose();
            }
        }

        #endregion
    }
}
