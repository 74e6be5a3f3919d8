/*
 * Three wound states with explicit values 0 to 2, in declaration order.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5934
{
    
    //伤口的状态
    public enum WoundState
    { 
             
        脏伤口        = 0,

        干净伤口       = 1,

        小伤口        = 2,
       
    }
}
