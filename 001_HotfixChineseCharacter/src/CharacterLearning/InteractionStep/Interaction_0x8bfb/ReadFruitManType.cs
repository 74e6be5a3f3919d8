/*
 * Fruit kinds 0 to 3, matching ZuoFruitManType member for member in name and value.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bfb
{
    public enum ReadFruitManType
    {
        Watermelon   = 0,  //西瓜

        Orange     = 1,   //橙子

        Peach      = 2,   //桃子

        Apple      = 3,    //苹果
    }
}
