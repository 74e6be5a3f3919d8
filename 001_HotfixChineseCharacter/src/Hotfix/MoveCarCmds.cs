namespace Hotfix
{
/// <summary>
/// 车辆移动相关消息命令
/// </summary>
public static class MoveCarCmds
{
    /// <summary>
    /// 开始移动车辆
    /// </summary>
    public const string START_MOVE_CAR = "movecarcmds_start_move_car";

    /// <summary>
    /// 添加随车辆移动的Update监听
    /// </summary>
    public const string ADD_UPDATE_WITH_CAR_MOVE = "movecarcmds_add_update_with_car_move";

    /// <summary>
    /// 去除随车辆移动的Update监听
    /// </summary>
    public const string REMOVE_UPDATE_WITH_CAR_MOVE = "movecarcmds_remove_update_with_car_move";

    /// <summary>
    /// 设置车轮碰撞体
    /// </summary>
    public const string SET_CAR_WHEEL_COLLIDER = "movecarcmds_set_car_wheel_collider";

    /// <summary>
    /// 设置车辆碰撞体
    /// </summary>
    public const string SET_CAR_COLLIDER = "movecarcmds_set_car_collider";

    /// <summary>
    /// 车辆被弹开
    /// </summary>
    public const string CAR_REBOUND = "movecarcmds_car_rebound";

    /// <summary>
    /// 车辆跳到平面上
    /// </summary>
    public const string CAR_JUMP_ON_PLANE = "movecarcmds_car_jump_on_plane";

    /// <summary>
    /// 持续更新车辆朝向
    /// </summary>
    public const string ALWAYS_UPDATE_VEHICLE_ROTATE = "movecarcmds_always_update_vehicle_rotate";

    /// <summary>
    /// 把车辆移动到指定位置
    /// </summary>
    public const string MOVE_CAR_TO = "movecarcmds_move_car_to";

    /// <summary>
    /// 播放喇叭声
    /// </summary>
    public const string PLAY_HONK = "movecarcmds_play_car_honk";

    /// <summary>
    /// 车辆传送
    /// </summary>
    public const string CAR_TRANSFER = "movecarcmds_car_transfer";

    /// <summary>
    /// 车辆传送结束
    /// </summary>
    public const string CAR_TRANSFER_END = "movecarcmds_car_transfer_end";
}
}
