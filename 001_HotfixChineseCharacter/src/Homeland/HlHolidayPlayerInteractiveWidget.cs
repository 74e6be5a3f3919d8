/*
 * Lets race code ask whether the player is pressing this object by exposing the base class's
 * _isClicking flag.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidayPlayerInteractiveWidget : HlNormalClickBaseWidget
    {
        public bool CheckIsDown()
        {
            return _isClicking;
        }
        
        protected HlHolidayPlayerInteractiveWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
