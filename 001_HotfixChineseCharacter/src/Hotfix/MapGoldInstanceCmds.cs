namespace Hotfix
{
/// <summary>
/// 机关命令
/// </summary>
public static class MapGoldInstanceCmds
{
    /// <summary>
    /// 触发器进入
    /// </summary>
	public const string TRIGGER_ENTER = "mapgoldinstancecmds_trigger_enter";

	/// <summary>
	/// 实例化
	/// </summary>
	public const string INSTANCE = "mapgoldinstancecmds_instance";

	/// <summary>
	/// 显示
	/// </summary>
	public const string SHOW = "mapgoldinstancecmds_show";
}
}
