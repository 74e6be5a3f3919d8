namespace Hotfix
{
/// <summary>
/// 车辆世界场景消息命令
/// </summary>
public static class VehicleWorldCmds
{
    /// <summary>
    /// 限制车辆移动
    /// </summary>
    public const string CAR_MOVE_LIMIT = "vehicleworldcmds_car_move_limit";

    /// <summary>
    /// 设置车辆父节点
    /// </summary>
    public const string CAR_SET_PARENT = "vehicleworldcmds_car_set_parent";

    /// <summary>
    /// 显示车辆
    /// </summary>
    public const string CAR_DISPLAY = "vehicleworldcmds_car_display";

    /// <summary>
    /// 进入地图
    /// </summary>
    public const string ENTER_MAP = "vehicleworldcmds_enter_map";

    /// <summary>
    /// 进入车库
    /// </summary>
    public const string ENTER_GARAGE = "vehicleworldcmds_enter_garage";

    /// <summary>
    /// 进入建造工坊
    /// </summary>
    public const string ENTER_DIY = "vehicleworldcmds_enter_diy";
}
}
