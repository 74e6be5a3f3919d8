namespace Hotfix
{
/// <summary>
/// FADE_TOOL and REVERT_FADE_TOOL have the same names and comments as in DIYDecorationCmds. They
/// use the "diyvehiclecmds_" prefix, however, so each class's messages reach only their own
/// listeners.
/// </summary>
public static class DIYVehicleCmds
{

    /// <summary>
    /// 卸载当前选择的外壳
    /// </summary>
    public const string UNINSTALL_SELECT_SHELL = "diyvehiclecmds_uninstall_select_shell";
    
    /// <summary>
    /// 安装当前选择的外壳
    /// </summary>
    public const string INSTALL_SELECT_SHELL = "diyvehiclecmds_install_select_shell";
    
    /// <summary>
    /// 卸载当前选择的轮子
    /// </summary>
    public const string UNINSTALL_SELECT_WHEEL = "diyvehiclecmds_uninstall_select_wheel";
    
    /// <summary>
    /// 安装当前选择的轮子
    /// </summary>
    public const string INSTALL_SELECT_WHEEL = "diyvehiclecmds_install_select_wheel";

    /// <summary>
    /// 工具闪烁
    /// </summary>
    public const string BLINK_TOOL = "diyvehiclecmds_blink_tool";
    
    /// <summary>
    /// 判断当前组装展示界面是否出现跳过按钮
    /// </summary>
    public const string JUDGE_SHOW_STEP_BTN = "diyvehiclecmds_judge_show_step_btn";

    /// <summary>
    /// 贴花工具变为调整状态
    /// </summary>
    public const string FADE_TOOL = "diyvehiclecmds_fade_tool";
    
    /// <summary>
    /// 贴花工具变为未选中状态
    /// </summary>
    public const string REVERT_FADE_TOOL = "diyvehiclecmds_revert_fade_tool";
}
}
