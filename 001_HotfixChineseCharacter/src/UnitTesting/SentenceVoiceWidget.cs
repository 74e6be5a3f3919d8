/*
 * Shows a sentence question. It asks the app facade to fill a LoadSentenceVoiceInfoArgs with the
 * sentence, its audio and a width offset, then pops the widget in by scale and widens its two
 * background halves for long sentences. It then plays the sentence audio while a star animation
 * runs. CreateQuestion must run before PlayQuestion or OnAnswerError, because both read the args
 * it stores. InitFinder resolves, by path, the child objects that the other methods use.
 */
using System;
using System.Threading;
using App.Main;
using static Hotfix.Audio;
using Cinemachine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.UnitExam;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class SentenceVoiceWidget : BaseWidget, IQuestionWidget
    {
        public const string AB = "unittestingdriving.seg/prefab/ui/questions/sentencevoice.prefab";

        LoadSentenceVoiceInfoArgs _loadSentenceVoiceInfoArgs;
        float _originWidth;
        StarAnimationWidget _starAnimationWidget;
        string _originSentenceText;
        protected override void Initialize()
        {
            // Bg0 and Bg1 are each half of the background, so the full width is twice Bg0's width,
            // and SetWidth splits it back into halves.
            _originWidth = Bg0.GetComponent<RectTransform>().sizeDelta.x * 2;
        }

        public async UniTask CreateQuestion(CancellationToken token)
        {
            _loadSentenceVoiceInfoArgs = new LoadSentenceVoiceInfoArgs
            {
                token = token,
                tmp = Ci_zu_TextMeshProUGUI,
                pinYinTextLength = 35,
                charTextLength = 60
            };
            // The result fields are read only after resTask completes. The text shown at that
            // point is saved so the star animation can work from it.
            AppCore.Facade.SendNotification(UnitTestingBaseCmds.LOAD_SENTENCE_VOICE_INFO, _loadSentenceVoiceInfoArgs);
            await _loadSentenceVoiceInfoArgs.resTask;
            _originSentenceText = Ci_zu_TextMeshProUGUI.text;
            // The widget starts at zero scale before it is activated, so it never appears at full
            // size before the pop-in tween.
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            // Only offsets above 480 widen the background. For example, an offset of 600 with an
            // original full width of 800 gives 600 - 480 + 800 = 920, so each half becomes 460.
            if (_loadSentenceVoiceInfoArgs.resBgLengthOffset > 480f)
                SetWidth(_loadSentenceVoiceInfoArgs.resBgLengthOffset - 480f + _originWidth);
            await transform.DOScale(Vector3.one, 0.5f).SetToken(token).GetAwaiter();
        }

        void SetWidth(float width)
        {
            Bg0.GetComponent<RectTransform>().SetWidth(width / 2);
            Bg1.GetComponent<RectTransform>().SetWidth(width / 2);
        }

        public async UniTaskVoid CloseQuestion(CancellationToken token)
        {
            await transform.DOScale(Vector3.zero, 0.5f).SetToken(token).GetAwaiter();
        }

        public GameObject GetGameObject()
        {
            return gameObject;
        }

        public async UniTask PlayQuestion(CancellationToken token)
        {
            // The horn animation is started without awaiting, so it runs alongside the audio.
            Horn_Widget.PlaySpeakerAni(false).Forget();
            // If the earlier load returned no clip, the args are rebuilt and loaded once more. If
            // there is still no clip, nothing plays.
            if (_loadSentenceVoiceInfoArgs.resSentenceAudioClip == null)
            {
                _loadSentenceVoiceInfoArgs = new LoadSentenceVoiceInfoArgs
                {
                    token = token,
                    tmp = Ci_zu_TextMeshProUGUI,
                    pinYinTextLength = 35,
                    charTextLength = 60
                };
                AppCore.Facade.SendNotification(UnitTestingBaseCmds.LOAD_SENTENCE_VOICE_INFO, _loadSentenceVoiceInfoArgs);
                await _loadSentenceVoiceInfoArgs.resTask;
                if (_loadSentenceVoiceInfoArgs.resSentenceAudioClip == null)
                    return;
            }

            // The returned Length is used as seconds to wait, so the task finishes when the
            // sentence audio ends.
            var duration = Audio.CharacterVoice.Play(_loadSentenceVoiceInfoArgs.resSentenceAudioClip.name,
                _loadSentenceVoiceInfoArgs.resSentenceAudioClip).Length;
            TryPlaySentenceStarJump();
            await UniTask.Delay(TimeSpan.FromSeconds(duration), cancellationToken: token);
        }

        private void TryPlaySentenceStarJump()
        {
            // A disposed widget gets no child widget added.
            if (IsDisposed)
            {
                return;
            }

            // The star widget is created under Gen_du_xing_xing on the first play and reused
            // afterwards.
            if (_starAnimationWidget == null)
            {
                _starAnimationWidget = this.AddWidget<StarAnimationWidget>(Gen_du_xing_xing.transform);
            }

            // Replaying while the jump is still running does not restart the jump.
            if (_starAnimationWidget.IsPlayingStarJump)
            {
                return;
            }

            _starAnimationWidget.PlayJump(_originSentenceText, _loadSentenceVoiceInfoArgs, 20f, 72f).Forget();
        }

        /// <summary>
        /// Hides the stars only if they were ever created, and replaces the displayed text with
        /// resSentence from the loaded args.
        /// </summary>
        public void OnAnswerError()
        {
            _starAnimationWidget?.SetActiveFalse();
            Ci_zu_TextMeshProUGUI.text = _loadSentenceVoiceInfoArgs.resSentence;
        }

        public GameObject Bg0 { private set; get; }
        public Image Bg0_Image { private set; get; }
        public GameObject Horn { private set; get; }
        public HornWidget Horn_Widget { private set; get; }
        public GameObject Ci_zu { private set; get; }
        public TMPro.TextMeshProUGUI Ci_zu_TextMeshProUGUI { private set; get; }
        public GameObject Gen_du_xing_xing { private set; get; }
        public Image Gen_du_xing_xing_Image { private set; get; }
        public GameObject Bg1 { private set; get; }
        public Image Bg1_Image { private set; get; }

        public SentenceVoiceWidget(Transform transform) : base(transform)
        {
        }

        protected SentenceVoiceWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        /// <summary>
        /// Paths are relative to this widget's transform. The HornWidget is attached here so that
        /// PlayQuestion can use it.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Bg0 = BaseView.FindObject("bg/_bg0", transform);
            Bg0_Image = Bg0.GetComponent<Image>();
            Horn = BaseView.FindObject("bg/_bg0/_Horn", transform);
            Horn_Widget = this.AddWidget<HornWidget>(Horn.transform);
            Ci_zu = BaseView.FindObject("bg/_bg0/词组", transform);
            Ci_zu_TextMeshProUGUI = Ci_zu.GetComponent<TMPro.TextMeshProUGUI>();
            Gen_du_xing_xing = BaseView.FindObject("bg/_bg0/跟读星星/跟读星星", transform);
            Gen_du_xing_xing_Image = Gen_du_xing_xing.GetComponent<Image>();
            Bg1 = BaseView.FindObject("bg/_bg1", transform);
            Bg1_Image = Bg1.GetComponent<Image>();
        }
    }
}
