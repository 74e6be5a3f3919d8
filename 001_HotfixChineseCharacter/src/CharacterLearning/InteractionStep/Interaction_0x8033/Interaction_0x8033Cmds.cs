/*
 * One command key for changing layers, with a unique value.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8033
{
    public static class Interaction_0x8033Cmds
    {
        public const string CHANGE_LAYERS = "interaction_0x8033cmds_change_layers";
    }
}
