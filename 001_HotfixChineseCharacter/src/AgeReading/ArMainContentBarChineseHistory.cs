/*
 * Builds the Chinese-history content bar as a fixed grid of big, middle and small tiles. InitBar
 * filters the configured entries, appends a localised suffix to the bar's showName, runs the base
 * setup, then creates one item widget per entry and sorts them by prefab name. The row is measured
 * in small-tile slots: spacing comes from how many 360-wide tiles fit the width. CheckBigItem,
 * CheckMiddleItem and CheckSmallItem then place tiles in that order, each taking slots off a
 * shared itemCount that tells the next step where free space starts. The bar height is then fixed
 * to AgeReadingProxy.ChineseHistoryBarHeight.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentBarChineseHistory : ArMainContentBarWidget
    {
        /// <summary>
        /// Sizes fit the small-tile grid: a big tile is about two small tiles wide and two tall
        /// with a gap between, and a middle tile is two small tiles wide.
        /// </summary>
        private float _bigItemWidth = 738f;
        private float _bigItemHeight = 638;
        private float _middleItemWidth = 738f;
        private float _middleItemHeight = 310f;
        private float _smallItemWidth = 360f;
        private float _smallItemHeight = 310f;
        private List<ArMainContentItemWidget> _bigLists = new List<ArMainContentItemWidget>();
        private List<ArMainContentItemWidget> _middleLists = new List<ArMainContentItemWidget>();
        
        
        protected ArMainContentBarChineseHistory(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public override async UniTask InitBar(AgeReadingAreaData ageReadingAreaData, Action<PointerEventData> verticalScrollBeginDrag, Action<PointerEventData> verticalScrollDrag, Action<PointerEventData> verticalScrollEndDrag)
        {
            var chineseHistoryCfgs = ageReadingAreaData.coreResource.chineseHistoryResource;
            List<ChineseHistoryData> chineseHistoryDatesLogs = new List<ChineseHistoryData>();

            // Outside test data, only entries with x at or above 0 and y at or below 0 are kept;
            // test data keeps every entry.
            foreach (var his in chineseHistoryCfgs)
            {
                // 测试环境 按照配置表加载 不需要通过坐标筛选
                if (AgeReadingProxy.IsTestData)
                {
                    chineseHistoryDatesLogs.Add(his);
                }
                else if (his.position.x >= 0f && his.position.y <= 0f)
                {
                    chineseHistoryDatesLogs.Add(his);
                }
            }

            // 合并字 类名
            var zis = Loc.GetText("ZI");
            // The area data object itself is changed, so base.InitBar and later readers see the
            // suffix.
            ageReadingAreaData.showName = $"{ageReadingAreaData.showName}{zis}";
            
            await base.InitBar(ageReadingAreaData, verticalScrollBeginDrag,verticalScrollDrag,verticalScrollEndDrag);

            // Read after base.InitBar, so the sizes used below are those the base setup left on
            // _contentRectTrans.
            float moveWidth = _contentRectTrans.rect.width;
            float moveHeight = _contentRectTrans.rect.height;

            List<ArMainContentItemWidget> bigItem = new List<ArMainContentItemWidget>();
            List<ArMainContentItemWidget> middleItems = new List<ArMainContentItemWidget>();
            List<ArMainContentItemWidget> smallItem = new List<ArMainContentItemWidget>();
            
            for (int i = 0; i < chineseHistoryDatesLogs.Count; i++)
            {
                // Items are created one at a time, each awaited, with the filtered-list index i
                // passed to AddWidget.
                var arMainContentItemWidget =  await this.AddWidget<ArMainContentItemWidget>(_contentRectTrans, (int)ageReadingAreaData.groupType, chineseHistoryDatesLogs[i].prefab,
                    chineseHistoryDatesLogs[i], i);
                
                if (AgeReadingProxy.IsTestData)
                {
                    // In test mode the filtered list holds every entry, so i indexes the
                    // unfiltered array the same way.
                    arMainContentItemWidget.SetTestData(chineseHistoryCfgs[i]);
                }
                else if (_currentServerResult != null)
                {
                    arMainContentItemWidget.SetServerResult(AgeReadingProxy.FilterServerResult(_currentServerResult, ageReadingAreaData));
                }
                
                // Kind comes from the prefab path: a name containing big makes a big tile, else
                // mid a middle one, anything else small; big is checked first.
                if (chineseHistoryDatesLogs[i].prefab.Contains("big"))
                {
                    bigItem.Add(arMainContentItemWidget);
                }
                else if(chineseHistoryDatesLogs[i].prefab.Contains("mid"))
                {
                    middleItems.Add(arMainContentItemWidget);
                }
                else
                {
                    smallItem.Add(arMainContentItemWidget);
                }
            }
            
            _bottomSpace = 0;
            // Slots counted in small tiles; width 3000 over 360 gives 8, the expected count.
            int itemCount = Mathf.FloorToInt(moveWidth / _smallItemWidth);
            if (itemCount != 8f)
            {
                XPI.Log.Error("传入的一排小格子数量 ：" + itemCount);
            }

            // Leftover width is spread over the gaps: width 3000 with 8 tiles gives (3000 - 2880)
            // / 7 ≈ 17.14.
            _itemSpace = (moveWidth - _smallItemWidth * itemCount) / (itemCount - 1);
            float moveHeightWithoutBottom = moveHeight - _bottomSpace;
            // Centres a block of one big height, one gap and two middle heights; e.g. a 1400-high
            // content gives (1400 - 1275.14) / 2 ≈ 62.43.
            _topSpace = (moveHeightWithoutBottom - (_bigItemHeight + _itemSpace + _middleItemHeight * 2) ) * 0.5f;
            // Order matters: each step lowers itemCount, and CheckSmallItem picks its starting
            // quadrant from what is left.
            CheckBigItem(bigItem, ref itemCount);
            CheckMiddleItem(middleItems, ref itemCount);
            CheckSmallItem(smallItem, ref itemCount, bigItem.Count > 0);
            _totalBarHeight = AgeReadingProxy.ChineseHistoryBarHeight;
            _contentRectTrans.sizeDelta = new Vector2(_contentRectTrans.sizeDelta.x, AgeReadingProxy.ChineseHistoryBarHeight);
        }

        /// <summary>
        /// Places at most one big tile at the top-left and takes four slots off itemCount for each
        /// entry in the list.
        /// </summary>
        private void CheckBigItem(List<ArMainContentItemWidget> bigItem, ref int itemCount)
        {
            XPI.Log.Info($"当前配置大图数量：{bigItem.Count}");
            
            float itemWidthRecord = 0;
            for (int i = 0; i < bigItem.Count; i++)
            {
                if (i >= 1)
                {
                    XPI.Log.Error($"大图超过一个 先跳出 检查一下");
                    break;
                }

                _items.Add(bigItem[i]);
                // anchoredPosition is the tile centre: the running x plus half the width, and y
                // down by half the height.
                bigItem[i].GetItemRectTrans().anchoredPosition =
                    new Vector2( itemWidthRecord + bigItem[i].GetItemRectTransSizeDelta().x * 0.5f,
                        - bigItem[i].GetItemRectTransSizeDelta().y *0.5f   );
                itemWidthRecord += bigItem[i].GetItemRectTransSizeDelta().x;
                itemWidthRecord += _itemSpace;
            }

            itemCount = itemCount - bigItem.Count * 4;
        }
        /// <summary>
        /// Lays up to two middle tiles side by side along the top row from x 0, each next one
        /// shifted by its width plus _itemSpace, and takes two slots per entry.
        /// </summary>
        private void CheckMiddleItem(List<ArMainContentItemWidget> middleLists, ref int itemCount)
        {
            XPI.Log.Info($"当前配置中图数量：{middleLists.Count} 当前剩余位置：{itemCount}");

            float itemWidthRecord = 0;
            for (int i = 0; i < middleLists.Count; i++)
            {
                if (i >= 2)
                {
                    XPI.Log.Error($"中图超过两个 先跳出 检查一下");
                    break;
                }

                _items.Add(middleLists[i]);
                middleLists[i].GetItemRectTrans().anchoredPosition =
                    new Vector2( itemWidthRecord + middleLists[i].GetItemRectTransSizeDelta().x * 0.5f,
                        - middleLists[i].GetItemRectTransSizeDelta().y *0.5f   );
                itemWidthRecord += middleLists[i].GetItemRectTransSizeDelta().x;
                itemWidthRecord += _itemSpace;
            }

            itemCount = itemCount - middleLists.Count * 2;
        }
        /// <summary>
        /// Fills quadrants of two small tiles each: 1 top-left, 2 top-right, 3 bottom-left, 4
        /// bottom-right. The remaining itemCount picks the starting quadrant; if none is left,
        /// nothing is placed.
        /// </summary>
        private void CheckSmallItem(List<ArMainContentItemWidget> smallItem, ref int itemCount, bool isBig)
        {
            XPI.Log.Info($"当前配置小图数量：{smallItem.Count}  当前剩余位置：{itemCount}");
            if (itemCount <= 0)
            {
                XPI.Log.Info("大图中图位置占完 没有别的位置了 跳出");
                return;
            }
            
            float itemWidthRecord = 0;
            float itemHeightRecord = 0;
            int position = 1;
            int index = 0;
            // Six free slots means one middle tile took quadrant 1; e.g. tiles then start at x
            // 755.14 (738 + 17.14) on the top row.
            if (itemCount == 6)
            {
                XPI.Log.Info("中图位置占一个 从右上开始");
                itemWidthRecord = _middleItemWidth + _itemSpace;  
                position = 2;

            }
            
            // Four free slots: with a big tile the left column is taken, so start top-right;
            // otherwise two middle tiles filled the top row, so start bottom-left at y -327.14.
            if (itemCount == 4)
            {
                
                if (isBig)
                {
                    XPI.Log.Info("左边位置占满 从右上开始");
                    itemWidthRecord = _middleItemWidth + _itemSpace;  
                    position = 2;
                }
                else
                {
                    XPI.Log.Info("上面位置占满 从左下开始");
                    itemHeightRecord = -_middleItemHeight - _itemSpace;  
                    position = 3;
                }
            }
            
            
            // At most eight small tiles are placed, each centred from the running x and y offsets.
            for (int i = 0; i < smallItem.Count; i++)
            {
                if (i >= 8)
                {
                    XPI.Log.Error($"中图超过八个 先跳出 检查一下");
                    break;
                }

                _items.Add(smallItem[i]);
                smallItem[i].GetItemRectTrans().anchoredPosition =
                    new Vector2( itemWidthRecord + smallItem[i].GetItemRectTransSizeDelta().x * 0.5f,
                        itemHeightRecord - smallItem[i].GetItemRectTransSizeDelta().y *0.5f   );
                index++;
                
                // After every second tile it jumps to the next quadrant; with a big tile, quadrant
                // 3, the big tile's lower half, is skipped. E.g. the third tile after a top-right
                // start goes to x 0, y -327.14.
                if (index == 2)
                {
                    position++;
                    if (position == 3 & isBig)
                    {
                        position = 4;
                    }
                    index = 0;
                    switch (position)
                    {
                        case 1:
                            break;
                        case 2:          
                            itemWidthRecord = _smallItemWidth*2 + _itemSpace*2; 
                            itemHeightRecord = 0f;
                        
                            break;
                        case 3:         
                            itemWidthRecord = 0f;       
                            itemHeightRecord = -_smallItemHeight - _itemSpace;
                            break;
                        case 4:  
                            itemWidthRecord = _smallItemWidth*2 + _itemSpace*2;       
                            itemHeightRecord = -_smallItemHeight - _itemSpace;
                            break;
                        default:
                            break;
                    }
                    continue;
                }
                // Within a quadrant, the second tile sits one small width plus spacing to the
                // right.
                itemWidthRecord += _smallItemWidth;
                itemWidthRecord += _itemSpace;
            }

            // Each small entry takes one slot from what was left.
            itemCount = itemCount - smallItem.Count;
        }

        public override void CheckVideoPlayState()
        {
            base.CheckVideoPlayState();
            for (int i = 0; i < _bigLists.Count; i++)
            {
                _bigLists[i].CheckVideoPlayState();
            }
            for (int i = 0; i < _middleLists.Count; i++)
            {
                _middleLists[i].CheckVideoPlayState();
            }
        }
    }
}
