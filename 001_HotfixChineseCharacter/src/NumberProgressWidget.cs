/*
 * Drives a progress bar and its "count/max" label. ProgressUp calls SetProgress and then
 * SetContent with the same pair of values. SetProgress clamps the count. For a positive count it
 * starts a coroutine on the current scene that plays a sound and tweens the fill width. Otherwise
 * it sets the width to zero at once. InitFinder has to resolve the fill RectTransform and the
 * label before any of these calls, because they write to both without checks.
 */
using System.Collections;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using TMPro;
using DG.Tweening;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter
{
    public class NumberProgressWidget : BaseWidget
    {
        /// <summary>
        /// Holds the clamped count from the last SetProgress call.
        /// </summary>
        private int _currentIndex = 0;
        public GameObject effectProgress;
        public void SetProgress(int count, int maxCount)
        {
            if (count > maxCount)
            {
                count = maxCount;
            }
            // Fill fraction, for example 3 of 10 gives 0.3. When maxCount is 0, the count clamps
            // to at most 0, so the else branch runs and this division result is never used.
            float rate = (float)count / maxCount;
            if (count > 0)
            {
                // The tween runs as a scene coroutine, so this method returns before the bar
                // finishes moving.
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,SetProgressValue(count, rate));
            }
            else
            {
                _progressFill.sizeDelta = new Vector2(0, _progressFill.sizeDelta.y);
            }
            _currentIndex = count;
        }

        public void SetContent(int count, int maxCount)
        {
            if (count>maxCount)
            {
                count = maxCount;
            }
            // Clamped separately from SetProgress, so SetContent(12, 10) shows "10/10".
            _progressText.text = $"{count}/{maxCount}";
        }

        public void ProgressUp(int count, int maxCount)
        {
             SetProgress(count,maxCount);
             SetContent(count,maxCount);
        }

        private IEnumerator SetProgressValue(int count, float rate)
        {
            // Waits one frame before reading the fill height and starting the tween.
            yield return null;
            var sizeY = _progressFill.sizeDelta.y;
            Audio.Sound.Play("spritetraincommon.seg/audio/sound/sfxcgfx01039.ogg", false);
            // A full bar is 285 units wide, so a rate of 0.3 animates to a width of 85.5 over 0.2
            // s. SetLink ties the tween's lifetime to the fill GameObject.
            _progressFill.DOSizeDelta(new Vector2(rate * 285, sizeY), 0.2f).SetLink(_progressFill.gameObject);
            yield return Coro.Wait(0.2f);
        }
        

        private RectTransform _progressFill;
        
        private TMP_Text _progressText;
        
        private GameObject _effectFlashProgress;

        protected NumberProgressWidget(Transform transform) : base(transform)
        {
            
        }

        protected override void InitFinder()
        {
            _progressFill = BaseView.FindObject("ProgressBars/BlueLine", transform).GetComponent<RectTransform>();
            _progressText = BaseView.FindObject("Content", transform).GetComponent<TMP_Text>();
            effectProgress = BaseView.FindObject("ProgressBars/BlueLine/Effect/训练进度条增加", transform);
            _effectFlashProgress = BaseView.FindObject("ProgressBars/BlueLine/Effect/进度条增长", transform);
        }
    }
}
