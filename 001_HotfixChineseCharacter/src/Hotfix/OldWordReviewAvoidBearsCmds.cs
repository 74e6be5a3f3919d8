/*
 * Three const string identifiers prefixed oldWordreviewavoidbearscmds_ with an uppercase W. String
 * == is case-sensitive, so a lowercase spelling would not match.
 */
using XPI;

namespace Hotfix
{
    public static class OldWordReviewAvoidBearsCmds
    {
        /// <summary>
        /// 生成障碍物
        /// </summary>
        public const string SPAWN_PROP = "oldWordreviewavoidbearscmds_spawn_prop";

        /// <summary>
        /// 隐藏障碍物
        /// </summary>
        public const string HIDE_PROP = "oldWordreviewavoidbearscmds_hide_prop";

        /// <summary>
        /// 进度提升
        /// </summary>
        public const string PROGRESS_UP = "oldWordreviewavoidbearscmds_progress_up";
    }
}
