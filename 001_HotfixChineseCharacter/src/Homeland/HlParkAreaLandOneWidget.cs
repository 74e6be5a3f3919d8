/*
 * Builds the interactive content of one park land area. Six building widgets and one simple click
 * tool are attached to child objects found under this transform, and then the shared base setup
 * runs. Changes to interactivity are passed on to the base and to each click tool.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkAreaLandOneWidget : HlParkAreaBaseWidget
    {
        private List<HlParkNormalClickToolBaseWidget> _normalClickTool;
        public override async UniTask InitFurnitureAreaData(ParkAreaType parkAreaType, List<string> newShowUnlockTool, List<string> unlockTool)
        {
            // The array size must match the six assignments below, so adding a building also means
            // enlarging the array.
            _parkBuildingBaseWidgets = new HlParkBuildingBaseWidget[6];
            _parkBuildingBaseWidgets[0] = AddWidget<HlParkBuildingCakeWidget>(BaseView.FindObject("互动/公园_蛋糕店",transform).transform);
            _parkBuildingBaseWidgets[1] = AddWidget<HlParkNormalFishingWidget>(BaseView.FindObject("互动/公园_普通钓鱼",transform).transform);
            _parkBuildingBaseWidgets[2] = AddWidget<HlParkBuildingFangPiHuaWidget>(BaseView.FindObject("互动/公园_放屁花",transform).transform);
            _parkBuildingBaseWidgets[3] = AddWidget<HlParkBuildingMiFengMenWidget>(BaseView.FindObject("互动/公园_蜜蜂门",transform).transform);
            _parkBuildingBaseWidgets[4] = AddWidget<HlParkBuildingBbqWidget>(BaseView.FindObject("互动/公园_烧烤区",transform).transform);
            _parkBuildingBaseWidgets[5] = AddWidget<HlParkBuildingKiteMachineWidget>(BaseView.FindObject("互动/公园_风筝机",transform).transform);
            // Click tools are kept in their own list so SetIsCanInteractive can switch them
            // separately from the buildings.
            _normalClickTool = new List<HlParkNormalClickToolBaseWidget>();
            _normalClickTool.Add(AddWidget<HlParkNormalRubbishWidget>(BaseView.FindObject("简单交互道具/垃圾桶",transform).transform));
            // This runs last, so the widgets above already exist. SuppressCancellationThrow turns
            // a cancelled base setup into a normal return instead of an exception.
            await base.InitFurnitureAreaData(parkAreaType, newShowUnlockTool, unlockTool).SuppressCancellationThrow();
        }
        /// <summary>
        /// 设置是否可以交互
        /// </summary>
        public override void SetIsCanInteractive(bool isCan)
        {
            base.SetIsCanInteractive(isCan);
            // The list is created in InitFurnitureAreaData, so that method has to run before any
            // call here.
            for (int i = 0; i < _normalClickTool.Count; i++)
            {
                _normalClickTool[i].SetIsCanClick(isCan);
            }
        }
        protected HlParkAreaLandOneWidget(Transform transform) : base(transform)
        {
        }
    }
}
