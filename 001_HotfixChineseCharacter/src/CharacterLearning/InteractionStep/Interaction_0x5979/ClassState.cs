/*
 * Four states with explicit values 0 to 3, named 她, 说, 木 and 红.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5979
{
    public enum ClassState
    {

        她        = 0,

        说       = 1,

        木        = 2,
        
        红        = 3,       
    }
}
