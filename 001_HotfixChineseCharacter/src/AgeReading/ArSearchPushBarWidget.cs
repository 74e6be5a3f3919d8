/*
 * Fills a search push bar with one suggested item. UpdateBar gathers one random candidate from
 * each "ChineseRead" area of the server result. It then sends a notification with the age type, a
 * randomly picked module type, this bar and a randomly picked candidate, so the notification's
 * handler creates the push item. After that it loads the items stored for the current age type,
 * one at a time. InitBarState has to run first, because it creates the dictionary that the loading
 * loop reads.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using static Hotfix.ChineseCharacter.AgeReading.AgeReadingProxy;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArSearchPushBarWidget:ArSearchContentBarWidget
    {
        private AgeType _ageType;
        /// <summary>
        /// Push items grouped by age type. LoadBarState reads the list stored under _ageType.
        /// InitBarState replaces the dictionary with an empty one, so lists from an earlier init
        /// are dropped.
        /// </summary>
        private Dictionary<AgeType, List<ArMainContentItemSearchPush>> _pushItemDic;

        public override void InitBarState(Vector2 sizeDelta)
        {
            base.InitBarState(sizeDelta);
            _pushItemDic = new Dictionary<AgeType, List<ArMainContentItemSearchPush>>();
        }
        
        public async void UpdateBar(AgeType ageType,AgeReadingServerResult serverResult)
        {
            List<AgeReadingContentItemData> dataList = GetRandomItemData(serverResult);
            
            // Module types the push item can be shown as; one of them is picked at random in the
            // notification below.
            PlayModuleType[] pushModuleTypes = new []{PlayModuleType.绘本,PlayModuleType.视频,PlayModuleType.音频};
            
            // The handler of this notification receives this bar as an argument and builds the
            // push item from the age type, the module type and the data item.
            AppCore.Facade.SendNotification("armainpanelcmds_create_search_push_item", ageType, pushModuleTypes[UnityEngine.Random.Range(0, pushModuleTypes.Length - 1)], this, dataList[UnityEngine.Random.Range(0, dataList.Count - 1)]);
            
            LoadBarState();
        }

        private async void LoadBarState()
        {
            for (int i = 0; i < _pushItemDic[_ageType].Count; i++)
            {
                // SuppressCancellationThrow turns a cancelled load into a result instead of an
                // exception, so the loop still reaches the disposal check.
                await _pushItemDic[_ageType][i].LoadContentItem().SuppressCancellationThrow();

                // Stops loading the remaining items once the widget is disposed or its GameObject
                // is gone.
                if (IsDisposed||gameObject == null)
                {
                    break;
                }
            }
        }
        
        /// <summary>
        /// Skips every area whose moduleCode is not "ChineseRead". An area with no eligible item is
        /// logged and adds nothing, so the list can hold fewer entries than there are areas, or
        /// none at all.
        /// </summary>
        private List<AgeReadingContentItemData> GetRandomItemData(AgeReadingServerResult serverResult)
        {
            List<AgeReadingContentItemData> data = new List<AgeReadingContentItemData>();
            for (int i = 0; i < serverResult.areaData.Length; i++)
            {
                if (serverResult.areaData[i].moduleCode!="ChineseRead")
                    continue;
                AgeReadingContentItemData randomData = GetRandomData(serverResult.areaData[i].data);
                if (randomData != null)
                {
                    data.Add(randomData);
                }
                else
                {
                    XPI.Log.Info(serverResult.areaData[i].areaName+" 未找到可供选择的推荐对象 跳出",Color.red);
                }
            }

            return data;
        }

        /// <summary>
        /// Shuffles indices rather than the array itself, so areaData keeps its order. It returns
        /// the first item in the shuffled order whose fieldData.setType is 1, which makes it a
        /// random pick among the eligible items. For example, if only index 1 of three items has
        /// setType 1, index 1 comes back whatever the shuffle. It returns null for an empty array
        /// or when no item qualifies.
        /// </summary>
        private AgeReadingContentItemData GetRandomData(AgeReadingContentItemData[] areaData)
        {
            int[] orders = new int[areaData.Length];
            for (int i = 0; i < areaData.Length; i++)
            {
                orders[i] = i;
            }
            
            ChineseCharacterUtility.OutOfOrder(orders);

            for (int i = 0; i < orders.Length; i++)
            {
                if (areaData[orders[i]].fieldData.setType == 1)
                {
                    return areaData[orders[i]];
                }
            }
            return null;
        }
        
        protected ArSearchPushBarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        private bool _isFirst = true;
    }
}
