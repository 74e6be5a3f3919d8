/*
 * Two const string identifiers whose values use the learnstepcmds_ prefix shared with
 * LearnStepCmds.
 */
using XPI;

namespace Hotfix
{
	public static class LearnStepPuzzleCmds
	{
		public const string PUZZLE_DRAG_ERROR = "learnstepcmds_puzzle_drag_error";

		public const string PUZZLE_DRAG_GUIDE_SWITCH = "learnstepcmds_puzzle_drag_guide_switch";
	}
}
