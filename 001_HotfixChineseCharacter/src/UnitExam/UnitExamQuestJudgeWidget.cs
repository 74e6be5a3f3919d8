/*
 * Runs a listen-and-judge question: the current character is shown as the title while the
 * pronunciation of the first of two option words is played, and the learner judges whether that
 * sound matches the character. SetOptionTmp fills the two option labels and registers the answer
 * check. ListenQuestJudge then loads the spoken word, the character's own audio and a hint texture
 * in turn, stopping on cancellation or disposal. SetTip swaps the title for the hint image after a
 * wrong answer. _readSound and _clickAudioClip are set by ListenQuestJudge and read later by the
 * answer check and the click playback.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitExam
{
    /// <summary>
    /// 选择判断题
    /// </summary>
    public class UnitExamQuestJudgeWidget : UnitExamQuestionsBaseWidget
    {
        /// <summary>
        /// Set to the first option word at the start of ListenQuestJudge, before its first await,
        /// so it is ready before any answer can be checked.
        /// </summary>
        string _readSound;

        protected override void SetOptionTmp()
        {
            base.SetOptionTmp();
            _currentCharacter = _unitExamProxy.GetCurrentWord();


            // Two words are requested and each label below is indexed into this list, so there
            // must be no more labels than returned words.
            _optionCharacters = _unitExamProxy.GetCurrentOptionWords(2);

            for (int i = 0; i < _optionTmps.Length; i++)
            {
                _optionTmps[i].text = _optionCharacters[i];
            }
            SetAnswerAfterAction((i) =>
            {
                _isAnswerRight = SetDownOptionAction(i);
            });
        }
        public override void ShowQuest()
        {
            base.ShowQuest();

            XPI.Log.Info($"当前题目类型{currentQuestionType}", Color.magenta);
            SetOptionTmp();
            ListenQuestJudge();
            SetTip();
        }

        private bool SetDownOptionAction(int index)
        {
            // Option 0 means the sound matches and option 1 means it doesn't; with current word A,
            // sound A is right only on index 0, while sound B is right only on index 1.
            if (_readSound == _currentCharacter && index == 0 || _readSound != _currentCharacter && index == 1)
            {
                return true;
            }
            return false;
        }

        async UniTask ListenQuestJudge()
        {
            _readSound = _optionCharacters[0];
            _titleTmp.text = _currentCharacter;

            (bool isCancellation, AudioClip clips) = await _resourceUtilityProxy.LoadWordAudio(_readSound).SuppressCancellationThrow();
            // Stored before the cancellation check, so the clicked sound stays playable even if a
            // later load is cancelled.
            _clickAudioClip = clips;
            if (isCancellation)
            {
                return;
            }

            if (IsDisposed)
            {
                return;
            }


            (isCancellation, _audioClip) = await _resourceUtilityProxy.LoadWordAudio(_currentCharacter).SuppressCancellationThrow();

            if (isCancellation)
            {
                return;
            }

            if (IsDisposed)
            {
                return;
            }

            Texture texture;
            (isCancellation, texture) = await _resourceUtilityProxy.LoadWordHintTexture(_currentCharacter).SuppressCancellationThrow();

            if (isCancellation)
            {
                return;
            }

            if (IsDisposed)
            {
                return;
            }
            RawImage rawImage = _matchingIcon.GetComponent<RawImage>();
            rawImage.texture = texture;
            // The hint image starts hidden and the title visible; SetTip reverses this on a wrong
            // answer.
            rawImage.gameObject.SetActive(false);
            _titleTmp.gameObject.SetActive(true);

            gameObject.SetActive(true);
            await WaitPlayTitleVoice();
        }

        protected override bool PlayClickAudio()
        {
            if (_clickAudioClip == null)
            {
                return false;
            }
            // The delays in PlayQution wait on _cancellationTokenSource, so the token is reset
            // before a new sequence starts.
            ResetCancellationToken();
            PlayQution().Forget();
            return true;
        }

        async UniTaskVoid PlayQution()
        {
            float time1 = Audio.Voice.Play("unitexam.seg/audio/voice/vboss01028.ogg").Length;

            if (await UniTask.DelaySeconds(time1, cancellationToken: _cancellationTokenSource.Token).SuppressCancellationThrow())
            {
                return;
            }
            if (IsDisposed)
            {
                return;
            }

            float time2 = 0;
            // Skipped when the clip is null, giving a zero-length wait between the two prompts.
            if (_clickAudioClip != null)
            {
                time2 = Audio.CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip).Length;
            }

            if (await UniTask.DelaySeconds(time2, cancellationToken: _cancellationTokenSource.Token).SuppressCancellationThrow())
            {
                return;
            }

            if (IsDisposed)
            {
                return;
            }
            float time3 = Audio.Voice.Play("unitexam.seg/audio/voice/vboss01029.ogg").Length;

            if (await UniTask.DelaySeconds(time3, cancellationToken: _cancellationTokenSource.Token).SuppressCancellationThrow())
            {
                return;
            }
            if (IsDisposed)
            {
                return;
            }

            // Only set when all three waits complete; for lengths 1.5, 0.8 and 2.0 it becomes 4.3.
            _clipLength = time1 + time2 + time3;

        }

        void SetTip()
        {
            _matchingIcon.gameObject.SetActive(false);
            // Runs on a wrong answer to reveal the hint picture loaded for the current character
            // in place of its text.
            SetAnswerErrorAction(() =>
             {

                 _matchingIcon.gameObject.SetActive(true);
                 _titleTmp.gameObject.SetActive(false);

             });
        }

        protected UnitExamQuestJudgeWidget(Transform trans) : base(trans)
        {
        }
    }
}
