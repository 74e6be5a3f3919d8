/*
 * Shoe colours with explicit values, RedShoes = 0 through WhiteShoes = 3.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8d70
{
    public enum WalkShoesType
    {
        RedShoes=0,  //红色鞋
        GreenShoes=1,
        YellowShoes=2,
        WhiteShoes=3,
    }
}
