/*
 * Holds one const string whose value carries only the rot_switch suffix after its prefix.
 */
using XPI;

namespace Hotfix
{
	public static class LearnStepAnglingMachineCmds
	{
		public const string START_LEARN_STEP_ANGLING_MACHINE_ROT_SWITCH = "learnstepanglingmachinecmds_rot_switch";
	}
}
