/*
 * Creates the fruit, vegetable and discount stall widgets on their fixed child paths after the
 * base area initialisation. It returns early if the area was disposed during the await. Every
 * collected widget is then initialised with the shared unlock lists.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
// ReSharper disable All

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketVegetableAndFruitArea : HlSupermarketAreaBaseWidget
    {
        public override async UniTask InitArea(HlSuperMarketProxy.SuperMarketAreaType areaType,
            List<string> newShowUnlockTool, List<string> unlockTool)
        {
            await base.InitArea(areaType, newShowUnlockTool, unlockTool);
            if(IsDisposed)
                return;
            //水果摊
            var furnFruit = AddWidget<HlSuperMarketFurnitureFruit>(FindObject("水果摊/果蔬_家具_水果摊", transform).transform);
            _furnitureWidgets.Add(furnFruit);
            //蔬菜摊 相关
            var furnVegetable = AddWidget<HlSuperMarketFurnitureVegetable>(FindObject("蔬菜摊/果蔬_家具_蔬菜摊", transform).transform);
            _furnitureWidgets.Add(furnVegetable);
            //打折区
            var furnDiscount = AddWidget<HlSuperMarketFurnitureDiscount>(FindObject("打折摊/果蔬_家具_打折摊", transform).transform);
            _furnitureWidgets.Add(furnDiscount);

            // Init runs in list order: fruit, vegetable, then discount. The fruit Init publishes
            // the watermelon transform on the proxy. Each run of the discount Init advances its
            // TempData counter, so a repeat initialisation shows a different tool.
            for (int i = 0; i < _furnitureWidgets.Count; i++)
            {
                _furnitureWidgets[i].Init(newShowUnlockTool,unlockTool);
            }
        }

        protected HlSuperMarketVegetableAndFruitArea(Transform transform) : base(transform)
        {
        }
    }
}
