namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Story-map ids (storymapNN) of the maps the code names. 小镇 is map 1, the default map
    /// (storymap01) that needs no package of its own. The others' numbers are not fixed by any
    /// caller: 船厂 lies inside the 18 map icons, 星空 and 花果山 share its icon and the maps
    /// after 星空 use the icon six places back, so 星空 comes just after the 18 icons.
    /// </summary>
    public enum MapEnum
    {
        小镇 = 1,
        船厂 = 12,
        星空 = 19,
        花果山 = 25,
    }
}
