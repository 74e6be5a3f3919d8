namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// TV-remote button groups of the course-plan window, passed as ints with the buttons: the
    /// back and previous-page buttons share area A, the next-page button sits in area C.
    /// </summary>
    public enum CursorArea
    {
        A,
        C,
    }
}
