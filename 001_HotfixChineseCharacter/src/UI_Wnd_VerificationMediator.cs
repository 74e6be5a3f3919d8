/*
 * Runs a verification gate window. Its data holds a command name at index 0 and that command's
 * arguments after it. On show, it plays a voice prompt and starts the verification widget; passing
 * or skipping sends the stored command with those arguments. A phone-check native callback starts
 * a change-password flow. While that flow is pending, _isWaitChangePassword suppresses the usual
 * hide and close notices, and a failure notice later closes verification. TV builds add a
 * remote-control manifest in which Menu closes; an escape handler is added on TV or when the back
 * button is enabled. A score-dialog callback toggles the content and sets app-review state in
 * GameProxy.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Product;
using Babybus.Evo.RemoteControl;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_VerificationMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_VerificationMediator";

        private readonly UI_Wnd_VerificationView _view;

        /// <summary>
        /// Notice sent when verification passes; it is cleared after sending, so a second pass
        /// sends nothing.
        /// </summary>
        private string _successCmd;

        /// <summary>
        /// Copy of the window data: element 0 is the command name, and the remaining elements are
        /// forwarded as its arguments.
        /// </summary>
        private object[] _cmdArgs;

        private XPI.Aud.IAudioPlaybackInfo _audioInfo;

        private ValidateActivityWidget _validateActivity;

        /// <summary>
        /// True from a completed OnShowed until OnDisable; a change-password request is only waited
        /// on while this is set.
        /// </summary>
        private bool _isShowing;

        /// <summary>
        /// Set when the change-password window opens during verification. While set, Hide and
        /// CloseOnClick skip the hide, close and map-activity notices.
        /// </summary>
        private bool _isWaitChangePassword;

        private String _currentManifestName;

        public UI_Wnd_VerificationMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_VerificationView;
        }

        protected override void OnRegistered()
        {
            // The skip button is only shown and wired in debug builds.
            if (XPI.Sys.Info.IsDebugBuild)
            {
                _view.Skip.SetActive(true);
                _view.Skip_Button.onClick.AddListener(SkipOnClick);
            }

            // A passed check and a close request from the widget route into PassVerification and
            // CloseOnClick.
            _view.Verification_Widget.SetPassCallback(PassVerification);
            _view.Verification_Widget.SetCloseCallback(CloseOnClick);
            BindTvButtons();
        }

        protected override void OnRemoved()
        {
            RemoveNativeCallback();
            CloseTvManifest();
        }

        /// <summary>
        /// Registered on each show, removed on disable and on removal with the same method group.
        /// </summary>
        private void AddNativeCallback()
        {
            NativeCallbackInterface.RegisterHandler("PhoneCheckResult", PhoneCheckResult);
        }

        private void RemoveNativeCallback()
        {
            NativeCallbackInterface.UnRegisterHandler("PhoneCheckResult", PhoneCheckResult);
        }

        private void PhoneCheckResult(BBJsonObject obj)
        {
            var result = obj.AsString();
            XPI.Log.Info("手机验证回调：" + result);
            // Only an exact "success" result acts; any other value is logged and ignored. The
            // notice carries the names of this mediator's own reopen and fail notices.
            // CloseOnClick runs after it, so if that notice has already set _isWaitChangePassword,
            // the close notice is not sent.
            if (result.Equals("success"))
            {
                SendNotification("appcmd_open_change_verify_password",
                    ParentCenter.ChangePasswordWindowType.修改密码, "appcmd_reopen_verification",
                    "appcmd_change_verify_password_fail");
                CloseOnClick();
            }
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("appcmd_open_verification");
            list.Add("appcmd_reopen_verification");
            list.Add("appcmd_open_change_verify_password");
            list.Add("appcmd_change_verify_password_fail");
            list.Add("appcmd_force_hide_verification");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == "appcmd_open_verification")
            {
                // The arguments are copied from the view's data, while the command name comes from
                // the notice's first argument.
                _cmdArgs = (object[]) _view.data.Clone();
                _successCmd = args[0].ToString();
            }
            else if (name == "appcmd_reopen_verification")
            {
                _isWaitChangePassword = false;
            }
            else if (name == "appcmd_open_change_verify_password")
            {
                // A change-password request only counts as pending if this window is showing.
                if (_isShowing)
                {
                    _isWaitChangePassword = true;
                }
            }
            else if (name == "appcmd_change_verify_password_fail")
            {
                // A failure notice is ignored unless a change-password request is pending.
                if (!_isWaitChangePassword)
                {
                    return;
                }

                _isWaitChangePassword = false;
                SendNotification("appcmd_hide_verification");
                SendNotification("appcmd_close_verification");
            }
            else if (name == "appcmd_force_hide_verification")
            {
                // A forced hide does not request the map activity.
                Hide(false);
            }
        }

        public override void OnShowed()
        {
            // With a scene session active or assets still loading, the method returns early.
            // _isShowing then stays false and no sound, callback or widget start happens.
            if (XPI.Scene.HasSession)
            {
                return;
            }

            var proxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            if (proxy.CheckIsLoading())
            {
                return;
            }

            _isShowing = true;
            _isWaitChangePassword = false;
            AddNativeCallback();
            //播声音
            if (Time.timeScale == 0)
            {
                // A timeScale of 0 selects the DelayImmediately play policy, and any other value
                // selects Immediately; the clip is the same in both cases.
                _audioInfo = Audio.Voice.Play("_com/audio/voice/vhzty00001.ogg", new XPI.Aud.PlayOptions
                {
                    PlayPolicy = XPI.Aud.PlayPolicy.DelayImmediately
                });
            }
            else
            {
                _audioInfo = Audio.Voice.Play("_com/audio/voice/vhzty00001.ogg", new XPI.Aud.PlayOptions
                {
                    PlayPolicy = XPI.Aud.PlayPolicy.Immediately
                });
            }

            this.SendNotification("appcmd_hide_guide");
            OpenTvManifest();
            if (!ChineseCharacterUtility.IsTV())
            {
                // The activity widget only exists off TV, because OnInitWidget creates it under
                // the same check.
                _validateActivity.Show(ShowActivity);
            }
            _view.Verification_Widget.ShowVerification(0);
            if (XPI.Sys.Info.IsDebugBuild)
            {
                _view.Skip.SetActive(true);
            }

            // Registered on every show and removed in OnDisable, so only one registration is live
            // while the window is visible.
            NativeCallbackInterface.RegisterHandler("SCORE_DIALOG_CALLBACK", ScoreDialogCallback);
        }

        public override void OnDisable()
        {
            base.OnDisable();
            if (!ChineseCharacterUtility.IsTV())
            {
                _validateActivity.Hide();
            }

            // Undoes the 90-unit upward shift that ShowActivity applies.
            _view.Content_RectTransform.anchoredPosition = Vector2.zero;
            NativeCallbackInterface.UnRegisterHandler("SCORE_DIALOG_CALLBACK", ScoreDialogCallback);
            RemoveNativeCallback();
            _isShowing = false;
        }

        private void ShowActivity()
        {
            // Shifts the content up 90 units to make room for the activity area.
            _view.Content_RectTransform.anchoredPosition = new Vector2(0, 90);
            UpdateButton();
        }

        public override void OnInitData()
        {
            _cmdArgs = (object[]) _view.data.Clone();
            // Index 0 of the window data is the success command; Clone gives a shallow copy of the
            // array.
            _successCmd = _view.data[0].ToString();
        }

        public override void OnInitWidget()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                // The widget is attached under the activity area and is only created off TV.
                _validateActivity =
                    this.AddWidget<ValidateActivityWidget>(_view.ActivityObj.transform);
            }
        }

        private void SkipOnClick()
        {
            if (XPI.Sys.Info.IsDebugBuild)
            {
                _view.Skip.SetActive(false);
            }

            // Skip hides the window with the map activity requested, then reports success as if
            // verification had passed.
            Hide(true);
            VerificationSuccess();
        }

        private void CloseOnClick()
        {
            Hide(true);
            // While a change-password request is pending, the close notice is held back; the fail
            // notice sends it later.
            if (!_isWaitChangePassword)
            {
                SendNotification("appcmd_close_verification");
            }
        }

        /// <summary>
        /// The steps before the await run at once. The window itself is hidden one frame later, and
        /// only if the mediator has not been destroyed in that frame. Cancelling the delay does not
        /// throw. The map activity is requested only when isShowActive is true and no
        /// change-password request is pending.
        /// </summary>
        private async void Hide(bool isShowActive)
        {
            _audioInfo?.Stop();
            _view.Verification_Widget.StopVerification();
            if (!_isWaitChangePassword)
            {
                SendNotification(AppCmd.HIDE_VERIFICATION);
            }

            CloseTvManifest();
            SendNotification(AppCmd.CLOSE_WAITING_UI);
            await UniTask.DelayFrame(1).SuppressCancellationThrow();
            if (!Destroyed)
            {
                AppCore.UI.Hide(Main.UIs.WndVerification);
                if (isShowActive && !_isWaitChangePassword)
                {
                    SendNotification(StoryMap.StoryMapCmds.SHOW_MAP_ACTIVITY);
                }
            }
        }

        private void PassVerification()
        {
            // Hide's synchronous part runs first (audio stop, notices, manifest close), then the
            // success notice is sent, and the window is hidden on the next frame.
            Hide(false);
            VerificationSuccess();
        }

        private void VerificationSuccess()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // After a pass on TV, the remote-control cursor is hidden.
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
            }

            if (string.IsNullOrEmpty(_successCmd))
            {
                return;
            }

            // For example, cached data of [cmd, a, b] sends cmd with the arguments [a, b]; data of
            // just [cmd] sends cmd with no arguments.
            if (_cmdArgs.Length > 1)
            {
                object[] cmdArgs = new object[_cmdArgs.Length - 1];
                for (int i = 1; i < _cmdArgs.Length; i++)
                {
                    cmdArgs[i - 1] = _cmdArgs[i];
                }

                SendNotification(_successCmd, cmdArgs);
            }
            else
            {
                SendNotification(_successCmd);
            }

            _successCmd = null;
        }
        
        /// <summary>
        /// A result of "1" hides the content and sets review state 1 with a review needed; "close"
        /// shows the content again and sets state -1 with no review needed. A null or empty result,
        /// or any other value, changes nothing.
        /// </summary>
        public void ScoreDialogCallback(BBJsonObject jsonObject)
        {
            if(jsonObject == null)
            {
                return;
            }
            string result = jsonObject.AsString();
            if(string.IsNullOrEmpty(result))
            {
                return;
            }
            
            if (result.Equals("1"))
            {
                _view.Content.SetActive(false);
                var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
                gameProxy.isNeedOpenAppReview = true;
                gameProxy.appReviewState = 1;

            }
            else if (result.Equals("close"))
            {
                _view.Content.SetActive(true);
                var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
                gameProxy.isNeedOpenAppReview = false;
                gameProxy.appReviewState = -1;
            }

        }
        
        private void BindTvButtons()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
		        
            // Manifest
            SendNotification("tvremotecontrollercmds_add_manifest",NAME);
            // The manifest is fetched right after the add notice. If it exists, pressing enter
            // leaves the cursor visible.
            RemoteControlListManifest manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(NAME);
            if (manifest != null)
            {
                manifest.isHideCursorWhenPressEnter = false;
            }
		        
            // Button
            SendNotification("tvremotecontrollercmds_add_buttons",NAME,new GameObject[]{_view.Skip});
        }
        
        private void OpenTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Manifest
                SendNotification("tvremotecontrollercmds_open_manifest",NAME);
                // The recorded press key is reset on every open, so a press from before the window
                // opened cannot trigger a close.
                _currentManifestName = null;
		        
                // EventTrigger
                RemoteControlManager.Caster.Add("HandlePress",OnPressTVButton);
                RemoteControlManager.Caster.Add("HandleRelease",OnReleaseTVButton);

            }
            // The escape handler is registered on TV or when the back button is enabled.
            // CloseTvManifest removes it under the same condition.
            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                // EscapeHandler
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }
        
        private void CloseTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                SendNotification("tvremotecontrollercmds_close_manifest",NAME);
            
                // EventTrigger
                RemoteControlManager.Caster.Remove("HandlePress",OnPressTVButton);
                RemoteControlManager.Caster.Remove("HandleRelease",OnReleaseTVButton);
            }
            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                // EscapeHandler
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        
        private void OnPressTVButton(object buttonObject)
        {
            // Stores the manifest that had focus at press time; the release handler compares it
            // with NAME.
            _currentManifestName = RemoteControlManager.CurrentManifest.key;
        }
        
        private void OnReleaseTVButton(object buttonObject)
        {
            // Only a press made while this manifest was current lets the release act. The key is
            // cleared in both branches.
            if(_currentManifestName != NAME)
            {
                _currentManifestName = null;
                return;
            }
            _currentManifestName = null;
            
            RemoteControlButton button = (RemoteControlButton) buttonObject;
            if (button == RemoteControlButton.Menu)
            {
                CloseOnClick();
            }
        }
        
        /// <summary>
        /// On TV, closing and reopening the manifest refreshes its handlers and state.
        /// </summary>
        private void UpdateButton()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            CloseTvManifest();
            OpenTvManifest();
        }
        private bool OnPressEscape()
        {
            // Escape only closes the window off TV, when the back button is enabled. On TV it
            // returns true without acting, and Menu closes the window instead.
            if (!ChineseCharacterUtility.IsTV() && ChineseCharacterUtility.IsOpenBackButton())
            {
                CloseOnClick();
            }
            return true;
        }
    }
}
