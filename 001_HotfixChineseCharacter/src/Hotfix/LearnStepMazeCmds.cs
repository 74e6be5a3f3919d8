/*
 * Holds seven const string identifiers: four switch values prefixed learnstepmazecmds_, then three
 * merge and tween values.
 */
using XPI;

namespace Hotfix
{
	public static class LearnStepMazeCmds
	{
		public const string GUIDE_SWITCH = "learnstepmazecmds_guide_switch";

		public const string OTHER_OBSTACLE_SWITCH = "learnstepmazecmds_other_obstacle_switch";

		public const string PROP_OBSTACLE_SWITCH = "learnstepmazecmds_prop_obstacle_switch";

		public const string MOVE_SWITCH = "learnstepmazecmds_move_switch";

		/// <summary>
		/// This value and the two after it use the learnstepdisplaycmds_ prefix, yet none equals a
		/// LearnStepDisplayCmds value.
		/// </summary>
		public const string DO_MERGE = "learnstepdisplaycmds_do_merge";

		public const string MERGE_WRONG = "learnstepdisplaycmds_merge_wrong";

		public const string KILL_OTHER_SHAKE_TWEEN = "learnstepdisplaycmds_kill_other_shake_tween";
	}
}
