namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 精灵之家相机限制区间。The highest value among the held inputs decides the camera range
    /// (HlHouseProxy.SetCurrentLimitAreaType); 默认 is the open range.
    /// </summary>
    public enum HouseLimitAreaType
    {
        默认 = 0,
        厨房限制区 = 1,
        客厅限制区 = 2,
        卫生间限制区 = 3,
        厨房客厅限制区 = 4,
        卧室限制区 = 5,
        花园种植限制区 = 6,
        花园限制区 = 7,
        气球限制区 = 8,
    }
}
