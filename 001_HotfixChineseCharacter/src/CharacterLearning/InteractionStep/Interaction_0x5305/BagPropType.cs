/*
 * Five bag props with explicit values, Book = 0 through Ruler = 4.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5305
{
    public enum BagPropType
    {
        Book = 0,
        Eraser = 1,
        Bomb=2,
        Ink=3,
        Ruler=4,
    }
}
