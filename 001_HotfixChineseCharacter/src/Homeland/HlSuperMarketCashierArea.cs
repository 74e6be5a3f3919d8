/*
 * Sets up the cashier area of the supermarket. Once the base area setup finishes, it attaches a
 * cashier furniture widget to the child object found under the cashier name and gives that widget
 * to the supermarket proxy. It then initialises every furniture widget in the list with the two
 * unlock lists.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketCashierArea : HlSupermarketAreaBaseWidget
    {
        private HlSuperMarketProxy _superMarketProxy; //超市代理
        
        protected HlSuperMarketCashierArea(Transform transform) : base(transform)
        {
          
        }
        
        public override async UniTask InitArea( HlSuperMarketProxy.SuperMarketAreaType areaType, List<string> newShowUnlockTool, List<string> unlockTool)
        {
            await base.InitArea(areaType,  newShowUnlockTool, unlockTool);
            // The base setup is awaited, so the area may be disposed by now; returning here keeps
            // widgets off a torn-down area.
            if (IsDisposed) return;
            
            var furnitureCashier = AddWidget<HlSuperMarketFurnitureCashier>(FindObject("收银台",this.transform).transform);
            _furnitureWidgets.Add(furnitureCashier);
            
            _superMarketProxy = AppCore.Facade.GetProxy<HlSuperMarketProxy>(HlSuperMarketProxy.NAME);
            _superMarketProxy._cashierWidget = furnitureCashier;
            
            for (var i = 0; i < _furnitureWidgets.Count; i++)
            {
                _furnitureWidgets[i].Init(newShowUnlockTool, unlockTool);
            }
        }
    }
}
