/*
 * One command key, DESTORY_WOOD, whose value uses the same spelling.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6728
{
    public static class Z_0x6728Cmds
    {
        public const string DESTORY_WOOD   = "z_0x6728cmds_destory_wood";
    }
}
