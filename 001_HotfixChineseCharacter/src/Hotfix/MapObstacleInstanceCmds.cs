namespace Hotfix
{
/// <summary>
/// ENTER_CHECK_BOX and EXIT_CHECK_BOX have the same names as fields in CalculateCarPosCmds, but
/// their values differ, so they are separate messages. GUIDER_ENTER_OBSTACLE is likewise distinct
/// from the field of the same name in GuideRoadCmds. A sender must use the class its listener
/// subscribes to.
/// </summary>
public static class MapObstacleInstanceCmds
{
	/// <summary>
	/// 生成地图障碍物
	/// </summary>
	public const string SPAWN_MAP_OBSTACLE = "mapobstacleinstancecmds_spawn_map_obstacle";

	/// <summary>
	/// 进入障碍物触发区域
	/// </summary>
	public const string ENTER_OBSTACLE_AREA = "mapobstacleinstancecmds_enter_obstacle_area";

	/// <summary>
	/// 退出障碍物触发区域
	/// </summary>
	public const string EXIT_OBSTACLE_AREA = "mapobstacleinstancecmds_exit_obstacle_area";
	
	/// <summary>
	/// 进入存盘触发区域
	/// </summary>
	public const string ENTER_CHECK_BOX = "mapobstacleinstancecmds_enter_check_box";

	/// <summary>
	/// 退出存盘触发区域
	/// </summary>
	public const string EXIT_CHECK_BOX = "mapobstacleinstancecmds_exit_check_box";
	
	/// <summary>
	/// 存储障碍物机关对应道具
	/// </summary>
	public const string GET_OBSTACLE_RELATION_PROP = "mapobstacleinstancecmds_get_obstacle_relation_prop";

	/// <summary>
	/// 禁用预期结果的对应障碍物
	/// </summary>
	public const string SET_EXPECT_GUIDE_OBSTACLE_DISABLE = "mapobstacleinstancecmds_set_expect_guide_obstacle_disable";

	/// <summary>
	/// 启用预期结果的对应障碍物
	/// </summary>
	public const string SET_EXPECT_GUIDE_OBSTACLE_ENABLE = "mapobstacleinstancecmds_set_expect_guide_obstacle_enable";

	/// <summary>
	/// 把最后一个机关变成道具
	/// </summary>
	public const string CHANGE_OBSTACLE_GOLD_TO_PROP = "mapobstacleinstancecmds_change_obstacle_gold_to_prop";
	
	/// <summary>
	/// 自动解决障碍物
	/// </summary>
	public const string AUTO_RESOLVE_OBSTACLE = "mapobstacleinstancecmds_auto_resolve_obstacle";

	/// <summary>
	/// 关卡指引玩家进障碍赛
	/// </summary>
	public const string GUIDER_ENTER_OBSTACLE = "mapobstacleinstancecmds_guider_enter_obstacle";
    
	/// <summary>
	/// 隐藏当前障碍物推荐引导Icon
	/// </summary>
	public const string HIDE_CURRENT_OBSTACLE_GUIDEICON = "mapobstacleinstancecmds_hide_current_obstacle_guideicon";
}
}
