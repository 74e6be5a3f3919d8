namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 进入主岛时的节日表演 (HlMainLandProxy.UpdateHolidayEnterType). Every member but 无 plays a
    /// performance in UI_Frm_HlHolidayPerform first.
    /// </summary>
    public enum HolidayEnterType
    {
        无,
        端午节开场表演,
        端午节预告表演,
        游泳比赛开场表演,
        游泳比赛预告表演,
    }
}
