namespace Hotfix
{
/// <summary>
/// 车库界面消息名
/// </summary>
public static class GarageCmds
{
    /// <summary>
    /// 切换车辆
    /// </summary>
    public const string CLICK_CAR_OPTION_BTN = "garagecmds_click_car_option_btn";

    /// <summary>
    /// 车库指引Ready
    /// </summary>
    public const string GARAGE_READY = "garagecmds_garage_ready";
    
    /// <summary>
    /// 车库淡入淡出
    /// </summary>
    public const string GARAGE_LOADING_FADE_OFF = "garagecmds_garage_loading_fade_off";
}
}
