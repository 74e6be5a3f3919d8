/*
 * Five const string identifiers for a display panel and its mask, all prefixed
 * learnstepdisplaycmds_. LearnStepMazeCmds also uses that prefix for three of its values.
 */
using XPI;

namespace Hotfix
{
	public static class LearnStepDisplayCmds
	{
		public const string SHOW_DISPLAY_PANEL = "learnstepdisplaycmds_show_display_panel";

		public const string HIDE_DISPLAY_PANEL = "learnstepdisplaycmds_hide_display_panel";

		public const string HIDE_MASK = "learnstepdisplaycmds_hide_mask";


		public const string UP_HIDE_DISPLAY_PANEL = "learnstepdisplaycmds_up_hide_display_panel";

		public const string DISPLAY_PANEL_FINISH = "learnstepdisplaycmds_display_panel_finish";


	}
}
