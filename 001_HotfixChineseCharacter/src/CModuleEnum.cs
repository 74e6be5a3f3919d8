namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Course step types beyond the literacy steps (CCOURSE_STEP_ID 0..2). 写字专项Over is stored
    /// when a write-special course's video step ends; nothing fixes its number, so it is the next
    /// one after the writing step.
    /// </summary>
    public enum CModuleEnum
    {
        写字专项Over = 3,
    }
}
