/*
 * Runs the base initialisation, then adds a tag widget on the "买一送一" child of _handleGo. It
 * registers that widget with the supermarket proxy and initialises it with the same label.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketFurnitureSpecialToy : HlSuperMarketFurnitureBaseWidget
    {
        protected HlSuperMarketFurnitureSpecialToy(Transform trans) : base(trans)
        {
        }
        public override void Init(List<string> newShowUnlockTool,List<string> unlockTool)
        {
            base.Init(newShowUnlockTool,unlockTool);
            //打折标签
            var go = FindObject("买一送一", _handleGo.transform);
            var basewidget = AddWidget<HlSuperMarketTagWidget>(go.transform);
            _superMarketProxy.AddTagWidget(basewidget);
            basewidget.Init("买一送一");
        }
    }
}
