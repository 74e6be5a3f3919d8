namespace Hotfix
{
/// <summary>
/// 路牌相关消息命令
/// </summary>
public static class RoadSignCmds
{
    /// <summary>
    /// 路牌开始闪烁
    /// </summary>
    public const string START_SHINE = "roadsigncmds_start_shine";

    /// <summary>
    /// 路牌停止闪烁
    /// </summary>
    public const string STOP_SHINE = "roadsigncmds_stop_shine";
}
}
