/*
 * Checks a numeric password typed on an on-screen keypad. Keypad button i enters digit (i+1)%10,
 * and each digit fills the next slot widget. When every slot is filled, CheckPassword turns the
 * keypad off and waits 0.3 s. It then compares the cipher of the typed digits with the stored
 * VerifyPassword: a match calls PassVerification, and a mismatch clears the input, shows a toast,
 * shakes the panel and re-enables the keypad after another 0.3 s. The forget-password button opens
 * a change-password flow or a phone check, depending on channel and platform.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.ParentCenter;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class VerificationPasswordWidget : VerificationTypeWidget
    {
        public GameObject Close { get; private set; }
        public Button CloseButton { get; private set; }
        public GameObject Options { get; private set; }
        public GameObject Password { get; private set; }
        public GameObject ForgetPassword { get; private set; }
        public Button ForgetPasswordButton { get; private set; }
        public GameObject Type5 { get; private set; }
        private VerificationPasswordWordWidget[] _words;
        private VerificationPasswordOptionWidget[] _options;
        /// <summary>
        /// Digits typed so far; its length is the index of the next slot to fill.
        /// </summary>
        private string _enterPassword;
        private StorageBabyInfoProxy _babyInfoProxy;
        /// <summary>
        /// Realtime of the last accepted forget-password click, used for a 0.5 s debounce.
        /// </summary>
        private float _lastClickTime;

        protected VerificationPasswordWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            VerificationStateType = 5;
            var optionTransform = Options.transform;
            _options = new VerificationPasswordOptionWidget[optionTransform.childCount];
            
            for (var i = 0; i < _options.Length; i++)
            {
                var option = AddWidget<VerificationPasswordOptionWidget>(optionTransform.GetChild(i));
                // Button 0 enters 1, button 8 enters 9, and button 9 enters 0.
                option.Init((i + 1) % 10, EnterWord);
                _options[i] = option;
            }

            var passwordTransform = Password.transform;
            _words = new VerificationPasswordWordWidget[passwordTransform.childCount];
            for (var i = 0; i < _words.Length; i++)
            {
                var word = AddWidget<VerificationPasswordWordWidget>(passwordTransform.GetChild(i));
                word.Reset();
                _words[i] = word;
            }
            
            ForgetPasswordButton.onClick.AddListener(ClickForgetPassword);
            CloseButton.onClick.AddListener(ClickClose);
            
            // Source of the stored VerifyPassword that CheckPassword compares against.
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(nameof(StorageBabyInfoProxy));
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ForgetPasswordButton.onClick.RemoveAllListeners();
            CloseButton.onClick.RemoveAllListeners();
        }

        public override void ShowPanel()
        {
            base.ShowPanel();
            // Each showing starts with empty input and a usable keypad.
            _enterPassword = "";
            ResetWords();
            SetOptionInteractive(true);
            Type5.SetActive(true);
        }

        public override void HidePanel()
        {
            base.HidePanel();
            Type5.SetActive(false);
        }

        private void EnterWord(string word)
        {
            // With four slots, after "12" the third press goes to slot 2. The check below fires as
            // soon as the slots are full, and CheckPassword turns the keypad off first.
            _words[_enterPassword.Length].SetWord(word);
            _enterPassword += word;
            
            if (_enterPassword.Length == _words.Length)
            {
                CheckPassword();
            }
        }

        private async void CheckPassword()
        {
            _isWaitingResult = true;
            SetOptionInteractive(false);
            
            // Waits 0.3 s ignoring time scale, so the last digit is seen before the result.
            // IsDisposed is checked because the widget may be gone after the await.
            await UniTask.DelaySeconds(0.3f, true).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            // The stored value is compared with the cipher of the typed digits, not with the plain
            // digits.
            if (ChineseCharacterUtility.GetCipherPassword(_enterPassword).Equals(_babyInfoProxy.VerifyPassword))
            {
                PassVerification();
                _isWaitingResult = false;
                return;
            }
            
            // On a mismatch, the slots and the input are cleared before the toast and a 0.3 s
            // horizontal shake.
            ResetWords();
            _enterPassword = "";
            
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", "密码输入错误");
            transform.DOShakePosition(0.3f, new Vector3(30,0,0), 30).SetLink(gameObject);
            
            // The keypad stays off while the shake plays and is turned back on only after it.
            await UniTask.DelaySeconds(0.3f, true).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            SetOptionInteractive(true);
            _isWaitingResult = false;
        }

        private void ResetWords()
        {
            for (var i = 0; i < _words.Length; i++)
            {
                _words[i].Reset();
            }
        }

        private void SetOptionInteractive(bool isInteractive)
        {
            for (var i = 0; i < _options.Length; i++)
            {
                _options[i].SetInteractive(isInteractive);
            }
        }

        private void ClickForgetPassword()
        {
            // Clicks are ignored while a password is being checked, and also within 0.5 s of the
            // last accepted click.
            if (_isWaitingResult)
            {
                return;
            }

            var currentTime = Time.realtimeSinceStartup;
            if ( currentTime - _lastClickTime < 0.5f)
            {
                return;
            }

            _lastClickTime = currentTime;
            
            // On foreign channels, the change-password window opens in its first listed mode. The
            // reopen notification it is given depends on whether the download verification window
            // is showing, and this panel then closes.
            if (ChineseCharacterUtility.IsForeignChannel())
            {
            
                if( AppCore.UI.IsShowing(UIs.WndDownloadVc))
                {
                    AppCore.Facade.SendNotification("appcmd_open_change_verify_password", new object[]
                    {
                        ChangePasswordWindowType.先验证后修改密码,
                        "appcmd_reopen_download_verification",
                        "appcmd_change_verify_password_fail"
                    });
                }
                else
                {
                    AppCore.Facade.SendNotification("appcmd_open_change_verify_password", new object[]
                    {
                        ChangePasswordWindowType.先验证后修改密码,
                        "appcmd_reopen_verification",
                        "appcmd_change_verify_password_fail"
                    });
                }
                ClickClose();
                return;
            }
            
            // In the editor, the change-password window opens in the other mode and this panel
            // closes. Elsewhere, the native phone check dialog opens and the panel stays open.
            if (XPI.Sys.Info.IsEditor)
            {
                AppCore.Facade.SendNotification("appcmd_open_change_verify_password", new object[]
                {
                    ChangePasswordWindowType.修改密码,
                    "appcmd_reopen_verification",
                    "appcmd_change_verify_password_fail"
                });
                ClickClose();
            }
            else
            {
                var nativeProtocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy));
                nativeProtocolProxy.ShowPhoneCheckDialog();
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // All lookups are paths under this widget's transform.
            Type5 = BaseView.FindObject("Type5", transform);
            Password = BaseView.FindObject("Type5/Password", transform);
            Options = BaseView.FindObject("Type5/Options", transform);
            Close = BaseView.FindObject("Type5/Close", transform);
            CloseButton = Close.GetComponent<Button>();
            ForgetPassword = BaseView.FindObject("Type5/忘记密码", transform);
            ForgetPasswordButton = ForgetPassword.GetComponent<Button>();
        }
    }
}
