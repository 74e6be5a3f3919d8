/*
 * Two train parts, implicitly Carriage = 0 and Wheel = 1.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public enum TrainPartType
    {
        Carriage,

        Wheel
    }
}
