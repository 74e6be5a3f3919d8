/*
 * None is zero; the rest widen from one recent lesson to all learned characters.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 每日一练获取题库类型
    /// </summary>
    public enum RoomDailyRangeType
    {
        None,
        最近1课,
        最近2课,
        最近3课,
        所有已学字
    }
}
