/*
 * Plate effect kinds for finished kitchen dishes, valued 0 to 3.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 厨房制作完成食物盘子特效类型
    /// </summary>
    public enum FinishFoodEffectType
    {
        普通带盘,
        普通带碗,
        特殊,
        垃圾
    }
}
