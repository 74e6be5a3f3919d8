/*
 * Next-action kinds starting at Null = 0, and the five step states 认 = 0 through 练 = 4.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
    public enum ChangeNextActionType
    {
        Null = 0,
        翻页 = 1,
        写字 = 2,
        切镜头 = 3,
        推镜头 = 4,
    }

    public enum StepState
    {
        认 = 0,
        学 = 1,
        写 = 2,
        读 = 3,
        练 = 4,
    }
}
