namespace Hotfix
{
/// <summary>
/// 关卡指引换车流程消息
/// </summary>
public static class GuideChangeCarCmds
{
    /// <summary>
    /// 开启关卡指引换车流程
    /// </summary>
    public const string START_GUIDE_CHANGE_CAR = "guidechangecarcmds_start_guide_change_car"; 
    
    /// <summary>
    /// 完成关卡指引换车涌出
    /// </summary>
    public const string FINISH_GUIDE_CHANGE_CAR = "guidechangecarcmds_finish_guide_change_car"; 
    
    /// <summary>
    /// 显示选车面板
    /// </summary>
    public const string SHOW_CAR_OPTION_PANEL = "guidechangecarcmds_show_car_option_panel"; 
    
    /// <summary>
    /// 隐藏选车面板
    /// </summary>
    public const string HIDE_CAR_OPTION_PANEL = "guidechangecarcmds_hide_car_option_panel"; 
    
    /// <summary>
    /// 点击关卡指引换车面板选项
    /// </summary>
    public const string CLICK_GUIDE_CHANGE_CAR_OPTION = "guidechangecarcmds_click_guide_change_car_option"; 

    /// <summary>
    /// 更换车辆
    /// </summary>
    public const string CHANGE_CAR = "guidechangecarcmds_change_car"; 
    
    /// <summary>
    /// 引导当前为diy工坊去设计新车
    /// </summary>
    public const string LEAD_TO_DIY = "guidechangecarcmds_lead_to_diy"; 

    /// <summary>
    /// 关卡指引换车引导到DIY工坊完成
    /// </summary>
    public const string LEAD_TO_DIY_COMPLETE = "guidechangecarcmds_lead_to_diy_complete"; 

    /// <summary>
    /// 选车选项配置信息
    /// </summary>
    public const string SELECT_CAR_OPTION = "guidechangecarcmds_select_car_option"; 

    /// <summary>
    /// 显示关卡指引换车按钮上的气泡
    /// </summary>
    public const string SHOW_BUBBLE = "guidechangecarcmds_show_bubble"; 

    /// <summary>
    /// 隐藏关卡指引换车按钮上的气泡
    /// </summary>
    public const string HIDE_BUBBLE = "guidechangecarcmds_hide_bubble";
}
}
