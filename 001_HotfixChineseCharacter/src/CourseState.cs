namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 幼小衔接课程的状态 (CourseData.courseState only rises: the next lesson, then the current one,
    /// then finished, as UI_Wnd_CoursePanelMediator numbers them 2 and 3)
    /// </summary>
    public enum CourseState
    {
        Next = 1,
        Current = 2,
        Finished = 3,
    }
}
