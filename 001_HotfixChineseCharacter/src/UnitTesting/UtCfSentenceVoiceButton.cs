/*
 * Shows a tappable sentence prompt with a speaker icon. Init must run first: it finds the child
 * objects, hides the widget at zero scale and registers a click handler. ShowButton sends a
 * notification carrying a load-args object and waits on its result task. It then resizes and
 * positions the background from the loaded data and scales the widget in, which enables clicks.
 * Each click plays the loaded clip, animates the speaker for the clip's length and starts a star
 * jump over the sentence. ReplaceVoice swaps the title to the loaded sentence, and
 * HideListenAndFillButton scales the widget back out.
 */
using System;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.UnitExam;
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter.UnitTesting
{

    public class UtCfSentenceVoiceButton : BaseWidget
    {
        /// <summary>
        /// Supplies the token passed to the sentence loader; it is disposed in OnDispose.
        /// </summary>
        TokenRing _tokenRing;
        PlayAudioIconWidget _audioIcon;
        Vector3 _scale;
        /// <summary>
        /// False while the widget scales in or out; only a finished show tween sets it true.
        /// </summary>
        bool _canClick;
        string _term;
        TMPro.TextMeshProUGUI _titleText;
        AudioClip _clickAudioClip;
        LoadSentenceVoiceInfoArgs _loadSentenceVoiceInfoArgs;

        StarAnimationWidget _starAnimationWidget;
        string _originSentenceText;
        float? _bgWidth;

        public UtCfSentenceVoiceButton(Transform trans) : base(trans)
        {
        }

        protected UtCfSentenceVoiceButton(Transform trans, object parent) : base(trans, parent)
        {
        }

        public void Init(bool isAR)
        {
            _tokenRing = TokenRing.Create();
            var title = FindObject("题目/喇叭", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(title.transform);
            _audioIcon.SetSoundWaves(
                title.transform.Find("喇叭2").gameObject,
                title.transform.Find("喇叭3").gameObject);
            _titleText = transform.Find("题目/Text (TMP)").GetComponent<TMPro.TextMeshProUGUI>();
            _scale = transform.localScale;
            gameObject.SetActive(!isAR);
            // The widget starts at zero scale, and ShowButton tweens it back to the scale captured
            // two lines above.
            transform.localScale = Vector3.zero;

            gameObject.OnClick(() =>
            {
                if (_canClick)
                {
                    PlayWord();
                }
            });
        }

        public async UniTaskVoid ShowButton(Action callback)
        {
            var token = _tokenRing.GetToken("ShowButton", true);
            _loadSentenceVoiceInfoArgs = new LoadSentenceVoiceInfoArgs()
                { token = token, tmp = _titleText, pinYinTextLength = 35, charTextLength = 60 };
            AppCore.Facade.SendNotification(
                "unittestingbasecmds_load_sentence_voice_info",
                _loadSentenceVoiceInfoArgs);
            // The loader fills the res fields of the args object, so none of them may be read
            // before this await.
            await _loadSentenceVoiceInfoArgs.resTask;

            // Captured after the await, so it holds the title text as it stands once loading has
            // finished; the star jump uses it.
            _originSentenceText = _titleText.text;
            // The width is cached only on the first call, so a later ShowButton starts from the
            // unwidened width instead of adding a new offset on top of the last one.
            var bgRect = transform.Find("题目").GetComponent<RectTransform>();
            // Sets the background to its original width plus the offset the loader computed for
            // this sentence, e.g. a 700 width with a 300 offset gives 1000.
            _bgWidth ??= bgRect.sizeDelta.x;
            var currentLength = _bgWidth.Value + _loadSentenceVoiceInfoArgs.resBgLengthOffset;
            bgRect.SetWidth(currentLength);
            // A wide background is shifted left, e.g. a width of 1000 moves the widget to x =
            // -241, while 800 keeps it at x = 0.
            if (currentLength < 935)
            {
                transform.GetComponent<RectTransform>().SetLocalX(0);
            }
            else
            {
                transform.GetComponent<RectTransform>().SetLocalX(-241);
            }
            _clickAudioClip = _loadSentenceVoiceInfoArgs.resSentenceAudioClip;
            _term = _loadSentenceVoiceInfoArgs.resSentence;

            // Clicks during the 0.5 second scale-in are ignored; the tween's OnComplete re-enables
            // them and then runs the callback.
            _canClick = false;
            transform.DOScale(_scale, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                _canClick = true;
                callback?.Invoke();
            });
        }

        /// <summary>
        /// Returns the clip length in seconds so callers can wait for playback, or 0 when nothing
        /// has been loaded yet.
        /// </summary>
        public float PlayWord()
        {
            if (_clickAudioClip == null)
            {
                return 0;
            }

            Audio.CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip);
            _audioIcon.Play(_clickAudioClip.length);
             TryPlaySentenceStarJump();

            return _clickAudioClip.length;
        }

        private void TryPlaySentenceStarJump()
        {
            if (IsDisposed)
            {
                return;
            }
            // The star widget is created lazily on the first playback and reused afterwards.
            if (_starAnimationWidget == null)
            {
                var rectTransform = transform.Find("题目");
                _starAnimationWidget = AddWidget<StarAnimationWidget>(rectTransform.Find("跟读星星/跟读星星"));
            }
            // A click during a running jump still plays the audio but does not restart the stars.
            if (_starAnimationWidget.IsPlayingStarJump)
            {
                return;
            }

            _starAnimationWidget.PlayJump(_originSentenceText, _loadSentenceVoiceInfoArgs, 20f, 60f ).Forget();
        }

        public void ReplaceVoice()
        {
            _starAnimationWidget?.SetActiveFalse();
            _titleText.text = _term;
        }

        public void HideListenAndFillButton()
        {
            _canClick = false;
            // Killing the running tweens stops an unfinished scale-in, so its OnComplete cannot
            // turn clicks back on after the hide.
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }

        protected override void OnDispose()
        {
            _tokenRing?.Dispose();
        }
    }

}
