/*
 * Nine skewer kinds with fixed numbers 0 to 8, with 烤翅 as the default.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public enum SkewerType
    {
        烤翅 = 0,
        烤肠 = 1,
        烤肉 = 2,
        烤鱼 = 3,
        烤鱿鱼 = 4,
        烤虾 = 5,
        烤土豆 = 6,
        烤豆腐 = 7,
        烤洋葱 = 8,
    }
}
