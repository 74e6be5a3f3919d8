namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// Animator trigger names of the level props, passed as ToString() to SetTrigger.
    /// </summary>
    public enum AnimatorName
    {
        Play,
        Idle,
        Open,
        Put,
        Shake
    }
}
