namespace Hotfix
{
/// <summary>
/// FADE_TOOL and REVERT_FADE_TOOL here are distinct strings from the fields with the same names in
/// DIYVehicleCmds. A listener for one does not receive the other.
/// </summary>
public static class DIYDecorationCmds
{
    /// <summary>
    /// 在工坊给装饰界面准备好需要加载的数据
    /// </summary>
    public const string INIT_ITEMS = "diydecorationcmds_init_items";

    /// <summary>
    /// 切换到装饰界面
    /// </summary>
    public const string ENTER_DECORATION = "diydecorationcmds_enter_decoration";

    /// <summary>
    /// 离开装饰界面
    /// </summary>
    public const string LEAVE_DECORATION = "diydecorationcmds_leave_decoration";
    
    /// <summary>
    /// 保存DIY车辆中贴花的位置旋转缩放
    /// </summary>
    public const string SAVE_DECAL_DATA = "diydecorationcmds_save_decal_data";

    /// <summary>
    /// 贴花工具变为调整状态
    /// </summary>
    public const string FADE_TOOL = "diydecorationcmds_fade_tool";
    
    /// <summary>
    /// 贴花工具变为未选中状态
    /// </summary>
    public const string REVERT_FADE_TOOL = "diydecorationcmds_revert_fade_tool";
}
}
