/*
 * Builds the read-history bar, showing tiles for up to four of the proxy's course read-history
 * entries, taken from the end of the list backwards. InitBar creates the tiles once, and
 * UpdateReadHistoryData later rebuilds them in place for the current history, keeping the number
 * of tiles InitBar chose.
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
    public class ArMainContentBarReadHistory : ArMainContentBarWidget
    {
        public override async UniTask InitBar(AgeReadingAreaData ageReadingAreaData, 
            Action<PointerEventData> verticalScrollBeginDrag,
            Action<PointerEventData> verticalScrollDrag,
            Action<PointerEventData> verticalScrollEndDrag)
        {
            base.PlayModuleType = AgeReadingProxy.PlayModuleType.ReadHisory;
            await base.InitBar(ageReadingAreaData, verticalScrollBeginDrag, verticalScrollDrag, verticalScrollEndDrag);

            List<ReadHistoryData> readHistoryDatas = AgeReadingProxy.I.CourseReadHistory;
            // Caps the tile count at four, e.g. six history entries give four tiles and two
            // entries give two; an empty history gives none.
            int minNum = Mathf.Min(4, readHistoryDatas.Count);
            
            for (int i = 1; i <= minNum; i++)
            {
                GameObject go = await Location.InstantiateAsync(
                    AssetPathUtil.UI,
                    UIRegister.Res_Widget.AgeReading.ArItemReadHistory);
                
                var item = AgeReadingWidgetCacheUtil.GetWidgetCache<ArMainContentItemWidget>(go.transform);
                item.InitRectTransFinder(_itemsRootRect);
                // ^i with i from 1 reads from the last entry backwards, e.g. with six entries the
                // tiles show indices 5, 4, 3, 2 in that order.
                item.InitItemData(readHistoryDatas[^i].CourseRewardData, PlayModuleType);

                item.GetItemRectTrans().sizeDelta = new Vector2(_itemSpace,_itemSpace);
                
                _items.Add(item);
            }
            
            SetItemsRootHeight(_itemSpace);
        }

        public override async void UpdateReadHistoryData()
        {
            List<ReadHistoryData> readHistoryDatas = AgeReadingProxy.I.CourseReadHistory;

            // Loops over the tiles already shown, so history that has grown past that count adds
            // no tiles.
            for (int i = 0; i < _items.Count; i++)
            {
                // Reads from the end of the list, like InitBar, and needs at least
                // _items.Count entries.
                ReadHistoryData data = readHistoryDatas[^(i + 1)];
                
                GameObject go = await Location.InstantiateAsync(
                    AssetPathUtil.UI,
                    UIRegister.Res_Widget.AgeReading.ArItemReadHistory);
                
                var item = AgeReadingWidgetCacheUtil.GetWidgetCache<ArMainContentItemWidget>(go.transform);
                item.InitRectTransFinder(_itemsRootRect);
                item.InitItemData(data.CourseRewardData, PlayModuleType);
                
                item.GetItemRectTrans().sizeDelta = new Vector2(_itemSpace,_itemSpace);
                
                // The new tile is created before the old one is recycled, so each slot of _items
                // holds a tile across the awaits.
                AgeReadingWidgetCacheUtil.Recycle(_items[i]);
                _items[i] = item;
            }
        }

        #region ILRootMethod

        /// <summary>
        /// Takes an existing Transform and hands it straight to the base widget; InitFinder adds
        /// nothing of its own.
        /// </summary>
        protected ArMainContentBarReadHistory(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #endregion
    }
}
