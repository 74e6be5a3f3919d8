/*
 * Base widget for a question's title that plays a prompt clip when the speaker icon or the title
 * image is tapped, animates the speaker for the clip's length, and blocks further taps until that
 * time passes or the wait is cancelled. Initialize binds the child objects and routes both taps to
 * one handler, and an Init overload stores the question data before any playback.
 * WaitPlayTitleVoice, PlayClickAudio and WaitForVoice share _clipLength, isNotClick and a single
 * CancellationTokenSource. ResetCancellationToken replaces that source on every play or stop, so
 * an earlier wait ends as cancelled. Subclasses override PlayClickAudio to change what is played
 * and for how long.
 */
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using System.Collections.Generic;
using System.Threading;

namespace Hotfix.ChineseCharacter
{
    public class CommonQuestionBaseWidget : BaseWidget
    {
        protected Table.WordLibrary _currentCharacterData;
        protected ResourceUtilityProxy _resourceUtilityProxy;
        /// <summary>
        /// Replaced on every play and stop, and the previous source is cancelled first, so a
        /// superseded wait returns as cancelled.
        /// </summary>
        protected CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Seconds the speaker icon animates and taps stay blocked; PlayClickAudio sets it before
        /// the wait starts.
        /// </summary>
        protected float _clipLength;
        protected AudioClip _audioClip;
        protected AudioClip _clickAudioClip;
        protected AnswerQuestionType _answerQuestionType;
        protected PlayAudioIconWidget _audioIcon;
        protected string _currentTerm;
        /// <summary>
        /// Public tap lock that is true while a prompt waits out its length; WaitForVoice clears it
        /// whether the wait completes or is cancelled.
        /// </summary>
        public bool isNotClick = false;
        
        public GameObject Titletext { get; private set; }
        public TextMeshProUGUI Titletext_TextMeshProUGUI { get; private set; }
        public GameObject LaBaParent { get; private set; }
        public UnityEngine.UI.Button LaBaParent_Button { get; private set; }
        public GameObject Titleimage { get; private set; }
        public GameObject RefreshedEffect { get; private set; }
        
        protected override void Initialize()
        {
            base.Initialize();
            Titletext = FindObject("Titletext", transform);
            Titletext_TextMeshProUGUI = Titletext.GetComponent<TextMeshProUGUI>();
            LaBaParent = FindObject("LaBaParent", transform);
            LaBaParent_Button = LaBaParent.GetComponent<UnityEngine.UI.Button>();
            Titleimage = FindObject("Titleimage", transform);
            RefreshedEffect = FindObject("通用变身效果01_UI层", transform);
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _audioIcon = AddWidget<PlayAudioIconWidget>(LaBaParent.transform);
            // Both wave objects must exist under LaBaParent; if 'LaBa1' or 'LaBa2' is missing,
            // Find returns null and reading gameObject throws.
            _audioIcon.SetSoundWaves(LaBaParent.transform.Find("LaBa1").gameObject, LaBaParent.transform.Find("LaBa2").gameObject);
            // The speaker and the title image share one handler, so a tap on either replays the
            // prompt.
            LaBaParent.OnClick(OnClick);
            Titleimage.OnClick(OnClick);
        }
        
        /// <summary>
        /// Sets the question type that ShowRightAnswer checks; the list overload below leaves the
        /// type unchanged.
        /// </summary>
        public virtual void Init(Table.WordLibrary currentCharacterData,AnswerQuestionType answerQuestionType)
        {
            _currentCharacterData = currentCharacterData;
            _answerQuestionType = answerQuestionType;
        }

        private void OnClick()
        {
            if (isNotClick)
                return;
           // Passes isGuide as true so the guide is restarted after the prompt ends; the stop
           // notification goes out at once, without waiting for playback.
           WaitPlayTitleVoice(true).Forget();
           AppCore.Facade.SendNotification("oldWordreviewcmds_stop_guide");
        }

        public virtual void Init(Table.WordLibrary currentCharacterData, List<string> wordList)
        {
            _currentCharacterData = currentCharacterData;
        }
        
        public virtual async UniTask WaitPlayTitleVoice(bool isGuide = false)
        {
            if (isNotClick) return;
            // Cancels any pending wait before the new play starts, so only the latest wait can
            // reach the guide notification.
            ResetCancellationToken();
            if (PlayClickAudio())
            {
                isNotClick = true;
                _audioIcon.Play(_clipLength);

                // A wait cut short by a later play or by StopPlayTitleVoice skips the guide
                // notification.
                bool isCanceled = await WaitForVoice(_clipLength);
                if (isCanceled) return;

                if(isGuide)
                    AppCore.Facade.SendNotification("oldWordreviewcmds_start_guide");
            }
        }

        public void StopPlayTitleVoice()
        {
            ResetCancellationToken();
            CharacterVoice.StopAll(false, true);
        }
        
        protected virtual bool PlayClickAudio()
        {
            if (_clickAudioClip == null) return false;
            // Stores the playing clip's length, so a 1.5 s clip gives a 1.5 s icon animation and a
            // 1.5 s tap lock.
            _clipLength = CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip).Length;
            return true;
        }
        
        private async UniTask<bool> WaitForVoice(float duration)
        {
            bool canceled = await UniTask.Delay(System.TimeSpan.FromSeconds(duration), cancellationToken: _cancellationTokenSource.Token)
                .SuppressCancellationThrow();
            // Runs after both completion and cancellation, so a stopped prompt does not leave taps
            // locked.
            isNotClick = false;
            return canceled;
        }

        protected void ResetCancellationToken()
        {
            if (_cancellationTokenSource != null)
            {
                // Cancel comes before Dispose so that pending delays observe the cancellation
                // before the source is released.
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
            }
            _cancellationTokenSource = new CancellationTokenSource();
        }

        public void ShowRightAnswer()
        {
            // Only these two types reveal the term in the title; every other type keeps its
            // current text.
            if (_answerQuestionType != AnswerQuestionType.看图填词 && _answerQuestionType != AnswerQuestionType.听音填词)
            {
                return;
            }
            Titletext_TextMeshProUGUI.text = _currentTerm;
        }

        protected CommonQuestionBaseWidget(Transform trans) : base(trans)
        {
        }
    }
}
