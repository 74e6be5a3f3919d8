/*
 * Runs a two-stage learning puzzle: pieces are dragged to build terms on a board, then a sentence
 * is completed on that same board. Init wires the board, effect addresses and a sound load, builds
 * single or group option widgets plus the sentence widget, and then Start slides the board in.
 * Options report to CompleteStepOne. Once all are done, the pieces animate and DoSentenceState
 * switches to sentence mode. The sentence mode's completion in CompleteStepTwo slides the board
 * away and sends the interaction-over notification. A delayed drag guide, restarted on each stage,
 * points at the next piece, and on TV the remote's navigation mode follows the direction pressed.
 */
using System;
using System.Linq;
using App.Main;
using Babybus.Evo.Caching;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Aud;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class PuzzleWidget : BaseWidget
    {
        /// <summary>
        /// Persisted flag read through the storage guide proxy. Until CompleteStepOne sets it,
        /// Start uses the shorter first guide delay.
        /// </summary>
        public bool IsLearnStepFirstPuzzleEd
        {
            get => AppCore.Facade.GetProxy<StorageGuideDataProxy>(nameof(StorageGuideDataProxy))
                .IsLearnStepFirstPuzzleEd;
            set => AppCore.Facade.GetProxy<StorageGuideDataProxy>(nameof(StorageGuideDataProxy))
                .IsLearnStepFirstPuzzleEd = value;
        }

        /// <summary>
        /// Shared by both stages: _count is completions so far and _targetCount is completions
        /// needed. DoSentenceState resets both for the sentence stage.
        /// </summary>
        private int _count;
        private int _targetCount;
        /// <summary>
        /// Counts successes from single options only. When it reaches _targetCount, every single
        /// option stops dragging.
        /// </summary>
        private int _successCount;
        /// <summary>
        /// Wrong attempts reported through CheckGuide; every third one shows the guide at once.
        /// </summary>
        private int _errorCount;
        private Transform _optionParent;
        private Transform _additionalParent;
        private Transform _puzzleBoard;
        private OptionType _optionTyp;
        private PuzzleStepType _stepType;
        private Tween _guideTween;
        private PuzzleOptionBaseWidget[] _optionWidgets;
        private PuzzleSentenceWidget _sentenceWidget;
        private AudioClip _animationClip;

        protected override void Initialize()
        {
            gameObject.SetActive(false);
            // The first child holds the options, and its name decides single or group mode in
            // Init.
            _optionParent = transform.GetChild(0);
            _additionalParent = transform.Find("AdditionalAnimation");
        }

        public void Init(WordLibrary wordLibrary, Transform puzzleBoard, Sprite bgSprite)
        {
            _puzzleBoard = puzzleBoard;
            // Must run after _puzzleBoard is assigned, because it moves the additional-animation
            // node under the board.
            SetElementToOutSideParent();

            //字图
            var bgImage = puzzleBoard.Find("Bg").GetComponent<Image>();
            bgImage.sprite = bgSprite;
            bgImage.SetNativeSize();

            //动画地址
            var proxy = AppCore.Facade.GetProxy<LearnStepPuzzleProxy>(nameof(LearnStepPuzzleProxy));
            proxy.MergeEffectAddress = puzzleBoard.Find("MergeEffect").GetComponent<EffectHolder>().Address;
            proxy.MergeWordEffectAddress = puzzleBoard.Find("MergeWordEffect").GetComponent<EffectHolder>().Address;

            if (_optionParent.name.Contains("Single"))
            {
                _optionTyp = OptionType.独立选项;
            }
            else
            {
                _optionTyp = OptionType.群组选项;
            }

            var word = wordLibrary.WORD;
            // Only the first two terms are used, so Terms must hold at least two entries.
            var terms = new[] { wordLibrary.Terms[0], wordLibrary.Terms[1] };
            switch (_optionTyp)
            {
                case OptionType.群组选项:
                    InitGroupOptions(terms);
                    break;
                case OptionType.独立选项:
                    InitSingleOptions(terms, wordLibrary.InterferenceTerms);
                    break;
            }
            //开始
            _stepType = PuzzleStepType.拼图;
            // The sentence stage uses only the first sentence. _stepType is set before Start so
            // that the first guide looks at the puzzle options.
            var sentenceFragment = proxy.GetSentenceFragment(wordLibrary.Sentences[0]);
            InitSentenceOptions(word, sentenceFragment, wordLibrary.InterferenceSentenceTerms);
            LoadAnimationSound();

            Start();
        }

        private void InitSingleOptions(string[] terms, string[] interferenceTerms)
        {
            // Children after the first two are interference options with no board and no
            // callbacks, and they read interferenceTerms from index 0. With four children, two
            // terms and two interference terms are used. Only the two real terms count toward
            // _targetCount.
            int count = _optionParent.childCount;
            _targetCount = terms.Length;
            _optionWidgets = new PuzzleOptionBaseWidget[count];
            var temp = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                var child = _optionParent.GetChild(i);
                var widget = AddWidget<PuzzleSingleOptionWidget>(child);
                if (i < 2)
                {
                    widget.Init(terms[i], _puzzleBoard, CompleteStepOne);
                    widget.SetSuccessCallBack(CheckSuccessCount);
                }
                else
                {
                    widget.Init(interferenceTerms[i - 2], null, null);
                }

                _optionWidgets[i] = widget;
                temp[i] = child.position;
            }

            // The collected positions pass through OutOfOrder and are handed back by index, so
            // each widget takes whatever position ends up at its index.
            temp.OutOfOrder();
            for (int i = 0; i < count; i++)
            {
                _optionWidgets[i].SetPos(temp[i]);
            }
        }

        private void InitGroupOptions(string[] terms)
        {
            int count = _optionParent.childCount;
            // Each group child takes the term at its own index, so there must be no more children
            // than the two terms passed in.
            _targetCount = count;
            _optionWidgets = new PuzzleOptionBaseWidget[count];
            for (int i = 0; i < count; i++)
            {
                var widget = AddWidget<PuzzleGroupOptionWidget>(_optionParent.GetChild(i));
                widget.Init(terms[i], _puzzleBoard, CompleteStepOne);
                _optionWidgets[i] = widget;
            }
        }

        private void InitSentenceOptions(string word, SentenceFragment sentenceFragment,
            string[] interferenceSentenceTerms)
        {
            // The board is active only while the sentence widget is built, then hidden again until
            // Start slides it in.
            _puzzleBoard.gameObject.SetActive(true);
            _sentenceWidget = AddWidget<PuzzleSentenceWidget>(_puzzleBoard.Find("SentenceOptions"));
            _sentenceWidget.InitSentenceOption(_puzzleBoard.Find("SentenceOutlines"), _puzzleBoard.Find("SentenceText"),
                word, sentenceFragment.SENTENCE, sentenceFragment.Fragments, sentenceFragment.IsOptions,
                interferenceSentenceTerms, CompleteStepTwo);
            _puzzleBoard.gameObject.SetActive(false);
        }


        public void Start()
        {
            // The board starts off-screen at x -2000 and eases to x -415. Options appear only when
            // that move ends, and the first one takes the default TV button.
            _puzzleBoard.localPosition = new Vector3(-2000, -52, 0);
            _puzzleBoard.gameObject.SetActive(true);
            gameObject.SetActive(true);
            _puzzleBoard.DOLocalMoveX(-415, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                Audio.Voice.Play("learnsteppuzzle.seg/audio/voice/vxzty1302.ogg");
                for (int i = 0; i < _optionWidgets.Length; i++)
                {
                    _optionWidgets[i].Show(i == 0);
                }

                // The guide appears after 1 second until the first puzzle completion has been
                // stored, and after 5 seconds from then on.
                var guideTime = !IsLearnStepFirstPuzzleEd ? 1f : 5f;

                TVListenSwitch(true);
                GuideSwitch(true, guideTime);
            }).SetLink(_puzzleBoard.gameObject);
        }

        private void CheckSuccessCount()
        {
            _successCount++;
            // Only single options register this callback, so every entry cast here is a
            // PuzzleSingleOptionWidget.
            if (_successCount >= _targetCount)
            {
                for (int i = 0; i < _optionWidgets.Length; i++)
                {
                    ((PuzzleSingleOptionWidget)_optionWidgets[i]).CloseDrag();
                }
            }
        }

        private void CompleteStepOne()
        {
            // The puzzle stage ends when _count equals _targetCount: two real terms in single
            // mode, or one per child in group mode. The guide, cursor and options are cleared
            // before the animation.
            _count++;
            if (!IsLearnStepFirstPuzzleEd)
            {
                IsLearnStepFirstPuzzleEd = true;
            }
            if (_count == _targetCount)
            {
                GuideSwitch(false);
                HideCursor();
                for (int i = 0; i < _optionWidgets.Length; i++)
                {
                    _optionWidgets[i].Hide();
                }

                PlayAnimation();
            }
        }

        private void CompleteStepTwo(int index)
        {
            // Each completed sentence slot closes label clicks on all options and fills the
            // sentence text at that index.
            for (int i = 0; i < _optionWidgets.Length; i++)
            {
                _optionWidgets[i].CloseLabelClick();
            }

            _sentenceWidget.SetSentenceText(index);
            _count++;
            // DoSentenceState sets _count to 0 and _targetCount to 2, so this branch runs on the
            // first completion: _count 1 equals 2 - 1.
            if (_count == _targetCount - 1)
            {
                HideCursor();
                GuideSwitch(false);
                _sentenceWidget.Hide();
                // After 0.5 seconds the board centres at x -13 and the sentence stars jump. It
                // then waits the sentence clip length plus 0.5 seconds, flies up to y 1500 and
                // sends the step-over notification.
                _puzzleBoard.DOLocalMoveX(-13, 0.5f).SetDelay(0.5f).OnComplete(() =>
                {
                    _sentenceWidget.PlaySentenceStarJump();
                    DOTween.Sequence()
                        .AppendInterval(_sentenceWidget.GetSentenceClipLength() + 0.5f)
                        .AppendCallback(() =>
                        {
                            _puzzleBoard.DOLocalMoveY(1500f, 0.5f).SetEase(Ease.InBack)
                                .SetLink(_puzzleBoard.gameObject);
                            AppCore.Facade.SendNotification("learnstepcmds_learn_interaction_over");
                        }).SetLink(gameObject);
                }).SetLink(_puzzleBoard.gameObject);
            }
        }

        private void DoSentenceState()
        {
            _sentenceWidget.Show();
            Audio.Voice.Play("learnsteppuzzle.seg/audio/voice/vxzty1304.ogg");
            _count = 0;
            _targetCount = 2;
            _stepType = PuzzleStepType.拼句子;
            GuideSwitch(true);
        }

        private void PlayAnimation()
        {
            var length = 0.5f;
            // If the sound has not loaded yet, the sentence stage starts after a fixed 0.5
            // seconds. Otherwise it waits the length returned by the play call.
            if (_animationClip != null)
            {
                length = Audio.Sound.Play(_animationClip.name, _animationClip).Length;
            }

            PlayPuzzleAnimation();
            PlayAdditionalAnimation();
            DOTween.Sequence()
                .AppendInterval(length)
                .AppendCallback(DoSentenceState)
                .SetLink(gameObject);
        }

        private async void LoadAnimationSound()
        {
            // The load runs asynchronously from Init, so _animationClip can still be null when
            // PlayAnimation runs. Cancellation is returned as a result instead of being thrown.
            var (isSuccess, clip) = await AppCore.Facade.GetProxy<LearnStepPuzzleProxy>(nameof(LearnStepPuzzleProxy))
                .LoadPuzzleSoundClip("拼图音效").SuppressCancellationThrow();
            _animationClip = clip;
        }

        private void PlayPuzzleAnimation()
        {
            for (int i = 0; i < _optionWidgets.Length; i++)
            {
                _optionWidgets[i].PlayAnimation();
            }
        }

        private void PlayAdditionalAnimation()
        {
            if (_additionalParent != null)
            {
                for (int i = 0; i < _additionalParent.childCount; i++)
                {
                    // Children without an Animator are skipped; each child that has one receives
                    // the Play trigger.
                    var animator = _additionalParent.GetChild(i).GetComponent<Animator>();
                    if (animator != null)
                    {
                        animator.SetTrigger("Play");
                    }
                }
            }
        }

        private void SetElementToOutSideParent()
        {
            if (_additionalParent != null)
            {
                // Without an AdditionalAnimation child nothing is moved, and
                // PlayAdditionalAnimation then does nothing.
                _additionalParent.SetParent(_puzzleBoard);
            }
        }

        public void CheckGuide()
        {
            _errorCount++;
            // Example: errors 1 and 2 do nothing, and the third resets the count and shows the
            // guide with no delay.
            if (_errorCount >= 3)
            {
                _errorCount = 0;
                StartGuide(0);
            }
        }

        public void GuideSwitch(bool isNeedGuide, float delay = 5)
        {
            if (isNeedGuide)
            {
                StartGuide(delay);
            }
            else
            {
                StopGuide();
            }
        }

        private void StartGuide(float delay)
        {
            // No drag guide is scheduled on TV; the method returns before any pending guide is
            // stopped.
            if (ChineseCharacterUtility.IsTV())
            {
                return;
            }

            // Any pending guide is killed first, so only one delayed guide exists at a time.
            StopGuide();
            _guideTween = DOTween.Sequence().AppendInterval(delay).AppendCallback(() =>
            {
                Vector3[] ps = null;
                switch (_stepType)
                {
                    case PuzzleStepType.拼图:
                        // The inner break leaves only the loop, keeping the first option that
                        // returns points. The sentence stage asks the sentence widget instead.
                        for (var i = 0; i < _optionWidgets.Length; i++)
                        {
                            ps = _optionWidgets[i].GetGuidePoints();
                            if (ps != null)
                            {
                                break;
                            }
                        }

                        break;
                    case PuzzleStepType.拼句子:
                        ps = _sentenceWidget.GetGuidePoints();
                        break;
                }

                if (ps != null)
                {
                    // The first two points are sent as drag start and end, so GetGuidePoints must
                    // return at least two.
                    AppCore.Facade.SendNotification(
                        "guidecmds_show_drag_guide", ps[0], ps[1], true);
                }
            }).SetLink(gameObject);
        }

        private void StopGuide()
        {
            if (_guideTween != null)
            {
                _guideTween.Kill();
            }

            // The hide notification is sent every time, even when no tween is pending.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        protected override void OnDispose()
        {
            StopGuide();
            TVListenSwitch(false);
            HideCursor();
        }

        private void OnPressTVButton(object buttonObject)
        {
            var current = RemoteControlManager.CurrentManifest;
            // Presses are ignored unless the default manifest is the current one.
            if (current.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            var button = (RemoteControlButton)buttonObject;
            // Up and down switch navigation to drag mode, left and right to control mode; other
            // buttons change nothing.
            switch (button)
            {
                case RemoteControlButton.Up:
                case RemoteControlButton.Down:
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode",
                        TVRemoteProxy.DefaultManifestName, 0,
                        RemoteControlNavigation.Mode.Drag);
                    break;
                case RemoteControlButton.Left:
                case RemoteControlButton.Right:
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode",
                        TVRemoteProxy.DefaultManifestName, 0,
                        RemoteControlNavigation.Mode.Control);
                    break;
            }
        }

        private void HideCursor()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.IsShowCursor = false;
            }
        }

        private void TVListenSwitch(bool enable)
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            // Enabling turns on wrap-around and subscribes to presses. Disabling reverses both and
            // returns navigation to cursor mode, which OnDispose uses on teardown.
            if (enable)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_warp_around",
                    TVRemoteProxy.DefaultManifestName, 0, true);
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
            else
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_warp_around",
                    TVRemoteProxy.DefaultManifestName, 0, false);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode",
                    TVRemoteProxy.DefaultManifestName, 0,
                    RemoteControlNavigation.Mode.Cursor);
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }

        protected PuzzleWidget(Transform transform) : base(transform)
        {
        }
    }
}
