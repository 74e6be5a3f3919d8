/*
 * Map learning states; members take the values 0 to 5 in declaration order.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 地图学习状态
    /// </summary>
    public enum MapState
    {
        未解锁,
        待解锁,
        学习中,
        已学习,
        已完成学习,
        已完成,
    }
}
