/*
 * Command key for a hat item entering a trigger, plus the hat colours.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5343
{
    public static class Interaction_0x5343Cmds
    {
        public const string  HAT_ITEM_TRIGGER_ENTER  = "interaction_0x5343cmds_hat_item_trigger__enter";
    }

    public enum Qian_HatsType
    {
        Pink = 0,
        Blue = 1,
        Yellow = 2,
        /// <summary>
        /// None is 3, after the three colours.
        /// </summary>
        None = 3,
        
    }
}
