/*
 * Picks one of this stall's tools to show, rotating to the next one each time the stall is
 * initialised. It does this with a counter kept in TempData and publishes the chosen tool's name
 * on the supermarket proxy. It then attaches a tag widget to the "打折" node.
 */
using System.Collections.Generic;
using UnityEngine;
using Cysharp.Threading.Tasks;
using XPI;
namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketFurnitureDiscount : HlSuperMarketFurnitureBaseWidget
    {
        protected HlSuperMarketFurnitureDiscount(Transform trans) : base(trans)
        {
        }
        public override void Init(List<string> newShowUnlockTool,List<string> unlockTool)
        {
            base.Init(newShowUnlockTool,unlockTool);
            //取次数
            var todayDisCountNum = TempData.GetInt("SuperMarketDisCountNum", 0);
            
            //是否是从沙滩返回的此次不记次数
            if (AppCore.Facade.GetProxy<HomelandProxy>().GetTempCandyBackToSuperMarket())
            {
                // Undoes the increment written below, so the stored counter stays the same for
                // this visit.
                todayDisCountNum--;
            }
            TempData.SetInt("SuperMarketDisCountNum", todayDisCountNum + 1);
            // Example: stored 4 and three tools gives 5 saved above and index 4 % 3 = 1, so the
            // second tool is shown.
            todayDisCountNum %= _tools.Count;
            _superMarketProxy.todayDiscountToolName = _tools[todayDisCountNum].toolName;
            //更新展示
            for (int i = 0; i < _tools.Count; i++)
            {
                _tools[i].gameObject.SetActive(false);
            }
            _tools[todayDisCountNum].gameObject.SetActive(true);
            //打折标签
            var go = FindObject("打折", _handleGo.transform);
            var basewidget = AddWidget<HlSuperMarketTagWidget>(go.transform);
            // The tag widget is registered with the proxy before its own Init runs.
            _superMarketProxy.AddTagWidget(basewidget);
            basewidget.Init("打折");
        }
    }
}
