namespace Hotfix
{
/// <summary>
///  区域解锁，扩充地图解锁区域相关指令参数名
/// </summary>
public static class AreaUnlockCmds
{
	/// <summary>
	///  扩充地图界面地图
	/// </summary>
	public const string ADD_AREA = "areaunlockcmds_add_area";

	/// <summary>
	///  解锁区域按钮
	/// </summary>
	public const string UNLOCK_AREA = "areaunlockcmds_unlock_area";
    
    /// <summary>
    ///  解锁区域按钮文字小手和区域解锁特效准备
    /// </summary>
    public const string UNLOCK_AREA_READY = "areaunlockcmds_unlock_area_ready";

    /// <summary>
    ///  按下解锁区域按钮
    /// </summary>
    public const string PRESS_UNLOCK_AREA_BUTTON = "areaunlockcmds_press_unlock_area_button";
}
}
