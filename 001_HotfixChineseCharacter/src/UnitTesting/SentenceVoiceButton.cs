/*
 * Shows a sentence prompt whose text, audio and background offset are produced by a handler of a
 * notification. Tapping plays the sentence audio, animates the speaker icon and runs a star jump
 * over the sentence. ShowButton fills a LoadSentenceVoiceInfoArgs and awaits its resTask. It then
 * resizes the background, stores the results and grows the widget to its saved scale. The token
 * ring created in Init supplies the load token, and OnDispose disposes it.
 */
using App.Main;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;
using Hotfix.ChineseCharacter.UnitExam;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class SentenceVoiceButton : BaseWidget
    {
        /// <summary>
        /// Created in Init and disposed in OnDispose; ShowButton takes its load token from it.
        /// </summary>
        private TokenRing _tokenRing;

        private PlayAudioIconWidget _audioIcon;

        private Vector3 _scale;
        private string _word;
        private bool _canClick;
        private string _term;
        private UnitTestingProxy _proxy;
        private TextMeshProUGUI _titleText;
        private AudioClip _clickAudioClip;
        private LoadSentenceVoiceInfoArgs _loadSentenceVoiceInfoArgs;
        private Hotfix.ChineseCharacter.UnitExam.StarAnimationWidget _starAnimationWidget;
        private string _originSentenceText;
        /// <summary>
        /// Nullable so the background's original width is captured only on the first show.
        /// </summary>
        private float? _bgWidth;

        public SentenceVoiceButton(Transform trans) : base(trans)
        {
        }

        protected SentenceVoiceButton(Transform trans, object parent) : base(trans, parent)
        {
        }

        /// <summary>
        /// Must run before ShowButton; it creates the token ring and speaker icon widget, saves the
        /// target scale and registers the tap handler.
        /// </summary>
        public void Init(bool isAR)
        {
            _tokenRing = TokenRing.Create();
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
            var audioImage = BaseView.FindObject("题目/喇叭", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(audioImage.transform);
            _audioIcon.SetSoundWaves(audioImage.transform.Find("喇叭2").gameObject, audioImage.transform.Find("喇叭3").gameObject);
            _titleText = this.transform.Find("题目/Text (TMP)").GetComponent<TextMeshProUGUI>();
            _scale = this.transform.localScale;
            this.gameObject.SetActive(!isAR);
            transform.localScale = Vector3.zero;
            gameObject.OnClick(() =>
            {
                if (_canClick)
                {
                    PlayWord();
                }
            });
        }

        public async UniTaskVoid ShowButton(System.Action callback)
        {
            _loadSentenceVoiceInfoArgs = new LoadSentenceVoiceInfoArgs()
            {
                token = _tokenRing.GetToken("ShowButton", true),
                tmp = _titleText,
                pinYinTextLength = 35f,
                charTextLength = 60f
            };
            // The notification's handler is expected to fill the res fields and resTask on this
            // same args object, which is kept for the star jump later.
            AppCore.Facade.SendNotification("unittestingbasecmds_load_sentence_voice_info", _loadSentenceVoiceInfoArgs);
            await _loadSentenceVoiceInfoArgs.resTask;
            
            // The loaded text is saved here because ReplaceVoice later overwrites the displayed
            // text, while the star jump still needs the original.
            _originSentenceText = _titleText.text;
            var textSizeDelta = this.transform.Find("题目").GetComponent<RectTransform>();
            // The background is set to its original width plus the offset the loader computed for
            // the sentence text.
            _bgWidth ??= textSizeDelta.sizeDelta.x;
            // Because _bgWidth keeps the first width, repeated shows add the offset to the
            // original width rather than to an already enlarged one.
            var textLength = _bgWidth.Value + _loadSentenceVoiceInfoArgs.resBgLengthOffset;
            textSizeDelta.SetWidth(textLength);
            _clickAudioClip = _loadSentenceVoiceInfoArgs.resSentenceAudioClip;
            _term = _loadSentenceVoiceInfoArgs.resSentence;
            // Clicks stay disabled until the grow tween completes.
            _canClick = false;
            this.transform.DOScale(_scale, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                _canClick = true;
                callback?.Invoke();
            });
        }

        /// <summary>
        /// Plays nothing and returns 0 until a sentence clip is loaded; otherwise the returned
        /// length also drives the speaker icon's animation.
        /// </summary>
        public float PlayWord()
        {
            if (_clickAudioClip == null)
                return 0;

            Audio.CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip, null);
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

            // The star widget is created lazily on the first playback and reused after that.
            if (_starAnimationWidget == null)
            {
                var go = transform.Find("题目");
                _starAnimationWidget = AddWidget<Hotfix.ChineseCharacter.UnitExam.StarAnimationWidget>(go.Find("跟读星星/跟读星星"));
            }
            
            // A jump already in progress is left to finish instead of being restarted by another
            // tap.
            if (_starAnimationWidget.IsPlayingStarJump)
            {
                return;
            }
            _starAnimationWidget.PlayJump(_originSentenceText, _loadSentenceVoiceInfoArgs, 20f, 60f).Forget();
        }

        /// <summary>
        /// Hides the star widget if one was created and shows the loader's resSentence in place of
        /// the loaded text.
        /// </summary>
        public void ReplaceVoice()
        {
            _starAnimationWidget?.SetActiveFalse();
            _titleText.text = _term;
        }

        public void HideButton()
        {
            // Clicks are disabled before shrinking, and any running show tween is killed so it
            // cannot re-enable them or grow the widget back.
            _canClick = false;
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(this.gameObject);
        }

        protected override void OnDispose()
        {
            _tokenRing?.Dispose();
        }
    }
}
