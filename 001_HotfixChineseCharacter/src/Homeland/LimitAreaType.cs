namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 公园相机限制区间. The highest value among the held inputs wins (HlParkProxy).
    /// </summary>
    public enum LimitAreaType
    {
        默认 = 0,
        烧烤区 = 1,
    }
}
