namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 油漆灯的颜色. HlHouseNormalPaintLightWidget steps on with +1 from 蓝 and wraps after 紫.
    /// </summary>
    public enum PaintEffectType
    {
        蓝,
        绿,
        桔红,
        紫,
    }
}
