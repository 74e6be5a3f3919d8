namespace Hotfix
{
/// <summary>
/// 建造工坊相关消息命令
/// </summary>
public static class DIYWorkshopCmds
{
    /// <summary>
    /// 切换到下一个区域
    /// </summary>
    public const string CHANGE_TO_NEXT_AREA = "diyworkshopcmds_change_to_next_area";

    /// <summary>
    /// 某区域点击会触发的消息
    /// </summary>
    public const string ENTER_AREA = "diyworkshopcmds_enter_area";

    /// <summary>
    /// 某区域点击会触发的消息
    /// </summary>
    public const string EXIST_AREA = "diyworkshopcmds_exist_area";

    /// <summary>
    /// 显示确认按钮
    /// </summary>
    public const string SHOW_CONFIRM_BTN = "diyworkshopcmds_show_confirm_btn";

    /// <summary>
    /// 显示跳过按钮
    /// </summary>
    public const string SHOW_SKIP_BTN = "diyworkshopcmds_show_skip_btn";

    /// <summary>
    /// 设置流程按钮的状态
    /// </summary>
    public const string SET_CLICK_STEP_BUTTON = "diyworkshopcmds_set_click_step_button";

    /// <summary>
    /// 设置显交互部分
    /// </summary>
    public const string SET_SHOW_INTERATION_PART = "diyworkshopcmds_set_show_interation_part";

    /// <summary>
    /// 流程大按钮开启
    /// </summary>
    public const string DIY_READY = "diyworkshopcmds_diy_ready";

    /// <summary>
    /// 点击流程大按钮，开始制作
    /// </summary>
    public const string START_DIY = "diyworkshopcmds_start_diy";

    /// <summary>
    /// 设置工坊中，选择某个工具的信息
    /// </summary>
    public const string SET_TOOL_ITEM_INFO = "diyworkshopcmds_set_tool_item_info";

    /// <summary>
    /// 重置工坊中，选择工具的信息
    /// </summary>
    public const string RESET_TOOL_ITEM_INFO = "diyworkshopcmds_reset_tool_item_info";


    /// <summary>
    /// 添加UpdateToolInfo组件监听
    /// </summary>
    public const string ADD_UPDATE_ITEM_INFO_LISTENER = "diyworkshopcmds_add_update_item_info_listener";

    /// <summary>
    /// 移除UpdateToolInfo组件监听
    /// </summary>
    public const string REMOVE_UPDATE_ITEM_INFO_LISTENER = "diyworkshopcmds_remove_update_item_info_listener";

    /// <summary>
    /// 保存当前车辆的状态纹理
    /// </summary>
    public const string SAVE_CAR_TEXTURE = "diyworkshopcmds_save_car_texture";
    
    /// <summary>
    /// 保存当前车辆的状态纹理完成
    /// </summary>
    public const string SAVE_CAR_TEXTURE_COMPLETE = "diyworkshopcmds_save_car_texture_complete";

    /// <summary>
    /// 保存当前车辆的各项数据
    /// </summary>
    public const string SAVE_DIY_VEHICLE_DATA = "diyworkshopcmds_save_diy_vehicle_data";

    /// <summary>
    /// 切换显示当前车辆
    /// </summary>
    public const string UPDATE_CURRENT_VEHICLE = "diyworkshopcmds_update_current_vehicle";
    
    /// <summary>
    /// 返回上级流程
    /// </summary>
    public const string DIY_BACK = "diyworkshopcmds_diy_back";
    
    /// <summary>
    /// 选择车辆赛车，卡车，越野
    /// </summary>
    public const string SELECT_VEHICLE_TYPE = "diyworkshopcmds_select_vehicle_type";
    
    /// <summary>
    /// 设置选车界面显示
    /// </summary>
    public const string CHOICE_VEHICLE_UI_SHOW = "diyworkshopcmds_choice_vehicle_ui_show";

    /// <summary>
    /// 要求摧毁工坊
    /// </summary>
    public const string DESTROY_WHOLE_WORKSHOP = "diyworkshopcmds_destroy_whole_workshop";
    
    /// <summary>
    /// 显示解锁装饰按钮的特效
    /// </summary>
    public const string SHOW_DECORATION_UNLOCK_EFFECT = "diyworkshopcmds_show_decoration_unlock_effect";
    
    /// <summary>
    /// 显示解锁改装工坊按钮的特效
    /// </summary>
    public const string SHOW_CRAFTING_UNLOCK_EFFECT = "diyworkshopcmds_show_crafting_unlock_effect";
    
    /// <summary>
    /// 显示解锁币按钮的锁特效
    /// </summary>
    public const string SHOW_COIN_UNLOCK_EFFECT = "diyworkshopcmds_show_coin_unlock_effect";

    /// <summary>
    /// 按下功能按钮（车皮下方按钮）
    /// </summary>
    public const string BEGIN_OPERATE = "diydecorationcmds_begin_operate";
    
    /// <summary>
    /// 松开功能按钮
    /// </summary>
    public const string END_OPERATE = "diydecorationcmds_end_operate";
}
}
