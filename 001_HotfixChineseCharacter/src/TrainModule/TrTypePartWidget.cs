/*
 * Builds one training-type section. Init asks TrainingProxy for the game list and the course list
 * of this section's trainingType. FillItem sizes the row for both lists together, loads the shared
 * tile prefab once, and creates a game tile per game followed by a course tile per course. Only
 * the game tiles are kept in typeItems, so AutoClick can find and trigger only those.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrTypePartWidget : TrPartBaseWidget
    {
        public List<TrTypeItemWidget> typeItems;
        
        protected TrTypePartWidget(Transform transform) : base(transform)
        {
            
        }
        
        public override void Init()
        {
            base.Init();
            var proxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
            
            typeItems = new List<TrTypeItemWidget>();
            FillItem(proxy.GetTrainingGameListByRoomType(trainingType), proxy.GetTrainingCourseListByRoomType(trainingType));
        }

        private async void FillItem(List<TrainingGameInfo> list, List<TrainingCourseInfo> cList)
        {
            // Width is set before the prefab loads and counts games plus courses, so the row keeps
            // its size even if the load returns null or the widget is disposed meanwhile.
            width = SetContentWidth(list.Count + cList.Count);
            var prefabRes = await AppCore.Res.LoadAsync<GameObject>("trainmodule.seg/prefab/trcontentitem.prefab", Token);
            if (IsDisposed)
            {
                return;
            }
            if (prefabRes != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    var obj = GameObject.Instantiate(prefabRes.Result, contentTran);
                    var itemWidget = AddWidget<TrTypeItemWidget>(obj.transform);
                    itemWidget.Init(list[i],trainingType);
                    typeItems.Add(itemWidget);
                }

                // Course tiles use the same prefab but are not added to typeItems.
                for (int i = 0; i < cList.Count; i++)
                {
                    var obj = GameObject.Instantiate(prefabRes.Result, contentTran);
                    var itemWidget = AddWidget<TrCourseItemWidget>(obj.transform);
                    itemWidget.Init(cList[i].courseIndex, cList[i].gameType, cList[i].name);
                }
            }
        }

        public void AutoClick(string downItemName)
        {
            for (int i = 0; i < typeItems.Count; i++)
            {
                // Matches by substring on downItemName, and the first match in list order wins.
                if (typeItems[i].downItemName.Contains(downItemName))
                {
                    typeItems[i].AutoClick();
                    break;
                }
            }
        }
    }
}
