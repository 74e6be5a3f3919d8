/*
 * Map01 has the value 0 and Map17 the value 16, so map ID 3 minus one gives 2, which is Map03.
 */
namespace Hotfix
{
    /// <summary>
    /// 地图编号，从0开始：Map01为第一张地图（UnlockMapView把传入的地图ID减一后比较）
    /// </summary>
    public enum EMapID
    {
        Map01,
        Map02,
        Map03,
        Map04,
        Map05,
        Map06,
        Map07,
        Map08,
        Map09,
        Map10,
        Map11,
        Map12,
        Map13,
        Map14,
        Map15,
        Map16,
        Map17,
    }
}
