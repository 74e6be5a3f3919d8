namespace Hotfix
{
/// <summary>
/// DIY工坊组装展示界面消息命令
/// </summary>
public static class DIYDisplayCmds
{
    /// <summary>
    /// 跳过按钮按下消息
    /// </summary>
    public const string SKIP_BTN_DOWN = "diydisplaycmds_skip_btn_down";
    
    /// <summary>
    /// 跳过按钮起来消息
    /// </summary>
    public const string SKIP_BTN_UP = "diydisplaycmds_skip_btn_up";
    
    /// <summary>
    /// 调整背景透明度
    /// </summary>
    public const string CHANGE_BG_ALPHA = "diydisplaycmds_change_bg_alpha";
    
    /// <summary>
    /// 指定跳过当前零件(外壳或轮子)组装展示
    /// </summary>
    public const string SKIP_DISPLAY_PART = "diyworkshopcmds_skip_display_part";
}
}
