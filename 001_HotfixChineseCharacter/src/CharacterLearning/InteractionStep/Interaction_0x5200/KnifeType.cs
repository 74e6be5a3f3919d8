/*
 * Names three knife kinds, with Sea as the zero default.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5200
{
    public enum KnifeType
    {
        Sea,
        Beach,
        SunUnbrella,
    }
}
