/*
 * Lays out a horizontal, scrollable row of title items for one story section and keeps one of them
 * selected. InitGroup fills a pool of item widgets cloned from an inactive template, sizes the
 * content to their total width and decides whether the row can scroll at all. A selection from
 * SetOriState, a click or ChangeMenuItemState goes through each item's CheckIsSelectState, and
 * ShowTargetTip then hides the dividers next to the chosen title. A click or ChangeMenuItemState
 * also tweens the content sideways so the chosen title lands between the two limit markers.
 * InitGroup must run before any selection, since it resets the selected index and the scroll
 * limit.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArChineseDetailMenuGroupWidget : BaseWidget
    {
        /// <summary>
        /// Pool of title widgets. The list position of each equals the bar index InitGroup gives
        /// it, and the pool only grows, so titles beyond the current group count stay hidden.
        /// </summary>
        private List<ArChineseDetailMenuItemWidget> _menuItemWidgets = new List<ArChineseDetailMenuItemWidget>();

        /// <summary>
        /// Index of the selected title, -1 when none. OnClickCallback compares against it to ignore
        /// a second tap on the same title.
        /// </summary>
        private int _currentSelectIndex = -1;

        /// <summary>
        /// True when all titles fit in the row; the ScrollRect is then off and MoveMenuMoveContent
        /// does nothing.
        /// </summary>
        private bool _isIgnoreScrollRect;
        /// <summary>
        /// Largest distance the content's x may move from its centered position of 0 in either
        /// direction.
        /// </summary>
        private float _moveContentLimit;

        /// <summary>
        /// Divider object of each pooled item, kept at the same index as _menuItemWidgets so
        /// ShowTargetTip can address it by bar index.
        /// </summary>
        private List<GameObject> _tipObj = new List<GameObject>();
        private bool _isAutoMove;
        /// <summary>
        /// Target x of the current slide tween, already clamped to plus or minus _moveContentLimit.
        /// </summary>
        private float _endPosX;
        /// <summary>
        /// Y position the row gets in InitGroup; the detail panel reads it as the starting point
        /// when it moves the row along with the scrolled content.
        /// </summary>
        public float oriAllPosY;

        private RectTransform _mainMenuRectTransform;
        private RectTransform _containerRectTransform;
        private RectTransform _maskRectTransform;
        private ScrollRect _containerScrollRect;
        private RectTransform _moveContentRectTrans;
        private GameObject _itemPrefab;
        /// <summary>
        /// The world x positions of these two markers bound the band a selected middle title should
        /// sit in: a title left of UpLimit or right of DownLimit triggers a slide.
        /// </summary>
        private RectTransform _upLimitRectTrans;
        private RectTransform _downLimitRectTrans;

        protected ArChineseDetailMenuGroupWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _mainMenuRectTransform = transform.GetComponent<RectTransform>();
            _containerRectTransform = FindObject("Container", transform).GetComponent<RectTransform>();
            _maskRectTransform = FindObject("Container/Mask", transform).GetComponent<RectTransform>();
            _containerScrollRect = _containerRectTransform.GetComponent<ScrollRect>();
            _moveContentRectTrans = FindObject("Container/Mask/Content", transform).GetComponent<RectTransform>();
            // The template item lives inside Content itself; InitGroup deactivates it and only its
            // clones count as titles.
            _itemPrefab = FindObject("Container/Mask/Content/DetailMenuItem", transform);
            _upLimitRectTrans = FindObject("Container/Mask/UpLimit", transform).GetComponent<RectTransform>();
            _downLimitRectTrans = FindObject("Container/Mask/DownLimit", transform).GetComponent<RectTransform>();
        }

        /// <summary>
        /// Builds one title per group of the section from the template title, reusing titles from
        /// an earlier fill, with a divider before each; the row scrolls only when the titles are
        /// wider than it. A null section leaves every title hidden.
        /// </summary>
        public void InitGroup(ChineseHistoryData chineseHistoryData, float headHeight)
        {
            _itemPrefab.SetActive(false);
            // A null section is treated as having no groups, so the loop is skipped, every pooled
            // title is hidden and the width stays 0.
            var groups = chineseHistoryData == null ? new List<ChineseHistorySmallData>() : chineseHistoryData.sDatas;
            var normalColor = new Color(0.792f, 0.631f, 0.439f, 1f);
            float width = 0;
            for (int i = 0; i < groups.Count; i++)
            {
                // A new item is cloned only when the pool is shorter than the group list; on a
                // refill, existing widgets keep their click callback and divider entry.
                if (i >= _menuItemWidgets.Count)
                {
                    var itemObj = Object.Instantiate(_itemPrefab, _moveContentRectTrans);
                    var item = AddWidget<ArChineseDetailMenuItemWidget>(itemObj.transform);
                    item.SetClickCallback(OnClickCallback);
                    _menuItemWidgets.Add(item);
                    _tipObj.Add(item.GetLeft());
                }

                _menuItemWidgets[i].InitData(groups[i].barTitle, i, normalColor, Color.white);
                _menuItemWidgets[i].ShowItem();
                // The width must be updated from the title length before it is read and summed;
                // titles of 2, 3 and 5 characters give 250 + 300 + 400 = 1050.
                _menuItemWidgets[i].UpdateItemRect();
                width += _menuItemWidgets[i].GetItemRectTransSizeDelta().x;
            }

            for (int i = groups.Count; i < _menuItemWidgets.Count; i++)
            {
                _menuItemWidgets[i].HideItem();
            }

            _moveContentRectTrans.sizeDelta = new Vector2(width, _moveContentRectTrans.sizeDelta.y);
            // Resetting x to 0, the centered position, makes each new section start unscrolled.
            _moveContentRectTrans.anchoredPosition = new Vector2(0, _moveContentRectTrans.anchoredPosition.y);
            // Example: content 1050 wide in an 800-wide row overflows by 250, so scrolling stays
            // on and the limit below is 125; with 700 it fits, scrolling is switched off and the
            // limit is 0.
            _isIgnoreScrollRect = width <= _containerRectTransform.rect.width;
            _containerScrollRect.enabled = !_isIgnoreScrollRect;
            // Content positions lie within half the overflow of the titles over the row.
            _moveContentLimit = Mathf.Max(0, (width - _containerRectTransform.rect.width) * 0.5f);
            // The row sits right below the header.
            _mainMenuRectTransform.anchoredPosition = new Vector2(_mainMenuRectTransform.anchoredPosition.x,
                -headHeight - 0.5f * _mainMenuRectTransform.sizeDelta.y);
            // Example: a header 400 high and a row 120 high put the row at y -460. The value is
            // stored here, before any scrolling moves the row.
            oriAllPosY = _mainMenuRectTransform.anchoredPosition.y;
            // Clearing the selection lets the following SetOriState or tap pick any title,
            // including the index that was selected in the previous section.
            _currentSelectIndex = -1;
        }

        /// <summary>
        /// Marks barIndex as the starting selection without sending the content notification and
        /// without sliding the row.
        /// </summary>
        public void SetOriState(int barIndex)
        {
            _currentSelectIndex = barIndex;
            for (var i = 0; i < _menuItemWidgets.Count; i++)
            {
                // CheckIsSelectState returns true only for the item whose bar index matches and
                // deselects every other item as a side effect, so the loop must visit all items.
                if (_menuItemWidgets[i].CheckIsSelectState(barIndex, false))
                {
                    ShowTargetTip(barIndex);
                }
            }
        }

        /// <summary>
        /// Each item calls this handler on tap. A tap on the already selected title returns early;
        /// otherwise the title is selected with the content notification and the row slides it into
        /// view.
        /// </summary>
        public void OnClickCallback(int barIndex)
        {
            if (_currentSelectIndex == barIndex)
            {
                return;
            }

            _currentSelectIndex = barIndex;

            for (var i = 0; i < _menuItemWidgets.Count; i++)
            {
                if (_menuItemWidgets[i].CheckIsSelectState(barIndex))
                {
                    ShowTargetTip(barIndex);
                    // The first and last titles send the content all the way to its end. A middle
                    // title slides only when it lies outside the band between the markers, and the
                    // distance depends on how far outside it is.
                    if (_currentSelectIndex == 0)
                    {
                        MoveMenuMoveContent(true, _upLimitRectTrans.transform.position.x -
                                                  _menuItemWidgets[i].transform.position.x);
                    }
                    else if (_currentSelectIndex == _menuItemWidgets.Count - 1)
                    {
                        MoveMenuMoveContent(false, _menuItemWidgets[i].transform.position.x -
                                                   _downLimitRectTrans.transform.position.x);
                    }
                    else if (_menuItemWidgets[i].transform.position.x < _upLimitRectTrans.transform.position.x)
                    {
                        MoveMenuMoveContent(false, _upLimitRectTrans.transform.position.x -
                                                   _menuItemWidgets[i].transform.position.x);
                    }
                    else if (_menuItemWidgets[i].transform.position.x > _downLimitRectTrans.transform.position.x)
                    {
                        MoveMenuMoveContent(true, _menuItemWidgets[i].transform.position.x -
                                                  _downLimitRectTrans.transform.position.x);
                    }
                }
            }
        }

        /// <summary>
        /// Does the same selection and sliding as OnClickCallback, but without the repeat guard and
        /// without asking the item to send the content notification.
        /// </summary>
        public void ChangeMenuItemState(int barIndex)
        {
            _currentSelectIndex = barIndex;

            for (var i = 0; i < _menuItemWidgets.Count; i++)
            {
                if (_menuItemWidgets[i].CheckIsSelectState(barIndex, false))
                {
                    ShowTargetTip(barIndex);
                    if (_currentSelectIndex == 0)
                    {
                        MoveMenuMoveContent(true, _upLimitRectTrans.transform.position.x -
                                                  _menuItemWidgets[i].transform.position.x);
                    }
                    else if (_currentSelectIndex == _menuItemWidgets.Count - 1)
                    {
                        MoveMenuMoveContent(false, _menuItemWidgets[i].transform.position.x -
                                                   _downLimitRectTrans.transform.position.x);
                    }
                    else if (_menuItemWidgets[i].transform.position.x < _upLimitRectTrans.transform.position.x)
                    {
                        MoveMenuMoveContent(false, _upLimitRectTrans.transform.position.x -
                                                   _menuItemWidgets[i].transform.position.x);
                    }
                    else if (_menuItemWidgets[i].transform.position.x > _downLimitRectTrans.transform.position.x)
                    {
                        MoveMenuMoveContent(true, _menuItemWidgets[i].transform.position.x -
                                                  _downLimitRectTrans.transform.position.x);
                    }
                }
            }
        }

        /// <summary>
        /// Tweens the content x over 0.15 seconds, with the ScrollRect off so dragging cannot move
        /// it meanwhile. The first title targets +_moveContentLimit and the last targets
        /// -_moveContentLimit. Otherwise the target moves 1.35 times moveDelta: from x -50, a title
        /// 100 past DownLimit gives -50 - 135 = -185, which a limit of 125 clamps to -125.
        /// </summary>
        private void MoveMenuMoveContent(bool isLeft, float moveDelta)
        {
            if (_isIgnoreScrollRect)
            {
                return;
            }

            _isAutoMove = true;
            _containerScrollRect.enabled = false;

            // Completing any running slide first keeps two tweens from driving the same position.
            _moveContentRectTrans.DOKill(true);

            if (isLeft)
            {
                if (_currentSelectIndex == 0)
                {
                    _endPosX = _moveContentLimit;
                }
                else
                {
                    _endPosX = _moveContentRectTrans.anchoredPosition.x - moveDelta * 1.35f;
                }
            }
            else
            {
                if (_currentSelectIndex == _menuItemWidgets.Count - 1)
                {
                    _endPosX = -_moveContentLimit;
                }
                else
                {
                    _endPosX = _moveContentRectTrans.anchoredPosition.x + moveDelta * 1.35f;
                }
            }

            _endPosX = Mathf.Clamp(_endPosX, -_moveContentLimit, _moveContentLimit);

            // SetLink kills the tween when the content object is destroyed.
            _moveContentRectTrans.DOAnchorPosX(_endPosX, 0.15f)
                .SetLink(_moveContentRectTrans.gameObject)
                .OnComplete(() =>
                {
                    _isAutoMove = false;
                    _containerScrollRect.enabled = true;
                });
        }

        /// <summary>
        /// Hides the dividers at index and index + 1 and shows every other one. For example, index
        /// 2 hides the dividers of items 2 and 3 and shows the rest, including those of hidden
        /// items.
        /// </summary>
        private void ShowTargetTip(int index)
        {
            for (var i = 0; i < _tipObj.Count; i++)
            {
                if (i == index || i == index + 1)
                {
                    _tipObj[i].SetActive(false);
                }
                else
                {
                    _tipObj[i].SetActive(true);
                }
            }
        }

        private void OnValueChange(Vector2 v2)
        {
        }

        /// <summary>
        /// Hides every divider and every title; InitGroup and a later selection bring them back.
        /// </summary>
        public void HideAllMenuItem()
        {
            for (var i = 0; i < _tipObj.Count; i++)
            {
                _tipObj[i].SetActive(false);
            }

            for (var i = 0; i < _menuItemWidgets.Count; i++)
            {
                _menuItemWidgets[i].HideItem();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _containerScrollRect.onValueChanged.RemoveAllListeners();
        }
    }
}
