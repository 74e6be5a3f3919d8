/*
 * Builds the bedroom area of the house. InitArea finds the front wall and creates two lists of
 * child widgets from fixed child paths: simple click props and furniture. It then awaits the base
 * InitArea. SetIsCanInteractive passes the on/off state on to the simple props, which the base
 * class does not cover. ChangeWallLayer moves the front wall to a given layer.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using UnityEngine;


namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBedRoomWidget : HlHouseAreaBaseWidget
    {
        /// <summary>
        /// Simple click props, kept apart from _furnitureBaseWidgets; filled in InitArea, so
        /// SetIsCanInteractive needs InitArea to have run first.
        /// </summary>
        private List<HlHouseNormalClickToolBaseWidget> _normalLists;
        private GameObject _wallObj;

        protected HlHouseBedRoomWidget(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitArea(HouseAreaType areaType, List<string> newShowUnlickTool,
            List<string> unlockTool, Action initEndCallback, HolidayType holidayType)
        {
            _wallObj = BaseView.FindObject("场景/汉字主版本-精灵之家-卧室-玩耍区-隔墙-前",transform).gameObject;
            _normalLists = new List<HlHouseNormalClickToolBaseWidget>();
            //普通交互道具
            Facade.GetProxy<HlHouseProxy>("HlHouseProxy").bedRoomLight =
                AddWidget<HlHouseNormalProjectorWidget>(BaseView.FindObject("简单交互道具/投影灯", transform).transform);
            // The projector widget is stored on HlHouseProxy as bedRoomLight and is also added to
            // this list, so it receives the same click toggling.
            _normalLists.Add(Facade.GetProxy<HlHouseProxy>("HlHouseProxy").bedRoomLight);
            _normalLists.Add(
                AddWidget<HlHouseNormalEnterAreaFlowerWidget>(
                    BaseView.FindObject("简单交互道具/盆栽花", transform).transform));
            _normalLists.Add(AddWidget<HlHouseNormalPenZaiWidget>(
                BaseView.FindObject("简单交互道具/汉字主版本-精灵之家-卧室-盆栽", transform).transform));
            // During the 春节 holiday the potted plant object is hidden, but its widget is still
            // created and stays in _normalLists.
            if (Facade.GetProxy<HlHouseProxy>("HlHouseProxy").CurrentHolidayType == HolidayType.春节)
            {
                BaseView.FindObject("简单交互道具/汉字主版本-精灵之家-卧室-盆栽", transform).SetActive(false);
            }
            //家具区
            _furnitureBaseWidgets = new List<HlHouseFurnitureBaseWidget>();
            // The order of additions matters: the bed is index 0, the aromatherapy machine 1, the
            // phone 2 and the balloon area 3.
            _furnitureBaseWidgets.Add(AddWidget<HlHouseBedWidget>(BaseView.FindObject("睡觉区/卧室_家具_床", transform)
                .transform));
            _furnitureBaseWidgets.Add(
                AddWidget<HlHouseAromatherapyMachineWidget>(
                    BaseView.FindObject("普通区/卧室_反馈道具_香薰机", transform).transform));
            _furnitureBaseWidgets.Add(
                AddWidget<HlHousePhoneWidget>(BaseView.FindObject("普通区/卧室_反馈道具_手机", transform).transform));
            _furnitureBaseWidgets.Add(AddWidget<HlHouseBalloonAreaWidget>(BaseView.FindObject("气球区", transform)
                .transform));
            // Index 3 refers to the balloon area widget only because of the order above; inserting
            // a widget earlier would pass the change-tool data to the wrong widget.
            _furnitureBaseWidgets[3].SetChangeToolData(_newChangeUnlockTool, _changeUnlockTool);
            _furnitureBaseWidgets.Add(
                AddWidget<HlHouseWardrobeWidget>(BaseView.FindObject("衣柜区/卧室_家具_衣柜", transform).transform));
            _furnitureBaseWidgets.Add(
                AddWidget<HlHouseZipLineWidget>(BaseView.FindObject("滑索区/卧室_家具_滑索", transform).transform));

            // The base InitArea is awaited last, after both lists are filled.
            await base.InitArea(areaType, newShowUnlickTool, unlockTool, initEndCallback, holidayType);
        }

        public void ChangeWallLayer(int layer)
        {
            _wallObj.SetLayer(layer);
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
