/*
 * Lists thirteen const string identifiers for the learn step, from data setup and start through
 * interaction init, start and over, to step over, skips and cheat hooks. Every value shares the
 * learnstepcmds_ prefix.
 */
using XPI;

namespace Hotfix
{
	/// <summary>
	/// LearnStepPuzzleCmds also uses the learnstepcmds_ prefix, so the prefix alone does not
	/// identify this class's values.
	/// </summary>
	public static class LearnStepCmds
	{

		/// <summary>
		/// InteractionStepCmds has a member with the same name, but the prefixes differ, so the two
		/// strings never compare equal.
		/// </summary>
		public const string SET_DATA_AND_PREPARE_LOADING = "learnstepcmds_set_data_and_prepare_loading";
		
		public const string START_LEARN_STEP = "learnstepcmds_start_learn_step";

		public const string LEARN_INTERACTION_INIT = "learnstepcmds_learn_interaction_init";

		public const string LEARN_INTERACTION_START = "learnstepcmds_learn_interaction_start";

		public const string LEARN_INTERACTION_OVER =  "learnstepcmds_learn_interaction_over";
		
		public const string LEARN_STEP_OVER =  "learnstepcmds_learn_step_over";

		public const string REMOVE_BLOCK_SELF = "learnstepcmds_remove_block_self";

		public const string REGISTER_INTERACTION =  "learnstepcmds_register_interaction";

		public const string CHEAT_TEST =  "learnstepcmds_cheat_test";

		public const string SKIP_LEARN_STEP =  "learnstepcmds_skip_learn_step";

		public const string SKIP_LEARN_VIDEO =  "learnstepcmds_skip_learn_video";

		public const string CHEAT_LOAD_VIDEO_FAIL =  "learnstepcmds_cheat_load_video_fail";
		
		public const string HIDE_SCENE_CARD =  "learnstepcmds_hide_scene_card";


	}
}
