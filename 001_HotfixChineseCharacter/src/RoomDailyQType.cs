/*
 * Daily question source: None at zero, then 智能推荐 or 自选.
 */
namespace Hotfix.ChineseCharacter
{
    public enum RoomDailyQType
    {
        None,
        智能推荐,
        自选
    }
}
