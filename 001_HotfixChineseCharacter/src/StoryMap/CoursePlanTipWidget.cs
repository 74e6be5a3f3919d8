/*
 * Shows a popup listing every checkpoint of one chapter, placed beside a given point and kept left
 * of a border. Show lays out CoursePlanTipItemWidget rows in a scrolling content area. A chapter
 * of up to ten checkpoints gets one fixed row each, while a longer chapter gets ten rows linked in
 * a ring that recycle themselves. The owner must call OnUpdate every frame for that recycling to
 * run, because OnUpdate forwards the visible band to every row through one multicast delegate.
 * Pointer events on the root become click and drag callbacks that the owner sets.
 */
using System;
using System.Collections.Generic;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class CoursePlanTipWidget : BaseWidget
    {
        public delegate void OnScrollChange(int minCheckpoint, int maxCheckpoint, bool isStudyChapter, Transform upperPos
            , Transform bottomPos);

        /// <summary>
        /// Row pool size. Chapters with more checkpoints than this switch to recycled rows.
        /// </summary>
        private readonly int _maxCount = 10;

        private List<CoursePlanTipItemWidget> _items;
        private bool _isDrag;
        private bool _isShow;
        private bool _isStudyChapter;
        private int _minCheckpoint;
        private int _maxCheckpoint;
        private PointerEventData _lastData;
        /// <summary>
        /// False while every checkpoint has its own row, which stops OnUpdate from moving rows.
        /// </summary>
        bool _isScrollChange = true;

        private Action _onClickallback;
        private Action<PointerEventData> _onBeginDragCallback;
        private Action<PointerEventData> _onDragCallback;
        private Action<PointerEventData> _onUpCallback;

        /// <summary>
        /// Multicast delegate holding every row's OnScrollChangeCallBack. Each row is added once,
        /// when it is created, so rows that are reused are not added twice.
        /// </summary>
        private OnScrollChange _onScrollChangeCallBack;

        #region private struct

        private Transform _contentUpperPos;
        private Transform _contentBottomPos;
        private RectTransform _tipTran;
        private Transform _border;
        private RectTransform _contentRect;
        private ScrollRect _scrollRect;

        #endregion

        protected override void Initialize()
        {
            _items = new List<CoursePlanTipItemWidget>();

            // The row already under the content serves as the template. It becomes the first
            // pooled row and is cloned for every later one.
            var itemTrans = _contentRect.Find("CoursePlanTipItem");
            _items.Add(AddWidget<CoursePlanTipItemWidget>(itemTrans));
            _onScrollChangeCallBack += _items[0].OnScrollChangeCallBack;
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Pointer_Click, new Action<PointerEventData>(OnPointerClick)));
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Begin_Drag, new Action<PointerEventData>(OnBeginDrag)));
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag, new Action<PointerEventData>(OnDrag)));
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Pointer_Up, new Action<PointerEventData>(OnPointerUp)));
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        protected override void OnDispose()
        {
            if (this.gameObject == null)
                return;

            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Pointer_Click, new Action<PointerEventData>(OnPointerClick)));
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Begin_Drag, new Action<PointerEventData>(OnBeginDrag)));
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag, new Action<PointerEventData>(OnDrag)));
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Pointer_Up, new Action<PointerEventData>(OnPointerUp)));
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }

        #region public methods

        public void Show(int chapter, Vector3 pos, bool isStudying)
        {
            _isShow = true;
            this.gameObject.SetActive(true);
            var scale = AppCore.UI.UIRoot.transform.localScale.x;
            // Offsets the tip 30 units to the right of pos, scaled by the UI root so the gap
            // matches on-screen size. With scale 0.5 and pos.x 100, the tip starts at x 115.
            _tipTran.position = pos + new Vector3(30, 0, 0) * scale;
            // When the tip's right edge passes the border, the tip shifts left by the overflow.
            // For example, x 115 and width 400 at scale 0.5 put the edge at 315; with the border
            // at 300, the tip moves 15 to x 100.
            if (_tipTran.position.x + _tipTran.sizeDelta.x * scale > _border.position.x)
            {
                _tipTran.position -= new Vector3(
                    _tipTran.position.x + _tipTran.sizeDelta.x * scale - _border.position.x, 0, 0);
            }

            if (!_tipTran.gameObject.activeSelf)
            {
                _tipTran.gameObject.SetActive(true);
            }

            var configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _minCheckpoint = configProxy.GetChapterMinCheckpoint(chapter);
            _maxCheckpoint = configProxy.GetChapterMaxCheckpoint(chapter);
            _isStudyChapter = isStudying;
            // Counts checkpoints inclusively, so a chapter from 11 to 18 has 8.
            int course = _maxCheckpoint - _minCheckpoint + 1;
            _contentRect.anchoredPosition3D = Vector3.zero;
            // Rows are 55 units tall, and the content is never shorter than 300. So 8 rows give
            // 440, and 4 rows still give 300.
            var height = course * 55;
            if (height < 300)
                height = 300;
            _contentRect.sizeDelta =
                new Vector2(_contentRect.sizeDelta.x, height);

            // Few enough checkpoints for one row each. Rows are reused or cloned in order and
            // stacked 55 apart from the top, and pooled rows beyond the count are hidden. Rows
            // made here get no lastItem or nextItem links, which are only read while recycling is
            // on.
            if (_maxCount >= course)
            {
                _isScrollChange = false;
                float sumHeight = 0;
                for (int i = 0; i < course; i++)
                {
                    if (i < _items.Count)
                    {
                        _items[i].gameObject.SetActive(true);
                        _items[i].SetItem(_minCheckpoint + i, _isStudyChapter);
                        _items[i].theRectTran.anchoredPosition3D = new Vector3(0, -sumHeight, 0);
                        _items[i].theRectTran.SetAsLastSibling();
                    }
                    else
                    {
                        var obj = UnityEngine.Object.Instantiate(_items[0].gameObject, _contentRect);
                        obj.SetActive(true);
                        var listItem = AddWidget<CoursePlanTipItemWidget>(obj.transform);
                        _items.Add(listItem);
                        listItem.SetItem(_minCheckpoint + i, _isStudyChapter);
                        listItem.theRectTran.anchoredPosition3D = new Vector3(0, -sumHeight, 0);

                        _onScrollChangeCallBack += listItem.OnScrollChangeCallBack;
                    }

                    sumHeight += 55;
                }

                for (int i = 0; i < _items.Count; i++)
                {
                    if (i >= course)
                    {
                        _items[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // More checkpoints than rows. The pool is filled to ten and row i shows checkpoint
                // min + i. The rows are linked in a ring, where the first row's lastItem is the
                // last row and the last row's nextItem is the first. With 25 checkpoints the rows
                // start at min to min + 9 and are reassigned as the list scrolls.
                _isScrollChange = true;
                while (_items.Count < _maxCount)
                {
                    var item = UnityEngine.Object.Instantiate(_items[0].gameObject, _contentRect);
                    var listItem = AddWidget<CoursePlanTipItemWidget>(item.transform);
                    _items.Add(listItem);
                    _onScrollChangeCallBack += listItem.OnScrollChangeCallBack;
                }

                float sumHeight = 0;
                for (int i = 0; i < _items.Count; i++)
                {
                    _items[i].gameObject.SetActive(true);
                    _items[i].SetItem(_minCheckpoint + i, _isStudyChapter);
                    if (i == 0)
                    {
                        _items[i].lastItem = _items[_items.Count - 1];
                    }
                    else
                    {
                        _items[i].lastItem = _items[i - 1];
                    }

                    if (i == _items.Count - 1)
                    {
                        _items[i].nextItem = _items[0];
                    }
                    else
                    {
                        _items[i].nextItem = _items[i + 1];
                    }

                    _items[i].theRectTran.anchoredPosition3D = new Vector3(0, -sumHeight, 0);
                    _items[i].theRectTran.SetAsLastSibling();
                    sumHeight += 55;
                }
            }
        }

        public void CloseTipTran()
        {
            if (_tipTran.gameObject.activeSelf)
            {
                _tipTran.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Runs only while the tip is shown and recycling is on. Passes the chapter range and the
        /// band's upper and lower markers to every row.
        /// </summary>
        public void OnUpdate()
        {
            if (!_isShow)
            {
                return;
            }

            if (!_isScrollChange)
            {
                return;
            }

            _onScrollChangeCallBack?.Invoke(_minCheckpoint, _maxCheckpoint, _isStudyChapter, _contentUpperPos,
                _contentBottomPos);
        }

        public void SetClickCallback(Action callback)
        {
            _onClickallback = callback;
        }

        public void
            SetBeginDragCallback(Action<PointerEventData> callback)
        {
            _onBeginDragCallback = callback;
        }

        public void SetDragCallback(Action<PointerEventData> callback)
        {
            _onDragCallback = callback;
        }

        public void SetOnUpCallback(Action<PointerEventData> callback)
        {
            _onUpCallback = callback;
        }

        #endregion

        /// <summary>
        /// A click hides the whole widget and clears _isShow, which stops OnUpdate, then notifies
        /// the owner.
        /// </summary>
        private void OnPointerClick(PointerEventData obj)
        {
            _isShow = false;
            gameObject.SetActive(false);
            _onClickallback?.Invoke();
        }

        /// <summary>
        /// _isDrag keeps begin, drag and up as one sequence. A second begin is ignored, and drag or
        /// up events without a begin are dropped.
        /// </summary>
        private void OnBeginDrag(PointerEventData obj)
        {
            if (_isDrag)
            {
                return;
            }

            _isDrag = true;
            _onBeginDragCallback?.Invoke(obj);
        }

        private void OnDrag(PointerEventData obj)
        {
            if (!_isDrag)
            {
                return;
            }

            // Keeps the latest drag event so that pointer up can report where the drag last was.
            _lastData = obj;
            _onDragCallback?.Invoke(obj);
        }

        private void
            OnPointerUp(PointerEventData
                obj)
        {
            if (!_isDrag)
            {
                return;
            }

            _isDrag = false;
            // Forwards the last drag event rather than the pointer-up event.
            _onUpCallback?.Invoke(_lastData);
        }

        /// <summary>
        /// On resume, when the pause flag is false, snaps an overscrolled list back into range. A
        /// normalized position above 1 returns the content to the top; below 0 moves it to
        /// sizeDelta.y - 300. With 20 checkpoints the height is 1100, so the content goes to 800.
        /// </summary>
        public void OnApplicationPause(object obj)
        {
            if ((bool)obj == false)
            {
                if (_scrollRect.verticalNormalizedPosition > 1)
                {
                    _contentRect.anchoredPosition3D = Vector3.zero;
                }
                else if (_scrollRect.verticalNormalizedPosition < 0)
                {
                    _contentRect.anchoredPosition3D = new Vector3(0, _contentRect.sizeDelta.y - 300);
                }
            }
        }

        protected CoursePlanTipWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            _contentUpperPos = FindObject("Tip/课程内容/UpPos", transform).transform;
            _contentBottomPos = FindObject("Tip/课程内容/DownPos", transform).transform;
            _tipTran = FindObject("Tip", transform).GetComponent<RectTransform>();
            _border = FindObject("border", transform).transform;
            _contentRect = FindObject("Tip/课程内容/Content", transform).GetComponent<RectTransform>();
            // Searches upward from the content for the ScrollRect, including inactive parents.
            _scrollRect = _contentRect.GetComponentInParent<ScrollRect>(true);
        }
    }
}
