/*
 * Gives a widget press feedback and decides whether a press counts as a click. On an accepted
 * pointer down it scales to 1.2x and plays a click sound. On pointer up it restores the scale and
 * calls OnClickAction, but only if the pointer moved no more than 30 units. A down that comes
 * within 0.1s of the previous accepted down is ignored, unless the time check is switched off.
 * Pausing the application cancels a press in progress. Handlers are registered in Initialize and
 * removed in OnDispose, and subclasses can override the down, up and action steps.
 */
using DG.Tweening;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlNormalClickBaseWidget : BaseWidget
    {
        /// <summary>
        /// This gates only ClickDown. Once a down has been accepted, the matching up is still
        /// handled even if clicking is disabled in between.
        /// </summary>
        protected bool _isCanClick = true;
        private UGUIEventHandleData _clickDownData;
        private UGUIEventHandleData _clickUpData;

        /// <summary>
        /// The flag is set on an accepted down and cleared on up or on pause. ClickUp returns early
        /// without it, so an up with no accepted down is dropped.
        /// </summary>
        protected bool _isClicking;
        protected bool _isIgnoreSound;
        protected bool _isIgnoreScale;
        protected bool _isIgnoreTimeCheck;
        protected Vector3 _downPos;
        /// <summary>
        /// This holds the Time.time of the last accepted down. It starts at 0, so any down while
        /// Time.time is below 0.1 is ignored.
        /// </summary>
        protected float _downTime;
        protected Vector3 _oriScale;

        protected System.Action _clickCallback;

        protected HlNormalClickBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _clickDownData = new UGUIEventHandleData(UGUIEventName.PointerDown, ClickDown);
            _clickUpData = new UGUIEventHandleData(UGUIEventName.PointerUp, ClickUp);
            gameObject.HandleUGUIEvent(_clickDownData);
            gameObject.HandleUGUIEvent(_clickUpData);
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            // The scale is captured once here. Every scale tween returns to this value, so later
            // changes to localScale made elsewhere are not picked up.
            _oriScale = transform.localScale;
        }
        
        public void SetClickCallback(System.Action clickCallback)
        {
            _clickCallback = clickCallback;
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            // The GameObject may already be destroyed by the time of dispose. In that case
            // unregistering the handlers is skipped.
            if (gameObject != null)
            {
                gameObject.UnHandleUGUIEvent(_clickDownData);
                gameObject.UnHandleUGUIEvent(_clickUpData);
                gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            }
        }

        public void SetIsCanClick(bool isCanClick)
        {
            _isCanClick = isCanClick;
        }

        public void SetIsIgnoreSound(bool isIgnoreSound)
        {
            _isIgnoreSound = isIgnoreSound;
        }

        public void SetIsIgnoreScale(bool isIgnoreScale)
        {
            _isIgnoreScale = isIgnoreScale;
        }

        public void SetIsIgnoreTimeCheck(bool isIgnoreTimeCheck)
        {
            _isIgnoreTimeCheck = isIgnoreTimeCheck;
        }

        protected virtual void ClickDown(PointerEventData data)
        {
            if (!_isCanClick || CheckIsIgnoreDown())
            {
                return;
            }

            _downPos = data.position;
            _downTime = Time.time;
            _isClicking = true;
            // Killing running tweens first stops repeated presses from stacking scale animations.
            // SetUpdate(true) runs the tween on unscaled time, so it still animates when
            // Time.timeScale is 0.
            transform.DOKill();
            if (!_isIgnoreScale)
            {
                transform.DOScale(_oriScale * 1.2f, 0.125f).SetUpdate(true).SetLink(gameObject);
            }

            if (!_isIgnoreSound)
            {
                Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            }
        }
        protected virtual void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
            {
                return;
            }

            _isClicking = false;
            transform.DOKill();
            // The scale is restored before the distance check, so a press that is dragged away
            // still springs back.
            if (!_isIgnoreScale)
            {
                transform.DOScale(_oriScale, 0.125f).SetUpdate(true).SetLink(gameObject);
            }

            if (CheckIsIgnoreClick(data.position))
            {
                return;
            }
            
            OnClickAction(data);
        }

        protected virtual void OnClickAction(PointerEventData data)
        {
            _clickCallback?.Invoke();
        }

        protected bool CheckIsIgnoreClick(Vector3 currentPos)
        {
            // Example: down at (100,100) and up at (120,125) gives a distance of about 32.02,
            // which is over 30, so the click is ignored. PointerEventData positions are in screen
            // pixels.
            if (Vector3.Distance(currentPos, _downPos) > 30)
            {
                return true;
            }

            return false;
        }

        protected bool CheckIsIgnoreDown()
        {
            if (_isIgnoreTimeCheck)
            {
                return false;
            }
            
            // Example: a down at 5.00s followed by a down at 5.08s gives 0.08 < 0.1, so the second
            // down is rejected.
            if (Time.time - _downTime < 0.1f)
            {
                return true;
            }

            return false;
        }

        public void ShowButton()
        {
            gameObject.SetActive(true);
        }

        public void HideButton()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The argument is unboxed as the pause flag. On pause, any press in progress is cancelled
        /// without invoking the click, so resuming does not deliver a stale click. This restore
        /// tween lacks SetUpdate(true), so it runs on scaled time. Resuming does nothing.
        /// </summary>
        private void OnApplicationPause(object obj)
        {
            if ((bool) obj)
            {
                if (_isClicking)
                {
                    _isClicking = false;
                    transform.DOKill();
                    transform.DOScale(_oriScale, 0.125f).SetLink(gameObject);
                }
            }
        }
    }
}
