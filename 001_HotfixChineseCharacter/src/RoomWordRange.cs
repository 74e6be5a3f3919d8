/*
 * Unlike RoomDailyRangeType, 所有已学字 comes first here, as value zero.
 */
namespace Hotfix.ChineseCharacter
{
    public enum RoomWordRange
    {
        所有已学字,
        最近1课,
        最近2课,
        最近3课,
    }
}
