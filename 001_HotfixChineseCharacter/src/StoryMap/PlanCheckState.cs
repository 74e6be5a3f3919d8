namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// The learning-plan request kept in TempData under "ClickLearningPlanButton": Default (0)
    /// means no plan check is pending; any other value is the grade the plan window opens with.
    /// </summary>
    public enum PlanCheckState
    {
        Default = 0,
    }
}
