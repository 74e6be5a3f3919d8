/*
 * Builds the living room area's interactive widgets from fixed child paths under this transform,
 * then awaits the base InitArea with cancellation turned into a flag instead of an exception. It
 * creates two light click tools, kept here in _normalLists. It also adds four furniture widgets to
 * the inherited _furnitureBaseWidgets, giving the first two change-tool data. SetIsCanInteractive
 * passes the interactive state both to the base and to the lights.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseLivingRoomWidget : HlHouseAreaBaseWidget
    {
        /// <summary>
        /// Created only in InitArea, so SetIsCanInteractive must not run before InitArea has
        /// started.
        /// </summary>
        private List<HlHouseNormalClickToolBaseWidget> _normalLists;

        protected HlHouseLivingRoomWidget(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitArea(HouseAreaType areaType, List<string> newShowUnlickTool, List<string> unlockTool, Action inieEndCallback, HolidayType holidayType)
        {
            _normalLists = new List<HlHouseNormalClickToolBaseWidget>();
            _normalLists.Add((HlHouseNormalClickToolBaseWidget)AddWidget<HlHouseNormalBigLightWidget>(BaseView.FindObject("简单交互道具/树藤蔓/灯左", transform).transform));
            _normalLists.Add((HlHouseNormalClickToolBaseWidget)AddWidget<HlHouseNormalBigLightWidget>(BaseView.FindObject("简单交互道具/树藤蔓/灯右", transform).transform));

            _furnitureBaseWidgets = new List<HlHouseFurnitureBaseWidget>();
            _furnitureBaseWidgets.Add((HlHouseFurnitureBaseWidget)AddWidget<HlHouseJukeboxWidget>(BaseView.FindObject("音乐机区/客厅_反馈道具_音乐机", transform).transform));
            // Index 0 is the jukebox and index 1 the television, because of the order of the Add
            // calls; reordering the Adds changes which widgets receive change-tool data.
            _furnitureBaseWidgets[0].SetChangeToolData(_newChangeUnlockTool, _changeUnlockTool, "");

            _furnitureBaseWidgets.Add((HlHouseFurnitureBaseWidget)AddWidget<HlHouseTelevisionWidget>(BaseView.FindObject("电视机区/客厅_家具_电视机", transform).transform));
            _furnitureBaseWidgets[1].SetChangeToolData(_newChangeUnlockTool, _changeUnlockTool, "");

            _furnitureBaseWidgets.Add((HlHouseFurnitureBaseWidget)AddWidget<HlHouseDoubleSofaWidget>(BaseView.FindObject("双人沙发区/客厅_家具_双人沙发", transform).transform));

            _furnitureBaseWidgets.Add((HlHouseFurnitureBaseWidget)AddWidget<HlHouseTeaTableWidget>(BaseView.FindObject("茶几区/客厅_家具_茶几", transform).transform));

            await base.InitArea(areaType, newShowUnlickTool, unlockTool, inieEndCallback, holidayType).SuppressCancellationThrow();
        }

        public override void SetIsCanInteractive(bool isCan)
        {
            base.SetIsCanInteractive(isCan);
            // The base call handles the rest of the area; the two lights are only reached through
            // this list.
            for (int i = 0; i < _normalLists.Count; i++)
            {
                _normalLists[i].SetIsCanClick(isCan);
            }
        }
    }
}
