namespace Hotfix
{
/// <summary>
/// The trigger messages report entering and leaving the area. The hide and show messages act on the
/// targets, and they pair the same way as the trigger messages.
/// </summary>
public static class EnterAreaHideTargetsCmds
{
	/// <summary>
	/// 触发器进入
	/// </summary>
	public const string ENTER_TRIGGER = "enterareahidetargetscmds_enter_trigger";
	
	/// <summary>
	/// 触发器退出
	/// </summary>
	public const string EXIT_TRIGGER = "enterareahidetargetscmds_exit_trigger";

	/// <summary>
	/// 需目标隐藏
	/// </summary>
	public const string HIDE_TRIGGER_TARGETS = "enterareahidetargetscmds_hide_trigger_targets";
	
	/// <summary>
	/// 需目标显示
	/// </summary>
	public const string SHOW_TRIGGER_TARGETS = "enterareahidetargetscmds_show_trigger_targets";
}
}
