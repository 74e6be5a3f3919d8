/*
 * Runs a password dialog whose behaviour is set by the view's data array each time it is shown: a
 * window type, then optional success and fail notification names and an auto-save flag. The type
 * decides whether the change widget appears at once or only after the verification widget reports
 * success, in which case VerifySuccess swaps one widget for the other. A password from the change
 * widget must be exactly four digits. It is then sent under the success name and, if auto-save is
 * on, under SAVE_VERIFY_PASSWORD. Every exit goes through Close, which hides both containers,
 * sends the fail name only for cancels or rejected input, and hides the window two frames later.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using XPI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class UI_Wnd_ChangeVerifyPasswordMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_ChangeVerifyPasswordMediator";

        private readonly UI_Wnd_ChangeVerifyPasswordView _view;

        /// <summary>
        /// Read from data[0] on every show and passed to the change widget's Init.
        /// </summary>
        private ChangePasswordWindowType _type;
        private ResetPasswordVerificationWidget _verificationWidget;
        private ChangeVerifyPasswordWidget _changeVerifyPasswordWidget;

        /// <summary>
        /// Notification names from data[1] and data[2]; an empty string means nothing is sent.
        /// </summary>
        private string _successCmd;
        private string _failCmd;
        /// <summary>
        /// Starts true and is reset to true on each show, so it is false only when data[3] says so.
        /// </summary>
        private bool _isAutoSavePassword = true;

        public UI_Wnd_ChangeVerifyPasswordMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ChangeVerifyPasswordView;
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
        }
        
        protected override void OnRemoved()
        {
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // Resets the optional arguments so values from a previous show do not carry over when
            // the new data array is shorter.
            _successCmd = "";
            _failCmd = "";
            _isAutoSavePassword = true;
            // data[0] is required; an empty data array makes this index throw.
            _type = (ChangePasswordWindowType)_view.data[0];
            if (_view.data.Length > 1)
            {
                _successCmd = (string)_view.data[1];
            }

            if (_view.data.Length > 2)
            {
                _failCmd = (string)_view.data[2];
            }

            if (_view.data.Length > 3)
            {
                _isAutoSavePassword= (bool)_view.data[3];
            }
            // A type that matches none of these cases shows no widget, and the window then stays
            // open with nothing in it.
            switch (_type)
            {
                case ChangePasswordWindowType.设置密码:
                case ChangePasswordWindowType.修改密码:
                {
                    ShowChangePassword();
                    break;
                }
                case ChangePasswordWindowType.先验证后修改密码:
                {
                    ShowVerification();
                    break;
                }
            }
            SendNotification(AppCmd.HIDE_GUIDE);
        }

        /// <summary>
        /// 显示修改密码
        /// </summary>
        private void ShowChangePassword()
        {
            // Each widget is created once and reused, but Init runs on every show so its callbacks
            // and type stay current.
            if(_changeVerifyPasswordWidget == null)
            {
                _changeVerifyPasswordWidget = AddWidget<ChangeVerifyPasswordWidget>(_view.ChangePassword.transform);
            }
            _changeVerifyPasswordWidget.Init(_type, SetPasswordSuccess, () =>
            {
                Close(true);
            });
            _changeVerifyPasswordWidget.Show();
        }

        private void ShowVerification()
        {
            if (_verificationWidget == null)
            {
                _verificationWidget = AddWidget<ResetPasswordVerificationWidget>(_view.Verification.transform);
            }
            _verificationWidget.Init(VerifySuccess, () =>
            {
                Close(true);
            });
            _verificationWidget.Show();
        }
        
        private async void SetPasswordSuccess(string password)
        {
            // Needs exactly four characters that all match \d: "0427" passes, while "427", "12345"
            // and "12a4" are logged and closed as a failure.
            if (password.Length != 4 || !System.Text.RegularExpressions.Regex.IsMatch(password, @"^\d+$"))
            {
                Log.Error("验证密码修改失败, 密码不合法");
                Close(true);
                return;
            }
            
            if (!_successCmd.IsNullOrEmpty())
            {
                SendNotification(_successCmd, password);
            }
            if (_isAutoSavePassword)
            {
                SendNotification(AppCmd.SAVE_VERIFY_PASSWORD, password);
            }
            // A successful save closes with false, so the fail notification is not sent.
            Close(false);
        }

        /// <summary>
        /// Passed as the verification widget's success callback.
        /// </summary>
        public void VerifySuccess()
        {
            _verificationWidget.Hide();
            ShowChangePassword();
        }

        /// <summary>
        /// Shared by the cancel callbacks, the invalid-password path and the success path; only the
        /// argument decides whether the fail notification goes out.
        /// </summary>
        private async void Close(bool isSendFail)
        {
            _view.ChangePassword.SetActive(false);
            _view.Verification.SetActive(false);
            if (isSendFail && !_failCmd.IsNullOrEmpty()) {
                SendNotification(_failCmd);
            }
            //确保widget完全hide
            await UniTask.DelayFrame(2).SuppressCancellationThrow();
            // The mediator can be destroyed during the two-frame wait, and the window is then not
            // hidden a second time.
            if (!Destroyed) {
                AppCore.UI.Hide(UIs.WndChangeVerifyPassword);
            }
        }
    }
}
