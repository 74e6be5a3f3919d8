/*
 * Show and hide command keys for an image and for a guide finger; each pair has matching names but
 * distinct string values.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8
{
    public static class Interaction_0x60a8Cmds
    {
        public const string SHOW_IMAGE        = "interaction_0x60a8cmds_show_image";
        public const string HIDE_IMAGE       = "interaction_0x60a8cmds_hide_image";
        
        public const string SHOW_GUIDEFINGER        = "interaction_0x60a8cmds_show_guidefinger";
        public const string HIDE_GUIDEFINGER       = "interaction_0x60a8cmds_hide_guidefinger";
    }
}
