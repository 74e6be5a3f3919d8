namespace Hotfix
{
/// <summary>
/// 地图机关命令
/// </summary>
public static class MapContraptionCmds
{
    /// <summary>
    /// 机关触发器进入
    /// </summary>
    public const string TRIGGER_ENTER = "mapcontraptioncmds_trigger_enter";

    /// <summary>
    /// 机关触发器退出
    /// </summary>
    public const string TRIGGER_EXIT = "mapcontraptioncmds_trigger_exit";

    /// <summary>
    /// 小车进入机关
    /// </summary>
    public const string CAR_ENTER_CONTRAPTION = "mapcontraptioncmds_car_enter_contraption";
    
    /// <summary>
    /// 小车出去机关
    /// </summary>
    public const string CAR_EXIT_COMTRAPTION = "mapcontraptioncmds_car_exit_contraption";
    
    /// <summary>
    /// 显示绑定的机关
    /// </summary>
    public const string SHOWBINDINGCTP = "mapcontraptioncmds_show_binding_ctp";

    /// <summary>
    /// 显示机关
    /// </summary>
    public const string SHOW_CONTRAPTION = "mapcontraptioncmds_show_contraption";
    
    /// <summary>
    /// 添加被绑定的机关
    /// </summary>
    public const string ADDCTPBINDINGCTP = "mapcontraptioncmds_add_ctp_binding_ctp";
}
}
