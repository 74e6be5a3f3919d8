namespace Hotfix
{
/// <summary>
/// 地图植物相关消息命令
/// </summary>
public static class PlantCmds
{
    /// <summary>
    /// 车辆进入植物
    /// </summary>
    public const string ENTER_PLANT = "plantcmds_enter_plant";

    /// <summary>
    /// 车辆离开植物
    /// </summary>
    public const string EXIT_PLANT = "plantcmds_exit_plant";
}
}
