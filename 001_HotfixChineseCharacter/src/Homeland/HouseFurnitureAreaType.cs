namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 精灵之家家具区域, grouped by room. The tool table's FurnitureArea column holds these names.
    /// </summary>
    public enum HouseFurnitureAreaType
    {
        冰箱区,
        榨汁机区,
        电视机区,
        音乐机区,
        双人沙发区,
        茶几区,
        马桶区,
        洗澡区,
        衣柜区,
        睡觉区,
        滑索区,
        玩耍区,
        种植区,
    }
}
