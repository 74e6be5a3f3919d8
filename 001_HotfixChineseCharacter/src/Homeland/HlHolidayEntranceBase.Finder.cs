/*
 * Finder setup for the holiday entrance base, adding nothing beyond the parent's.
 */
namespace Hotfix.ChineseCharacter.Homeland
{
    partial class HlHolidayEntranceBase
    {
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
