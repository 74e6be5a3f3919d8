/*
 * One command key for showing decoration, unique within this class.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c7d
{
    public static class Interaction_0x6c7dCmds
    {
        public const string SHOW_DECORATE   = "interaction_0x6c7dcmds_show_decorate";
    }
}
