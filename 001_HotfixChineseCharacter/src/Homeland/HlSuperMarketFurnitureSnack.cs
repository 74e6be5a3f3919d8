/*
 * Supermarket furniture that adds nothing to the base widget beyond passing its transform.
 */
using UnityEngine;
namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketFurnitureSnack:HlSuperMarketFurnitureBaseWidget
    {
        protected HlSuperMarketFurnitureSnack(Transform trans) : base(trans){}
    }
}
