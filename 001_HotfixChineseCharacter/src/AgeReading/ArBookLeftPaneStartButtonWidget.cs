/*
 * A press-and-release start button. Pressing enlarges it to 1.2 times over 0.125 seconds, plays a
 * sound and fires the down callback. Releasing shrinks it back and then fires either the cancel
 * callback or the normal click. SetCallback supplies all three; the left panel uses down and
 * cancel to pause and resume its idle pulse.
 */
using System;
using DG.Tweening;
using Hotfix;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArBookLeftPaneStartButtonWidget : ArNormalClickBaseWidget
    {
        private Action _downCallback;
        
        private Action _cancelCliclCallback;

        public void SetCallback(Action downCallback, Action cancelCliclCallback, Action clickCallback)
        {
            _downCallback = downCallback;
            _cancelCliclCallback = cancelCliclCallback;
            _clickCallback = clickCallback;
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!_isCanClick)
            {
                return;
            }

            if (CheckIsIgnoreDown())
            {
                return;
            }
            _downPos = data.position;
            _downTime = Time.time;
            _isClicking = true;
            transform.DOScale(_oriScale * 1.2f,0.125f).SetLink(gameObject);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            _downCallback?.Invoke();
        }

        protected override void ClickUp(PointerEventData data)
        {
            // A release counts only after an accepted press. DOKill stops any scale-up still
            // running, so it does not fight the shrink back to the original scale.
            if (!_isClicking)
            {
                return;
            }
            _isClicking = false;
            transform.DOKill();
            transform.DOScale(_oriScale,0.125f).SetLink(gameObject);
            
            // A release that the base check rejects, judged from the release position, runs the
            // cancel callback instead of the click.
            if (CheckIsIgnoreClick(data.position))
            {
                _cancelCliclCallback?.Invoke();
                return;
            }

            OnClickAction(data);
        }
        
        #region Init

        protected ArBookLeftPaneStartButtonWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #endregion
    }
}
