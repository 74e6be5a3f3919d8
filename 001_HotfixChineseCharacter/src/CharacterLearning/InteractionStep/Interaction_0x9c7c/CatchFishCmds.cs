/*
 * One command key for entering the big fish; its value is prefixed catchfishcmds.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9c7c
{
    public static class CatchFishCmds
    {
        public const string    ENTER_BIG_FISH              = "catchfishcmds_enter_big_fish";
    }
}
