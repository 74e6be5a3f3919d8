/*
 * Single command key, SET_COLLECT_MONEYBAY, with a value unique to this class.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b50
{
    public static class Z_0x5b50Cmds
    {
        public const string SET_COLLECT_MONEYBAY   = "z_0x5b50cmds_set_collect_moneybay";
    }
}
