using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 滚轮选择器：the children of the content are the items (CustomItemWidget). The wheel loops,
    /// is dragged on its parent, snaps to the nearest item and keeps the centre item.
    /// </summary>
    public class EnhanceScrollViewWidget : BaseWidget
    {
        public List<EnhanceItemWidget> listEnhanceItems = new List<EnhanceItemWidget>();

        /// <summary>
        /// The item in the centre (the one the wheel has snapped or is snapping to).
        /// </summary>
        public EnhanceItemWidget CurCenterItem { get; private set; }

        /// <summary>
        /// Distance between two items, and the drag distance that moves the wheel by one item.
        /// </summary>
        private float _cellSize = 60;
        /// <summary>
        /// Scale lost per item of distance from the centre.
        /// </summary>
        private const float ScaleStep = 0.15f;
        private const float MinScale = 0.5f;
        private const float LerpDuration = 0.2f;

        /// <summary>
        /// The wheel position in items: item i sits at the centre when it equals i (modulo the
        /// item count).
        /// </summary>
        private float _curValue;
        private float _startValue;
        private float _targetValue;
        private float _lerpTime = LerpDuration;

        private bool _isShow = true;
        private bool _useSelfUpdate = true;
        private ITimeHandler _updateHandler;
        private UDragEnhanceViewWidget _dragWidget;

        protected EnhanceScrollViewWidget(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// Makes an item of every child and hooks the drag; cellSize is the distance between two
        /// items.
        /// </summary>
        public void ManualInit(float cellSize = 60)
        {
            _cellSize = cellSize;
            listEnhanceItems.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                var item = AddWidget<CustomItemWidget>(transform.GetChild(i));
                item.CurveOffsetIndex = i;
                listEnhanceItems.Add(item);
            }

            _dragWidget = AddWidget<UDragEnhanceViewWidget>(transform.parent != null ? transform.parent : transform);
            _dragWidget.SetScrollView(this);

            if (SGlobal.CurrentScene != null)
            {
                _updateHandler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate, true);
            }
        }

        /// <summary>
        /// Lays the items out with the first one in the centre; call it after the items are
        /// labelled.
        /// </summary>
        public void Init()
        {
            _curValue = 0;
            _targetValue = 0;
            _lerpTime = LerpDuration;
            for (int i = 0; i < listEnhanceItems.Count; i++)
            {
                listEnhanceItems[i].Start();
            }
            UpdateItems();
        }

        /// <summary>
        /// Moves the wheel the short way round until the item is in the centre.
        /// </summary>
        public void SetHorizontalTargetItemIndex(EnhanceItemWidget selectItem)
        {
            int count = listEnhanceItems.Count;
            int index = listEnhanceItems.IndexOf(selectItem);
            if (index < 0 || count == 0)
            {
                return;
            }
            float offset = Mathf.Repeat(index - _curValue + count * 0.5f, count) - count * 0.5f;
            MoveTo(_curValue + offset);
        }

        /// <summary>
        /// Dragging up brings the following items to the centre.
        /// </summary>
        public void OnDragEnhanceViewMove(Vector2 delta)
        {
            if (listEnhanceItems.Count == 0)
            {
                return;
            }
            _curValue += delta.y / _cellSize;
            _targetValue = _curValue;
            _lerpTime = LerpDuration;
            UpdateItems();
        }

        public void OnDragEnhanceViewEnd()
        {
            if (listEnhanceItems.Count == 0)
            {
                return;
            }
            MoveTo(Mathf.Round(_curValue));
        }

        /// <summary>
        /// While hidden, the wheel does not move by itself.
        /// </summary>
        public void IsShowUpdate(bool isShow = true)
        {
            _isShow = isShow;
        }

        /// <summary>
        /// Without its own update (for example while the game's time is stopped) the wheel jumps
        /// straight to where it is sent.
        /// </summary>
        public void SetUseSelfUpdate(bool useSelfUpdate)
        {
            _useSelfUpdate = useSelfUpdate;
        }

        private void MoveTo(float target)
        {
            _startValue = _curValue;
            _targetValue = target;
            if (_useSelfUpdate && _isShow && _updateHandler != null)
            {
                _lerpTime = 0;
                // The centre item is known at once, so a save right after the call reads it.
                SetCenterItem(GetIndex(target));
            }
            else
            {
                _curValue = target;
                _lerpTime = LerpDuration;
                UpdateItems();
            }
        }

        private void OnUpdate(float deltaTime)
        {
            if (!_useSelfUpdate || !_isShow || _lerpTime >= LerpDuration)
            {
                return;
            }
            _lerpTime += deltaTime;
            _curValue = Mathf.Lerp(_startValue, _targetValue, Mathf.Clamp01(_lerpTime / LerpDuration));
            UpdateItems();
        }

        private int GetIndex(float value)
        {
            int count = listEnhanceItems.Count;
            return ((int)Mathf.Round(value) % count + count) % count;
        }

        private void UpdateItems()
        {
            int count = listEnhanceItems.Count;
            if (count == 0)
            {
                return;
            }
            float half = count * 0.5f;
            for (int i = 0; i < count; i++)
            {
                // Distance from the centre in items, wrapped into [-half, half).
                float offset = Mathf.Repeat(i - _curValue + half, count) - half;
                float scale = Mathf.Max(MinScale, 1 - Mathf.Abs(offset) * ScaleStep);
                float depth = 1 - Mathf.Abs(offset) / half;
                listEnhanceItems[i].UpdateScrollViewItems(new Vector3(0, -offset * _cellSize, 0), scale, depth, count, count);
            }
            SetCenterItem(GetIndex(_lerpTime < LerpDuration ? _targetValue : _curValue));
        }

        private void SetCenterItem(int index)
        {
            CurCenterItem = listEnhanceItems[index];
            for (int i = 0; i < listEnhanceItems.Count; i++)
            {
                listEnhanceItems[i].SetSelectState(i == index);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_updateHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_updateHandler);
                _updateHandler = null;
            }
        }
    }
}
