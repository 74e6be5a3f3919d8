namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 精灵岛节日 (values as HomelandCommonProxy.ChangeHolidayType maps the config numbers)
    /// </summary>
    public enum HolidayType
    {
        无,
        春节,
        元宵节,
        清明节,
        劳动节,
        儿童节,
        端午节,
        中秋节,
        国庆节,
        游泳比赛,
    }
}
