/*
 * Two const string identifiers, both prefixed interaction_0x5e03cmds_, with no state or logic.
 */
using XPI;

namespace Hotfix
{
	public static class Interaction_0x5e03Cmds
	{
		public const string CHANGE_TIP_DATA = "interaction_0x5e03cmds_change_tip_data";
		
		public const string HIDE_TIP = "interaction_0x5e03cmds_hide_tip";
	}
}
