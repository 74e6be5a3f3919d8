/*
 * Grass positions implicitly numbered RightUp = 0 through RightDown1 = 5, plus one mask-change
 * command key.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x770b
{
    public enum GrassPosType
    {
        RightUp,
        LeftUp,
        
        LeftDown,
        LeftDown1,
        
        RightDown,
        RightDown1,
    }
    
    public static class Z_0x770bCmds
    {
        public const string MASK_CHANGE   = "z_0x770bcmds_mask_change";
    }
}
