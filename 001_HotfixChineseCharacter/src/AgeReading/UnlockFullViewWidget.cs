/*
 * Shows a hold-to-unlock prompt for the locked full view. ShowUnlock shows it with a full fill
 * image and hides it after two seconds unless pressed. A press plays a sound and drains the fill
 * from 1 to 0 over three seconds, and only a finished drain calls the unlock callback. Releasing
 * early kills the tween, refills the image and restarts the hide timer. Init must supply the image
 * and callback before ShowUnlock or any press.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class UnlockFullViewWidget : BaseWidget
    {
        private Action _unlockCallback;

        private Image _unlockImage;

        private Tweener _tweener;

        /// <summary>
        /// Timeout that hides the prompt; stopped on press and removed from the scene timer on
        /// dispose.
        /// </summary>
        private ITimeHandler _timeHandler;

        private bool _isPointerDown;

        protected override void Initialize()
        {
            base.Initialize();
            this.gameObject.OnDown(this.OnPointerDown);
            this.gameObject.OnUp(this.OnPointerUp);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (this._timeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(this._timeHandler);
            }
        }

        public void Init(Image unlockImage,Action unlockAction)
        {
            this._unlockImage = unlockImage;
            this._unlockImage.fillAmount = 1;
            this._unlockCallback = unlockAction;
        }

        public void ShowUnlock()
        {
            this._unlockImage.fillAmount = 1;
            this.gameObject.SetActive(true);
            this.DelayHide();
        }

        private void DelayHide()
        {
            this._timeHandler?.Stop();
            // Stops any earlier timeout first, so repeated ShowUnlock calls restart the two-second
            // wait instead of stacking hides.
            this._timeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, this.Hide, 2f, true);
        }

        private void OnPointerDown()
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            this._timeHandler?.Stop();
            this._tweener?.Kill();
            // A linear three-second drain. SetLink ties the tween to this object's lifetime, and
            // any earlier tween is killed first so only one drain runs.
            this._tweener = this._unlockImage.DOFillAmount(0, 3f).OnComplete(this.Unlock)
                .SetEase(Ease.Linear).SetLink(this.gameObject);
            this._isPointerDown = true;
        }

        private void OnPointerUp()
        {
            // A release without a matching press, such as one after Unlock already finished, is
            // ignored.
            if(!this._isPointerDown)
            {
                return;
            }
            this._isPointerDown = false;
            this._tweener?.Kill();
            this.DelayHide();
            this._unlockImage.fillAmount = 1;
        }

        /// <summary>
        /// Leaves the fill at 0 and starts no hide timer. In PlayVideoWidget the callback normally
        /// leads to ChangeWindowView, which deactivates the UnLock object.
        /// </summary>
        private void Unlock()
        {
            this._isPointerDown = false;
            this._unlockCallback?.Invoke();
            this._unlockImage.fillAmount = 0;
        }

        private void Hide()
        {
            this.gameObject.SetActive(false);
            this._unlockImage.fillAmount = 1;
        }

        protected UnlockFullViewWidget(Transform trans) : base(trans)
        {
        }
    }
}
