/*
 * Holds message keys for writing cards: initialising a UI card, finishing one card, sending a
 * character effect, and starting automatic writing of a character.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5199
{
    public static class Interaction_0x5199Cmds 
    {
        public const string INIT_UI_CARD = "interaction_0x5199_init_ui_card";
        public const string FINISH_ONE_CARD = "interaction_0x5199_finish_one_card";
        public const string SEND_CHARACTER_EFFECT = "interaction_0x5199_send_character_effect";

        /// <summary>
        /// 自动写字
        /// </summary>
        public const string AUTO_WRITE = "interaction_0x5199_auto_write";
    }
}
