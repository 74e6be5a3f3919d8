/*
 * Builds the push layout of an age-reading content bar from the area's first video group: one tall
 * push tile on the left and four smaller sub tiles in a two-by-two block. Which videos appear, and
 * in what order, comes from the first group's PushVideoIds, whose entries index back into
 * VideosGroup. The vertical gap between rows is derived from the items root's height as read when
 * InitBar runs.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.SubAppSys;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentBarPush : ArMainContentBarWidget
    {
        public override async UniTask InitBar(AgeReadingAreaData ageReadingAreaData, 
            Action<PointerEventData> verticalScrollBeginDrag, 
            Action<PointerEventData> verticalScrollDrag, 
            Action<PointerEventData> verticalScrollEndDrag)
        {
            base.PlayModuleType = AgeReadingProxy.PlayModuleType.Push;
            await base.InitBar(ageReadingAreaData, verticalScrollBeginDrag, verticalScrollDrag, verticalScrollEndDrag);

            float y = 0;
            int index = 5;
            int changeIndex = 0;
            //取Push条目的顺序
            List<int> pushItemIndex = ageReadingAreaData.VideosGroup[0].PushVideoIds;
            // Gap left after stacking three small widths in the root height, split in two, e.g. a
            // 1200-high root gives (1200 - 3 × 360) / 2 = 60.
            float space = (_itemsRootRect.rect.height - _smallItemWidth*3)/2;

            CourseRewardData pushReward = ageReadingAreaData.VideosGroup[0].GetPushVideoData();
            GameObject go1 = await Location.InstantiateAsync(
                AssetPathUtil.UI,
                UIRegister.Res_Widget.AgeReading.ArItemPush);
                
            ArMainContentItemWidget item1 =
                AgeReadingWidgetCacheUtil.GetWidgetCache<ArMainContentItemWidget>(go1.transform);
            
            item1.InitRectTransFinder(_itemsRootRect);
            // PushVideoIds needs at least five entries: the first picks the push tile, the next
            // four the sub tiles.
            item1.InitItemData(ageReadingAreaData.VideosGroup[pushItemIndex[0]],PlayModuleType);
            item1.InitToPush(AgeReadingProxy.PlayModuleType.Push);
                
            // The push tile spans the big height plus one row of small tiles and the spacing
            // between them.
            item1.GetItemRectTrans().sizeDelta = new Vector2(_bigItemWidth, _bigItemHeight + _itemSpace + _smallItemHeight + space);
            item1.GetItemRectTrans().anchoredPosition = new Vector2(0, 0);
            item1.VideoView.OnPointDown += verticalScrollBeginDrag;
            item1.VideoView.OnPointDrag += verticalScrollDrag;
            item1.VideoView.OnPointUp += verticalScrollEndDrag;
                
            _items.Add(item1);

            // index is used as twice the sub tile's x, and changeIndex allows one row change.
            // Trace: tile 0 sits at x 2.5 (index 5), index becomes 365 so tile 1 sits at x 182.5;
            // then index resets to 5 and y drops by the tile height plus space, so tiles 2 and 3
            // repeat those x values one row down; after tile 3 changeIndex is already 1 and
            // nothing moves.
            for (int i = 0; i < 4; i++)
            {
                GameObject go2 = await Location.InstantiateAsync(
                    AssetPathUtil.UI,
                    UIRegister.Res_Widget.AgeReading.ArItemPushSub);
                
                ArMainContentItemWidget item2 =
                    AgeReadingWidgetCacheUtil.GetWidgetCache<ArMainContentItemWidget>(go2.transform);

                int at = i + 1;
                
                item2.InitRectTransFinder(_itemsRootRect);
                item2.InitItemData(ageReadingAreaData.VideosGroup[pushItemIndex[at]],PlayModuleType);
                item2.InitToPush(AgeReadingProxy.PlayModuleType.Push);
                
                item2.GetItemRectTrans().sizeDelta = new Vector2(_smallItemWidth, _smallItemHeight);
                item2.GetItemRectTrans().anchoredPosition = new Vector2(index * 0.5f, y - item2.GetItemRectTransSizeDelta().y * 0.5f);
                item2.VideoView.OnPointDown += verticalScrollBeginDrag;
                item2.VideoView.OnPointDrag += verticalScrollDrag;
                item2.VideoView.OnPointUp += verticalScrollEndDrag;
                
                _items.Add(item2);

                if (index >= 360)
                {
                    if (changeIndex == 0)
                    {
                        index = 5;
                        y -= item2.GetItemRectTransSizeDelta().y;
                        y -= space;
                        changeIndex += 1;
                    }
                    continue;
                }
                
                index += 360;
            }
            
            // The root height is the push tile's height plus one more space.
            SetItemsRootHeight(_bigItemHeight + _itemSpace + _smallItemHeight + space*2);
        }

        #region ILRootMethod

        /// <summary>
        /// Takes an existing Transform and hands it straight to the base widget; InitFinder adds
        /// nothing of its own.
        /// </summary>
        protected ArMainContentBarPush(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #endregion
    }
}
