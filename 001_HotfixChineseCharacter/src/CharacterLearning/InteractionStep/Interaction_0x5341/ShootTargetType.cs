/*
 * Two shoot target kinds with explicit values: Character = 0, Fruit = 1.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5341
{
    public enum ShootTargetType
    {
        Character=0,
        Fruit=1,
    }
}
