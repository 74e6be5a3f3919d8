/*
 * Runs a second check before a password reset: a row of distinct random digits is shown as display
 * words, and the user must press the matching digit options in order. Init stores the success and
 * close callbacks and draws a fresh question set. A matching press advances
 * _currentVerificationIndex; a miss shakes the panel and redraws all questions. After the last
 * match input is locked, and half a second later the panel hides and the success callback runs.
 * Initialize must run before Init, because Init uses the option and question arrays it builds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using TMPro;
using Object = UnityEngine.Object;
namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class ResetPasswordVerificationWidget : BaseWidget
    {
        /// <summary>
        /// Maps each digit 0 to 9 to the text shown for it in a question slot.
        /// </summary>
        private Dictionary<int, string>   _questions;
        private readonly Color                   _questionNormalColor;
        private readonly Color                   _questionEnteredColor;
        private TextMeshProUGUI[]               _questionTexts;
        private VerificationPasswordOptionWidget[] _options;
        /// <summary>
        /// Digits asked for, one per question text, in the order they must be entered.
        /// </summary>
        private int[]                           _verificationQuestion;
        /// <summary>
        /// Slot of the next expected digit; reset to 0 whenever the questions are redrawn.
        /// </summary>
        private int                             _currentVerificationIndex;
        private Action                          _verifySuccessCallback;
        private Action                          _closeCallback;
        
        #region 

        /// <summary>
        /// Creates one option widget per child of the options object and one question text per
        /// child of the questions object.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            var optionParent = OptionsForVerification.transform;
            _options = new VerificationPasswordOptionWidget[optionParent.childCount];
           
            for (int i = 0; i < _options.Length; i++)
            {
                var item = AddWidget<VerificationPasswordOptionWidget>(optionParent.GetChild(i));
                // Child i gets digit (i + 1) % 10, so with ten children the digits run 1 to 9 and
                // then 0 (i = 9 gives 0).
                item.Init((i + 1) % 10, ClickOption);
                _options[i] = item;
            }

            var questionParent = Questions.transform;
            _questionTexts = new TextMeshProUGUI[questionParent.childCount];
            for (int i = 0; i < _questionTexts.Length; i++)
            {
                _questionTexts[i] = questionParent.GetChild(i).GetComponent<TextMeshProUGUI>();
            }

            // Sized to the question texts, so each slot has one expected digit.
            _verificationQuestion = new int[_questionTexts.Length];

            CloseForVerification_Button.onClick.AddListener(ClickClose);
        }

        private void ClickClose()
        {
            Hide();
            // _closeCallback is only set by Init, so Init must have run before close is pressed.
            _closeCallback();
        }

        #endregion


        #region Public

        /// <summary>
        /// Each call unlocks the options and draws a new random question set.
        /// </summary>
        public void Init(Action verifySuccess, Action close)
        {
            _verifySuccessCallback = verifySuccess;
            _closeCallback = close;
            SetOptionInteractive(true);
            InitQuestions();
        }
        
        public void Show()
        {
            Verification.SetActive(true);
        }

        public void Hide()
        {
            Verification.SetActive(false);
        }

        #endregion
        
        #region 二次校验--问题生成

        //二次校验 题目初始化
        private void InitQuestions()
        {
            // Draws digits without replacement from ten, so no digit repeats within one set; this
            // needs at most ten question texts. For example, picking index 3 first yields 3 and
            // leaves nine digits for the next slot.
            var temp = new List<int> {0, 1, 2, 3, 4, 5, 6, 7, 8, 9};
            for (int i = 0; i < _verificationQuestion.Length; i++)
            {
                var index = UnityEngine.Random.Range(0, temp.Count);
                _verificationQuestion[i] = temp[index];
                // Shows the slot's display text and resets its colour, clearing any highlight from
                // a previous attempt.
                _questionTexts[i].text = _questions[_verificationQuestion[i]];
                _questionTexts[i].color = _questionNormalColor;
                temp.RemoveAt(index);
            }
            
            _currentVerificationIndex = 0;
        }
        
        private void ClickOption(string word)
        {
            CheckVerificationWord(word);
        }
        
        private void CheckVerificationWord(string word)
        {
            var index = _currentVerificationIndex;
            // Compares the expected digit's string form with the word from the pressed option; for
            // example, 7 matches "7".
            if (_verificationQuestion[index].ToString().Equals(word))
            {
                // The matched slot is recoloured and the index moves on; reaching the array length
                // ends the check.
                _questionTexts[index].color = _questionEnteredColor;
                _currentVerificationIndex++;
                if (_currentVerificationIndex >= _verificationQuestion.Length)
                {
                    PlayVerifySuccess();
                }
            }
            else
            {
                // A miss restarts the whole sequence with a new draw instead of retrying the same
                // slot.
                PlayWrong();
            }
        }

        private async void PlayWrong()
        {
            // Options stay locked during the shake so no press lands on a set that is about to be
            // replaced.
            SetOptionInteractive(false);
            transform.DOShakePosition(0.3f, new Vector3(30, 0, 0), 30, 90).SetLink(gameObject);
            // The wait matches the 0.3 second shake; the second argument makes it ignore the time
            // scale.
            await UniTask.Delay(TimeSpan.FromSeconds(0.3), true)
                         .SuppressCancellationThrow();
            // The widget may have been disposed during the wait.
            if (IsDisposed)return;
            InitQuestions();
            SetOptionInteractive(true);
        }

        private async void PlayVerifySuccess()
        {
            // Locks input so no further presses count after the final match.
            SetOptionInteractive(false);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5), true)
                         .SuppressCancellationThrow();
            if(IsDisposed)return;
            Hide();
            _verifySuccessCallback();
        }

        private void SetOptionInteractive(bool isInteractive)
        {
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].SetInteractive(isInteractive);
            }
        }

        #endregion

        #region Finder

        public GameObject Verification { get; private set; }
        public GameObject Questions { get; private set; }
        public GameObject OptionsForVerification { get; private set; }
        public GameObject CloseForVerification { get; private set; }
        public Button CloseForVerification_Button { get; private set; }

        /// <summary>
        /// Builds the digit-to-text table and the two fixed colours, which are readonly and set
        /// only here.
        /// </summary>
        protected ResetPasswordVerificationWidget(Transform trans) : base(trans)
        {
            _questions = new Dictionary<int, string>
            {
                {0, "零"},
                {1, "壹"},
                {2, "贰"},
                {3, "叁"},
                {4, "肆"},
                {5, "伍"},
                {6, "陆"},
                {7, "柒"},
                {8, "捌"},
                {9, "玖"}
            };
            _questionNormalColor  = new Color(0.2352941f, 0.3490196f, 0.6980392f, 1f);
            _questionEnteredColor = new Color(0.9960785f, 0.5568628f, 0.2470588f, 1f);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The widget's own object is the panel that Show and Hide toggle.
            Verification                = gameObject;
            Questions                   = BaseView.FindObject("Questions", transform);
            OptionsForVerification      = BaseView.FindObject("Options",   transform);
            CloseForVerification        = BaseView.FindObject("Close",     transform);
            CloseForVerification_Button = CloseForVerification.GetComponent<Button>();
        }

        #endregion
    }
}
