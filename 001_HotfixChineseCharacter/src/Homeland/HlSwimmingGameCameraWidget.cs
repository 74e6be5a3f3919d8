/*
 * Camera widget for the swimming game that only forwards InitFinder to HlHolidayCameraBaseWidget.
 */
using Babybus.CodingTools;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSwimmingGameCameraWidget : HlHolidayCameraBaseWidget
    {
        protected HlSwimmingGameCameraWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
