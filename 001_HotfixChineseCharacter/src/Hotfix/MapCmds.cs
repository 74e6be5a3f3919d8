namespace Hotfix
{
/// <summary>
///  地图相关命令
/// </summary>
public static class MapCmds
{
    /// <summary>
    /// 给地图添加Update监听
    /// </summary>
    public const string ADD_UPDATE_LISTENER = "mapcmds_add_update_listener";
    
    /// <summary>
    /// 去除地图上Update监听
    /// </summary>
    public const string REMOVE_UPDATE_LISTENER = "mapcmds_remove_update_listener";

    /// <summary>
    /// 给地图添加LateUpdate监听
    /// </summary>
    public const string ADD_LATE_UPDATE_LISTENER = "mapcmds_add_late_update_listener";
    
    /// <summary>
    /// 去除地图上LateUpdate监听
    /// </summary>
    public const string REMOVE_LATE_UPDATE_LISTENER = "mapcmds_remove_late_update_listener";
    
    /// <summary>
    /// 地图机关实例化完成
    /// </summary>
    public const string CONTRAPTION_INSTANTIATED = "mapcmds_contraption_instantiated";

    /// <summary>
    /// 地图植物实例化完成
    /// </summary>
    public const string PLANT_INSTANTIATED = "mapcmds_plant_instantiated";
    
    /// <summary>
    /// 地图地形实例化完成
    /// </summary>
    public const string LAND_INSTANTIATED = "mapcmds_land_instantiated";
    
    /// <summary>
    /// 检查点实例化完成
    /// </summary>
    public const string CHECKBOXES_INSTANTIATED = "mapcmds_checkboxes_instantiated";
    
    /// <summary>
    /// 地图隧道实例化完成
    /// </summary>
    public const string TUNNEL_INSTANTIATED = "mapcmds_tunnel_instantiated";
    
    /// <summary>
    /// 地图一块可行区域元素数据准备完成
    /// </summary>
    public const string ONE_AREA_ELEMENT_INSTANTIATED = "mapcmds_one_area_element_instantiated";
    
    /// <summary>
    /// 地图区域数据
    /// </summary>
    public const string ADD_AREA_ELEMENT_DATA = "mapcmds_add_area_element_data";

    /// <summary>
    /// 一块地图初始化完成
    /// </summary>
    public const string MAP_ELEMENT_INSTANTIATED = "mapcmds_map_element_instantiated";

    /// <summary>
    /// 更新黄金数据
    /// </summary>
    public const string UPDATE_GOLDELEMENT = "mapcmds_update_goldelement";
    
    /// <summary>
    /// 更新导航网格
    /// </summary>
    public const string UPDATE_NAV_MESH = "mapcmds_update_nav_mesh";
    
    /// <summary>
    /// 角落镜头实例化完成
    /// </summary>
    public const string CORNER_CAMS_INSTANTIATED = "mapcmds_corner_cams_instantiated";
    
    /// <summary>
    /// 特定区域入口触发器实例化完成
    /// </summary>
    public const string ENTERI_TRIGERS_INSTANTIATED = "mapcmds_enteri_trigers_instantiated";
    
    /// <summary>
    /// 点击去设计按钮
    /// </summary>
    public const string CLICK_GOTO_DIY_BUTTON = "mapcmds_click_goto_diy_button";

    /// <summary>
    /// 点击选车换车按钮
    /// </summary>
    public const string CLICK_CHANGE_CAR_BUTTON = "mapcmds_click_change_car_button";

    /// <summary>
    /// 离开地图命令
    /// </summary>
    public const string LEAVE_MAP = "mapcmds_leave_map";

    /// <summary>
    /// 引导索引地图元素实例化完成
    /// </summary>
    public const string GUIDE_ROAD_INSTANTIATED = "mapcmds_guide_road_instantiated";

    /// <summary>
    /// 点击指引按钮
    /// </summary>
    public const string CLICK_GUIDE_BUTTON = "mapcmds_click_guide_button";

    /// <summary>
    /// 坠毁区域实例化完成
    /// </summary>
    public const string FALL_OFF_AREA_INSTANTIATED = "mapcmds_fall_off_area_instantiated";

    /// <summary>
    /// 某次小车坠毁
    /// </summary>
    public const string CAR_FALL_OFF = "mapcmds_car_fall_off";
    
    /// <summary>
    /// 某次小车着陆
    /// </summary>
    public const string CAR_LANDED = "mapcmds_car_landed";

    /// <summary>
    /// 引导换车地图元素实例化完成
    /// </summary>
    public const string GUIDE_CHANGE_CAR_INSTANTIATED = "mapcmds_guide_change_car_instantiated";
    
    /// <summary>
    /// 点击选车选项引导换车
    /// </summary>
    public const string CLICK_CHOSE_CAR_OPTION = "mapcmds_click_chose_car_option";

    /// <summary>
    /// 换车
    /// </summary>
    public const string CHANGE_CAR = "mapcmds_change_car";
    
    /// <summary>
    /// 地图选车界面打开
    /// </summary>
    public const string CHOSE_CAR_WND_SHOW = "mapcmds_chose_car_wnd_show";

    /// <summary>
    /// 地图选车界面关闭
    /// </summary>
    public const string CHOSE_CAR_WND_CLOSED = "mapcmds_chose_car_wnd_closed";
    
    /// <summary>
    /// 加载划分区域
    /// </summary>
    public const string LOAD_AREA = "mapcmds_load_area";
    
    /// <summary>
    /// 引导换车
    /// </summary>
    public const string GUIDE_CHANGE_CAR = "mapcmds_guide_change_car";

    /// <summary>
    /// 引导快速安装
    /// </summary>
    public const string GUIDE_QUICK_ASSEMBLE = "mapcmds_guide_quick_assemble";
    
    /// <summary>
    /// 引导关卡实例化完成
    /// </summary>
    public const string GUIDE_FIRST_INSTANTIATED = "mapcmds_guide_first_instantiated";
    
    /// <summary>
    /// 引导关卡进入赛车
    /// </summary>
    public const string GO_TO_QUICK_ASSEMBLE = "mapcmds_go_to_quick_assemble";



    /// <summary>
    /// 地图首页菜单隐藏
    /// </summary>
    public const string HIDE_MAP_MENU = "mapcmds_hide_map_menu";
    
    /// <summary>
    /// 地图首页菜单显示
    /// </summary>
    public const string SHOW_MAP_MENU = "mapcmds_show_map_menu";
    
    /// <summary>
    /// 地图首页指引按钮隐藏
    /// </summary>
    public const string HIDE_MAP_MENU_GUIDE_BTN = "mapcmds_hide_map_menu_guide_btn";
    
    /// <summary>
    /// 地图首页指引按钮显示
    /// </summary>
    public const string SHOW_MAP_MENU_GUIDE_BTN = "mapcmds_show_map_menu_guide_btn";
    
    /// <summary>
    /// 地图首页进入赛车GOTO按钮
    /// </summary>
    public const string ENTER_MAP_MENU_GOTO_BTN = "mapcmds_enter_map_menu_goto_btn";
    
    /// <summary>
    /// 设置地图淡入淡出
    /// </summary>
    public const string MAP_READY = "mapcmds_map_ready";
    
    /// <summary>
    /// 显示地图遮罩
    /// </summary>
    public const string SHOW_MASK = "mapcmds_show_mask";

    /// <summary>
    /// 隐藏地图遮罩
    /// </summary>
    public const string HIDE_MASK = "mapcmds_hide_mask";
    
    /// <summary>
    /// 碰撞反弹区域生成
    /// </summary>
    public const string CAR_HIT_REBOUND_TARGET_INSTANTIATED = "mapcmds_car_hit_rebound_target_instantiated";
    
    /// <summary>
    /// 路牌实例化完成
    /// </summary>
    public const string ROAD_SIGN_INSTANTIATED = "mapcmds_road_sign_instantiated";
    
    /// <summary>
    /// 隐藏换车图标
    /// </summary>
    public const string HIDE_CHANGE_CAR_BTN =  "mapcmds_hide_change_car_btn";
    
    /// <summary>
    /// 显示换车图标
    /// </summary>
    public const string SHOW_CHANGE_CAR_BTN = "mapcmds_show_change_car_btn";
    
    /// <summary>
    /// 查找绑定的机关
    /// </summary>
    public const string FIND_BIND_MODEL = "mapcmds_find_bind_model";

    /// <summary>
    /// 引导飞往工坊出现气泡特效
    /// </summary>
    public const string SHOW_GUIDE_FLY_TO_GARAGE_BTN_EFFECT = "mapcmds_show_guide_fly_to_garage_btn_effect";
    
    /// <summary>
    /// 地图提示找出道具或者风火轮按钮跳到工坊入口音效播放
    /// </summary>
    public const string PLAY_GARAGE_HINT_EFFECT = "mapcmds_play_garage_hint_effect";
    
    /// <summary>
    /// 地图提示找出道具或者风火轮按钮跳到工坊入口音效停止
    /// </summary>
    public const string STOP_GARAGE_HINT_EFFECT = "mapcmds_stop_garage_hint_effect";
    
    /// <summary>
    /// 切换音轨
    /// </summary>
    public const string SWITCH_AUDIO_TRACK = "mapcmds_switch_audio_track";

    /// <summary>
    /// 暂停地图背景音乐
    /// </summary>
    public const string PAUSE_MAP_BGM = "mapcmds_pause_map_bgm";

    /// <summary>
    /// 取消暂停地图背景音乐
    /// </summary>
    public const string UNPAUSE_MAP_BGM = "mapcmds_unpause_map_bgm";

    /// <summary>
    /// 完成指定任务
    /// </summary>
    public const string FINISH_TASK = "mapcmds_finish_task"; 
    
    /// <summary>
    /// 显示任务图标
    /// </summary>
    public const string SET_SHOW_TASK = "mapcmds_set_show_task"; 

    /// <summary>
    /// 注册找道具指引
    /// </summary>
    public const string REGISTER_FIND_PROP_HINT = "mapcmds_register_find_prop_hint";

    /// <summary>
    /// 音轨调大
    /// </summary>
    public const string CHANGE_AUDIO_VOLUEM = "mapcmds_change_audio_volume";
}
}
