/*
 * A tappable option label that can fade in and out by scale. Init enables clicking. A click runs
 * the callback set by SetOption once, and then plays the label's voice clip unless the option is
 * wrong or a clip is already playing. The voice key comes from GetLabelVoiceKey, which subclasses
 * override.
 */
using App.Main;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class PuzzleOptionLabelBaseWidget : BaseWidget
    {
        protected LearnStepPuzzleProxy _puzzleProxy;
        /// <summary>
        /// True for the length of the clip being played, which prevents overlapping playback of the
        /// label's voice.
        /// </summary>
        protected bool _isPlayVoice;
        protected bool _isCanClick;

        protected bool _isWrongOption;
        protected System.Action _clickCallback;

        protected override void Initialize()
        {
            _puzzleProxy = AppCore.Facade.GetProxy<LearnStepPuzzleProxy>(nameof(LearnStepPuzzleProxy));
        }

        /// <summary>
        /// Registers the click handler on every call, so calling Init twice may register it twice.
        /// </summary>
        public virtual void Init(string term)
        {
            gameObject.OnClick(OnClick);
            _isCanClick = true;
        }

        public void SetOption(bool isWrong, System.Action callback)
        {
            _isWrongOption = isWrong;
            _clickCallback = callback;
        }

        public void CloseClick()
        {
            _isCanClick = false;
        }

        public virtual void Hide(float duration = 0.5f)
        {
            // Hiding disables clicks first so a shrinking label cannot be tapped.
            CloseClick();
            transform.DOKill();
            transform.DOScale(Vector3.zero, duration).SetEase(Ease.InBack).SetLink(gameObject);
        }

        public virtual void Show(float duration = 0.5f)
        {
            transform.DOKill();
            transform.DOScale(Vector3.one, duration).SetEase(Ease.OutBack).SetLink(gameObject);
        }

        public void OnClick()
        {
            if (!_isCanClick)
            {
                return;
            }

            // The callback fires only on the first click, because CloseClick blocks every later
            // one. When no callback is set, clicks stay enabled and each one can replay the voice.
            if (_clickCallback != null)
            {
                _clickCallback.Invoke();
                CloseClick();
            }

            if (_isPlayVoice || _isWrongOption)
            {
                return;
            }

            PlayLabelTextVoice();
        }

        public virtual string GetLabelVoiceKey()
        {
            // The base returns an empty key, so PlayLabelTextVoice does nothing unless a subclass
            // overrides this.
            return string.Empty;
        }

        public virtual async void PlayLabelTextVoice()
        {
            var term = GetLabelVoiceKey();
            if (term.IsNullOrEmpty())
            {
                return;
            }

            // Cancellation is suppressed, so a cancelled load yields a null clip, which is skipped
            // below.
            var clip = (await _puzzleProxy.LoadPuzzleAudioClip(term).SuppressCancellationThrow()).Item2;
            if (IsDisposed)
            {
                return;
            }

            if (clip != null)
            {
                _isPlayVoice = true;
                // The interval equals the length returned by playback, after which _isPlayVoice is
                // cleared. SetLink drops the reset if the object is destroyed.
                var sequ = DOTween.Sequence()
                    .AppendInterval(Audio.CharacterVoice.Play(clip.name, clip).Length)
                    .AppendCallback(() => { _isPlayVoice = false; }).SetLink(gameObject);
            }
        }

        protected PuzzleOptionLabelBaseWidget(Transform transform) : base(transform)
        {
        }
    }
}
