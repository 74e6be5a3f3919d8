/*
 * Drink effect kinds, with 空 as the zero default.
 */
namespace Hotfix.ChineseCharacter
{
    public enum TeaTableDrinkEffectType
    {
        空,
        可乐,
        橙,
        雪碧,
        茶
    }
}
