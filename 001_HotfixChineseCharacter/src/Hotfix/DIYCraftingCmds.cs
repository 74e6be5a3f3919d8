namespace Hotfix
{
/// <summary>
/// Each value starts with "diycraftingcmds_", which keeps these keys apart from keys with the same
/// name in other command classes.
/// </summary>
public static class DIYCraftingCmds
{
    /// <summary>
    /// 选择工具
    /// </summary>
    public const string SELECT_VEHICLE_TOOL = "diycraftingcmds_select_vehicle_tool";

    /// <summary>
    /// 切换去装饰界面
    /// </summary>
    public const string LEAVE_CRAFTING = "diycraftingcmds_leave_crafting";

    /// <summary>
    /// 杀死音效tween动画
    /// </summary>
    public const string KILL_AUDIO_TWEEN = "diycraftingcmds_kill_audio_tween";
}
}
