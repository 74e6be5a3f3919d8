/*
 * Builds the snack area's three furniture widgets once the base area initialisation has finished.
 * Each widget is created on a fixed child path and appended to _furnitureWidgets. After that, Init
 * is called on every entry with the same unlock lists.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketSnackArea : HlSupermarketAreaBaseWidget
    {
        protected HlSuperMarketSnackArea(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitArea(HlSuperMarketProxy.SuperMarketAreaType areaType,
            List<string> newShowUnlockTool, List<string> unlockTool)
        {
            await base.InitArea(areaType, newShowUnlockTool, unlockTool);
            // The await can finish after the area has been disposed; returning here keeps widgets
            // off a dead area.
            if(IsDisposed)
                return;
            var furnSnack = AddWidget<HlSuperMarketFurnitureSnack>(FindObject("普通货架区/零食_家具_普通货架", transform).transform);
            _furnitureWidgets.Add(furnSnack);

            var furnDrink = AddWidget<HlSuperMarketFurnitureDrink>(FindObject("饮料摊/零食_家具_饮料摊", transform).transform);
            _furnitureWidgets.Add(furnDrink);
            var furnCandy = AddWidget<HlSuperMarketFurnitureCandy>(FindObject("糖果屋区/零食_家具_糖果屋", transform).transform);
            _furnitureWidgets.Add(furnCandy);
            // The loop initialises every entry in _furnitureWidgets, including any the base added
            // before these three.
            for (int i = 0; i < _furnitureWidgets.Count; i++)
            {
                _furnitureWidgets[i].Init(newShowUnlockTool,unlockTool);
            }
        }
    }
}
