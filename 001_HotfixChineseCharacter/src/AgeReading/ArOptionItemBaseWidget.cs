/*
 * Base for items in a scrollable option list that tells taps apart from drags and routes drags to
 * horizontal or vertical scroll callbacks. OnDown records the press and starts a pending click;
 * OnBeginDrag cancels that click and picks an axis from the larger delta component, and OnDrag can
 * switch axis mid-gesture by ending one scroll and beginning the other. OnUp either runs the
 * click, after an optional network check, or ends the active scroll. An application pause calls
 * OnUp(null) while a gesture is open, so that gesture is cleared.
 */
using System;
using Babybus.Evo.Gestures;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArOptionItemBaseWidget : BaseWidget
    {
        protected bool _isCanClick = true;
        protected bool _isClicking = false;
        protected bool _isDraging = false;
        protected Vector3 _downPos;
        protected float _downTime;
        /// <summary>
        /// OnUp also sets this to -1 once a gesture ends.
        /// </summary>
        private int _currentDragState; // 0重置，1横向拖动，2纵向拖动

        protected Action<PointerEventData> _horizontalScrollBeginDrag;
        protected Action<PointerEventData> _horizontalScrollDrag;
        protected Action<PointerEventData> _horizontalScrollEndDrag;
        
        protected Action<PointerEventData> _verticalScrollBeginDrag;
        protected Action<PointerEventData> _verticalScrollDrag;
        protected Action<PointerEventData> _verticalScrollEndDrag;
        
        protected bool _isIgnoreClickSound = false;
        private Action _onClickDownCallback;
        private Action _onClickUpCallback;

        private AgeReadingCommonProxy _ageReadingCommonProxy;
        
        private AgeReadingProxy _ageReadingProxy;

        /// <summary>
        /// The largest distance, in pointer units, between down and up that still counts as a tap.
        /// </summary>
        private float _checkDelta = 30;

        protected RectTransform _itemRectTrans;
        
        public AgeReadingCommonProxy ArCommonProxy
        {
            get
            {
                if (_ageReadingCommonProxy == null)
                {
                    _ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
                }
                return _ageReadingCommonProxy;
            }
        }
        
        public AgeReadingProxy AgeReadingProxy
        {
            get
            {
                if (_ageReadingProxy == null)
                {
                    _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
                }
                return _ageReadingProxy;
            }
        }

        protected ArOptionItemBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _itemRectTrans = transform.GetComponent<RectTransform>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Down, drag and up handlers are registered against the UI canvas, with a separate
            // begin-drag handler chained on.
            gameObject.OnDrag2D(AppCore.UI.UICanvas, OnDown, OnDrag, OnUp).OnBeginDrag(OnBeginDrag).SetUpdatePositionState(false);
            // Application pause events go to ApplicationFocus so that a gesture cut off by the
            // pause is closed.
            gameObject.HandleApplicationPauseEvent(ApplicationFocus);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleApplicationPauseEvent(ApplicationFocus);
        }

        /// <summary>
        /// 设置回调
        /// </summary>
        /// <param name="downAction"></param>
        /// <param name="upAction"></param>
        public void SetClickCallback(Action downAction, Action upAction)
        {
            _onClickDownCallback = downAction;
            _onClickUpCallback = upAction;
        }

        public void SetItemCallback(Action<PointerEventData> horizontalScrollBeginDrag,
            Action<PointerEventData> horizontalScrollDrag, Action<PointerEventData> horizontalScrollEndDrag,
            Action<PointerEventData> verticalScrollBeginDrag, Action<PointerEventData> verticalScrollDrag,
            Action<PointerEventData> verticalScrollEndDrag)
        {
            _horizontalScrollBeginDrag = horizontalScrollBeginDrag;
            _horizontalScrollDrag = horizontalScrollDrag;
            _horizontalScrollEndDrag = horizontalScrollEndDrag;
            
            _verticalScrollBeginDrag = verticalScrollBeginDrag;
            _verticalScrollDrag = verticalScrollDrag;
            _verticalScrollEndDrag = verticalScrollEndDrag;
        }

        public RectTransform GetItemRectTrans()
        {
            return _itemRectTrans;
        }
        
        public Vector2 GetItemRectTransSizeDelta()
        {
            return _itemRectTrans.sizeDelta;
        }

        /// <summary>
        /// 设置是否可被点击
        /// </summary>
        /// <param name="isCanClick"></param>
        public void SetIsCanClick(bool isCanClick)
        {
            _isCanClick = isCanClick;
        }

        protected virtual void OnDown(DragEvent2D event2D)
        {
            // Presses within 0.1 s of the last accepted press are ignored, because _downTime is
            // only updated past this check.
            if (!_isCanClick || CheckIsIgnoreDown())
            {
                return;
            }

            _isClicking = true;

            _downPos = event2D.PointerEventData.position;
            _downTime = Time.time;
            
            if (!_isIgnoreClickSound)
            {
                Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            }
            // The down callback fires only for presses that pass the checks above.
            _onClickDownCallback?.Invoke();
        }

        protected virtual void OnBeginDrag(DragEvent2D event2D)
        {
            if (!_isCanClick)
            {
                return;
            }

            // Starting a drag cancels the pending click, so OnUp treats the release as the end of
            // a scroll.
            _isClicking = false;
            // For example, a delta of (5, -12) has the larger vertical component, so the item
            // begins a vertical scroll and the state becomes 2; equal components also count as
            // vertical.
            if (Mathf.Abs(event2D.PointerEventData.delta.x) > Mathf.Abs(event2D.PointerEventData.delta.y))
            {
                _horizontalScrollBeginDrag?.Invoke(event2D.PointerEventData);
                _currentDragState = 1;
            }
            else
            {
                _verticalScrollBeginDrag?.Invoke(event2D.PointerEventData);
                _currentDragState = 2;
            }
        }

        protected virtual void OnDrag(DragEvent2D event2D)
        {
            // Drag events that arrive before OnBeginDrag has picked an axis are ignored.
            if (_currentDragState == 0)
            {
                return;
            }
            
            if (Mathf.Abs(event2D.PointerEventData.delta.x) > Mathf.Abs(event2D.PointerEventData.delta.y))
            {
                // 横向拖动
                if (_currentDragState == 2)
                {
                    _verticalScrollEndDrag?.Invoke(event2D.PointerEventData);
                    _horizontalScrollBeginDrag?.Invoke(event2D.PointerEventData);
                    _currentDragState = 1;
                }
                _horizontalScrollDrag?.Invoke(event2D.PointerEventData);
            }
            else
            {
                // 纵向拖动
                if (_currentDragState == 1)
                {
                    _horizontalScrollEndDrag?.Invoke(event2D.PointerEventData);
                    _verticalScrollBeginDrag?.Invoke(event2D.PointerEventData);
                    _currentDragState = 2;
                }
                _verticalScrollDrag?.Invoke(event2D.PointerEventData);
            }
        }

        protected virtual void OnUp(DragEvent2D event2D)
        {
            // A null event comes from ApplicationFocus: it clears a pending click without firing
            // it, or marks the drag state -1 without calling any end-drag callback, and it skips
            // the up callback.
            if (event2D == null)
            {
                if (_isClicking)
                {
                    _isClicking = false;
                }
                else
                {
                    _currentDragState = -1;
                }

                return;
            }

            if (_isClicking)
            {
                _isClicking = false;
                if (!CheckIsIgnoreClick(event2D.PointerEventData.position))
                {
                    // With the network check on, OnClickAction is handed to the common proxy's
                    // CheckNetState as the action to run.
                    if (NeedCheckNetwork())
                    {
                        AgeReadingProxy.ageReadingCommonProxy.CheckNetState(OnClickAction);
                    }
                    else
                    {
                        OnClickAction();
                    }
                }
            }
            else
            {
                // A state of 0 or -1 means no scroll is open, so no end callback is called.
                switch (_currentDragState)
                {
                    case 1:
                        _horizontalScrollEndDrag?.Invoke(event2D.PointerEventData);
                        break;
                    case 2:
                        _verticalScrollEndDrag?.Invoke(event2D.PointerEventData);
                        break;
                }

                _currentDragState = -1;
            }

            // The up callback fires after both clicks and drags, including clicks that were
            // dropped for moving too far.
            _onClickUpCallback?.Invoke();
        }

        /// <summary>
        /// Unity事件，本质上ApplicationFocus(false)
        /// 但是此时bb-uno未能感知到状态变更
        /// </summary>
        /// <param name="b"></param>
        private void ApplicationFocus(object b)
        {
            // OnUp(null) runs only while a click is pending or a drag axis is active.
            if (_isClicking || _currentDragState > 0)
            {
                OnUp(null);
            }
        }

        /// <summary>
        /// 检查是否为有效点击
        /// </summary>
        /// <param name="currentPos"></param>
        /// <returns></returns>
        protected bool CheckIsIgnoreClick(Vector3 currentPos)
        {
            if (Vector3.Distance(currentPos, _downPos) > _checkDelta)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 检查是否为有效按下
        /// </summary>
        /// <returns></returns>
        protected bool CheckIsIgnoreDown()
        {
            if (Time.time - _downTime < 0.1f)
            {
                return true;
            }

            return false;
        }

        public virtual void ShowItem()
        {
            gameObject.SetActive(true);
        }

        public virtual void HideItem()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 点击事件处理
        /// </summary>
        protected virtual void OnClickAction()
        {
        }

        /// <summary>
        /// Defaults to true; a subclass returns false to run OnClickAction at once without the
        /// network check.
        /// </summary>
        protected virtual bool NeedCheckNetwork()
        {
            return true;
        }

        protected virtual void ClickSuccessCallback()
        {
        }
    }
}
