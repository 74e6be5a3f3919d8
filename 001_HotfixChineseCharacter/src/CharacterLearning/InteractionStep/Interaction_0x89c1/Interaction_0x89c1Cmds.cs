/*
 * Paired command keys to show and hide the guide finger; the two values differ only in show and
 * hide.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89c1
{
    public static class Interaction_0x89c1Cmds
    {
        public const string    SHOW_GUIDE_FINGER              = "interaction_0x89c1cmds_show_guide_finger";
        
        public const string    HIDE_GUIDE_FINGER              = "interaction_0x89c1cmds_hide_guide_finger";
    }
}
