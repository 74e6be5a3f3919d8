/*
 * Four const string identifiers prefixed oldWordreviewrescuecmds_. Like the other old word review
 * classes, the prefix keeps an uppercase W.
 */
using XPI;

namespace Hotfix
{
    /// <summary>
    /// SPAWN_PROP shares its member name with OldWordReviewAvoidBearsCmds.SPAWN_PROP, but the
    /// prefixes differ, so the two strings are never equal.
    /// </summary>
    public static class OldWordReviewRescueCmds
    {
        /// <summary>
        /// 移动动马
        /// </summary>
        public const string MOVE_SPRINT = "oldWordreviewrescuecmds_move_sprint";
        /// <summary>
        /// 生成障碍物
        /// </summary>
        public const string SPAWN_PROP = "oldWordreviewrescuecmds_spwan_prop";
        
        /// <summary>
        /// 拖拽开关
        /// </summary>
        public const string DRAG_SWITCH = "oldWordreviewrescuecmds_drag_switch";

        /// <summary>
        /// 小马跑完
        /// </summary>
        public const string RUN_FINISH = "oldWordreviewrescuecmds_run_finish";
    }
}
