/*
 * One command key; its string equals Interaction_0x5317Cmds.SHOW_COMPASS, so the two compare
 * equal.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5357
{
    public static class Interaction_0x5357Cmds
    {
        public const string    SHOW_COMPASS              = "interaction_0x4e1ccmds_show_compass";
    }
}
