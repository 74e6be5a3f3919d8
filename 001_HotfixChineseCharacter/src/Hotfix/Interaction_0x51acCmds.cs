/*
 * Holds three const string identifiers sharing the interaction_0x51accmds_ prefix; only their text
 * exists at runtime.
 */
using XPI;

namespace Hotfix
{
	public static class Interaction_0x51acCmds
	{
		public const string BALL_FLY_SHOW = "interaction_0x51accmds_ball_fly_show";
		
		public const string BALL_FLY_HIDE = "interaction_0x51accmds_ball_fly_hide";

		public const string SNOW_SCREEN_EFFECT_SHOW = "interaction_0x51accmds_snow_screen_effect_show";
	}
}
