/*
 * Fruit kinds 0 to 3; ReadFruitManType repeats the same names and values.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5750
{
    public enum ZuoFruitManType
    {
        Watermelon   = 0,  //西瓜

        Orange     = 1,   //橙子

        Peach      = 2,   //桃子

        Apple      = 3,   //苹果
    }
}
