/*
 * Five const string identifiers share the interaction_0x77dbcmds_ prefix. They are compiled into
 * each caller, so edits need those callers rebuilt.
 */
using XPI;

namespace Hotfix
{
	public static class Interaction_0x77dbCmds
	{
		public const string CHANGE_TO_STEP_STATE = "interaction_0x77dbcmds_change_to_step_state";

		public const string GAME_OVER_METHOD = "interaction_0x77dbcmds_game_over_method";

		public const string ARROW_SHOW_OR_HIDE = "interaction_0x77dbcmds_arrow_show_or_hide";

		public const string CAMERA_MOVE_TO_POINT = "interaction_0x77dbcmds_camera_move_to_point";

		public const string CUT_SCREEN_EFFECT_SHOW = "interaction_0x77dbcmds_cut_screen_effect_show";
	}
}
