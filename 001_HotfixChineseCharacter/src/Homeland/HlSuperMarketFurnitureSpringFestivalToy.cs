/*
 * A stall that adds nothing to the base furniture widget except its constructor.
 */
using UnityEngine;
namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketFurnitureSpringFestivalToy : HlSuperMarketFurnitureBaseWidget
    {
        protected HlSuperMarketFurnitureSpringFestivalToy(Transform trans) : base(trans)
        {
        }
    }
}
