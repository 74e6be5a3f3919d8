/*
 * Command keys for segment unit testing: answer panel, progress bar, mask animation, finish and
 * success effects, and hiding the top center. Each key is prefixed "segmentunittestingcmds_".
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public static class SegmentUnitTestingCmds
    {
        public const string SHOW_ANSWER_PANEL = "segmentunittestingcmds_show_answer_panel";
        /// <summary>
        /// INIT_ANSWER_PANEL is its own key; the order in which constants are declared sets no
        /// order of calls.
        /// </summary>
        public const string INIT_ANSWER_PANEL = "segmentunittestingcmds_init_answer_panel";
        public const string HIDE_ANSWER_PANEL = "segmentunittestingcmds_hide_answer_panel";
        public const string INIT_PROGRESS_BAR = "segmentunittestingcmds_init_progress_bar";
        public const string UPDATE_PROGRESS_BAR = "segmentunittestingcmds_update_progress_bar";
        /// <summary>
        /// EFFECT_TRAIL_UPDATE_PROGRESS_BAR is a separate string from UPDATE_PROGRESS_BAR, so
        /// matching one never matches the other.
        /// </summary>
        public const string EFFECT_TRAIL_UPDATE_PROGRESS_BAR = "segmentunittestingcmds_effect_trail_update_progress_bar";
        public const string SHOW_FINISH_EFFECT = "segmentunittestingcmds_show_finish_effect";
        public const string SHOW_MASK_ANIMATION = "segmentunittestingcmds_show_mask_animation";
        public const string INIT_MASK_ANIMATION = "segmentunittestingcmds_init_mask_animation";
        public const string SHOW_SUCCESS_EFFECT = "segmentunittestingcmds_show_success_effect";
        public const string HIDE_TOP_CENTER = "segmentunittestingcmds_hide_top_center";
    }
}
