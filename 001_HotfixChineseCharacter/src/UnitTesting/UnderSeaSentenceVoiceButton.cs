/*
 * Shows the speaker button for the sentence question. ShowButton sends a LoadSentenceVoiceInfoArgs
 * in a notification, awaits its resTask, then reads the loaded title text, clip, sentence and
 * width offset from it and grows the button from zero to its stored scale. Taps and the mediator's
 * PlayWord call play that clip, animate the speaker icon and start the star jump over the
 * sentence. Init must run before ShowButton, since it creates the token ring, finds the title text
 * and stores the scale.
 */
using System.Threading;
using App.Main;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.UnitExam;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 底部选字填句按钮
    /// </summary>
    public class UnderSeaSentenceVoiceButton : BaseWidget
    {
        private TokenRing _tokenRing;
        
        private PlayAudioIconWidget _audioIcon;

        private Vector3 _scale;

        private string _word;

        /// <summary>
        /// False until the grow tween completes and again from HideButton on; taps are ignored
        /// while false.
        /// </summary>
        private bool _canClick;

        private string _term;
        
        private UnitTestingProxy _proxy;

        private TextMeshProUGUI _titleText;

        private AudioClip _clickAudioClip;

        private LoadSentenceVoiceInfoArgs _loadSentenceVoiceInfoArgs;

        private StarAnimationWidget _starAnimationWidget;

        private string _originSentenceText;

        /// <summary>
        /// Null until the first ShowButton, then the authored width: with base 800 and offsets 120
        /// then 40, the widths are 920 then 840, not 960.
        /// </summary>
        private float? _bgWidth;

        public UnderSeaSentenceVoiceButton(Transform trans) : base(trans)
        {
           
        }

        protected UnderSeaSentenceVoiceButton(Transform trans, object parent) : base(trans, parent)
        {

        }

        public void Init(bool isAR)
        {
            _tokenRing = TokenRing.Create();
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
            var soundIcon = BaseView.FindObject("题目/喇叭", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(soundIcon.transform);
            _audioIcon.SetSoundWaves(soundIcon.transform.Find("喇叭2").gameObject, soundIcon.transform.Find("喇叭3").gameObject);
            _titleText = transform.Find("题目/Text (TMP)").GetComponent<TextMeshProUGUI>();
            _scale = transform.localScale;
            // In AR the object is deactivated; either way it starts at zero scale and ShowButton
            // grows it back to the scale saved above.
            gameObject.SetActive(!isAR);
            transform.localScale = Vector3.zero;
            var unitTestingUnderSeaFishingProxy = AppCore.Facade.GetProxy<UnitTestingUnderSeaFishingProxy>("UnitTestingUnderSeaFishingProxy");
            gameObject.OnClick(() =>
            {
                // Both this widget's flag and the fishing proxy's couldClickQuestion must be true;
                // ShowButton sets the proxy flag only after its grow tween completes.
                if (_canClick && unitTestingUnderSeaFishingProxy.couldClickQuestion)
                {
                    PlayWord();
                }
            });
        }

        public async UniTaskVoid ShowButton(System.Action callback)
        {
            CancellationToken token = _tokenRing.GetToken("ShowButton");
            _loadSentenceVoiceInfoArgs = new LoadSentenceVoiceInfoArgs
            {
                token = token, 
                tmp = _titleText,      
                pinYinTextLength = 35,
                charTextLength = 60,
            };
            
            AppCore.Facade.SendNotification("unittestingbasecmds_load_sentence_voice_info", _loadSentenceVoiceInfoArgs);
            
            // The res fields of the args are read only after this await returns.
            await _loadSentenceVoiceInfoArgs.resTask;
            
            // Keeps the loaded title text; star jumps use this copy even after ReplaceVoice
            // overwrites the text with _term.
            _originSentenceText = _titleText.text;

            RectTransform bgRectTransform = transform.Find("题目").GetComponent<RectTransform>();
            // Sets the background to its original width plus the offset the loader computed for
            // this sentence's length.
            _bgWidth ??= bgRectTransform.sizeDelta.x;
            var bgWidth = _bgWidth.Value + _loadSentenceVoiceInfoArgs.resBgLengthOffset;
            bgRectTransform.SetWidth(bgWidth);
            _clickAudioClip = _loadSentenceVoiceInfoArgs.resSentenceAudioClip;
            _term = _loadSentenceVoiceInfoArgs.resSentence;
            _canClick = false;
            // Clicks stay off during the 0.5 s grow; SetLink ties the tween to this object's
            // lifetime, and completion re-enables clicks, runs the callback and opens the proxy
            // flag.
            transform.DOScale(_scale, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                _canClick = true;
                callback?.Invoke();
                AppCore.Facade.GetProxy<UnitTestingUnderSeaFishingProxy>("UnitTestingUnderSeaFishingProxy")
                    .couldClickQuestion = true;
            });
        }

        /// <summary>
        /// Returns the clip length in seconds, which the mediator uses as its voice-end delay; 0
        /// means no clip is loaded yet and nothing plays.
        /// </summary>
        public float PlayWord()
        {
            if (_clickAudioClip == null)
            {
                return 0;
            }
            CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip);
            _audioIcon.Play(_clickAudioClip.length);
            TryPlaySentenceStarJump();
            return _clickAudioClip.length;
        }

        public void StopStarJump()
        {
            _starAnimationWidget?.Stop();
        }

        private void TryPlaySentenceStarJump()
        {
            // Returns early if the widget was disposed, since the star widget is added lazily
            // below.
            if (IsDisposed)
            {
                return;
            }
            
            if (_starAnimationWidget == null)
            {
                Transform tfTitle = transform.Find("题目");
                _starAnimationWidget =
                    AddWidget<StarAnimationWidget>(tfTitle.Find("跟读星星/跟读星星"));
            }
            
            // A jump already running is left alone, so repeated taps do not restart it.
            if (_starAnimationWidget.IsPlayingStarJump)
            {
                return;
            }
            
            _starAnimationWidget.PlayJump(_originSentenceText,
                _loadSentenceVoiceInfoArgs, 20, 60).Forget();
        }

        public void ReplaceVoice()
        {
            _starAnimationWidget?.SetActiveFalse();
            _titleText.text = _term;
        }

        public void HideButton()
        {
            _canClick = false;
            // Killing the grow tween drops its OnComplete, so hiding mid-show keeps clicks off and
            // the show callback from running.
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }

        protected override void OnDispose()
        {
            _tokenRing?.Dispose();
        }
    }
}
