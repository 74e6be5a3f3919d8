/*
 * Builds the garden area by registering one simple click tool and six play and planting furniture
 * pieces as child widgets, then hands off to the base area setup. It also forwards changes in
 * interactivity to the click tool. When the house proxy reports the garden closed, one filler
 * object is shown and the play and planting roots are hidden, but the widgets are still created.
 */
using App.Main;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseGardenWidget : HlHouseAreaBaseWidget
    {
        private List<HlHouseNormalClickToolBaseWidget> _normalLists;

        protected HlHouseGardenWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        public override async Cysharp.Threading.Tasks.UniTask InitArea(HouseAreaType areaType, List<string> newShowUnlickTool, List<string> unlockTool, System.Action initEndCallback, HolidayType holidayType)
        {
            // A disposed widget returns before touching the scene, which leaves _normalLists null.
            if (IsDisposed) return;

            if (AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").isCloseGarden)
            {
                XPI.Log.Info("没有解锁花园区建筑 直接排除掉花园初始化");
                BaseView.FindObject("花园整体地形填空区", transform).SetActive(true);
                BaseView.FindObject("玩耍区", transform).SetActive(false);
                BaseView.FindObject("种植区", transform).SetActive(false);
            }
            //简单交互
            _normalLists = new List<HlHouseNormalClickToolBaseWidget>();
            _normalLists.Add(AddWidget<HlHouseNormalPaintLightWidget>(BaseView.FindObject("简单交互道具/路灯", transform).transform));


            //物件
            _furnitureBaseWidgets = new List<HlHouseFurnitureBaseWidget>();
            // The list is complete before the base InitArea is awaited, so the base sees all six
            // furniture widgets.
            _furnitureBaseWidgets.Add(AddWidget<HlHousePlantingAreaWidget>(BaseView.FindObject("种植区", transform).transform));
            _furnitureBaseWidgets.Add(AddWidget<HlHouseSliderWidget>(BaseView.FindObject("玩耍区/玩耍区_家具_滑滑梯", transform).transform));
            _furnitureBaseWidgets.Add(AddWidget<HlHouseBoxingWidget>(BaseView.FindObject("玩耍区/玩耍区_玩耍道具_拳击沙袋", transform).transform));
            _furnitureBaseWidgets.Add(AddWidget<HlHouseBallWidget>(BaseView.FindObject("玩耍区/玩耍区_玩耍道具_球", transform).transform));
            _furnitureBaseWidgets.Add(AddWidget<HlHouseDriveCarWidget>(BaseView.FindObject("玩耍区/玩耍区_玩耍道具_滑板车", transform).transform));
            _furnitureBaseWidgets.Add(AddWidget<HlHouseSeaBallWidget>(BaseView.FindObject("玩耍区/玩耍区_玩耍道具_海洋球", transform).transform));

            await base.InitArea(areaType, newShowUnlickTool, unlockTool, initEndCallback, holidayType);
        }


        public override void SetIsCanInteractive(bool isCan)
        {
            base.SetIsCanInteractive(isCan);
            // This relies on InitArea having created _normalLists; before that call, or after an
            // early return on disposal, the list is null.
            for (int i = 0; i < _normalLists.Count; i++)
            {
                _normalLists[i].SetIsCanClick(isCan);
            }
        }
    }
}
