/*
 * Game steps with explicit values; None = 3 follows the three steps.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f00
{
    public enum Kai_OpenGameStepType
    {
        选择花种子=0,
        浇水=1,
        施生长剂=2,
        None=3
    }
}
