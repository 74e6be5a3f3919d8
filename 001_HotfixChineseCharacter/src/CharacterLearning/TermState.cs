namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// State of a join-part term: the values are the JoinPartTitleLabelWidget.SetState modes
    /// (0 the one being learned, 1 locked, as Init leaves it, 2 learned).
    /// </summary>
    public enum TermState
    {
        Learning = 0,
        Locked = 1,
        Learned = 2
    }
}
