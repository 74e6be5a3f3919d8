/*
 * Interaction kinds valued 0 to 14; positions 0 to 13 match WritingInteractionDescription, while
 * StaticSprite at 14 has no counterpart there.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public enum WritingInteractionType
    {
        MakeCake,
        Fishing,
        EatFood,
        PlayGift,
        AssemblyToy,
        MakeDrink,
        AssemblyToy_Modify,
        PlayGift_Modify,
        Painting,
        Embroider,
        DigSand,

        MagicLiquid,
        IceCream,
        Supermarket,
        StaticSprite,
    }
}
