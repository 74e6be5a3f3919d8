/*
 * One command key for showing a character effect, with a unique value.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625
{
    public static class Interaction_0x6625Cmds
    {
        public const string SHOW_CHARACTER_EFFECT   = "interaction_0x6625cmds_show_character_effect";
    }
}
