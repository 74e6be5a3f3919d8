/*
 * Lays out one titled group of story cards in a scrollable grid. InitBar fills a pool of card
 * widgets that only grows and hides the extras. SetBarRect then sizes the grid, scroll area, mask
 * and bar from the card count and the window layer width. The parent group stacks bars by the
 * height from GetBarSizeDelta, so InitBar must run before that read. LoadState, HideBar and
 * ForceSetDownloadFail pass through to every pooled card, hidden ones included.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    /// <summary>
    /// 历史故事（或者诗词）细节内容条目
    /// </summary>
    public class ArChineseDetailContentBarWidget : ArOptionBarBaseWidget
    {
        /// <summary>
        /// Card pool indexed like the data items; entries past the current item count stay alive
        /// but hidden so a later fill can reuse them.
        /// </summary>
        private List<ArChineseDetailContentItemWidget> _itemWidgets = new List<ArChineseDetailContentItemWidget>();
        
        private RectTransform                          _mainContentBarRectTrans; // 整个条目
        private TMPro.TMP_Text                         _titleText;
        private RectTransform                          _containerRectTrans; // 可滚动的
        private ScrollRect                             _containerScrollRect; // 可滚动的
        private RectTransform                          _maskRectTrans; // 可滚动的区域，同时大小也是条目的显示界面
        private RectTransform                          _moveContentRectTrans; // 可滚动的内容
        
        /// <summary>
        /// Height kept above the grid for the title: the container is placed below it and the bar's
        /// total height adds it.
        /// </summary>
        private int _titleHeight = 130;
        private int _itemSpaceX = 50;
        private int _itemSpaceY = 50;
        
        protected ArChineseDetailContentBarWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds child parts by hierarchy path, so the bar object must contain the 标题 title text
        /// and Container/Mask/Content.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            _mainContentBarRectTrans = transform.GetComponent<RectTransform>();
            _titleText = BaseView.FindObject("标题/Text (TMP)", transform).GetComponent<TMPro.TMP_Text>();
            _containerRectTrans = BaseView.FindObject("Container", transform).GetComponent<RectTransform>();
            _containerScrollRect = _containerRectTrans.GetComponent<ScrollRect>();
            _maskRectTrans = BaseView.FindObject("Container/Mask", transform).GetComponent<RectTransform>();
            _moveContentRectTrans = BaseView.FindObject("Container/Mask/Content", transform).GetComponent<RectTransform>();

        }
        
        /// <summary>
        /// Shows one group of stories: its title and one card per story, made from the given card
        /// template and reused when the bar is filled again; then sizes the grid.
        /// </summary>
        public void InitBar(ChineseHistorySmallData data, string albumType, GameObject itemPrefab,
            System.Action<ArChineseDetailContentItemWidget> onClickContentItemDownloadToVerificationCallback)
        {
            _titleText.text = data.barTitle;
            for (int i = 0; i < data.items.Count; i++)
            {
                // A card is created only when the pool is short, cloned under the grid content so
                // the GridLayoutGroup places it.
                if (i >= _itemWidgets.Count)
                {
                    var itemObj = UnityEngine.Object.Instantiate(itemPrefab, _moveContentRectTrans);
                    _itemWidgets.Add(AddWidget<ArChineseDetailContentItemWidget>(itemObj.transform));
                }

                // Every reused card is set up again, which also resets its download widget for the
                // new item.
                _itemWidgets[i].InitChineseHistoryData(data.items[i], albumType, onClickContentItemDownloadToVerificationCallback);
                _itemWidgets[i].ShowItem();
            }

            // Cards past this fill stay pooled but hidden; e.g. 5 pooled and 3 items hides cards 3
            // and 4.
            for (int i = data.items.Count; i < _itemWidgets.Count; i++)
            {
                _itemWidgets[i].HideItem();
            }

            // Sizing uses the item count, not the pool size, so hidden cards take no rows.
            SetBarRect(data.items.Count);
        }

        /// <summary>
        /// Works out the grid geometry from 360x310 cells and 50 spacing: four per row when the
        /// window layer is at least 4*360+3*50 = 1590 wide, otherwise three per row in 3*360+2*50 =
        /// 1180.
        /// </summary>
        private void SetBarRect(int count)
        {
          
            int itemSizeX = 360;
            int itemSizeY = 310;
            // 计算行数
            int oneLineMaxCount = 4;
            int contentPadding = 10;

            // 设置行数允许最大数量
            var grid = _moveContentRectTrans.GetComponent<GridLayoutGroup>();
            grid.cellSize = new Vector2(itemSizeX, itemSizeY);
            grid.spacing = new Vector2(_itemSpaceX, _itemSpaceY);
            
            var viewRect = AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer).GetComponent<RectTransform>();
            int lineCount;
            float allWidthAfterMove = 0;
            // 宽度 是否能放下4个创造
            if (viewRect.rect.width >= oneLineMaxCount * itemSizeX + (oneLineMaxCount - 1) * _itemSpaceX)
            {
                allWidthAfterMove = oneLineMaxCount * itemSizeX + (oneLineMaxCount - 1) * _itemSpaceX;
                // Ceiling division: 7 items give 7/4 = 1, then 1*4 < 7 adds a row, so 2 rows.
                lineCount = count / oneLineMaxCount;
                if (lineCount * oneLineMaxCount < count)
                {
                    lineCount += 1;
                }
            }
            else
            {
                // Narrower windows use three per row: 7 items give 7/3 = 2, then 2*3 < 7 adds a
                // row, so 3 rows.
                allWidthAfterMove = (oneLineMaxCount - 1) * itemSizeX + (oneLineMaxCount - 2) * _itemSpaceX;
                
                // 单行最大数量
                int refresh = oneLineMaxCount - 1;
                lineCount = count / refresh;
                if (lineCount * refresh < count)
                {
                    lineCount += 1;
                }
            }
            // For 2 rows the container below becomes 2*310 + 1*50 + 10 = 680 high and is moved
            // down by 130 + 340 = 470. The bar becomes 130 + 680 = 810 high.
            XPI.Log.Info($"{_titleText.text} 有{lineCount} 行", Color.green);

            // 设置可滚动区域大小
            _containerRectTrans.sizeDelta = new Vector2(viewRect.rect.width, lineCount * itemSizeY + (lineCount - 1) * _itemSpaceY + contentPadding);

            // 设置可滚动区域位置
            _containerRectTrans.anchoredPosition = new Vector2(0, -_titleHeight - 0.5f * _containerRectTrans.sizeDelta.y);

            // 设置条目框
            _mainContentBarRectTrans.sizeDelta = new Vector2(viewRect.rect.width, _titleHeight + _containerRectTrans.sizeDelta.y);
            
            // 可滚动区域的遮罩
            _maskRectTrans.sizeDelta = _containerRectTrans.sizeDelta;
            // The mask matches the container, so all rows show at once. The content is only as
            // wide as the rows need (1590 or 1180), and both start again at zero offset.
            _maskRectTrans.anchoredPosition = Vector2.zero;

            // 可滚动区域的内容
            _moveContentRectTrans.sizeDelta =
                    new Vector2(allWidthAfterMove, _containerRectTrans.sizeDelta.y);
            _moveContentRectTrans.anchoredPosition = Vector2.zero;
        }

        /// <summary>
        /// Loads card covers one after another. Nothing runs when the bar is disposed or inactive,
        /// and a cancelled card load is swallowed so later cards still load.
        /// </summary>
        public async UniTask LoadState()
        {
            if (IsDisposed)
            {
                return;
            }
            if (gameObject == null || !gameObject.activeSelf)
            {
                return;
            }

            for (int i = 0; i < _itemWidgets.Count; i++)
            {
                await _itemWidgets[i].LoadState().SuppressCancellationThrow();
            }
        }

        /// <summary>
        /// Meaningful only after InitBar has run SetBarRect; the group stacks bars by this height.
        /// </summary>
        public Vector2 GetBarSizeDelta()
        {
            return _mainContentBarRectTrans.sizeDelta;
        }
        
        public void ShowBar()
        {
            gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Each pooled card is hidden first, which swaps it back to its placeholder, and then the
        /// bar is deactivated.
        /// </summary>
        public void HideBar()
        {
            for (int i = 0; i < _itemWidgets.Count; i++)
            {
                _itemWidgets[i].HideItem();
            }
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides the base member of the same name and passes the call to every pooled card, each of
        /// which drops itself from the proxy's download list.
        /// </summary>
        public new void ForceSetDownloadFail()
        {
            for (int i = 0; i < _itemWidgets.Count; i++)
            {
                _itemWidgets[i].ForceSetDownloadFail();
            }
        }
    }
}
