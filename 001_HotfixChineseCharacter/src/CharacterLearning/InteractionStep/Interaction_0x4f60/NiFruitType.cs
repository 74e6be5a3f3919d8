/*
 * Fruit kinds; the declaration order is the child index ShowThinkContext shows.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f60
{
    public enum NiFruitType
    {
        Straw,
        Banana,
        Apple,
        Pear,
        Grape
    }
}
