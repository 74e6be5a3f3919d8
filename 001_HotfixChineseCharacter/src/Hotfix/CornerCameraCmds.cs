namespace Hotfix
{
/// <summary>
/// Trigger enter and exit are separate message keys, so any listener must handle both to stay in
/// step.
/// </summary>
public static class CornerCameraCmds
{
	/// <summary>
	/// 触发器进入
	/// </summary>
	public const string TRIGGER_ENTER = "cornercameracmds_trigger_enter";
	
	/// <summary>
	/// 触发器退出
	/// </summary>
	public const string TRIGGER_EXIT = "cornercameracmds_trigger_exit";
}
}
