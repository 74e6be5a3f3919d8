namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Steps of a connecting-course literacy lesson, as CStepInfo types: 0 character learning,
    /// 1 practice, 2 writing (CourseItemsWidget resumes by them; CourseWriteBlock stores 2).
    /// </summary>
    public enum CCOURSE_STEP_ID
    {
        LEARN = 0,
        EXERCISE = 1,
        WRITE = 2,
    }
}
