// ReSharper disable InconsistentNaming

using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.ParentCenter;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Mediator for the download verification window. The opening notice or the view's data
    /// supplies a success command, an optional failure command and a download size in bytes.
    /// Passing the widget's check sends the success command once. Closing by button or escape sends
    /// the failure command, unless the user has moved on to the change-password window.
    /// </summary>
    public class UI_Wnd_DownloadVcMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_DownloadVcMediator";
        private readonly UI_Wnd_DownloadVcView _view;

        //校验成功后的回调
        private string _successCmd;

        //校验失败后的回调
        private string _failCmd;
        private object[] _cmdArgs;

        private ConfigProxy _configProxy;
        private StroageKeyProxy _keyProxy;

        //当前日期
        private string _todayTime;
        /// <summary>
        /// True from OnShowed until either closing path runs; an open-change-password notice marks
        /// the wait only while this is true.
        /// </summary>
        private bool _isShowing;
        /// <summary>
        /// While true, CloseOnClick hides the window without sending the close notice or the
        /// failure command; a later change-password failure notice sends both, and a reopen notice
        /// clears the flag.
        /// </summary>
        private bool _isWaitChangePassword;

        public UI_Wnd_DownloadVcMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_DownloadVcView;
        }

        public override List<string> ListenNotices()
        {
            //有其余界面需要弹出下载验证界面
            List<string> list = new List<string>();
            list.Add("appcmd_open_download_verification");
            list.Add("appcmd_reopen_download_verification");
            list.Add("appcmd_open_download_verification_with_fail");
            //修改家长密码弹窗
            list.Add("appcmd_open_change_verify_password");
            list.Add("appcmd_change_verify_password_fail");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // Every notice overwrites _cmdArgs, including the ones that carry no command
            // arguments.
            _cmdArgs = args;
            switch (name)
            {
                // Arguments are [0] success command, [1] size, which must be a boxed long because
                // the unboxing cast throws for any other numeric type, and an optional [2] failure
                // command.
                case "appcmd_open_download_verification":
                    _successCmd = args[0].ToString();
                    // The size here is the second argument of this notice.
                    SetNetFlow((long)args[1]);
                    //如果传的有，才赋值回调
                    if (args.Length >= 3)
                    {
                        _failCmd = args[2].ToString();
                    }
                    else
                    {
                        // Clearing here keeps a failure command from an earlier opening from being
                        // sent for this one.
                        _failCmd = null;
                    }

                    break;
                // The argument order differs from the plain open notice: the failure command is at
                // [1] and the size at [2].
                case "appcmd_open_download_verification_with_fail":
                    _successCmd = args[0].ToString();
                    _failCmd = args[1].ToString();
                    SetNetFlow((long)args[2]);
                    break;
                // PhoneCheckResult passes this notice as the change-password window's success
                // command, so a successful change clears the wait flag and a later close reports
                // failure again.
                case "appcmd_reopen_download_verification":
                    _isWaitChangePassword = false;
                    break;
                case "appcmd_open_change_verify_password":
                    //如果切换到修改验证码界面，标记为等待修改密码
                    if (_isShowing)
                    {
                        _isWaitChangePassword = true;
                    }

                    break;
                case "appcmd_change_verify_password_fail":
                    // This window was already hidden by CloseOnClick, which withheld the close
                    // notice and failure command while waiting, so both are sent now.
                    if (_isWaitChangePassword)
                    {
                        _isWaitChangePassword = false;
                        SendNotification("appcmd_close_download_verification");
                        VerificationFail();
                    }
                    break;
            }
        }

        public override void OnInitData()
        {
            // The proxies must be fetched before SetNetFlow runs, because it reads _keyProxy.
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _keyProxy = AppCore.Facade.GetProxy<StroageKeyProxy>("StroageKeyProxy");
            // The view data uses the same layout as the plain open notice. Unlike that notice, an
            // array with fewer than three entries leaves _failCmd as it was.
            _cmdArgs = _view.data;
            _successCmd = _view.data[0].ToString();
            if (_view.data.Length >= 3)
            {
                _failCmd = _view.data[2].ToString();
            }
            SetNetFlow((long)_view.data[1]);
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            _view.NotTip_Toggle.onValueChanged.AddListener(NotTipToggleOnClick);
            _view.Verification_Widget.SetPassCallback(PassVerification);
            _view.Verification_Widget.SetCloseCallback(CloseOnClick);
        }

        private void AddNativeCallback()
        {
            // The native phone check reports through the "PhoneCheckResult" message.
            // RemoveNativeCallback undoes this, with the same back-button condition, on each
            // closing path and in OnRemoved.
            Babybus.Evo.Product.NativeCallbackInterface.RegisterHandler("PhoneCheckResult", PhoneCheckResult);
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private void RemoveNativeCallback()
        {
            Babybus.Evo.Product.NativeCallbackInterface.UnRegisterHandler("PhoneCheckResult", PhoneCheckResult);
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private void PhoneCheckResult(Babybus.Uno.BBJsonObject obj)
        {
            // Only the exact string "success" acts. It opens the change-password window with the
            // reopen notice as its success command and the change-password-fail notice as its
            // failure command, then closes this window. Any other result is only logged.
            string result = obj.AsString();
            XPI.Log.Info("手机验证回调：" + result);
            if (result.Equals("success"))
            {
                SendNotification("appcmd_open_change_verify_password", ChangePasswordWindowType.修改密码, "appcmd_reopen_download_verification", "appcmd_change_verify_password_fail");
                // If the open notice above has set _isWaitChangePassword by now, this close sends
                // no failure.
                CloseOnClick();
            }
        }


        public override void OnShowed()
        {
            base.OnShowed();
            _isShowing = true;
            // The wait flag is reset on each showing so a wait left from an earlier showing cannot
            // suppress the failure report.
            _isWaitChangePassword = false;
            SendNotification("appcmd_hide_guide");
            AddNativeCallback();

            _view.Verification_Widget.ShowVerification(1);
            var rect = _view.Top.GetComponent<UnityEngine.RectTransform>();
            // Top is placed at y 443 when the widget's state type is 5 and at y 400 otherwise,
            // after ShowVerification(1) has set that state.
            if (_view.Verification_Widget.VerificationStateType == 5)
            {
                //文本位置修改
                rect.anchoredPosition = new UnityEngine.Vector2(0f, 443f);
            }
            else
            {
                rect.anchoredPosition = new UnityEngine.Vector2(0f, 400f);
            }

            // This is paired with the "appcmd_close_download_verification" notice sent on the
            // closing paths.
            SendNotification("appcmd_show_download_verification");
        }


        protected override void OnRemoved()
        {
            RemoveNativeCallback();
            _view.NotTip_Toggle.onValueChanged.RemoveAllListeners();
        }

        //设置流量
        private void SetNetFlow(long size)
        {
            // The toggle starts unticked if the user unticked it earlier today, that is, when
            // LastCancelSelectNotTip equals today's date string; otherwise it starts ticked.
            _todayTime = ChineseCharacterUtility.GetCurrentDateString();
            if (_todayTime == _keyProxy.LastCancelSelectNotTip)
            {
                _view.NotTip_Toggle.isOn = false;
            }
            else
            {
                _view.NotTip_Toggle.isOn = true;
            }
            // Integer division converts bytes to whole MiB with a floor of 1. For example,
            // 3,500,000 gives 3, and 500,000 gives 0, which is raised to 1.
            size /= 1048576;
            if (size < 1)
            {
                size = 1;
            }
            _view.TipText_TextMeshProUGUI.text = string.Format(AppCore.GetText("100006"),size.ToString());
        }

        //保存下次是否不再提示
        private void SaveNotTip()
        {
            // This is called only from VerificationSuccess. It stores today under
            // LastShowTipFlowViewDate, a different key from the LastCancelSelectNotTip that
            // SetNetFlow reads.
            if (_view.NotTip_Toggle.isOn)
            {
                _keyProxy.LastShowTipFlowViewDate = _todayTime;
            }
        }

        /// <summary>
        /// Reached from the widget's close callback, from escape, and after a successful phone
        /// check. The window is hidden and the widget stopped before anything is reported.
        /// </summary>
        private void CloseOnClick()
        {
            _isShowing = false;
            RemoveNativeCallback();
            _view.Verification_Widget.StopVerification();
            AppCore.UI.Hide(Main.UIs.WndDownloadVc);
            
            //通过标记守卫避免开启修改验证码界面后触发关闭验证界面和验证失败
            if (!_isWaitChangePassword)
            {
                SendNotification("appcmd_close_download_verification");
                VerificationFail();
            }
        }

        private void NotTipToggleOnClick(bool isOn)
        {
            // Ticking stores nothing. Unticking records today's date so SetNetFlow starts the
            // toggle unticked for the rest of the day, and the write is skipped if today is
            // already stored.
            if (isOn)
            {
                return;
            }
            if (_todayTime != _keyProxy.LastCancelSelectNotTip)
            {
                _keyProxy.LastCancelSelectNotTip = _todayTime;
            }
        }

        private void PassVerification()
        {
            // The close notice is sent before the success command, matching the order CloseOnClick
            // uses for failure.
            _isShowing = false;
            RemoveNativeCallback();
            AppCore.UI.Hide(Main.UIs.WndDownloadVc);
            SendNotification("appcmd_close_download_verification");
            VerificationSuccess();
        }

        //验证成功
        private void VerificationSuccess()
        {
            // Without a success command nothing is saved or sent. Clearing the command after
            // sending makes a second pass a no-op until a new notice or new view data supplies
            // one.
            if (string.IsNullOrEmpty(_successCmd))
            {
                return;
            }
            SaveNotTip();
            SendNotification(_successCmd);
            _successCmd = null;
        }

        //验证失败
        private void VerificationFail()
        {
            // This is one-shot like VerificationSuccess: the command is cleared after sending so a
            // repeated close cannot resend it.
            if (string.IsNullOrEmpty(_failCmd))
            {
                return;
            }
            SendNotification(_failCmd);
            _failCmd = null;
        }

        private bool OnPressEscape()
        {
            CloseOnClick();
            // Returns true in every case after running the same path as the close button.
            return true;
        }
    }
}
