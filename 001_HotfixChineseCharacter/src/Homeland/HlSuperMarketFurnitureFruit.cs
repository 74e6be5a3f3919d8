/*
 * Registers the first tool's transform and this stall on the supermarket proxy so other code can
 * reach them. It also lets callers switch whether that first tool reacts to input.
 */
using System.Collections.Generic;
using UnityEngine;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketFurnitureFruit : HlSuperMarketFurnitureBaseWidget
    {
        protected HlSuperMarketFurnitureFruit(Transform trans) : base(trans)
        {
        }

        public override void Init(List<string> newShowUnlockTool ,List<string> unlockTool )
        {
            base.Init(newShowUnlockTool ,unlockTool );
            //第一个水果是西瓜
            _superMarketProxy.waterMelonTrans = _tools[0].transform;
            _superMarketProxy.fruitFurniture = this;
        }

        /// <summary>
        /// Enabling also turns on the inner _tempTool. Disabling only clears the tool's own flag
        /// and leaves _tempTool unchanged.
        /// </summary>
        public void SetGuideToolCanBeDrag(bool isInteractive)
        {
            if (isInteractive)
            {
                _tools[0]._tempTool.SetIsCanInteractive(true);
            }

            _tools[0].SetIsInteractive(isInteractive);
        }
    }
}
