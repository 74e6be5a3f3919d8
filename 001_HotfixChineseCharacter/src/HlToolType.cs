namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 精灵岛道具类别 (saved as int in HomelandToolData)
    /// </summary>
    public enum HlToolType
    {
        精灵之家道具,
        精灵之家道具_换皮,
        衣柜道具,
        蛋糕碗类,
        糖果乐园球类,
        超市道具,
        公园道具,
        餐厅食物类,
        浴室肥皂类,
    }
}
