namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 精灵之家房间。Callers walk 厨房 to 花园 (and 厨房 to 卧室) with ++, so the rooms stay in this
    /// order; the names are matched against table strings and saved by name.
    /// </summary>
    public enum HouseAreaType
    {
        厨房,
        客厅,
        卫生间,
        卧室,
        花园,
    }
}
