/*
 * Shows an animated chapter title card for a checkpoint, plays its voice clip, fades the card out,
 * then reports completion through a callback. ShowTitle fills the texts, resets colours and scale,
 * starts the pop-in tweens and calls PlayTitleVoice. The loaded clip's length decides when
 * HideTitle starts the fade. _isPlaying links the paths: ShowTitle sets it, the end of the fade
 * clears it, and StopTitle clears it early so that a clip which finishes loading later is dropped.
 */
using System;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
namespace Hotfix.ChineseCharacter.History
{
    public class HistoryChapterWidget : BaseWidget
    {
        #region private

        /// <summary>
        /// Prefix placed before the row's FromText in the note text.
        /// </summary>
        private readonly string _fromText = "本剧情根据历史、神话故事进行改编，选自";

        protected HistoryChapterWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            _chapterText = BaseView.FindObject("Background/章节", transform).GetComponent<TMP_Text>();
            _titleText = BaseView.FindObject("Background/标题", transform).GetComponent<TMP_Text>();
            _tipText = BaseView.FindObject("Background/备注", transform).GetComponent<TMP_Text>();
            _backgroundImage = BaseView.FindObject("Background", transform).GetComponent<Image>();
            // The mask is the Image on the widget root itself, not one of the Background children.
            _maskImage = transform.GetComponent<Image>();
        }

        #endregion

        #region public

        
        /// <summary>
        /// 显示标题
        /// </summary>
        /// <param name="checkpoint">关卡</param>
        /// <param name="finishCallback">结束回调</param>
        public void ShowTitle(int checkpoint, Action finishCallback)
        {
            // Only checkpoints 1 to 240 have a card; any other value completes at once without
            // showing anything.
            if (checkpoint < 1 || checkpoint > 240)
            {
                finishCallback?.Invoke();
                return;
            }

            HistoryStoryData historyStoryData = Finder.Get<HistoryStoryData>(checkpoint);

            // A missing row leaves the previous texts in place; the voice uses the checkpoint
            // passed in.
            if (historyStoryData != null)
            {
                _tipText.text = _fromText + historyStoryData.FromText;
                _titleText.text = historyStoryData.Title;
            }

            _isPlaying = true;
            // Colours are reset to full alpha because HideTitle faded every text and image to
            // zero.
            _chapterText.color = new Color32(240, 214, 190, 255);
            _titleText.color = new Color32(163, 102, 78, 255);
            _tipText.color = new Color32(163, 102, 78, 255);
            _backgroundImage.color = Color.white;
            // Starting at zero scale lets the OutBack tween below pop the card in with a slight
            // overshoot before settling at 1.
            _backgroundImage.transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            _maskImage.gameObject.SetActive(true);
            _backgroundImage.gameObject.SetActive(true);
            _maskImage.DOFade(0.9f, 0.5f).SetLink(_maskImage.gameObject);
            _backgroundImage.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(_backgroundImage.gameObject);
            // The callback is read only when the hide tween completes, so storing it after
            // starting the voice still reaches it.
            PlayTitleVoice(checkpoint);
            _finishCallback = finishCallback;
        }

        private async void PlayTitleVoice(int checkpoint)
        {
            // Every five checkpoints share one clip: the index is (checkpoint - 1) / 5 + 3 in two
            // digits, so checkpoint 1 gives 03, checkpoint 6 gives 04 and checkpoint 240 gives 50.
            string voicePath = $"historystoryvideo.seg/audio/storytitlevoice/vtz000{(checkpoint - 1) / 5 + 3:00}.ogg";
            var aClip = await AppCore.Res.LoadAsync<AudioClip>(voicePath, Token);
            // The load is awaited, so the widget may have been disposed or StopTitle called
            // meanwhile; then nothing is hidden and the callback is not raised.
            if (IsDisposed || !_isPlaying)
            {
                return;
            }

            if (aClip == null || aClip.Result == null)
            {
                // Without a clip the card still hides, after a fixed one second.
                HideTitle(1f);

                return;
            }

            Audio.Voice.Play(aClip.Result.name, aClip.Result);
            // The fade waits for the clip's length in seconds, so it starts as the voice ends.
            HideTitle(aClip.Result.length);
        }

        /// <summary>
        /// 隐藏标题
        /// </summary>
        public void HideTitle(float delay)
        {
            _maskImage.DOFade(0, 0.3f).SetDelay(delay).SetLink(_maskImage.gameObject);
            _chapterText.DOFade(0, 0.3f).SetDelay(delay).SetLink(_chapterText.gameObject);
            _titleText.DOFade(0, 0.3f).SetDelay(delay).SetLink(_titleText.gameObject);
            _tipText.DOFade(0, 0.3f).SetDelay(delay).SetLink(_tipText.gameObject);

            // Only this tween carries the completion step, since all five share the same delay and
            // duration.
            _backgroundImage.DOFade(0, 0.3f).SetDelay(delay).SetLink(_backgroundImage.gameObject).OnComplete(() =>
            {
                gameObject.SetActive(false);
                _isPlaying = false;
                _finishCallback?.Invoke();
            });
        }

        /// <summary>
        /// 强制停止动画
        /// </summary>
        public void StopTitle()
        {
            if (!_isPlaying)
            {
                return;
            }

            _isPlaying = false;
            // Stops every voice on the channel, not only the title clip.
            Audio.Voice.StopAll();
            // DOKill(false) kills without completing, so HideTitle's completion step and the
            // finish callback never run after a stop.
            _maskImage.DOKill(false);
            _chapterText.DOKill(false);
            _titleText.DOKill(false);
            _tipText.DOKill(false);
            _backgroundImage.DOKill(false);
            gameObject.SetActive(false);
        }

        #endregion

        #region 字段

        public Image _maskImage;
        private Action _finishCallback;
        private bool   _isPlaying;
        private TMP_Text _chapterText;
        private TMP_Text _titleText;
        private TMP_Text _tipText;
        private Image _backgroundImage;

        #endregion
    }
}
