/*
 * Judgement-question title that shows the word and loads two clips. When played, it runs a
 * three-part prompt: a fixed voice line, then the clip loaded from the first list entry, then a
 * second fixed voice line. It reuses the base tap handling but overrides PlayClickAudio to start
 * this sequence without awaiting it and to hold the tap lock for 2.5 s. _isPlayingQution stops
 * taps from restarting the sequence until it ends. The sequence and the base wait share the base
 * CancellationTokenSource, so StopPlayTitleVoice cuts both short.
 */
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter
{
    public class CommonQuestionJudgeWidget : CommonQuestionBaseWidget
    {
        private string _readSound;
        private List<string> _wordList;
        private bool _isPlayingQution;

        public override void Init(Table.WordLibrary currentCharacterData, List<string> wordList)
        {
            base.Init(currentCharacterData, wordList);
            _wordList = wordList;
            // Loading starts without being awaited, and nothing is shown until both clips have
            // arrived.
            ListenQuestJudge().Forget();
        }

        #region 点击

        async UniTask ListenQuestJudge()
        {
            // The list needs at least one entry, because index 0 on an empty list throws.
            _readSound = _wordList[0];
            Titletext_TextMeshProUGUI.text = _currentCharacterData.WORD;
            bool isCanceled;
            (isCanceled, _clickAudioClip) = await _resourceUtilityProxy.LoadWordAudio(_readSound, null).SuppressCancellationThrow();
            // Returns quietly if loading was cancelled or the widget was disposed while waiting,
            // so nothing is shown or played.
            if (isCanceled || IsDisposed) return;
            (isCanceled, _audioClip) = await _resourceUtilityProxy.LoadWordAudio(_currentCharacterData.WORD, null).SuppressCancellationThrow();
            if (isCanceled || IsDisposed) return;
            Titletext.gameObject.SetActive(true);
            gameObject.SetActive(true);
            await WaitPlayTitleVoice();
        }

        /// <summary>
        /// While the prompt sequence is still playing, a tap neither cancels nor restarts it.
        /// </summary>
        public override UniTask WaitPlayTitleVoice(bool isGuide = false)
        {
            if (_isPlayingQution) return UniTask.CompletedTask;
            return base.WaitPlayTitleVoice(isGuide);
        }

        protected override bool PlayClickAudio()
        {
            // Set before the null check, so the tap lock lasts 2.5 s even when the full sequence
            // runs longer; _isPlayingQution covers the remainder.
            _clipLength = 2.5f;
            if (_clickAudioClip == null) return false;
            // The base method has already reset the source, and this second reset leaves the
            // sequence and the base wait on the same fresh token.
            ResetCancellationToken();
            // The sequence raises _isPlayingQution before its first await, so the flag is already
            // set when this method returns.
            PlayQution().Forget();
            return true;
        }

        async UniTaskVoid PlayQution()
        {
            _isPlayingQution = true;
            try
            {
                var xiaoPengYouClip = Audio.Voice.Play("commonsegaddition.seg/audio/voice/vboss01028.ogg", false);
                bool isCanceled = await UniTask.DelaySeconds(xiaoPengYouClip.Length, cancellationToken: _cancellationTokenSource.Token)
                    .SuppressCancellationThrow();
                if (isCanceled || IsDisposed) return;

                float clickVoiceLength = 0;
                if (_clickAudioClip != null)
                    clickVoiceLength = CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip).Length;

                isCanceled = await UniTask.DelaySeconds(clickVoiceLength, cancellationToken: _cancellationTokenSource.Token)
                    .SuppressCancellationThrow();
                if (isCanceled || IsDisposed) return;

                var fangJingLiManClip = Audio.Voice.Play("commonsegaddition.seg/audio/voice/vboss01029.ogg", false);
                isCanceled = await UniTask.DelaySeconds(fangJingLiManClip.Length, cancellationToken: _cancellationTokenSource.Token)
                    .SuppressCancellationThrow();
                if (isCanceled || IsDisposed) return;

                // Reached only when all three steps finish, e.g. 1.2 s + 0.9 s + 1.8 s gives 3.9
                // s.
                _clipLength = xiaoPengYouClip.Length + clickVoiceLength + fangJingLiManClip.Length;
            }
            finally
            {
                // Cleared on every exit, including the cancellation and disposal returns, so taps
                // are accepted again.
                _isPlayingQution = false;
            }
        }
        #endregion

        protected CommonQuestionJudgeWidget(Transform trans) : base(trans)
        {
        }
    }
}
