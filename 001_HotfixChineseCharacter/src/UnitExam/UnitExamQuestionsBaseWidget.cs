/*
 * Runs one exam question whose options are tapped to answer, on top of a shared exam proxy whose
 * IsCanClick flag gates every press. Init wires press and release handlers on each option and on
 * the optional speaker icon, and must run first. ShowQuest clears the answer state and grows the
 * options in, then enables clicks. Releasing an option locks clicks, runs the registered callbacks
 * and takes the right or wrong branch. The wrong branch replays the prompt and then starts a
 * five-second guide loop, and a shared CancellationTokenSource lets taps cut these waits short.
 */
using UnityEngine;
using TMPro;
using System;
using UnityEngine.UI;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using System.Threading;
using static Hotfix.Audio;
using Cinemachine;
using UnityEngine.Video;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.UnitExam
{
    /// <summary>
    /// Subclasses set the clip, the texts and _isAnswerRight; this class runs the press, audio and
    /// feedback flow around them.
    /// </summary>
    public class UnitExamQuestionsBaseWidget : BaseWidget
    {
        public UnitExamQuestionType currentQuestionType;
        protected TextMeshProUGUI[] _optionTmps;
        protected Image[] _optionImages;
        protected string[] _optionCharacters;
        /// <summary>
        /// ShowQuest clears this flag; this class only reads it to choose between the right and
        /// wrong branches.
        /// </summary>
        protected bool _isAnswerRight = false;
        protected string _currentCharacter;
        protected string _currentTerm;
        protected Transform _matchingIcon;
        protected TextMeshProUGUI _titleTmp;
        protected AudioClip _audioClip;
        protected AudioClip _clickAudioClip;


        protected ResourceUtilityProxy _resourceUtilityProxy;
        protected UnitExamProxy _unitExamProxy;
        protected SharjahEventProxy _sharjahEventProxy;
        private Action<int> _answerAction;
        private Action _answerRightAction;
        private Action _answererrorAction;
        private Transform _optionParent;
        protected Transform _topicParent;
        private GameObject _broadcastObj;
        /// <summary>
        /// 0 means no answer yet, 1 means the first answer was right, and 2 means it was wrong; it
        /// is set once per question.
        /// </summary>
        private int _isFirstAnswer = 0;
        /// <summary>
        /// While true, presses and releases on the speaker icon are ignored so the prompt cannot be
        /// restarted mid-play.
        /// </summary>
        private bool _isPlayQution = false;

        /// <summary>
        /// Holds the looping guide sequence; PlayGuide and StopGuide kill it before replacing or
        /// clearing it.
        /// </summary>
        private Sequence _guideTipSoundTwe;
        private Sequence _scalseBtnT;
        /// <summary>
        /// Option tints for the idle, wrong and right states, in the range 0 to 1 as the Color
        /// constructor expects.
        /// </summary>
        private readonly Color _normalColor = new Color(100 / 255.0f, 151 / 255.0f, 1, 1);
        private readonly Color _errorColor = new Color(252 / 255.0f, 134 / 255.0f, 134 / 255.0f, 1);
        private readonly Color _rightColor = new Color(132 / 255.0f, 210 / 255.0f, 93 / 255.0f, 1);
        private Sequence _delayTween;
        /// <summary>
        /// Shared by WaitForVoice and cancelled by StopGuide and OnDispose; ResetCancellationToken
        /// replaces it before each new wait.
        /// </summary>
        protected CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Length of the last clip started by PlayClickAudio; WaitPlayTitleVoice waits this long
        /// before starting the guide.
        /// </summary>
        protected float _clipLength;
        /// <summary>
        /// Index of an option that is pressed but not yet released, or -1 when none is;
        /// ApplicationFocus reads it.
        /// </summary>
        private int _currentPointIndex = -1;

        protected UnitExamQuestionsBaseWidget(Transform trans) : base(trans) { }
        public void Init()
        {
            _optionParent = this.transform.Find("选项");
            _topicParent = this.transform.Find("题目");
            int childCount = _optionParent.childCount;
            _optionImages = new Image[childCount];
            _optionTmps = new TextMeshProUGUI[childCount];
            Transform trans = null;
            for (int i = 0; i < childCount; i++)
            {
                // Copies the loop variable so each closure keeps its own option index rather than
                // the final value of i.
                var index = i;
                trans = _optionParent.GetChild(i);
                trans.gameObject.OnDown(() => OnDownOption(index));
                trans.gameObject.OnUp(() => OnUpOption(index));
                _optionImages[i] = trans.GetComponent<Image>();
                // Each option's text is taken from its first child, so every option needs at least
                // one child.
                _optionTmps[i] = trans.GetChild(0).GetComponent<TextMeshProUGUI>();
            }

            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _unitExamProxy = AppCore.Facade.GetProxy<UnitExamProxy>("UnitExamProxy");

            _titleTmp = _topicParent.Find("TitleTmp")?.GetComponent<TextMeshProUGUI>();
            _matchingIcon = _topicParent.Find("MatchingIcon");
            // Runs after the option arrays are filled because it loops over them; it also
            // deactivates the whole widget.
            ResetOption();
            _broadcastObj = _topicParent.Find("喇叭")?.gameObject;
            if (_broadcastObj != null)
            {
                _broadcastObj?.OnDown(() => OnDownQuestTitle(_broadcastObj.transform));
                _broadcastObj?.OnUp(() => OnUpQuestTitle(_broadcastObj.transform));
            }

            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            // Registered here and removed in OnDispose, so a pause while an option is held still
            // submits that option.
            gameObject.HandleApplicationPauseEvent(ApplicationFocus);
        }

        protected virtual void SetOptionTmp() { }


        public virtual void ShowQuest()
        {
            _sharjahEventProxy.SendMainreviewEnter(
                _unitExamProxy.GetCurrentMapId(),
                SharjahEventProxy.LevelType.boss,
                currentQuestionType.ToString()
            );
            _isAnswerRight = false;
            _isFirstAnswer = 0;
            Audio.CharacterVoice.StopAll();
            // Fire-and-forget, so clicks become enabled 0.25 seconds after ShowQuest returns, not
            // before.
            ShowOptions().Forget();
            // Cleared after the options start growing so a pause during the show never submits a
            // stale press.
            _currentPointIndex = -1;
        }
        public virtual void HideQuest()
        {
            Audio.CharacterVoice.StopAll();
            this.gameObject.SetActive(false);
            _unitExamProxy.JudgeEnemy();
        }

        public virtual void StopPlayQuetion()
        {
            Voice.StopAll();
            CharacterVoice.StopAll();
        }

        /// <summary>
        /// With no click clip, it goes straight to the guide unless the answer is already right.
        /// Otherwise it waits for the clip's length and starts the guide only if that wait finished
        /// without being cancelled.
        /// </summary>
        protected virtual async UniTask WaitPlayTitleVoice()
        {
            ResetCancellationToken();
            if (!PlayClickAudio())
            {
                if (!this._isAnswerRight)
                {
                    PlayGuide();
                }
                return;
            }

            var completed = await WaitForVoice(_clipLength);

            // completed holds the cancelled flag from WaitForVoice, so the guide starts only when
            // the wait ran its full length.
            if (!completed && !this._isAnswerRight)
            {
                PlayGuide();
            }
        }

        /// <summary>
        /// Cancelling the old source ends any wait still pending from an earlier call, so only the
        /// latest call can start the guide.
        /// </summary>
        protected void ResetCancellationToken()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
            }
            _cancellationTokenSource = new CancellationTokenSource();
        }

        async UniTask<bool> WaitForVoice(float duration)
        {
            // SuppressCancellationThrow makes the result true when the delay was cancelled and
            // false when it finished.
            return await UniTask.Delay(TimeSpan.FromSeconds(duration), false, PlayerLoopTiming.Update, _cancellationTokenSource.Token).SuppressCancellationThrow();
        }

        protected virtual bool PlayClickAudio()
        {
            if (_clickAudioClip == null) return false;
            // Stores the played clip's length so the following wait matches the audio.
            _clipLength = Audio.CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip).Length;
            return true;
        }

        /// <summary>
        /// playEndAction runs and the flag clears only when the wait finishes normally and the
        /// widget is still alive.
        /// </summary>
        public async UniTaskVoid PlayQuetionVoice(Action playEndAction = null)
        {
            _isPlayQution = true;
            var canceled = await WaitPlayTitleVoice().SuppressCancellationThrow();
            if (canceled || this.IsDisposed) return;
            playEndAction?.Invoke();
            _isPlayQution = false;
        }


        /// <summary>
        /// Enlarges the icon to 1.2 and silences every voice and the guide, so the replay on
        /// release starts alone.
        /// </summary>
        private void OnDownQuestTitle(Transform tf)
        {
            if (!_unitExamProxy.IsCanClick || _isPlayQution) return;
            tf.localScale = Vector3.one * 1.2f;
            Voice.StopAll();
            CharacterVoice.StopAll();
            StopGuide();
        }
        private void OnUpQuestTitle(Transform tf)
        {
            if (!_unitExamProxy.IsCanClick || _isPlayQution) return;
            tf.localScale = Vector3.one;
            PlayQuetionVoice().Forget();
        }

        /// <summary>
        /// Options start at scale zero from ResetOption and grow to one over 0.25 seconds with an
        /// overshoot; clicks are enabled only after that delay.
        /// </summary>
        public async UniTaskVoid ShowOptions()
        {
            StopOptionStop();
            _isPlayQution = false;
            int i;
            for (i = 0; i < _optionImages.Length; i++)
            {
                _optionImages[i].transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).SetLink(_optionImages[i].gameObject);
            }
            await UniTask.DelaySeconds(0.25f, false, PlayerLoopTiming.Update, Token);
            _unitExamProxy.IsCanClick = true;
        }

        /// <summary>
        /// Every 5 seconds it replays the click clip, looping until killed. SetLink ties its
        /// lifetime to this widget's GameObject.
        /// </summary>
        protected void PlayGuide()
        {
            _guideTipSoundTwe?.Kill();
            _guideTipSoundTwe = DOTween.Sequence();
            _guideTipSoundTwe.SetLink(this.gameObject);
            _guideTipSoundTwe.AppendInterval(5f);
            TweenCallback tweenCallback = () =>
            {
                PlayClickAudio();
            };
            _guideTipSoundTwe.AppendCallback(tweenCallback);
            _guideTipSoundTwe.SetLoops(-1);
        }

        private void StopGuide()
        {
            // The token is cancelled but not disposed here; the next ResetCancellationToken or
            // OnDispose disposes it.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
            }
            _unitExamProxy.isFirstEnter = false;
            _guideTipSoundTwe?.Kill();
        }

        /// <summary>
        /// Pulses every option to hint at the choices, after stopping the question audio and the
        /// guide.
        /// </summary>
        public void PlayOptionsTip()
        {
            StopPlayQuetion();
            for (int i = 0; i < _optionImages.Length; i++)
            {
                SetBtnScale(_optionImages[i].transform);
            }
            StopGuide();
        }

        private void StopOptionStop()
        {
            _scalseBtnT?.Kill();
            for (int i = 0; i < _optionImages.Length; i++)
            {
                _optionImages[i].transform.DOKill();
                _optionImages[i].transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Each pulse grows to 1.15 and back in 0.3 seconds and then plays a sound, and it runs
        /// twice. For three options, that gives six sounds.
        /// </summary>
        private void SetBtnScale(Transform tf)
        {
            tf.DOKill(false);
            tf.transform.localScale = Vector3.one;

            _scalseBtnT = DOTween.Sequence();
            _scalseBtnT
                .Append(tf.DOScale(Vector3.one * 1.15f, 0.15f).SetLink(tf.gameObject))
                .Append(tf.DOScale(Vector3.one, 0.15f).SetLink(tf.gameObject))
                .AppendCallback(() =>
                {
                    Sound.Play("_com/audio/sound/sfxcgty01004.ogg");
                })
                .SetLink(tf.gameObject)
                .SetLoops(2);
        }

        public void SetAnswerRightAction(Action callbackActiom)
        {
            // Each setter keeps only the latest callback.
            _answerRightAction = null;
            _answerRightAction = callbackActiom;
        }
        public void SetAnswerErrorAction(Action callbackActiom)
        {
            _answererrorAction = null;
            _answererrorAction = callbackActiom;
        }

        public void SetAnswerAfterAction(Action<int> downActiom)
        {
            _answerAction = null;
            _answerAction = downActiom;
        }

        /// <summary>
        /// The option's DownEvent is disabled so it ignores further presses until ResetOption
        /// enables it again. The index is recorded so a pause can complete the press.
        /// </summary>
        private void OnDownOption(int index)
        {
            if (!_unitExamProxy.IsCanClick) return;
            StopOptionStop();
            StopGuide();
            var tf = _optionImages[index].transform;
            tf.GetComponent<DownEvent>().enabled = false;
            tf.DOKill(false);
            tf.transform.localScale = Vector3.one;
            tf.DOScale(Vector3.one * 1.15f, 0.1f).SetLink(gameObject);
            _currentPointIndex = index;
        }
        private void OnUpOption(int index)
        {
            if (!_unitExamProxy.IsCanClick) return;
            // Clicks are locked before the callback runs, so a second release is ignored. The
            // callback runs before AnswerAction reads _isAnswerRight.
            _unitExamProxy.IsCanClick = false;
            _answerAction?.Invoke(index);
            var option = _optionImages[index];
            option.GetComponent<UpEvent>().enabled = false;
            option.transform.DOKill(false);

            option.transform.DOScale(Vector3.one, 0.1f).SetLink(gameObject);
            AnswerAction(option);
            _currentPointIndex = -1;
        }

        /// <summary>
        /// Only the first answer of a question is recorded. For example, a wrong answer and then a
        /// right one leaves the value at 2, so the over event reports false.
        /// </summary>
        public void AnswerAction(Image currentOption)
        {
            StopGuide();
            Voice.StopAll();
            if (_isFirstAnswer == 0)
            {
                if (_isAnswerRight) _isFirstAnswer = 1;
                else _isFirstAnswer = 2;
            }
            if (_isAnswerRight)
            {
                AnswerRight(currentOption).Forget();
            }
            else
            {
                AnswerError(currentOption);
            }
        }

        protected async virtual UniTaskVoid AnswerRight(Image currentOption)
        {
            _delayTween?.Kill();
            _sharjahEventProxy.SendMainreviewOver(
            _unitExamProxy.GetCurrentMapId(),
            SharjahEventProxy.LevelType.boss,
                _isFirstAnswer == 1 ? true : false,
            currentQuestionType.ToString()
            );
            StopPlayQuetion();
            currentOption.color = _rightColor;
            Sound.Play("_com/audio/sound/sfxcgty01002.ogg");
            _answerRightAction?.Invoke();
            // When AddAnswerData returns true, the method stops here and skips both the closing
            // voice and HideQuest.
            if (_unitExamProxy.AddAnswerData(AnswerResultType.答对)) return;
            // Waits for the closing voice to finish; complete holds the cancelled flag, so
            // HideQuest runs only when the delay finished uninterrupted.
            var complete = await UniTask.Delay(TimeSpan.FromSeconds(Voice.Play("unitexam.seg/audio/voice/vboss01025.ogg").Length), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (!complete)
            {
                this.HideQuest();
            }
        }

        protected virtual void AnswerError(Image currentOption)
        {
            // Clicks are enabled again so another option can be tried. After 0.2 seconds, the
            // wrong option fades out over 0.3 seconds.
            _unitExamProxy.IsCanClick = true;
            currentOption.color = _errorColor;
            Sound.Play("_com/audio/sound/sfxcgty01045.ogg");
            _answererrorAction?.Invoke();
            currentOption.DOFade(0, 0.3f).SetDelay(0.2f).SetLink(currentOption.gameObject);
            if (_unitExamProxy.AddAnswerData(AnswerResultType.答错)) return;
            // When AddAnswerData returns false, the prompt plays again and, once it ends, starts
            // the guide loop.
            WaitPlayTitleVoice().Forget();
        }

        public void ResetOption()
        {
            this.gameObject.SetActive(false);
            Image option;
            for (int i = 0; i < _optionImages.Length; i++)
            {
                option = _optionImages[i];
                option.color = _normalColor;
                // Scale zero lets ShowOptions grow the options in; the press and release events
                // disabled during answering are enabled again below.
                option.transform.localScale = Vector3.zero;
                option.gameObject.SetActive(true);
                option.transform.GetComponent<DownEvent>().enabled = true;
                option.transform.GetComponent<UpEvent>().enabled = true;
            }
        }

        public void OnClickFightmask(Action startAction, Action endAction)
        {
            if (!_unitExamProxy.IsCanClick) return;
            _isPlayQution = true;
            startAction?.Invoke();
            PlayOptionsTip();
            // The IsBenBen flag chooses between the two intro clips; their length sets the wait
            // before the question voice plays.
            float aduioTime = Audio.Voice.Play(_unitExamProxy.IsBenBen ? "unitexam.seg/audio/voice/vboss01031.ogg" : "unitexam.seg/audio/voice/vboss01032.ogg").Length;
            // Stored so AnswerRight can kill it, which stops the question voice from starting
            // after a correct answer.
            _delayTween = DOTween.Sequence();
            _delayTween
                .SetLink(gameObject)
                .AppendInterval(aduioTime)
                .AppendCallback(() => {
                    PlayQuetionVoice(() => { endAction?.Invoke(); }).Forget();
                });
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Cancelling here ends any pending voice wait, so no guide starts after disposal.
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            gameObject.UnHandleApplicationPauseEvent(ApplicationFocus);
        }

        private void ApplicationFocus(object b)
        {
            // A pause that comes mid-press is treated as the release, so the held option is
            // submitted as the answer.
            if (_currentPointIndex != -1)
            {
                OnUpOption(_currentPointIndex);
            }
        }
    }
}
