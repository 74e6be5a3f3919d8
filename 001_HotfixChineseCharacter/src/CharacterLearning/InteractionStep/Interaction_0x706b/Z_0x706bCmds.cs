/*
 * Command keys to show, hide and raise progress, mark the end of a raise, and initialise position;
 * each value is distinct.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x706b
{
    public static class Z_0x706bCmds
    {
        public const string SHOW_PROGRESS    = "z_0x706bcmds_show_progress";
        public const string HIDE_PROGRESS   = "z_0x706bcmds_hide_progress";
        public const string PROGRESS_UP     = "z_0x706bcmds_progress_up";
        public const string PROGRESS_UP_END = "z_0x706bcmds_progress_up_end";

        public const string INIT_POSITION = "z_0x706bcmds_init_position";
    }
}
