/*
 * A horizontal bar of draggable sprite icons. InitBar clones the template item once per sprite id,
 * then starts LoadItem. LoadItem loads the icons in order and widens the container as each one
 * appears. RemoveTargetItem bumps _loadIndex so that a running LoadItem pass stops, shrinks the
 * container by one slot and starts a new pass. GuideSprite and CompleteGuideState lock and unlock
 * dragging around a guided step that uses the first icon. ShowBar and HideBarWithDestroy slide the
 * bar up into view and down out of it.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandSpriteAtlasOptionBarWidget : BaseWidget
    {
        private List<HlLandSpriteAtlasOptionItemWidget> _items;

        /// <summary>
        /// Width of one icon slot. All container width math in this class uses it.
        /// </summary>
        private float _itemWidth = 217.25f;
        private int _leftSpacing = 20;
        private bool _isIgnoreScroll;
        private bool _isLoadEnd;
        /// <summary>
        /// Generation counter. Each removal increments it, and a LoadItem pass that sees it change
        /// stops.
        /// </summary>
        private int _loadIndex;
        private RectTransform _barRectTrans;
        private GameObject _itemPrefab;
        private ScrollRect _scrollRect;
        private RectTransform _moveRectTrans;


        protected HlLandSpriteAtlasOptionBarWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            _barRectTrans = transform.GetComponent<RectTransform>();
            _itemPrefab = FindObject("Mask/Container/Item", transform);
            _scrollRect = transform.GetComponent<ScrollRect>();
            _moveRectTrans = FindObject("Mask/Container", transform).GetComponent<RectTransform>();
        }

        private async void LoadItem()
        {
            if (_isLoadEnd)
                return;


            int oldIndex = _loadIndex;
            // Container width before this pass. It only grows here, so a new pass after a removal
            // does not widen the container again for items already counted.
            var leftRightInfo = _moveRectTrans.sizeDelta.x;
            float width = 0;
            for (int i = 0; i < _items.Count; i++)
            {
                // The first six items load synchronously and the rest load asynchronously.
                await _items[i].LoadItem(i < 6);
                if (IsDisposed)
                    break;

                // A removal during the await changed the list, so this pass stops and the pass
                // started by RemoveTargetItem takes over.
                if (oldIndex != _loadIndex)
                    break;

                // For example, after the third item the width is 3 * 217.25 = 651.75. When that
                // exceeds the container, the container grows to it and moves right by half a slot,
                // the reverse of the shift RemoveTargetItem makes.
                width = (i + 1) * _itemWidth;
                if (width > leftRightInfo)
                {
                    leftRightInfo = width;
                    _moveRectTrans.sizeDelta = new Vector2(leftRightInfo, _moveRectTrans.sizeDelta.y);
                    _moveRectTrans.anchoredPosition = new Vector2(_moveRectTrans.anchoredPosition.x + 0.5f * _itemWidth, _moveRectTrans.anchoredPosition.y);
                }
            }
            // Only a pass that runs to the end sets this, so later LoadItem calls return at once.
            if (oldIndex == _loadIndex && !IsDisposed)
                _isLoadEnd = true;
        }

        /// <summary>
        /// Makes one icon per sprite from the template item, hides the template and starts loading
        /// the icons. The bar only scrolls when its icons are wider than it; dragged icons leave
        /// the bar for its parent.
        /// </summary>
        public void InitBar(List<string> spriteIds)
        {
            _items = new List<HlLandSpriteAtlasOptionItemWidget>();
            // Scrolling is needed only when all icons together are wider than the bar. For
            // example, four icons need 869 units, so a bar 900 wide turns the ScrollRect off.
            _isIgnoreScroll = spriteIds.Count * _itemWidth <= _barRectTrans.rect.width;
            _scrollRect.enabled = !_isIgnoreScroll;
            for (int i = 0; i < spriteIds.Count; i++)
            {
                var itemGo = UnityEngine.Object.Instantiate(_itemPrefab, _itemPrefab.transform.parent);
                itemGo.name = spriteIds[i];
                // LoadItem shows the item once its icon has loaded.
                itemGo.SetActive(false);
                var item = AddWidget<HlLandSpriteAtlasOptionItemWidget>(itemGo.transform);
                // Each item gets the bar's parent as its drag parent, plus the ScrollRect's drag
                // handlers, so a sideways drag on an icon can scroll the bar instead.
                item.InitItem(spriteIds[i], transform.parent, _isIgnoreScroll, _scrollRect.OnBeginDrag, _scrollRect.OnDrag, _scrollRect.OnEndDrag);
                _items.Add(item);
            }

            _itemPrefab.SetActive(false);
            LoadItem();
        }

        public void ShowBar(Action action = null)
        {
            // Places the bar 50 units below its shown position, then tweens it up over 0.2 s. The
            // action runs when the tween ends, and SetLink ties the tween to the bar's object.
            _barRectTrans.anchoredPosition = Vector2.down * (0.5f * _barRectTrans.sizeDelta.y + 50);
            gameObject.SetActive(true);
            _barRectTrans.DOAnchorPosY(0.5f * _barRectTrans.sizeDelta.y, 0.2f).SetLink(_barRectTrans.gameObject).OnComplete(() => action?.Invoke());
        }

        public void HideBar()
        {
            // Kills any running slide before hiding, so a pending completion callback does not run
            // later.
            _barRectTrans.DOKill();
            gameObject.SetActive(false);
        }

        public void HideBarWithDestroy()
        {
            // Slides to the same off-screen position ShowBar starts from, then disposes the
            // widget.
            _barRectTrans.DOAnchorPosY(-(0.5f * _barRectTrans.sizeDelta.y + 50), 0.2f).SetLink(_barRectTrans.gameObject).OnComplete(() =>
            {
                Dispose();
            });
        }

        public void RemoveTargetItem(HlLandSpriteAtlasOptionItemWidget removeItem)
        {
            // Marks any running LoadItem pass as stale before the list changes.
            _loadIndex++;
            _items.Remove(removeItem);

            // Shrinks the container by one slot and moves it left by half a slot, the reverse of
            // the growth in LoadItem.
            _moveRectTrans.sizeDelta = new Vector2(_moveRectTrans.sizeDelta.x - _itemWidth, _moveRectTrans.sizeDelta.y);
            _moveRectTrans.anchoredPosition = new Vector2(_moveRectTrans.anchoredPosition.x - 0.5f * _itemWidth, _moveRectTrans.anchoredPosition.y);
            removeItem.Dispose();
            LoadItem();
        }

        public bool CheckIsNeedDestroy()
        {
            // True once every icon has been removed.
            return _items.Count == 0;
        }

        public HlLandSpriteAtlasOptionItemWidget GuideSprite()
        {
            // Scrolling and every item except the first are locked. The method returns null when
            // the list is empty.
            _scrollRect.enabled = false;
            HlLandSpriteAtlasOptionItemWidget tempWidget = null;
            for (int i = 0; i < _items.Count; i++)
            {
                if (i == 0)
                {
                    tempWidget = _items[i];
                }
                else
                {
                    _items[i].SetIsCanDrag(false);
                }
            }
            return tempWidget;
        }

        public void CompleteGuideState()
        {
            // Scrolling comes back only if InitBar found it was needed.
            if (!_isIgnoreScroll)
                _scrollRect.enabled = true;
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].SetIsCanDrag(true);
            }
        }
    }
}
