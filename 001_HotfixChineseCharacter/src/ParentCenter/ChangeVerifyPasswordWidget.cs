/*
 * Drives a digit-pad dialog that takes a numeric code twice and hands it to the caller only when
 * both entries match. Init sets the mode, callbacks and title, and resets state. Each option
 * button passes one digit to EnterWord, which fills the slot widgets. Once every slot is full,
 * EnterWord either moves to the second entry or compares the two entries. Each stage change and
 * comparison waits 0.3 seconds with the buttons disabled, and _isWaitingResult blocks going back
 * or closing during a comparison. Each await is followed by an IsDisposed check, so nothing
 * touches a destroyed widget.
 */
namespace Hotfix.ChineseCharacter.ParentCenter
{
    using System;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using XPI;

    public class ChangeVerifyPasswordWidget : BaseWidget
    {
        public GameObject ChangePassword { get; private set; }
        public GameObject TitleForChange { get; private set; }
        public TextMeshProUGUI TitleForChange_TextMeshProUGUI { get; private set; }
        public GameObject Password { get; private set; }
        public GameObject OptionsForChange { get; private set; }
        public GameObject Info { get; private set; }
        public TextMeshProUGUI Info_TextMeshProUGUI { get; private set; }
        public GameObject GoBack { get; private set; }
        public Button GoBack_Button { get; private set; }
        public GameObject CloseForChange { get; private set; }
        public Button CloseForChange_Button { get; private set; }

        /// <summary>
        /// Used as the title for both the 修改密码 and 先验证后修改密码 modes.
        /// </summary>
        private readonly string _changePasswordTittle = "请修改您的四位数字密码";
        /// <summary>
        /// Title for the second, confirming entry, applied by ChangeToReenterPassword.
        /// </summary>
        private readonly string _reenterPasswordTittle = "请再次输入四位数字密码";
        private readonly string _setPasswordTittle = "请设置您的四位数字密码";
        #region Initialization
        protected ChangeVerifyPasswordWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            var optionParent = OptionsForChange.transform;
            // One option widget per child of the Options object, kept in child order.
            _options = new VerificationPasswordOptionWidget[optionParent.childCount];
            for (int index = 0; index < _options.Length; index++)
            {
                var option = this.AddWidget<VerificationPasswordOptionWidget>(optionParent.GetChild(index));
                // Each button's digit is (index + 1) % 10, so children 0 to 8 give 1 to 9 and a
                // tenth child gives 0, as on a keypad whose zero comes last.
                option.Init((index + 1) % 10, EnterWord);
                _options[index] = option;
            }

            var wordParent = Password.transform;
            // The number of slot children sets the code length, because EnterWord compares entry
            // lengths against _words.Length; adding or removing a slot changes how many digits are
            // required.
            _words = new VerificationPasswordWordWidget[wordParent.childCount];
            for (int index = 0; index < _words.Length; index++)
            {
                var word = this.AddWidget<VerificationPasswordWordWidget>(wordParent.GetChild(index));
                word.Reset();
                _words[index] = word;
            }

            GoBack_Button.onClick.AddListener(this.GoBackToEnterPassword);
            CloseForChange_Button.onClick.AddListener(this.Close);
        }

        protected override void InitFinder()
        {
            ChangePassword = gameObject;
            // Children are located by name, so renaming them in the prefab breaks these lookups.
            // Initialize reads OptionsForChange, Password and the buttons resolved here.
            TitleForChange = BaseView.FindObject("title", transform);
            TitleForChange_TextMeshProUGUI = TitleForChange.GetComponent<TextMeshProUGUI>();
            Password = BaseView.FindObject("Password", transform);
            OptionsForChange = BaseView.FindObject("Options", transform);
            Info = BaseView.FindObject("Info", transform);
            Info_TextMeshProUGUI = Info.GetComponent<TextMeshProUGUI>();
            GoBack = BaseView.FindObject("返回上一步", transform);
            GoBack_Button = GoBack.GetComponent<Button>();
            CloseForChange = BaseView.FindObject("Close", transform);
            CloseForChange_Button = CloseForChange.GetComponent<Button>();
        }

        #endregion


        /// <summary>
        /// Mode chosen in Init; in this class it only decides which title is shown.
        /// </summary>
        private ChangePasswordWindowType _type;

        private VerificationPasswordWordWidget[] _words;
        private VerificationPasswordOptionWidget[] _options;

        /// <summary>
        /// Digits typed so far in the first and second entry. Reset sets both to empty, so Init
        /// must run before any button press, or EnterWord reads a null string.
        /// </summary>
        private string _enterPassword;
        private string _reenterPassword;
        /// <summary>
        /// 0 while taking the first entry and 1 after ChangeToReenterPassword; EnterWord branches
        /// on this value.
        /// </summary>
        private int _enterPasswordTime;

        private Action<string> _setSuccessCallback;
        private Action _closeCallback;

        /// <summary>
        /// True from the start of a comparison until it is handled; Close and GoBackToEnterPassword
        /// return early while it is set.
        /// </summary>
        private bool _isWaitingResult;

        /// <summary>
        /// Stores the mode and callbacks, then Reset clears any earlier entry so the same widget
        /// can be reused.
        /// </summary>
        public void Init(ChangePasswordWindowType type, Action<string> setSuccessCallback,Action closeCallback)
        {
            _type = type;
            _setSuccessCallback = setSuccessCallback;
            _closeCallback = closeCallback;
            Reset();
            switch (_type)
            {
                case ChangePasswordWindowType.设置密码:
                    TitleForChange_TextMeshProUGUI.text = _setPasswordTittle;
                    break;
                case ChangePasswordWindowType.修改密码:
                    TitleForChange_TextMeshProUGUI.text = _changePasswordTittle;
                    break;
                case ChangePasswordWindowType.先验证后修改密码:
                    TitleForChange_TextMeshProUGUI.text = _changePasswordTittle;
                    break;
            }
        }

        private void Reset()
        {
            ResetWords();
            GoBack.SetActive(false);
            Info.SetActive(true);
            _enterPasswordTime = 0;
            _enterPassword = "";
            _reenterPassword = "";
            SetOptionInteractive(true);
            _isWaitingResult = false;
        }

        private void EnterWord(string word)
        {
            if (_enterPasswordTime == 0) //输入密码
            {
                // The current length is the index of the next empty slot; after "12", for example,
                // the digit goes to the third slot. Buttons are disabled synchronously once every
                // slot is full, so no index past the end is reached.
                _words[_enterPassword.Length].SetWord(word);
                _enterPassword += word;
                if (_enterPassword.Length == _words.Length)
                {
                    ChangeToReenterPassword();
                }
            }
            else //再次输入密码
            {
                _words[_reenterPassword.Length].SetWord(word);
                _reenterPassword += word;
                if (_reenterPassword.Length == _words.Length)
                {
                    CheckReenterPassword();
                }
            }
        }


        private async void ChangeToReenterPassword()
        {
            // Disables the buttons and waits 0.3 seconds on unscaled time, leaving the last digit
            // displayed. It then clears the slots, switches the title and shows the back button
            // for the confirming entry.
            SetOptionInteractive(false);
            await UniTask.DelaySeconds(0.3f, true).SuppressCancellationThrow();
            // The widget may be disposed during the delay; returning here avoids touching its
            // destroyed objects.
            if (IsDisposed)
            {
                return;
            }
            ResetWords();
            TitleForChange_TextMeshProUGUI.text = _reenterPasswordTittle;
            _enterPasswordTime++;
            GoBack.SetActive(true);
            Info.SetActive(false);
            SetOptionInteractive(true);
        }

        private void GoBackToEnterPassword()
        {
            // Ignored during a comparison. Otherwise it restores the mode's first-entry title, and
            // Reset discards both entries and returns to the first stage.
            if (_isWaitingResult)
            {
                return;
            }
            switch (_type)
            {
                case ChangePasswordWindowType.设置密码:
                    TitleForChange_TextMeshProUGUI.text = _setPasswordTittle;
                    break;
                case ChangePasswordWindowType.修改密码:
                    TitleForChange_TextMeshProUGUI.text = _changePasswordTittle;
                    break;
                case ChangePasswordWindowType.先验证后修改密码:
                    TitleForChange_TextMeshProUGUI.text = _changePasswordTittle;
                    break;
                default:
                    // Reached only for a mode value outside the three handled cases; it logs an
                    // error and falls back to the change title.
                    Log.Error("default?: " + _type.ToString());
                    TitleForChange_TextMeshProUGUI.text = _changePasswordTittle;
                    break;
            }
            Reset();
        }

        private async void CheckReenterPassword()
        {
            // Set before the delay so that back and close are ignored until the outcome is
            // handled.
            _isWaitingResult = true;
            SetOptionInteractive(false);
            await UniTask.DelaySeconds(0.3f, true).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            if (_enterPassword.Equals(_reenterPassword))
            {
                // On a match, the first entry goes to the caller. The buttons stay disabled until
                // Init or the back button resets the widget.
                _setSuccessCallback.Invoke(_enterPassword);
                _isWaitingResult = false;
            }
            else
            {
                // On a mismatch, only the second entry is cleared; the first entry is kept and the
                // stage stays at re-entry.
                ResetWords();
                _reenterPassword = "";
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "两次输入不一致");
                // Shakes along x for 0.3 seconds with strength 30, vibrato 30 and randomness 90.
                // SetLink ties the tween to this game object, so the tween is killed when the
                // object is destroyed.
                transform.DOShakePosition(0.3f, new Vector3(30, 0, 0), 30, 90).SetLink(gameObject); ;
                // Buttons come back only after the shake's 0.3 seconds have passed.
                await UniTask.DelaySeconds(0.3f, true).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
                SetOptionInteractive(true);
                _isWaitingResult = false;
            }
        }

        private void ResetWords()
        {
            for (int i = 0; i < _words.Length; i++)
            {
                _words[i].Reset();
            }
        }

        private void SetOptionInteractive(bool isInteractive)
        {
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].SetInteractive(isInteractive);
            }
        }

        public void Show()
        {
            // Only activates the root; state and title come from Init.
            ChangePassword.SetActive(true);
        }

        private void Close()
        {
            if (_isWaitingResult)
            {
                return;
            }
            // The owner's callback decides what closing does.
            _closeCallback();
        }
    }
}
