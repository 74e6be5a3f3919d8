/*
 * Numbers the learn states explicitly, from 未解锁 = 0 to 跳过 = 3.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 汉字学习状态
    /// </summary>
    public enum WordLearnState
    {
        未解锁 = 0,
        正在学 = 1,
        已完成 = 2,
        跳过 = 3
    }
}
