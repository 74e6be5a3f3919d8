/*
 * Lays out one category's history entries as a grid of reused item widgets inside a scrollable
 * mask. OnInitRect must run first, because it sizes the bar and mask and creates the item list
 * that InitBar fills. After binding the data, InitBar has SetMoveContentRect choose three or four
 * columns from the window layer width and decide whether scrolling is needed. LoadState then loads
 * the items one by one, and ShowBar and HideBar toggle the whole bar.
 */
using Babybus.Evo.DrawMask;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArHistoryDetailContentBarWidget : BaseWidget
    {
        /// <summary>
        /// The list only grows: items beyond the current data count stay hidden for reuse.
        /// </summary>
        private List<ArHistoryDetailContentItemWidget> _itemWidgets;

        private RectTransform _containerRect;
        private ScrollRect _containerScrollRect;
        private RectTransform _moveContentRect;

        private GameObject _itemPrefab;

        private int _itemSpaceX = 50;
        private int _itemSpaceY = 50;
        protected ArHistoryDetailContentBarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _containerRect = transform.GetComponent<RectTransform>();
            _containerScrollRect = transform.GetComponent<ScrollRect>();
            // The content and the template are found by path under the Mask child, so the
            // hierarchy must keep these names.
            _moveContentRect = FindObject("Mask/Content", transform).GetComponent<RectTransform>();
            _itemPrefab = FindObject("Mask/Content/ItemPrefab", transform);
        }
        public void OnInitRect(Vector2 v2)
        {
            // The bar and its mask get the same size, so the mask viewport matches the height that
            // SetMoveContentRect compares against.
            _containerRect.sizeDelta = v2;
            _containerRect.anchoredPosition = Vector2.zero;

            RectTransform maskRect = FindObject("Mask", transform).GetComponent<RectTransform>();
            maskRect.sizeDelta = v2;
            maskRect.anchoredPosition = Vector2.zero;

            //放置存储对象的集合
            _itemWidgets = new List<ArHistoryDetailContentItemWidget>();
        }
        /// <summary>
        /// Fills the grid with one item per history entry, copies of the hidden template item;
        /// items from an earlier fill are reused and the extra ones hidden.
        /// </summary>
        public void InitBar(List<ReadHistoryData> datas)
        {
            // The template stays inactive so that it never becomes a grid cell itself.
            _itemPrefab.SetActive(false);
            for (int i = 0; i < datas.Count; i++)
            {
                if (i >= _itemWidgets.Count)
                {
                    var itemObj = UnityEngine.Object.Instantiate(_itemPrefab, _moveContentRect);
                    _itemWidgets.Add(AddWidget<ArHistoryDetailContentItemWidget>(itemObj.transform));
                }

                _itemWidgets[i].InitItemData(datas[i]);
                _itemWidgets[i].ShowItem();
            }

            for (int i = datas.Count; i < _itemWidgets.Count; i++)
            {
                _itemWidgets[i].HideItem();
            }

            // Uses the data count, not the item count, so hidden reused items add no rows.
            SetMoveContentRect(datas.Count);
        }

        /// <summary>
        /// 设置内容器大小位置
        /// </summary>
        private void SetMoveContentRect(int count)
        {
            int itemWidth = 360;
            int itemheight = 310;
            int topSpace = 10;

            GridLayoutGroup group = _moveContentRect.GetComponent<GridLayoutGroup>();
            group.cellSize = new Vector2(itemWidth, itemheight);
            group.spacing = new Vector2(_itemSpaceX, _itemSpaceY);

            int hNum;
            float containerWidth; //容器宽度
            // Four columns need 4*360 + 3*50 = 1590 pixels; a narrower window layer gets three
            // columns and content 1180 pixels wide. Rows are rounded up: 7 items in three columns
            // give 7/3 = 2, and since 6 < 7 there are three rows.
            if (AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer).GetComponent<RectTransform>().rect.width < 4 * itemWidth + 3 * _itemSpaceX)
            {
                hNum = count / 3;
                if (hNum * 3 < count)
                {
                    hNum++;
                }
                containerWidth = 3 * itemWidth + 2 * _itemSpaceX;
            }
            else
            {
                hNum = count / 4;
                if (hNum * 4 < count)
                {
                    hNum++;
                }
                containerWidth = 4 * itemWidth + 3 * _itemSpaceX;
            }
            XPI.Log.Info($"{transform.name} 有{hNum} 行", UnityEngine.Color.green);
            // Three rows give 3*310 + 2*50 + 10 = 1040. Zero items give 0 - 50 + 10 = -40, which
            // lands in the non-scrolling branch for any non-negative viewport height.
            int containerHeight = hNum * itemheight + (hNum - 1) * _itemSpaceY + topSpace;
            if (containerHeight > _containerRect.sizeDelta.y)
            {
                _moveContentRect.sizeDelta = new Vector2(containerWidth, containerHeight);
                _containerScrollRect.enabled = true;
                // A normalized position of 1 shows the top of the content.
                _containerScrollRect.verticalNormalizedPosition = 1;
            }
            else
            {
                // Content that fits is stretched to the viewport height, moved back to its anchor
                // and left unscrollable.
                _moveContentRect.sizeDelta = new Vector2(containerWidth, _containerRect.sizeDelta.y);
                _moveContentRect.anchoredPosition = Vector2.zero;
                _containerScrollRect.enabled = false;
            }
                
        }
        /// <summary>
        /// 加载状态
        /// </summary>
        public async UniTask LoadState()
        {
            // Walks all item widgets, including hidden ones reused from an earlier, longer fill. A
            // cancelled item load is swallowed and the loop continues, but disposal of the bar
            // stops it.
            for (int i = 0; i < _itemWidgets.Count; i++)
            {
                await _itemWidgets[i].LoadContentItem().SuppressCancellationThrow();
                if (IsDisposed || gameObject == null)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// 显示区域对象
        /// </summary>
        public void ShowBar()
        {
            gameObject.SetActive(true);
        }
        /// <summary>
        /// 退出当前区域
        /// </summary>
        public void HideBar()
        {
            gameObject.SetActive(false);
        }
    }
}
