/*
 * Paired command keys for showing and hiding an image box, each with its own value.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5916
{
    public static class Interaction_0x5916Cmds
    {
        public const string  SHOW_IMAGEBOX   = "interaction_0x5916cmds_show_imagebox";
        public const string  HIDE_IMAGEBOX   = "interaction_0x5916cmds_hide_imagebox";
    }
}
