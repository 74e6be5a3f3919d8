/*
 * Food kinds with explicit values Corn = 0 through Pumpkin = 3, and None = 4.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77ed
{
    public enum DuanFoodType
    {
        Corn=0,    //玉米

        Carrot=1,  //胡萝卜
        
        Eggplant=2, //茄子(鱼)

        Pumpkin=3,  //南瓜

        None=4,

    }
}
