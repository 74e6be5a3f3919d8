/*
 * Item kinds implicitly numbered Orange = 0, Rock = 1, Right = 2, None = 3.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91cc
{
    public enum FallIntoHoleItemType
    {
        Orange,
        Rock,
        Right,
        None
    }
}
