/*
 * Command keys for initialising the focus point, changing follow state and progress, showing or
 * hiding progress, and showing an effect; as const strings, their values are compiled into each
 * caller.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    public static class Z_0x524dCmds
    {
        public const string INIT_FOCUS_POINT        = "z_0x524dcmds_init_focus_point";
        public const string CHANGE_FOLLOW_STATE        = "z_0x524dcmds_change_follow_state";
        public const string CHANGE_PROGRESS        = "z_0x524dcmds_change_progress";
        public const string SHOW_PROGRESS        = "z_0x524dcmds_show_progress";
        public const string HIDE_PROGRESS        = "z_0x524dcmds_hide_progress";

        public const string SHOW_EFFECT        = "z_0x524dcmds_show_effect";
    }
}
