/*
 * Four const string identifiers for a fire move, a hit, and an hp bar's show and hide, all
 * prefixed oldWordreviewtreadmonstercmds_.
 */
using XPI;

namespace Hotfix
{
    public static class OldWordReviewTreadMonsterCmds
    {
        public const string FIRE_MOVE = "oldWordreviewtreadmonstercmds_fire_move";

        public const string SHOW_HP_BAR = "oldWordreviewtreadmonstercmds_show_hp_bar";

        public const string HIDE_HP_BAR = "oldWordreviewtreadmonstercmds_hide_hp_bar";

        public const string GET_HIT = "oldWordreviewtreadmonstercmds_get_hit";
    }
}
