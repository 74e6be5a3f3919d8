/*
 * Builds the bathroom area's widgets, then hands off to the base area setup. Every star-light
 * child and the two HlHouseNormalMaTongWidget instances go into _normalLists, and the toilet
 * widgets are also stored on the shared HlHouseProxy. HlHousePaopaoWidget, HlHouseToiletWidget,
 * HlHouseBathTubWidget and, for 端午节 only, HlHouseMulanWidget go into _furnitureBaseWidgets.
 * SetIsCanInteractive toggles clicking on every entry of _normalLists along with the base
 * behaviour.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBathRoomWidget : HlHouseAreaBaseWidget
    {
        /// <summary>
        /// Filled only in InitArea, so SetIsCanInteractive must not run before InitArea.
        /// </summary>
        private List<HlHouseNormalClickToolBaseWidget> _normalLists;
        protected HlHouseBathRoomWidget(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitArea(HouseAreaType areaType, List<string> newShowUnlickTool, List<string> unlockTool, System.Action initEndCallback,HolidayType holidayType)
        {
            _normalLists = new List<HlHouseNormalClickToolBaseWidget>();
            var star = FindObject("简单交互道具/星星灯", transform).transform;
            for (int i = 0; i < star.childCount; i++)
            {
                _normalLists.Add(
                    (HlHouseNormalClickToolBaseWidget) AddWidget<HlHouseNormalLightWidget>(star.GetChild(i)));
            }

            var proxy = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");
            proxy.matongWidgets = new List<HlHouseNormalMaTongWidget>()
            {
                AddWidget<HlHouseNormalMaTongWidget>(FindObject("简单交互道具/马桶/马桶1", transform).transform),
                AddWidget<HlHouseNormalMaTongWidget>(FindObject("简单交互道具/马桶/马桶2", transform).transform),
            };
            for (int i = 0; i < proxy.matongWidgets.Count; i++)
            {
                _normalLists.Add(proxy.matongWidgets[i]);
            }
            _furnitureBaseWidgets = new List<HlHouseFurnitureBaseWidget>();
            _furnitureBaseWidgets.Add(AddWidget<HlHousePaopaoWidget>(FindObject("普通区/客厅_反馈道具_泡泡机", transform).transform));
            // The toilet widget must sit at index 1, because the next step passes
            // _furnitureBaseWidgets[1] this area's change-unlock tool lists.
            _furnitureBaseWidgets.Add(AddWidget<HlHouseToiletWidget>(FindObject("马桶区/厕所_家具_厕所", transform).transform));
            //马桶区
            _furnitureBaseWidgets[1].SetChangeToolData(this._newChangeUnlockTool, this._changeUnlockTool, "");
            //洗澡区
            _furnitureBaseWidgets.Add(AddWidget<HlHouseBathTubWidget>(FindObject("洗澡区/洗澡区_家具_浴缸", transform).transform));
            if (holidayType == HolidayType.端午节)
            {
                _furnitureBaseWidgets.Add(AddWidget<HlHouseMulanWidget>(FindObject("节日区/卫生间_洗澡道具_端午限定_沐兰汤", transform).transform));
            }
            // The base InitArea runs last, after every widget list is filled; its cancellation is
            // swallowed.
            await base.InitArea(areaType, newShowUnlickTool, unlockTool, initEndCallback, holidayType).SuppressCancellationThrow();
        }

        public override void SetIsCanInteractive(bool isCan)
        {
            base.SetIsCanInteractive(isCan);
            for (int i = 0; i < _normalLists.Count; i++)
            {
                _normalLists[i].SetIsCanClick(isCan);
            }
        }
    }
}
