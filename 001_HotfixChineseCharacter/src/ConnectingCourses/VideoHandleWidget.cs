/*
 * Controls the video's progress slider and its bottom control panel. The owning PlayVideoWidget
 * calls OnUpdate each frame: a tap shows the panel, a tap outside any UI hides it at once, and a
 * release slides it away after a delay. Slider changes reach the seek callback only during a drag
 * and once more on release, so updates made by UpdateProgress never trigger a seek. Init must run
 * first, because it stores the view and wires the slider events.
 */
using System.Collections.Generic;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using Babybus.Evo.Gestures;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Color = UnityEngine.Color;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class VideoHandleWidget : BaseWidget
    {
        private UI_Wnd_CcourseVideoView _view;
        /// <summary>
        /// 回调
        /// </summary>
        private System.Action<float> _dragHandleCallback;
        private System.Action _onPointerDownCallback;
        /// <summary>
        /// 是否在拖拽handle
        /// </summary>
        private bool _isPointerDown;
        /// <summary>
        /// 是否被暂停
        /// </summary>
        public bool isPause;
        /// <summary>
        /// 面板是否展示
        /// </summary>
        private bool _isShow;
        /// <summary>
        /// 是否可以进行操作
        /// </summary>
        private bool _canControl;
        /// <summary>
        /// Slide-out tween of the control panel. It is killed before each new show or hide, so only
        /// one tween ever moves the panel.
        /// </summary>
        private Tweener _barTweener;
        private ITimeHandler _timeHnadler;
        private Tweener _tweener;

        public bool IsPointerDown => _isPointerDown;

        public void Init(UI_Wnd_CcourseVideoView view, System.Action<float> handleAction, System.Action downAction)
        {
            _view = view;
            _onPointerDownCallback = downAction;
            _dragHandleCallback = handleAction;
            _view.Slider.OnDown(OnProgressDown);
            _view.Slider.OnUp(OnProgressUp);
            _view.Slider_Slider.onValueChanged.AddListener(OnSliderValueChange);
            // The slider stays non-interactive until StartPlay is called.
            _view.Slider_Slider.interactable = false;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _view.Slider_Slider.onValueChanged.RemoveAllListeners();
            if (_timeHnadler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);
            }
            _barTweener?.Kill();
        }
        
        /// <summary>
        /// 设置播放 暂停显示
        /// </summary>
        /// <param name="isPlay">播放或暂停</param>
        public void SetPlayBtnState(bool isPlay)
        {
            _view.Play_Button.image.enabled = isPlay;
            _view.Pause.SetActive(!isPlay);
        }

        public void SetCanControl(bool value)
        {
            _canControl = value;
        }
        
        public void ReleaseHandle()
        {
            _view.Slider_Slider.interactable = false;
            SetCanControl(false);
            ReState();
        }

        public void StartPlay(bool isShowHandle)
        {
            _view.Slider_Slider.interactable = true;
            SetCanControl(true);
            if (isShowHandle)
            {
                ShowHandle();
            }
        }

        /// <summary>
        /// 重置进度条为0
        /// </summary>
        public void ReState()
        {
            // The panel is marked shown and activated so that Hide(1) can slide it away after one
            // second.
            _view.Slider_Slider.value = 0;
            UpdateCurrentTime(0);
            _isShow = true;
            _view.Control.SetActive(true);
            Hide(1);
        }

        /// <summary>
        /// 不是拖拽时更新当前播放进度
        /// </summary>
        /// <param name="currentTime"></param>
        public void UpdateCurrentTime(int currentTime)
        {
            // Formats whole seconds as mm:ss: for example 75 gives "01:15".
            _view.CurTime_TextMeshProUGUI.text =
                $"{Mathf.FloorToInt(currentTime / 60f):00}:{currentTime % 60:00}";
        }

        /// <summary>
        /// 更新当前进度
        /// </summary>
        public void UpdateProgress(int currentTime, float progress)
        {
            // Progress above 1 is ignored. During a drag only the time label changes, so the
            // slider does not jump under the user's finger.
            if (progress > 1)
            {
                return;
            }
            UpdateCurrentTime(currentTime);
            if (_isPointerDown)
            {
                return;
            }
            _view.Slider_Slider.value = progress;
        }

        public bool IsPointerOverUIObject()
        {
            // Input.GetTouch(0) throws when there is no touch, for example with mouse input, and
            // that case is reported as not over UI.
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
			try
			{
				eventDataCurrentPosition.position = Input.GetTouch(0).position;
			}
			catch (System.Exception)
			{
				return false;
			}

			List<RaycastResult> results = new List<RaycastResult>();
            if (EventSystem.current)
            {
                EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            }
			//当前屏幕鼠标获取到UI
			for (int i = 0; i < results.Count; i++)
            {
                // Layer 5 is Unity's built-in UI layer.
                if (results[i].gameObject.layer == 5)
                {
                    return true;
                }
            } 

			return false;
        }
        
        //快速隐藏
        public void HideImmediately()
        {
            if (_barTweener != null && _barTweener.IsActive())
            {
                _barTweener?.Kill();
            }
            // y = -200 is the panel's hidden position, the same target that Hide animates to.
            _view.Control_RectTransform.anchoredPosition = new Vector2(0, -200);
            _isShow = false;
        }
        public void OnUpdate()
        {
            if (!_canControl || IsDisposed)
            {
                return;
            }
            if (isPause)
            {
                return;
            }
            //点击显示
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                //正在展示中的时候
                if (_isShow)
                {
                    // A tap outside the UI hides the open panel at once. A tap on the UI removes
                    // the pending timer so the panel stays.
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

            //松开隐藏
            if (Input.GetMouseButtonUp(0) || (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Ended))
            {
                //正在展示中的时候
                if (_isShow)
                {
                    // On release, an open panel slides away after 2 seconds.
                    Hide(2);
                }

                // The guard in OnProgressUp makes this a no-op unless a drag is still active.
                OnProgressUp();
            }
        }
        
        public void SetPauseState()
        {
            isPause = true;
            Show();
        }

        //显示下方面板
        public void Show()
        {
            if (_timeHnadler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);
            }
            _barTweener?.Kill();
            // Snaps the panel to y = 0 with no animation, after cancelling any pending hide.
            var offsetPos = _view.Control_RectTransform.anchoredPosition;
            offsetPos.y = 0;
            _view.Control_RectTransform.anchoredPosition = offsetPos;
            _isShow = true;
        }

        //隐藏下方面板
        public void Hide(float time)
        {
            _barTweener?.Kill();
            // Moves the panel to y = -200 over 0.5 s after a delay of time seconds. SetLink ties
            // the tween's life to the Control object.
            _barTweener = _view.Control_RectTransform.DOAnchorPosY(-200, 0.5f).SetDelay(time).SetLink(_view.Control);
            _isShow = false;
        }
        
        private void OnSliderValueChange(float value)
        {
            // Only a user drag seeks. Values set in code, such as those from UpdateProgress, are
            // ignored.
            if (_isPointerDown)
            {
                _dragHandleCallback?.Invoke(value);
            }
        }

        private void OnProgressDown()
        {
            _isPointerDown = true;
            _onPointerDownCallback?.Invoke();
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
        }
        
        private void OnProgressUp()
        {
            // The guard makes sure the final slider value is sent only once per drag, even though
            // both the slider's up event and OnUpdate call this.
            if (!_isPointerDown)
            {
                return;
            }
            _isPointerDown = false;
            _dragHandleCallback?.Invoke(_view.Slider_Slider.value);
        }

        protected VideoHandleWidget(Transform trans) : base(trans)
        {
        }


        //显示控制器
        public void ShowHandle()
        {
            if (_view == null || IsDisposed)
            {
                return;
            }
            _view.Control.SetActive(true);
        }

        //隐藏控制器
        public void HideHandle()
        {
            if (_view == null || IsDisposed)
            {
                return;
            }
            _view.Control.SetActive(false);
        }
    }
}
