namespace Hotfix
{
/// <summary>
///  地图上道具相关命令
/// </summary>
public static class MapPropInstanceCmds
{
    /// <summary>
    /// 地图生成道具
    /// </summary>
    public const string SPAWN_MAP_PROP = "mappropinstancecmds_spawn_map_prop";
    
    /// <summary>
    /// 道具触发器进入
    /// </summary>
    public const string PROP_TRIGGER_ENTER = "mappropinstancecmds_prop_trigger_enter";

    /// <summary>
    /// 道具盒子加载显示物体
    /// </summary>
    public const string PROP_BOX_LOAD_SHOW_OBJ = "mappropinstancecmds_prop_box_load_show_obj";
    
    /// <summary>
    /// 道具盒子显示
    /// </summary>
    public const string PROP_BOX_SHOW = "mappropinstancecmds_prop_box_show";

    /// <summary>
    /// 显示完成
    /// </summary>
    public const string PROP_SHOW_COMPLETE = "mappropinstancecmds_prop_show_complete";
    
    /// <summary>
    /// 道具盒子显示完成
    /// </summary>
    public const string PROP_BOX_SHOW_COMPLETE = "mappropinstancecmds_prop_box_show_complete";
    
    /// <summary>
    /// 道具和没拿到之前有和拿到之后两种本质上相同的集气特效
    /// </summary>
    public const string PROP_COLLECT_EFFECT = "mappropinstancecmds_prop_collect_effect"; 
    
    /// <summary>
    /// 判断是不是找到了当前关卡的所有道具
    /// </summary>
    public const string JUDGE_FIND_ALL_PROP = "mappropinstancecmds_judge_find_all_prop";

    /// <summary>
    /// 找到剩余一个道具提示
    /// </summary>
    public const string SET_FIND_LASTER_PROP_INFO = "mappropinstancecmds_set_find_laster_prop_info";

    /// <summary>
    /// 找到所有道具播放提示气泡
    /// </summary>
    public const string FIND_ALL_PROPS_SHOW_UI = "mappropinstancecmds_find_all_props_show_ui";

    /// <summary>
    /// 地图首页进入赛车显示出工坊总按钮
    /// </summary>
    public const string GOTO_DIY_BTN_ENTER_SCREEN = "mappropinstancecmds_goto_diy_btn_enter_screen";
    
    /// <summary>
    /// 隐藏道具位置
    /// </summary>
    public const string HIDE_PROP_POS = "mappropinstancecmds_hide_prop_pos"; 
    
    /// <summary>
    /// 显示道具位置
    /// </summary>
    public const string SHOW_PROP_POS = "mappropinstancecmds_show_prop_pos"; 

    /// <summary>
    /// 设置道具上防止轨道绿光特效显示隐藏
    /// </summary>
    public const string SET_PROP_LIGHT_EFFECT = "mappropinstancecmds_set_prop_light_effect"; 

    /// <summary>
    /// 找到所有道具后显示去工坊大按钮
    /// </summary>
    public const string SHOW_GUIDE_GOTO_DIY_BTN = "mappropinstancecmds_show_guide_gotot_diy_btn";

    /// <summary>
    /// 获取当前地图上所有道具
    /// </summary>
    public const string GET_ALL_PROPS = "mappropinstancecmds_get_all_props";

    /// <summary>
    /// 抖动道具箱子
    /// </summary>
    public const string TIP_SHAKE_PROP = "mappropinstancecmds_tip_shake_prop";

    /// <summary>
    /// 移除道具字典中的道具
    /// </summary>
    public const string REMOVE_PROPS_DIC = "mappropinstancecmds_remove_props_dic";
}
}
