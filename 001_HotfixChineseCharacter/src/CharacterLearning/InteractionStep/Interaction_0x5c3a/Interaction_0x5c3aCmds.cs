/*
 * Ruler colours 0 to 3, and ruler fragments from One = 0 to Three = 2.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c3a
{
    public enum RulerColorType
    {
        PurPle=0,
        Pink=1,
        Blue=2,
        Green=3,
        
    }
    
    public enum RulerFragmentType
    {
        One=0,
        Two=1,
        Three=2,
    }
}
