namespace Hotfix
{
/// <summary>
/// 计算车辆断点参数名
/// </summary>
public static class CalculateCarPosCmds
{
    /// <summary>
    /// 地图计算车辆断点
    /// </summary>
    public const string CALCULATE_CAR_POS = "calculatecarposcmds_calculate_car_pos";
    
    /// <summary>
    /// 地图触发盒子，计算车辆断点容器Enter
    /// </summary>
    public const string ENTER_CHECK_BOX = "calculatecarposcmds_enter_check_box";
    
    /// <summary>
    /// 地图触发盒子，计算车辆断点容器Exit
    /// </summary>
    public const string EXIT_CHECK_BOX = "calculatecarposcmds_exit_check_box";
    
    /// <summary>
    /// 进入地图
    /// </summary>
    public const string ENTERMAP = "calculatecarposcmds_enter_map";
    
    /// <summary>
    /// 车辆跳下完成
    /// </summary>
    public const string CAR_JUMP_OUT_COMPLETE = "calculatecarposcmds_car_jump_out_complete";
}
}
