/*
 * Camera widget for the dragon-boat race; it adds nothing beyond its base camera class.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlDragonBoatCameraWidget : HlHolidayCameraBaseWidget
    {
        protected HlDragonBoatCameraWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
