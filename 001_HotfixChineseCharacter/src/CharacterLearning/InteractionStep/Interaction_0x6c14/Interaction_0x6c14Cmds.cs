/*
 * Command keys to hide and to pause the pointer, each with its own value.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c14
{
    public static class Interaction_0x6c14Cmds
    {
        public const string HIDE_POINTER   = "interaction_0x6c14cmds_hide_pointer";
        public const string PAUSE_POINTER  = "interaction_0x6c14cmds_pause_pointer";
    }
}
