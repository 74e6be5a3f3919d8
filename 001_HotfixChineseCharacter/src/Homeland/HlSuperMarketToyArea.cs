/*
 * Builds the toy area's furniture after the base area initialisation. When the proxy's holiday
 * type is 春节, it uses the festival stall; otherwise it uses the normal stall. In both cases it
 * activates that stall's parent node. The "买一送一" stall is always added, and then every widget in
 * the list is initialised.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketToyArea : HlSupermarketAreaBaseWidget
    {
        protected HlSuperMarketToyArea(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitArea(HlSuperMarketProxy.SuperMarketAreaType areaType,
            List<string> newShowUnlockTool, List<string> unlockTool)
        {
            await base.InitArea(areaType, newShowUnlockTool,unlockTool);
            if(IsDisposed)
                return;
            // Only one of the two stalls gets a widget and has its parent switched on. The other
            // parent's active state is not changed here.
            if (AppCore.Facade.GetProxy<HlSuperMarketProxy>().type == HolidayType.春节)
            {
                var furn = AddWidget<HlSuperMarketFurnitureSpringFestivalToy>(FindObject("春节限定/玩具_家具_春节限定", transform).transform);
                _furnitureWidgets.Add(furn);
                furn.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                var furn = AddWidget<HlSuperMarketFurnitureNormalToy>(FindObject("普通采购/玩具_家具_普通采购", transform).transform);
                _furnitureWidgets.Add(furn);
                furn.transform.parent.gameObject.SetActive(true);
            }
            
            // Added after the holiday choice, so it is always the last of these entries in the
            // list.
            var specialFurn = AddWidget<HlSuperMarketFurnitureSpecialToy>(FindObject("买一送一/玩具_家具_买一送一", transform).transform);
            _furnitureWidgets.Add(specialFurn);

            // Init runs only after all widgets are added, in list order.
            for (int i = 0; i < _furnitureWidgets.Count; i++)
            {
                _furnitureWidgets[i].Init(newShowUnlockTool,unlockTool);
            }
        }
    }
}
