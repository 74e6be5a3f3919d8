/*
 * Builds the kitchen area's interactive pieces from named children of this widget's transform,
 * then hands off to the base area setup. Click-only props go into one list, draggable mushroom
 * boxes into another, and three furniture widgets into the inherited furniture list, all filled
 * before base.InitArea is awaited. SetIsCanInteractive later walks both local lists, so it depends
 * on InitArea having already run.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseKitchenWidget : HlHouseAreaBaseWidget
    {
        /// <summary>
        /// Click props whose clickability SetIsCanInteractive toggles together; null until InitArea
        /// creates it.
        /// </summary>
        List<HlHouseNormalClickToolBaseWidget> _normalLists;
        /// <summary>
        /// Draggable mushroom boxes toggled alongside the click props; also created only in
        /// InitArea.
        /// </summary>
        List<HlHouseNormalMoGuBoxWidget> _moguLists;
        
        public override async UniTask InitArea(HouseAreaType areaType, List<string> newShowUnlickTool, List<string> unlockTool, System.Action inieEndCallback, HolidayType holidayType)
        {
            _normalLists = new List<HlHouseNormalClickToolBaseWidget>();

            Transform lightTrans = BaseView.FindObject("简单交互道具/星星灯", transform).transform;
            // One light widget per child, so the count follows however many children this node has
            // in the scene.
            for (int i = 0; i < lightTrans.childCount; i++)
            {
                _normalLists.Add(AddWidget<HlHouseNormalLightWidget>(lightTrans.GetChild(i)));
            }

            Transform flowerTrans = BaseView.FindObject("简单交互道具/抽油烟机花", transform).transform;
            for (int i = 0; i < flowerTrans.childCount; i++)
            {
                _normalLists.Add(AddWidget<HlHouseNormalFlowerWidget>(flowerTrans.GetChild(i)));
            }

            // The rubbish widget is published on the shared proxy and also kept in the click list,
            // so this same instance receives the interactivity toggles below.
            AppCore.Facade.GetProxy<HlHouseProxy>().rubbishWidget = AddWidget<HlHouseNormalRubbishWidget>(BaseView.FindObject("简单交互道具/厨房_垃圾桶", transform).transform);
            _normalLists.Add(AppCore.Facade.GetProxy<HlHouseProxy>().rubbishWidget);

            _normalLists.Add(AddWidget<HlHouseNormalCandleWidget>(BaseView.FindObject("简单交互道具/蜡烛火", transform).transform));

            _moguLists = new List<HlHouseNormalMoGuBoxWidget>();
            
            _moguLists.Add(AddWidget<HlHouseNormalMoGuBoxWidget>(BaseView.FindObject("简单交互道具/蘑菇/蘑菇1节点", transform).transform));
            _moguLists.Add(AddWidget<HlHouseNormalMoGuBoxWidget>(BaseView.FindObject("简单交互道具/蘑菇/蘑菇2节点", transform).transform));
            _moguLists.Add(AddWidget<HlHouseNormalMoGuBoxWidget>(BaseView.FindObject("简单交互道具/蘑菇/蘑菇3节点", transform).transform));

            _furnitureBaseWidgets = new List<HlHouseFurnitureBaseWidget>();
            _furnitureBaseWidgets.Add(AddWidget<HlHouseFridgeWidget>(BaseView.FindObject("冰箱区/厨房_家具_冰箱", transform).transform));
            _furnitureBaseWidgets.Add(AddWidget<HlHousePotWidget>(BaseView.FindObject("锅区/厨房_家具_锅", transform).transform));
            // Index 1 is the pot only because it is the second widget added; reordering the adds
            // above would hand the tool data to a different furniture widget.
            _furnitureBaseWidgets[1].SetChangeToolData(_newChangeUnlockTool,_changeUnlockTool,"");

            _furnitureBaseWidgets.Add(AddWidget<HlHouseJuicerWidget>(BaseView.FindObject("榨汁机区/厨房_家具_榨汁机", transform).transform));
            
            // SuppressCancellationThrow turns a cancelled base setup into a normal return instead
            // of an exception.
            await base.InitArea(areaType, newShowUnlickTool, unlockTool,inieEndCallback, holidayType).SuppressCancellationThrow();

        }

        public override void SetIsCanInteractive(bool isCan)
        {
            base.SetIsCanInteractive(isCan);
            // Throws if called before InitArea, since both lists are only created there.
            for (int i = 0; i < _normalLists.Count; i++)
            {
                _normalLists[i].SetIsCanClick(isCan);
            }

            for (int i = 0; i < _moguLists.Count; i++)
            {
                _moguLists[i].SetIsCanDrag(isCan);
            }

        }

        protected HlHouseKitchenWidget(Transform transform) : base(transform)
        {
        }
    }
}
