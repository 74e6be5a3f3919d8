/*
 * Five dot object kinds, IceCube = 0 through Orange = 4.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672f
{
    public enum DotObjectType
    {
        IceCube = 0, Candy = 1, Carrot = 2, Feather = 3, Orange = 4,
    }
}
