/*
 * Three pumpkin states with explicit values, 未发芽 = 0 to 长成 = 2.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x96e8
{
    public enum PumpkinState
    {
        未发芽=0,
        发芽=1,
        长成=2,
    }
    
    
}
