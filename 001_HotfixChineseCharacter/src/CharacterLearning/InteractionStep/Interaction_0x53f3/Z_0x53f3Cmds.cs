/*
 * Command keys for a progress display and a slide: init, show, hide, move to a percent, and init
 * slide. As const strings, their values are compiled into each caller.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53f3
{
    public static class Z_0x53f3Cmds
    {
        public const string    INIT_PROGRESS   = "z_0x53f3cmds_init_progress";
        public const string    SHOW_PROGRESS   = "z_0x53f3cmds_show_progress";
        public const string    HIDE_PROGRESS   = "z_0x53f3cmds_hide_progress";
        public const string    MOVE_TO_PERCENT = "z_0x53f3cmds_move_to_percent";
        public const string    INIT_SLIDE      = "z_0x53f3cmds_init_slide";
    }
}
