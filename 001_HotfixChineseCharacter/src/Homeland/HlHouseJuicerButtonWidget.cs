/*
 * Drives a juicer press button that works in two phases. The first accepted press only fires the
 * click callback. Later presses, once SetIsCanUpdate(true) has been called, run the downing
 * callback every frame until release, and each accepted release fires the up callback. InitButton
 * must run first, because it finds the cover and body child objects that the other methods toggle.
 * ResetButton returns the button to the first phase with the cover shown.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseJuicerButtonWidget : HlHouseToolBaseWidget
    {
        protected HlHouseJuicerButtonWidget(Transform transform) : base(transform)
        {
        }

        public void InitButton(Action clickCallback , Action downingCallback ,Action upCallback)
        {
            InitNormalData();
            _clickCallback = clickCallback;
            _downingCallback =downingCallback;
            _upCallback = upCallback;
            // Both objects are looked up by child name under this transform; only the cover is
            // activated here, and the body keeps whatever active state it already had.
            _coverObject = BaseView.FindObject("盖子检测", transform);
            _bodyObject =BaseView.FindObject("榨汁机检测",transform);
            _coverObject.SetActive(true);
        }

        public void SetIsCanUpdate(bool isCan)
        {
            _isCanUpdate = isCan;
            // Passing false only clears the flag and leaves both objects as they are, so hiding
            // the body again needs ResetButton.
            if (_isCanUpdate)
            {
                _coverObject.SetActive(false);
                _bodyObject.SetActive(true);
            }
        }

        public void ResetButton()
        {
            // Clearing _hasClick means the next press counts as a first press again and fires the
            // click callback instead of the per-frame update.
            _isCanDrag = false;
            _isCanUpdate = false;
            _hasClick = false;
            _coverObject.SetActive(true);
            _bodyObject.SetActive(false);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unregistering here stops the downing callback from running after disposal if the
            // widget is disposed while held.
            transform.gameObject.UnHandleUpdateEvent(UpdateDuringDown);
        }

        private bool _hasClick = false;
        private bool _isCanUpdate = false;
        private GameObject _coverObject;
        
        private GameObject _bodyObject;
        
        private Action _clickCallback;
        private Action _downingCallback;
        private Action _upCallback;

        protected override void ClickDown(PointerEventData data)
        {
            // A rejected press never sets _isClicking, so the matching ClickUp does nothing
            // either.
            if (!CheckIsCanInteractive())
            {
                return;
            }
            base.ClickDown(data);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            AppCore.Facade.SendNotification("hlhousecameracmds_open_camera_lock_state", "榨汁机按钮 ClickDown");
            _isClicking = true;
            StartInput();
            // For example, the first press fires the click callback only; a second press before
            // SetIsCanUpdate(true) only locks the camera, and a press after it also starts the
            // per-frame update.
            if (_hasClick)
            {
                if (_isCanUpdate)
                {
                    transform.gameObject.HandleUpdateEvent(UpdateDuringDown);
                }
            }
            else
            {
                _hasClick = true;
                _clickCallback?.Invoke();
            }
        }

        /// <summary>
        /// Marks the first phase as done without a pointer press; it does nothing if a click has
        /// already been recorded.
        /// </summary>
        public void ForceClick()
        {
            if(_hasClick)
                return;
            _hasClick = true;
            _clickCallback?.Invoke();
        }

        protected override void ClickUp(PointerEventData data)
        {
            base.ClickUp(data);
            // Only a release paired with an accepted ClickDown runs the cleanup, so the camera
            // unlock and up callback happen once per press.
            if (_isClicking)
            {
                _isClicking = false;
                EndInput();
                transform.gameObject.UnHandleUpdateEvent(UpdateDuringDown);
                AppCore.Facade.SendNotification("hlhousecameracmds_close_camera_lock_state", "榨汁机按钮 ClickDown");
                _upCallback?.Invoke();
            }
        }

        protected override void UpdateDuringDown()
        {
            base.UpdateDuringDown();
            _downingCallback?.Invoke();
        }
    }
}
