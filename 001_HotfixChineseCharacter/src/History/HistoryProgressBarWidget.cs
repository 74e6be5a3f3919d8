/*
 * Drives a video progress bar: pause and play buttons, elapsed and total time labels, a seek
 * slider, and a bar that slides off screen when idle. The owner calls Init with the length in
 * seconds and SetControlCallback to receive pause, play and seek requests. After that it calls
 * OnUpdate each frame and UpdateProgress as playback moves. OnUpdate turns taps into showing or
 * hiding the bar, and a scene timeout handle hides it after a pause. _isPointerDown tracks a
 * slider drag so that playback updates do not move the slider under the finger. Seeks are reported
 * during the drag with false and once on release with true.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using Input = UnityEngine.Input;

namespace Hotfix.ChineseCharacter.History
{
    public class HistoryProgressBarWidget : BaseWidget
    {
        #region private

        private Action _pauseCallback, _playCallback;
        private Action<float, bool> _setProgressCallback;
        /// <summary>
        /// When true, OnUpdate ignores taps so the bar stays up; SetPauseState sets it and
        /// SetPlayState clears it.
        /// </summary>
        public bool isPause;
        private bool _isShow;
        /// <summary>
        /// Gates the buttons, the drag handlers and OnUpdate; SetCanControl also toggles the
        /// slider's interactable flag.
        /// </summary>
        private bool _canControl;

        /// <summary>
        /// True from a press on the slider until release; while set, UpdateProgress leaves the
        /// slider value alone and value changes are reported as seeks.
        /// </summary>
        private bool _isPointerDown;

        // 当前进度条动画
        private Tweener _barTweener;

        // 计时器句柄
        private ILRuntime.Redstone.ITimeHandler _timeHnadler;

        protected HistoryProgressBarWidget(Transform transform) : base(transform)
        {
        }

        #endregion

        #region 组件 + 初始化 + 事件绑定 + 事件回调

        public Button    pauseButton;       //暂停
        public Button    playButton;        //播放
        public RectTransform progressBarTransform;  //进度条UI

        public TMP_Text totalTimeText;      //视频总时间长
        public TMP_Text currentTimeText;    //视频当前播放时间

        public Slider    progressSlider;    //进度条
        public RectTransform   pointParent;       //进度点父物体

        public Image     dragImage;         //拖拽点
        public Image[]   points;            //进度点

        public Sprite    playedSprite;   //已过时间点
        public Sprite    unPlayedSprite; //未过时间点
        public Sprite    pointSprite;   //进度条中间多余的点

        protected override void InitFinder()
        {
            progressBarTransform = transform.GetComponent<RectTransform>();
            pauseButton = BaseView.FindObject("暂停按钮", transform).GetComponent<Button>();
            playButton = BaseView.FindObject("播放按钮", transform).GetComponent<Button>();
            totalTimeText = BaseView.FindObject("总时间", transform).GetComponent<TMP_Text>();
            currentTimeText = BaseView.FindObject("当前时间", transform).GetComponent<TMP_Text>();
            progressSlider = BaseView.FindObject("进度条", transform).GetComponent<Slider>();

            pointParent = BaseView.FindObject("进度条/时间点", transform).GetComponent<RectTransform>();
            dragImage = BaseView.FindObject("进度条/拖动点/Handle", transform).GetComponent<Image>();
            // The point images are the children of the time point parent in order; the first two
            // supply the played and unplayed sprites, so at least two children are required.
            points = new Image[pointParent.childCount];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = pointParent.GetChild(i).GetComponent<Image>();
            }

            // Captured before SetPoint can replace the handle's sprite, so that the original
            // handle look can be put back.
            pointSprite = dragImage.sprite;
            playedSprite = points[0].sprite;
            unPlayedSprite = points[1].sprite;
        }

        protected override void Initialize()
        {
            totalTimeText.text = "00:00";
            currentTimeText.text = "00:00";
            pauseButton.onClick.AddListener(PauseButtonOnClick);
            playButton.onClick.AddListener(PlayButtonOnClick);
            progressSlider.onValueChanged.AddListener(OnSliderValueChange);
            // Gesture down and up on the slider bound a drag; OnUpdate also calls OnProgressUp on
            // any release, so a drag is committed even when the finger lifts off the slider.
            GesturesExtension.OnDown(progressSlider.gameObject, OnProgressDown);
            GesturesExtension.OnUp(progressSlider.gameObject, OnProgressUp);
            // Places the bar third among its siblings in draw order.
            transform.SetSiblingIndex(2);
        }

        protected override void OnDispose()
        {
            pauseButton.onClick.RemoveAllListeners();
            playButton.onClick.RemoveAllListeners();
            progressSlider.onValueChanged.RemoveAllListeners();
            if (_timeHnadler != null)
            {
                // A pending hide timer is removed so it cannot fire after disposal.
                SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);
            }
        }

        public void Init(int totalLength)
        {
            // Seconds are split into two-digit minutes and seconds, so 125 gives 2 and 5, shown as
            // 02:05.
            int minutes = Mathf.FloorToInt(totalLength / 60f);
            int seconds = totalLength % 60;
            totalTimeText.text = minutes.ToString("00") + ":" + seconds.ToString("00");

            _canControl = true;
            _isShow = true;
            // The bar starts shown and hides itself one second after Init unless a tap on the UI
            // removes the timeout first.
            _timeHnadler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                Hide();
            }, 1f, true);
        }

        /// <summary>
        /// 设置视频是否可控制
        /// </summary>
        /// <param name="value"></param>
        public void SetCanControl(bool value)
        {
            _canControl = value;
            progressSlider.interactable = value;
        }

        public void SetControlCallback(Action pauseCallback, Action playCallback, Action<float, bool> progressCallback)
        {
            _pauseCallback = pauseCallback;
            _playCallback = playCallback;
            _setProgressCallback = progressCallback;
        }

        public void SetPoint(bool isFive)
        {
            if (isFive)
            {
                // In this mode the handle keeps its original sprite and the points are left as
                // they are; otherwise the handle takes the played sprite and every point is
                // hidden.
                dragImage.sprite = pointSprite;
                dragImage.SetNativeSize();
                dragImage.rectTransform.anchoredPosition3D = new Vector3(0f, 0.5f, 0f);
            }
            else
            {
                dragImage.sprite = playedSprite;
                dragImage.SetNativeSize();
                for (int i = 0; i < points.Length; i++)
                {
                    points[i].gameObject.SetActive(false);
                }

                dragImage.rectTransform.anchoredPosition3D = new Vector3(0f, -5f, 0f);
            }
        }

        #endregion

        #region 暂停，播放

        public void OnUpdate()
        {
            if (!_canControl)
            {
                return;
            }

            if (isPause)
            {
                return;
            }

            // On a new press with the bar shown, a tap off the UI hides it at once, and a tap on
            // the UI cancels the pending auto-hide. With the bar hidden, any tap shows it.
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (_isShow)
                {
                    if (!IsPointerOverUIObject())
                    {
                        HideImmediately();
                    }
                    else
                    {
                        if (_timeHnadler != null)
                        {
                            SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);
                        }
                    }
                }
                else
                {
                    Show();
                }
            }
            else if (Input.GetMouseButtonUp(0) || (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Ended))
            {
                // On release a shown bar schedules a hide two seconds later, and any slider drag
                // in progress is committed as a final seek.
                if (_isShow)
                {
                    _timeHnadler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        Hide();
                    }, 2f, true);
                }

                OnProgressUp();
            }
        }

        public void Show()
        {
            if (_timeHnadler != null)
            {
                // Showing cancels both the pending auto-hide and any slide-out tween, then snaps
                // the bar back to y = 0.
                SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);
            }

            _barTweener?.Kill();

            Vector2 targetData = progressBarTransform.anchoredPosition;
            targetData.y = 0;
            progressBarTransform.anchoredPosition = targetData;
            _isShow = true;
        }

        public void Hide()
        {
            //如果当前正在播放动画，取消掉重新播放
            if (_barTweener != null && _barTweener.IsActive())
            {
                _barTweener?.Kill();
            }

            // Slides the bar down to y = -200 over half a second; the tween is kept so that Show
            // or a later Hide can kill it.
            _barTweener = progressBarTransform.DOAnchorPosY(-200, 0.5f).SetLink(progressBarTransform.gameObject);
            _isShow = false;
        }

        public void HideImmediately()
        {
            //如果当前正在播放动画，取消掉重新播放
            if (_barTweener != null && _barTweener.IsActive())
            {
                _barTweener?.Kill();
            }

            // Unlike Hide, this also resets x to 0.
            progressBarTransform.anchoredPosition = new Vector2(0f, -200f);
            _isShow = false;
        }

        //更改时间
        public void UpdateTime(int currentTime)
        {
            int minutes = Mathf.FloorToInt(currentTime / 60f);
            int seconds = currentTime % 60;
            currentTimeText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
        }

        //更新进度条
        public void UpdateProgress(int currentTime,float progress)
        {
            // Values outside 0 to 1 are dropped entirely, including the time label.
            if (progress >= 0 && progress <= 1)
            {
                UpdateTime(currentTime);
              
                // During a drag the slider keeps the dragged position instead of the playback
                // position.
                if (!_isPointerDown)
                {
                    progressSlider.value = progress;
                }
            }
        }

        private void PauseButtonOnClick()
        {
            if (!_canControl)
            {
                return;
            }

            _pauseCallback?.Invoke();
        }

        private void PlayButtonOnClick()
        {
            if (!_canControl)
            {
                return;
            }

            _playCallback?.Invoke();
        }

        #endregion

        #region 设置播放暂停按钮显示状态

        public void SetPlayState()
        {
            isPause = false;
            pauseButton.gameObject.SetActive(true);
            playButton.gameObject.SetActive(false);
        }

        public void SetPauseState()
        {
            isPause = true;
            pauseButton.gameObject.SetActive(false);
            playButton.gameObject.SetActive(true);
            // Pausing shows the bar, and because OnUpdate returns early while paused, it stays up
            // until play resumes.
            Show();
        }

        #endregion

        #region 进度条滑动，拖动

        /// <summary>
        /// 进度条滑动调整进度
        /// </summary>
        /// <param name="value"></param>
        private void OnSliderValueChange(float value)
        {
            if (_isPointerDown)
            {
                // Changes made by UpdateProgress also arrive here, but only changes made while the
                // pointer is down are passed on as seeks, each with false.
                _setProgressCallback?.Invoke(value, false);
            }
        }

        /// <summary>
        /// 按下
        /// </summary>
        private void OnProgressDown()
        {
            if (!_canControl)
            {
                return;
            }

            _isPointerDown = true;
        }

        /// <summary>
        /// 抬起
        /// </summary>
        private void OnProgressUp()
        {
            if (!_canControl)
            {
                return;
            }

            // Only a press that began through OnProgressDown is committed, so a release anywhere
            // else does nothing.
            if (_isPointerDown)
            {
                _isPointerDown = false;
                _setProgressCallback?.Invoke(progressSlider.value, true);
            }
        }

        #endregion

        #region 判断点击UI

        public bool IsPointerOverUIObject()
        {
            List<RaycastResult> raycastResults;
            var eventData = new PointerEventData(EventSystem.current);

            try
            {
                // Only the first touch is tested; with no touch, GetTouch throws and the method
                // reports false, so a mouse click counts as not over the UI.
                eventData.position = Input.GetTouch(0).position;
            }
            catch (Exception)
            {
                return false;
            }

            raycastResults = new List<RaycastResult>();
            if (EventSystem.current)
            {
                EventSystem.current.RaycastAll(eventData, raycastResults);
            }

            for (int i = 0; i < raycastResults.Count; ++i)
            {
                // Layer 5 is Unity's built-in UI layer, and a hit on any object in it counts.
                if (raycastResults[i].gameObject.layer == 5)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
