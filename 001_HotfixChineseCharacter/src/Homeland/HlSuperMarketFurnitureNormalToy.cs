/*
 * A stall that keeps the base furniture behaviour unchanged and declares only its constructor.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketFurnitureNormalToy : HlSuperMarketFurnitureBaseWidget
    {
        protected HlSuperMarketFurnitureNormalToy(Transform trans) : base(trans)
        {
        }
    }
}
