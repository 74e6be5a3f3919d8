/*
 * Spear-making steps with explicit values; None = 2 follows both steps.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77db
{
    public enum MaoSpearStepType
    {
        CutTreeBranch=0,
        PutSpearhead=1,
        None=2
    }
}
