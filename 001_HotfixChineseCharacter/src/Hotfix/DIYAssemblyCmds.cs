namespace Hotfix
{
/// <summary>
/// DIY工坊组装界面消息命令
/// </summary>
public static class DIYAssemblyCmds
{
    /// <summary>
    /// 隐藏当前闪烁外壳拼图并且生成下个尚未选择外壳的拼图
    /// </summary>
    public const string CHANGE_AND_BLINK_SHELL = "diyassemblycmds_change_and_blink_shell";
    
    /// <summary>
    /// 隐藏当前闪烁轮子拼图并且生成下个尚未选择轮子的拼图
    /// </summary>
    public const string CHANGE_AND_BLINK_WHEEL = "diyassemblycmds_change_and_blink_wheel";
    
    /// <summary>
    /// 生成闪烁指引
    /// </summary>
    public const string SET_SHOW_ASSEMBLY_UI = "diyassemblycmds_set_show_assembly_ui";
    
    /// <summary>
    /// 显示或隐藏确认按钮
    /// </summary>
    public const string SETSHOWSUREBTN = "diyworkshopcmds_set_show_sure_btn";
    
    /// <summary>
    /// 生成未选择的外壳
    /// </summary>
    public const string GENERATE_UNSELECTED_SHELL = "diyassemblycmds_generate_unselected_shell";
    
    /// <summary>
    /// 生成未选择的轮子
    /// </summary>
    public const string GENERATE_UNSELECTED_WHEEL = "diyassemblycmds_generate_unselected_wheel";

    /// <summary>
    /// 加载当前已选择零件闪烁动画
    /// </summary>
    public const string LOAD_SELECT_ITEM_BLINK = "diyassemblycmds_load_select_item_blink";
    
    /// <summary>
    /// 停止当前已选择零件闪烁动画
    /// </summary>
    public const string STOP_SELECT_ITEM_BLINK = "diyassemblycmds_stop_select_item_blink";
}
}
