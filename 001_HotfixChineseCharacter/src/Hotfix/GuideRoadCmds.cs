namespace Hotfix
{
/// <summary>
/// 地图指引流程消息
/// </summary>
public static class GuideRoadCmds
{
    /// <summary>
    /// 开启关卡指引流程
    /// </summary>
    public const string START_GUIDE_ROAD = "guideroadcmds_start_guide_road";
    
    /// <summary>
    /// 停止关卡指引流程
    /// </summary>
    public const string STOP_GUIDE_ROAD = "guideroadcmds_stop_guide_road"; 
    
    /// <summary>
    /// 关卡指引玩家到达终点
    /// </summary>
    public const string GUIDER_REACH_DESTINATION = "guideroadcmds_guider_reach_destination"; 
    
    /// <summary>
    /// 关卡指引玩家进障碍赛
    /// </summary>
    public const string GUIDER_ENTER_OBSTACLE = "guideroadcmds_guider_enter_obstacle"; 
    
    /// <summary>
    /// 关卡指引玩家退出障碍赛
    /// </summary>
    public const string GUIDER_EXIT_OBSTACLE = "guideroadcmds_guider_exit_obstacle"; 
    
    /// <summary>
    /// 完成一次工具操作
    /// </summary>
    public const string FINISH_ONE_TIME_CONTRAPTION = "guideroadcmds_finish_one_time_contraption"; 
    
    /// <summary>
    /// 将本关涉及到的scene中所有的offmeshlink信息存储加guideroadsystem中统一管理，必须在障碍赛开始之前
    /// </summary>
    public const string ADD_OFF_MESH_LINK_INFO = "guideroadcmds_add_off_mesh_link_info"; 
    
    /// <summary>
    /// 从地图首页进入引导关工具界面
    /// </summary>
    public const string START_OBSTACLE_TOOL_GUIDE = "guideroadcmds_start_obstacle_tool_guide"; 
}
}
