namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 挑战塔结算称号, from the lowest floors up (HlChallengeTowerProxy.GetTitleName).
    /// </summary>
    public enum HlTowerTitle
    {
        字形探索家,
        汉字大师,
        汉字达人,
        汉字高手,
        汉字全能王,
        汉字学习之神,
    }
}
