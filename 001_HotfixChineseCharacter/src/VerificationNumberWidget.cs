/*
 * Runs a numeral-matching check: it shows a row of distinct numerals drawn at random, and the user
 * must press the matching digit buttons in display order. Initialize caches one text per child of
 * Question and wires each option button to ChoseOption with the digit parsed from its name.
 * ChoseOption checks each press against a queue of the expected digits. A correct press highlights
 * its numeral. A wrong press draws a whole new row. After the last correct press, WaitToPass waits
 * 300 ms and then calls PassVerification. On TV builds, ShowPanel registers the option buttons
 * once with the remote-control navigation through notifications, and then focuses the first one.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter
{
    public class VerificationNumberWidget : VerificationTypeWidget
    {
        public GameObject Question { get; private set; }
        public GameObject Options { get; private set; }
        public GameObject Type4 { get; private set; }
        public GameObject Close { get; private set; }
        public Button CloseButton { get; private set; }
        public GameObject Bg { get; private set; }
        
        /// <summary>
        /// Expected digits in display order, filled by RefreshQuestion; each press dequeues one.
        /// </summary>
        private Queue<int> _questionQueue;
        /// <summary>
        /// Maps each digit 0 to 9 to the numeral string that RefreshQuestion shows for it.
        /// </summary>
        private Dictionary<int, string> _questions;
        private TextMeshProUGUI[] _questionText;
        private Color _rightColor;
        private Color _normalColor;
        /// <summary>
        /// Position of the next numeral to highlight, which equals the number of correct presses so
        /// far.
        /// </summary>
        private int _index;
        private bool _isTv;
        /// <summary>
        /// Set once the option buttons are registered with the TV remote; SetDefaultButton does
        /// nothing until then.
        /// </summary>
        private bool _isBindTv;
        private GameObject _defaultButtonObj;
        
        protected VerificationNumberWidget(Transform trans) : base(trans)
        {
            _questions = new Dictionary<int, string>
            {
                { 0, "零" },
                { 1, "壹" },
                { 2, "贰" },
                { 3, "叁" },
                { 4, "肆" },
                { 5, "伍" },
                { 6, "陆" },
                { 7, "柒" },
                { 8, "捌" },
                { 9, "玖" },
            };

            // Matched numerals turn _rightColor; RefreshQuestion resets every text to
            // _normalColor.
            _rightColor = new Color32(236, 133, 33, 255);
            _normalColor = new Color32(219, 169, 104, 255);
        }

        protected override void Initialize()
        {
            base.Initialize();
            VerificationStateType = 4;
            _questionQueue = new Queue<int>();

            var questionsTrans = Question.transform;
            // The child count of Question sets how many numerals each round has. RefreshQuestion
            // draws them without repeats from ten digits, so there can be at most ten children.
            var count = questionsTrans.childCount;
            _questionText = new TextMeshProUGUI[count];
            for (var i = 0; i < count; i++)
            {
                _questionText[i] = questionsTrans.GetChild(i).GetComponent<TextMeshProUGUI>();
            }

            _isTv = ChineseCharacterUtility.IsTV();

            var optionsTrans = Options.transform;
            for (var i = 0; i < optionsTrans.childCount; i++)
            {
                var child = optionsTrans.GetChild(i);
                // Each option's GameObject name must parse as an integer, or int.Parse throws. The
                // local num gives each listener its own captured digit.
                var num = int.Parse(child.gameObject.name);
                child.GetComponent<Button>().onClick.AddListener(() =>
                {
                    ChoseOption(num);
                });
                if (_isTv)
                {
                    child.GetComponent<Animator>().enabled = false;
                }
            }

            CloseButton.onClick.AddListener(ClickClose);
        }

        private void ChoseOption(int num)
        {
            // Presses are ignored while the 300 ms pass delay is running.
            if (_isWaitingResult)
            {
                return;
            }
            
            if (_questionQueue.Count > 0)
            {
                // The first queued digit is the one that must be pressed next. Any other digit
                // discards all progress through RefreshQuestion.
                var answer = _questionQueue.Dequeue();
                if (answer == num)
                {
                    _questionText[_index].color = _rightColor;

                    _questionText[_index].rectTransform.DOScale(1.4f, 0.1f)
                            .SetLoops(2, LoopType.Yoyo)
                            .SetLink(_questionText[_index].gameObject)
                            .SetUpdate(true);

                    // XOR turns underline on here, because RefreshQuestion cleared it. Example: a
                    // correct first press colors text 0, pulses it to 1.4x and back over 0.2 s,
                    // and moves _index to 1.
                    _questionText[_index].fontStyle ^= FontStyles.Underline;
                    _index++;
                    if (_questionQueue.Count == 0)
                    {
                        // The flag is set before WaitToPass starts, without awaiting it, so extra
                        // presses during the delay are dropped.
                        _isWaitingResult = true;
                        WaitToPass();
                    }
                }
                else
                {
                    RefreshQuestion();
                }
            }

            //TV视图下点击逻辑处理
            if (_isTv)
            {
                // Feedback pulse for the pressed button, shown for right and wrong presses alike.
                // Options are ordered 1 to 9 and then 0, so digit 0 maps to child 9 and digit n
                // maps to child n-1; for example, 3 maps to child 2.
                if (num == 0)
                {
                    Options.transform.GetChild(9).DOScale(1.15f, 0.1f)
                            .SetLoops(2, LoopType.Yoyo)
                            .SetLink(gameObject)
                            .SetEase(Ease.InOutSine)
                            .SetUpdate(true);
                }
                else
                {
                    Options.transform.GetChild(num-1).DOScale(1.15f, 0.1f)
                            .SetLoops(2, LoopType.Yoyo)
                            .SetLink(gameObject)
                            .SetEase(Ease.InOutSine)
                            .SetUpdate(true);
                }
            }
        }

        private async void WaitToPass()
        {
            // Waits 300 ms ignoring time scale. A cancelled delay returns instead of throwing, so
            // the IsDisposed check below covers a widget torn down during the wait.
            await UniTask.Delay(300, true).SuppressCancellationThrow();

            if (IsDisposed)
            {
                return;
            }
            
            _isWaitingResult = false;
            // Passes only if the verification is still open after the delay.
            if (!IsDisposed && _isInVerification)
            {
                PassVerification();
            }
        }
        
        public override void ShowVerification(int sourceType)
        {
            base.ShowVerification(sourceType);
            // For any source type other than 0, the first two children of the background are
            // hidden.
            if (sourceType != 0)
            {
                var bgTrans = Bg.gameObject.transform;
                bgTrans.GetChild(0).gameObject.SetActive(false);
                bgTrans.GetChild(1).gameObject.SetActive(false);
            }
            // Every showing starts with a new random row.
            RefreshQuestion();
        }

        private void RefreshQuestion()
        {
            _isWaitingResult = false;
            _questionQueue.Clear();
            _index = 0;
            // Each loop picks a random position in this pool and removes that digit, so the digits
            // in a row never repeat. Example: with four texts, the pool shrinks from 10 to 6
            // entries.
            List<int> list = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            for (var i = 0; i < _questionText.Length; i++)
            {
                var index = Random.Range(0, list.Count);
                _questionText[i].text = _questions[list[index]];
                _questionText[i].color = _normalColor;
                // Clears the underline only if it is set, since an unconditional XOR would add it
                // to texts that lack it.
                if ((_questionText[i].fontStyle & FontStyles.Underline) != 0)
                {
                    _questionText[i].fontStyle ^= FontStyles.Underline;
                }

                _questionQueue.Enqueue(list[index]);
                list.RemoveAt(index);
            }
        }

        public override void ShowPanel()
        {
            base.ShowPanel();
            Type4.SetActive(true);
            Close.SetActive(true);
            Bg.SetActive(true);
            // BindTvButtons does real work only on TV, and only the first time; the default focus
            // is set again on every show.
            BindTvButtons();
            SetDefaultButton();
        }

        public override void HidePanel()
        {
            base.HidePanel();
            Type4.SetActive(false);
            Close.SetActive(false);
            Bg.SetActive(false);
        }

        protected override  void OnDispose()
        {
            base.OnDispose();
            // The option listeners are removed only while the GameObject still exists; the close
            // button's listeners are removed in every case.
            if (gameObject != null)
            {
                var optionsTrans = Options.transform;
                for (var i = 0; i < optionsTrans.childCount; i++)
                {
                    optionsTrans.GetChild(i).GetComponent<Button>().onClick.RemoveAllListeners(); 
                }
            }
            CloseButton.onClick.RemoveAllListeners();
        }

        private void BindTvButtons()
        {
            if (!_isTv)
            {
                return;
            }

            if (_isBindTv)
            {
                return;
            }

            _isBindTv = true;
            List<GameObject> list = new List<GameObject>();
            var optionsTrans = Options.transform;
            for (var i = 0; i < optionsTrans.childCount; i++)
            {
                list.Add(optionsTrans.GetChild(i).gameObject);
            }
            // The arguments are the mediator name and the array of option GameObjects to navigate
            // between.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", new object[]
            {
                "UI_Wnd_VerificationMediator",
                list.ToArray()
            });
            // The first option child becomes the focus that SetDefaultButton restores.
            _defaultButtonObj = list[0];
        }

        public void SetDefaultButton()
        {
            if (!_isBindTv)
            {
                return;
            }
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", new object[]
            {
                "UI_Wnd_VerificationMediator",
                _defaultButtonObj
            });
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Type4 = BaseView.FindObject("Type4", transform);
            Options = BaseView.FindObject("Type4/Options", transform);
            Question = BaseView.FindObject("Type4/Question", transform);
            Close = BaseView.FindObject("Close", transform);
            CloseButton = Close.GetComponent<Button>();
            Bg = BaseView.FindObject("背景", transform);
        }
    }
}
