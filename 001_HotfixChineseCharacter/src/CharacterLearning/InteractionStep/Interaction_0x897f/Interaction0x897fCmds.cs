/*
 * One show-compass key, with a value different from Interaction_0x5317Cmds.SHOW_COMPASS.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x897f
{
    public static class Interaction0x897fCmds
    {
        public const string    SHOW_COMPASS              = "interaction_0x897fcmds_show_compass";
    }
}
