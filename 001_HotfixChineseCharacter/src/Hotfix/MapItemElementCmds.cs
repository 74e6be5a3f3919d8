namespace Hotfix
{
/// <summary>
/// The messages are told apart only by their string values, so every value must stay unique.
/// Changing one breaks any sender or listener that still uses the old string.
/// </summary>
public static class MapItemElementCmds
{
    /// <summary>
    /// 更新道具
    /// </summary>
    public const string UPDATE_PROPS = "mapitemelementcmds_update_props";

    /// <summary>
    /// 更新障碍物
    /// </summary>
    public const string UPDATE_OBSTACLES = "mapitemelementcmds_update_obstaclesP";

    /// <summary>
    /// 更新完成黄金解锁的障碍物
    /// </summary>
    public const string UPDATE_REWARD_OBSTACLE = "mapitemelementcmds_update_reward_obstacle";

    /// <summary>
    /// 更新拿到道具解锁的障碍物
    /// </summary>
    public const string UPDATE_PROP_REWARD_OBSTACLE = "mapitemelementcmds_update_prop_reward_obstacle";

    /// <summary>
    /// 生成点击车体的提示（继续完成任务）
    /// </summary>
    public const string GENERATE_TASK_PROPS = "mapitemelementcmds_generate_task_props";

    /// <summary>
    /// 显示演出完啦
    /// </summary>
    public const string SHOW_PERFORM_OVER = "mapitemelementcmds_show_perform_over";
}
}
