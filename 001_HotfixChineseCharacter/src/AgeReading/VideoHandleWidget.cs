/*
 * Connects a video view's progress slider, play button and time label to the player's callbacks.
 * Init registers slider down, up and value-change handlers; while _isPointerDown is set,
 * UpdateProgress stops moving the slider, and slider values are passed to the drag callback.
 * Releasing the pointer reports the final value once. The slider stays non-interactable until
 * StartPlay and becomes so again in ReleaseHandle. OnUpdate must run every frame so that a release
 * is still noticed when it happens away from the slider.
 */
using DG.Tweening;
using System;
using Babybus.Evo.Gestures;
using UnityEngine;
using UnityEngine.Events;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class VideoHandleWidget : BaseWidget
    {
        UI_Wnd_VideoPlayViewView _view;
        Action<float> _dragHandleCallback;
        Action _onPointerDownCallback;

        private bool _isPointerDown;
        public bool IsPointerDown => _isPointerDown;
        Tweener _tweener;

        public void Init(UI_Wnd_VideoPlayViewView view, Action<float> handleAction, Action downAction)
        {
            _view = view;
            _onPointerDownCallback = downAction;
            _dragHandleCallback = handleAction;
            _view.Slider.OnDown(OnProgressDown);
            _view.Slider.OnUp(OnProgressUp);
            _view.Slider_Slider.onValueChanged.AddListener(OnSliderValueChange);
            // Seeking is blocked until StartPlay enables the slider.
            _view.Slider_Slider.interactable = false;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _view.Slider_Slider.onValueChanged.RemoveAllListeners();
        }

        public void SetPlayBtnState(bool isPlay)
        {
            _view.Play_Button.image.enabled = isPlay;
            _view.Pause.SetActive(!isPlay);
        }

        public void ReleaseHandle()
        {
            _view.Slider_Slider.interactable = false;
            ReState();
        }

        public void StartPlay(bool isShowHandle)
        {
            _view.Slider_Slider.interactable = true;
            if (isShowHandle) ShowHandle();
        }

        public void ReState()
        {
            // Setting the value raises onValueChanged, but nothing is passed on unless the pointer
            // is down.
            _view.Slider_Slider.value = 0;
            UpdateCurrentTime(0);
            _view.Control.SetActive(false);
        }

        public void UpdateCurrentTime(int currentTime)
        {
            // Seconds become minutes and seconds with two digits each: 125 gives "02:05".
            _view.CurTime_TextMeshProUGUI.text = $"{Mathf.FloorToInt(currentTime / 60f):00}:{currentTime % 60:00}";
        }

        public void UpdateProgress(int currentTime, float progress)
        {
            // Progress above 1 is ignored entirely, so the time label is not updated either.
            if (progress > 1) return;
            UpdateCurrentTime(currentTime);
            // While the user drags, the time label keeps updating but the slider is not moved back
            // to the playback position.
            if (_isPointerDown) return;
            _view.Slider_Slider.value = progress;
        }

        /// <summary>
        /// Catches a mouse or single-touch release anywhere on screen, which the slider's own up
        /// event can miss.
        /// </summary>
        public void OnUpdate()
        {
            if (Input.GetMouseButtonUp(0) ||
                (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Ended)) OnProgressUp();
        }

        private void OnSliderValueChange(float value)
        {
            // Only changes made by the user are reported, not values set by code.
            if (_isPointerDown) _dragHandleCallback?.Invoke(value);
        }

        void OnProgressDown()
        {
            _isPointerDown = true;
            _onPointerDownCallback?.Invoke();
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
        }

        void OnProgressUp()
        {
            // Both the slider's up event and OnUpdate can call this; the flag makes sure the final
            // value is sent only once per press.
            if (!_isPointerDown) return;
            _isPointerDown = false;
            _dragHandleCallback?.Invoke(_view.Slider_Slider.value);
        }

        protected VideoHandleWidget(Transform trans) : base(trans)
        {
        }

        public void ShowHandle()
        {
            if (_view == null || IsDisposed) return;
            _view.Control.SetActive(true);
        }

        public void HideHandle()
        {
            if (_view == null || IsDisposed) return;
            _view.Control.SetActive(false);
        }
    }
}
