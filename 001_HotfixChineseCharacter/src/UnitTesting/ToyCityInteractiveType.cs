/*
 * Four interactive object kinds numbered 0 to 3.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public enum ToyCityInteractiveType
    {
        钢琴键 = 0,
        蹦床 = 1,
        沙丘螃蟹 = 2,
        隧道 = 3,
    }
}
