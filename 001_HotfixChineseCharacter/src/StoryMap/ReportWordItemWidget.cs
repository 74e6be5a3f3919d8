/*
 * Shows one word of a test report as a label whose color and mark reflect whether the answer was
 * right, and plays the word's audio when tapped. InitItem sets the text, picks the right or wrong
 * look and registers the click handler; OnClick uses the resource proxy fetched in Initialize. A
 * tap plays a short scale pulse, then returns early when the word's segment still needs an update,
 * and otherwise loads and plays the word clip.
 */
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;
using TMPro;
using DG.Tweening;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class ReportWordItemWidget : BaseWidget
    {
        public const string AB = "storymapuiaddition.seg/prefab/reportworditem.prefab";
        public GameObject Word { get; private set; }
public TextMeshProUGUI Word_TextMeshProUGUI { get; private set; }
public GameObject Mark { get; private set; }
public UnityEngine.UI.Image Mark_Image { get; private set; }
        /// <summary>
        /// Gray text hides the mark for right answers; red-orange text shows it for wrong ones.
        /// </summary>
        private readonly Color32 _rightColor = new Color32(120, 120, 120, 255);
        private readonly Color32 _wrongColor = new Color32(229, 87, 62, 255);
        
        private string _word;
        private ResourceUtilityProxy _resourceUtilityProxy;

        protected ReportWordItemWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Word = BaseView.FindObject("Word", transform);
            Word_TextMeshProUGUI = Word.GetComponent<TextMeshProUGUI>();
            Mark = BaseView.FindObject("Mark", transform);
            Mark_Image = Mark.GetComponent<UnityEngine.UI.Image>();
        }

        protected override void Initialize() {
            base.Initialize();
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));
        }

        public void InitItem(string word, AnswerResultType answerType) {
            _word = word;
            SetWord(word);
            
            // Only 答对 counts as right; every other answer type is shown as wrong.
            if (answerType == AnswerResultType.答对) {
                SetRight();
            } else {
                SetWrong();
            }
            
            gameObject.OnClick(OnClick);
        }

        public void SetRight()
        {
            Word_TextMeshProUGUI.color = _rightColor;
            Mark.SetActive(false);
        }

        public void SetWrong()
        {
            Word_TextMeshProUGUI.color = _wrongColor;
            Mark.SetActive(true);
        }

        public void SetWord(string word)
        {
            Word_TextMeshProUGUI.text = word;
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        private async void OnClick() {
            // Killing the running pulse and resetting the scale makes rapid taps restart from 1
            // instead of compounding: each tap goes 1 to 1.2 and back over 0.25 seconds.
            transform.DOKill();
            transform.localScale = Vector3.one;
            // SetLink ties the tween to the game object so it stops when the object is destroyed.
            transform.DOScale(1.2f, 0.125f).SetLoops(2, LoopType.Yoyo).SetLink(gameObject);

            //没有下面这一段判断，会因为音频game没下载下来导致加载资源异常，进而显示音量限制模块
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy));
            var segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(nameof(SegmentDownloadProxy));
            if (segmentDownloadProxy.CheckNeedUpdateSegment(segmentProxy.GetTargetWordSegmentName(_word))) {
                return;
            }

            // SuppressCancellationThrow returns a cancellation as a tuple instead of throwing;
            // Item2 is the clip, which is null when none was loaded or the load was cancelled.
            var getAudioRes = await _resourceUtilityProxy.LoadWordAudio(_word).SuppressCancellationThrow();
            AudioClip audioClip = getAudioRes.Item2;
            if (audioClip == null) {
                return;
            }

            // The clip's own name is passed as the playback key.
            Audio.Voice.Play(audioClip.name, audioClip);
        }
    }
}
