/*
 * Builds the normal layout of an age-reading content bar: each video in the area data becomes a
 * tile sorted as big, middle or small. The tiles are packed into a grid of two rows, each split
 * into a left and right half. The Check methods run in the fixed order big, middle, small, because
 * each lowers a shared count of free small-tile slots. That count decides where the small tiles
 * start and whether the root gets one row or two. Placed tiles go into the base list _items, which
 * the last loop of InitBar walks to hook up scroll-drag handlers and to record big and middle
 * tiles for the play-state, pause and resume overrides.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.SubAppSys;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using Cinemachine;
using UnityEngine.Playables;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentBarNormal : ArMainContentBarWidget
    {
        public override async UniTask InitBar(AgeReadingAreaData ageReadingAreaData,
            Action<PointerEventData> verticalScrollBeginDrag,
            Action<PointerEventData> verticalScrollDrag,
            Action<PointerEventData> verticalScrollEndDrag)
        {
            // The module type is set before awaiting the base InitBar and is passed to every
            // tile's InitItemData below.
            base.PlayModuleType = AgeReadingProxy.PlayModuleType.Normal;
            await base.InitBar(ageReadingAreaData, verticalScrollBeginDrag, verticalScrollDrag, verticalScrollEndDrag);
            
            List<ArMainContentItemWidget> bigItem = new List<ArMainContentItemWidget>();
            List<ArMainContentItemWidget> middleLists = new List<ArMainContentItemWidget>();
            List<ArMainContentItemWidget> smallLists = new List<ArMainContentItemWidget>();
            // Starts as the eight small-tile slots of the grid and is reduced by the Check methods;
            // 6 or 4 remaining picks where small tiles start.
            int itemCount = 8;
            foreach (var t in ageReadingAreaData.VideosGroup)
            {
                // Each video gets its own instantiated ArItemNormal prefab, awaited one at a time,
                // so tiles are created in VideosGroup order.
                GameObject go = await Location.InstantiateAsync(
                    AssetPathUtil.UI,
                    UIRegister.Res_Widget.AgeReading.ArItemNormal);
                
                ArMainContentItemWidget item =
                    AgeReadingWidgetCacheUtil.GetWidgetCache<ArMainContentItemWidget>(go.transform);
                
                item.InitRectTransFinder(_itemsRootRect);
                item.InitItemData(t, PlayModuleType);
                
                // Big and middle tiles keep their prefab size; only small tiles are resized here,
                // to 360 by 310.
                if (t.IsBigItem() == true)
                {
                    bigItem.Add(item);
                    continue;
                }
                
                if (t.IsMiddleItem() == true)
                {
                    middleLists.Add(item);
                    continue;
                }

                RectTransform itemRect = item.GetItemRectTrans();
                itemRect.sizeDelta = new Vector2(_smallItemWidth, _smallItemHeight);
                smallLists.Add(item);
            }
            
            // The order matters: CheckMiddleItem and CheckSmallItem read the free-slot count left
            // by the earlier calls, e.g. one middle tile leaves 6, so small tiles start at the
            // top-right.
            CheckBigItem(bigItem, ref itemCount);
            CheckMiddleItem(middleLists, ref itemCount);
            CheckSmallItem(smallLists, ref itemCount, bigItem.Count > 0);
            // Two rows (2 × 638 plus spacing) when a big or middle tile exists and slots are still
            // free; otherwise one row of 638, which includes big and middle tiles that used up all
            // eight slots.
            SetItemsRootHeight((bigItem.Count > 0 || middleLists.Count > 0) && itemCount!=0 ? _bigItemHeight*2f + _itemSpace: _bigItemHeight);

            // _items holds only the tiles the Check methods placed, so tiles past a cap get no
            // drag handlers and are not recorded here.
            foreach (var item in _items)
            {
                if (item.GetVideoItemData().IsBigItem())
                {
                    _bigLists.Add(item);
                    item.VideoView.OnPointDown += verticalScrollBeginDrag;
                    item.VideoView.OnPointDrag += verticalScrollDrag;
                    item.VideoView.OnPointUp += verticalScrollEndDrag;
                    continue;
                }

                if (item.GetVideoItemData().IsMiddleItem())
                {
                    _middleLists.Add(item);
                    item.VideoView.OnPointDown += verticalScrollBeginDrag;
                    item.VideoView.OnPointDrag += verticalScrollDrag;
                    item.VideoView.OnPointUp += verticalScrollEndDrag;
                    continue;
                }
                
                item.VideoView.OnPointDown += verticalScrollBeginDrag;
                item.VideoView.OnPointDrag += verticalScrollDrag;
                item.VideoView.OnPointUp += verticalScrollEndDrag;
            }
        }

        /// <summary>
        /// Tile sizes are in the items root's UI units; the middle width is also the x offset of
        /// the right half when small tiles start beside a middle or big tile.
        /// </summary>
        private float _bigItemWidth = 738f;
        private float _bigItemHeight = 638f;
        
        private float _middleItemWidth = 738f;
        private float _middleItemHeight = 310f;
        
        private float _smallItemWidth = 360f;
        private float _smallItemHeight = 310f;

        /// <summary>
        /// Big and middle tiles recorded by InitBar so the play-state, pause and resume overrides
        /// can also reach them.
        /// </summary>
        private List<ArMainContentItemWidget> _bigLists = new List<ArMainContentItemWidget>();
        private List<ArMainContentItemWidget> _middleLists = new List<ArMainContentItemWidget>();

        /// <summary>
        /// Places at most one big tile at the top-left corner, anchored by its centre: a tile of
        /// size (w, h) gets anchoredPosition (w/2, -h/2). Extra big tiles are logged as an error
        /// and left out of _items.
        /// </summary>
        private void CheckBigItem(List<ArMainContentItemWidget> bigItem,ref int itemCount)
        {
            Log.Info($"当前配置大图数量：{bigItem.Count}");
            
            float x = 0;

            for (int i = 0; i < bigItem.Count; i++)
            {
                if (i >= 1)
                {
                    Log.Error("大图超过一个 先跳出 检查一下");
                    break;
                }
                _items.Add(bigItem[i]);
                bigItem[i].GetItemRectTrans().anchoredPosition = new Vector2(x + bigItem[i].GetItemRectTransSizeDelta().x*0.5f, -bigItem[i].GetItemRectTransSizeDelta().y*0.5f);
                
                x += bigItem[i].GetItemRectTransSizeDelta().x;
                x += _itemSpace;
            }

            // Subtracts four per big tile counted, including any skipped past the cap, e.g. 1 big
            // from 8 slots leaves 4.
            itemCount = itemCount - (bigItem.Count * 4);
        }

        /// <summary>
        /// Lays out up to two middle tiles left to right along the top row, each starting where the
        /// previous one ended plus _itemSpace, e.g. a 738-wide tile at x 0 is centred at 369 and
        /// the next begins at 738 + _itemSpace. Extras are logged and left out of _items.
        /// </summary>
        private void CheckMiddleItem(List<ArMainContentItemWidget> middleLists,ref int itemCount)
        {
            Log.Info($"当前配置中图数量：{middleLists.Count} 当前剩余位置：{itemCount}");
            
            float x = 0;

            for (int i = 0; i < middleLists.Count; i++)
            {
                if (i>=2)
                {
                    Log.Error("中图超过两个 先跳出 检查一下");
                    break;
                }
                _items.Add(middleLists[i]);
                middleLists[i].GetItemRectTrans().anchoredPosition = new Vector2(x + middleLists[i].GetItemRectTransSizeDelta().x*0.5f, -middleLists[i].GetItemRectTransSizeDelta().y*0.5f);
                
                x += middleLists[i].GetItemRectTransSizeDelta().x;
                x += _itemSpace;
            }

            // Each middle tile takes two small slots, e.g. 2 middle tiles from 8 slots leave 4.
            itemCount = itemCount - (middleLists.Count * 2);
        }

        /// <summary>
        /// Fills the free slots with small tiles in pairs: index names the quadrant being filled (1
        /// top-left, 2 top-right, 3 bottom-left, 4 bottom-right) and count tracks how many of its
        /// two tiles are placed. Returns at once when no slot is free.
        /// </summary>
        private void CheckSmallItem(List<ArMainContentItemWidget> smallItem,ref int itemCount,bool isBig)
        {
            Log.Info($"当前配置小图数量：{smallItem.Count}  当前剩余位置：{itemCount}");
            
            if (itemCount <= 0)
            {
                Log.Info("大图中图位置占完 没有别的位置了 跳出");
                return;
            }
            
            float x = 0;
            float y = 0;
            int index = 1;
            int count = 0;
            
            // Six free means one middle tile took the top-left quadrant; four means either a big
            // tile took the left column (isBig) or two middle tiles took the top row. Any other
            // count starts at the top-left with index 1.
            if (itemCount == 6)
            {
                Log.Info("中图位置占一个 从右上开始");
                x = _middleItemWidth + _itemSpace;
                index = 2;
            }else if (itemCount == 4)
            {
                if (isBig)
                {
                    Log.Info("左边位置占满 从右上开始");
                    x = _middleItemWidth + _itemSpace;
                    index = 2;
                }
                else
                {
                    Log.Info("上面位置占满 从左下开始");
                    y = -_middleItemHeight - _itemSpace;
                    index = 3;
                }
            }
            
            // Trace with eight free slots: tile 0 centres at x 180, tile 1 at 360 + space + 180,
            // then index 2 moves x to 720 + 2 × space for tiles 2 and 3, index 3 drops to the
            // second row at x 0, and index 4 moves to its right half. At most eight tiles are
            // placed.
            for (int i = 0; i < smallItem.Count; i++)
            {
                if (i >= 8)
                {
                    Log.Error("小图超过八个 先跳出 检查一下");
                    break;
                }
                _items.Add(smallItem[i]);
                smallItem[i].GetItemRectTrans().anchoredPosition = 
                    new Vector2(x + smallItem[i].GetItemRectTransSizeDelta().x * 0.5f,
                        y - smallItem[i].GetItemRectTransSizeDelta().y*0.5f);
                
                count++;
                if (count == 2)
                {
                    index++;
                    // With a big tile the bottom-left quadrant is covered, so the jump goes
                    // straight to 4.
                    if (index == 3 && isBig)
                    {
                        index = 4;
                    }
                    count = 0;
                    switch (index)
                    {
                        case 1:
                            break;
                        case 2:
                            x = _smallItemWidth * 2 + _itemSpace * 2;
                            y = 0;
                            break;
                        case 3:
                            x = 0;
                            y = -_smallItemHeight - _itemSpace;
                            break;
                        case 4:
                            x = _smallItemWidth * 2 + _itemSpace * 2;
                            y = -_smallItemHeight - _itemSpace;
                            break;
                    }
                    continue;
                }
                
                // The second tile of a pair sits one small width plus spacing to the right of the
                // first.
                x += _smallItemWidth;
                x += _itemSpace;
            }
            
            // Subtracts every small tile given, including any past the cap of eight.
            itemCount = itemCount - smallItem.Count;
        }
        
        /// <summary>
        /// Runs the base check first, then the same check on each recorded big and middle tile;
        /// this override visits no small tiles itself.
        /// </summary>
        public override void CheckVideoPlayState()
        {
            base.CheckVideoPlayState();

            foreach (var item in _bigLists)
            {
                item.CheckVideoPlayState();
            }

            foreach (var item in _middleLists)
            {
                item.CheckVideoPlayState();
            }
        }
        
        /// <summary>
        /// Same pattern as CheckVideoPlayState: the base first, then the recorded big and middle
        /// tiles.
        /// </summary>
        public override void PauseInHide()
        {
            base.PauseInHide();

            foreach (var item in _bigLists)
            {
                item.PauseInHide();
            }

            foreach (var item in _middleLists)
            {
                item.PauseInHide();
            }
        }

        /// <summary>
        /// Resumes in the same order as PauseInHide pauses: the base first, then big and middle
        /// tiles.
        /// </summary>
        public override void ContinueInShow()
        {
            base.ContinueInShow();

            foreach (var item in _bigLists)
            {
                item.ContinueInShow();
            }

            foreach (var item in _middleLists)
            {
                item.ContinueInShow();
            }
        }

        #region ILRootMethod

        /// <summary>
        /// Takes an existing Transform and hands it straight to the base widget; InitFinder adds
        /// nothing of its own.
        /// </summary>
        protected ArMainContentBarNormal(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #endregion
    }
}
