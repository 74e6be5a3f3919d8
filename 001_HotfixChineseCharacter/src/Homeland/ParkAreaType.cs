namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 公园区域. HomelandParkSceneMediator walks 小岛1 to 钓鱼屋 with ++, so the order is kept.
    /// </summary>
    public enum ParkAreaType
    {
        小岛1,
        钓鱼屋,
    }
}
