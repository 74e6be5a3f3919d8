/*
 * Drives an audio player's progress slider and time labels. Pressing the time area sets a dragging
 * flag and plays a click sound. Each drag passes the slider value to the drag callback, and
 * releasing clears the flag and passes the final value to the release callback. While the flag is
 * set, UpdateProgress ignores playback updates, so the slider stays where the finger holds it. The
 * slider is made non-interactive at Init and on release, and StartPlay enables it.
 */
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using TMPro;
using Babybus.Evo.Gestures;


namespace Hotfix.ChineseCharacter
{

    public class AudioHandleWidget : BaseWidget
    {
        protected AudioHandleWidget(Transform trans) : base(trans)
        {
        }

        private UI_Wnd_ARAudioPlayViewView _view;

        private Action<float> _dragCallback;
        private Action<float> _dragUpCallback;
        /// <summary>
        /// Set by OnProgressDown and cleared by OnProgressUp. OnDrag and UpdateProgress both check
        /// it, so playback updates cannot move the slider while it is held.
        /// </summary>
        private bool _isPointerDown;
        public bool IsPointerDown => _isPointerDown;

        public void Init(UI_Wnd_ARAudioPlayViewView view, Action<float> dragback, Action<float> dragUpback)
        {
            _view = view;

            _dragCallback = dragback;
            _dragUpCallback = dragUpback;

            _view.Time.OnDown(OnProgressDown);
            // Drag is hooked through HandleUGUIEvent rather than a shorthand, and OnDispose
            // unregisters the same OnDrag handler with matching event data.
            _view.Time.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnDrag, new Action<PointerEventData>(OnDrag)));
            _view.Time.OnUp(OnProgressUp);
            
            
            (_view.Time_Slider as Selectable).interactable = false;

        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _view.Time.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnDrag, new Action<PointerEventData>(OnDrag)));
            
        }

        public void ReleaseHandle()
        {
            (_view.Time_Slider as Selectable).interactable = false;
            // Only the current-time label is reset to "00:00"; the slider value is left where it
            // was.
            UpdateCurrentTime(0);
        }

        public void StartPlay()
        {
            (_view.Time_Slider as Selectable).interactable = true;
        }

        public void ReState()
        {
            // Zeroes the total-time label, then does the same as ReleaseHandle, so both labels
            // read "00:00".
            _view.EndTime_TextMeshProUGUI.text = GetTimeString(0);
            ReleaseHandle();
        }

         public void UpdateCurrentTime(int currentTime)
        {
            _view.CurrentTime_TextMeshProUGUI.text = GetTimeString(currentTime);
        }


        public void UpdateProgress(int currentTime, float progress)
        {

            // A progress value above 1 is dropped entirely, so 1.02 leaves both the label and the
            // slider unchanged.
            if (progress > 1) return;
            if (_isPointerDown) return;

            UpdateCurrentTime(currentTime);

            _view.Time_Slider.value = progress;

        }

        #region 播放器进度控制
        private void OnProgressDown()
        {
            _isPointerDown = true;
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
        }

        private void OnDrag(PointerEventData eventData)
        {
            if (!_isPointerDown) return;
            _dragCallback?.Invoke(_view.Time_Slider.value);
        }

        private void OnProgressUp()
        {
            // Without a matching press, releasing does not fire the release callback.
            if (!_isPointerDown) return;
            _isPointerDown = false;
            _dragUpCallback?.Invoke(_view.Time_Slider.value);
        }

        #endregion




        private string GetTimeString(int timeLength)
        {
            // Converts whole seconds to mm:ss. For 125, min = 2 and sec = 5, giving "02:05". Zero
            // or negative gives "00:00", and 100 minutes or more prints three minute digits.
            if (timeLength <= 0) return "00:00";
            int min = timeLength / 60;
            int sec = timeLength % 60;
            return string.Format("{0:00}:{1:00}", min, sec);
        }
    }
}
