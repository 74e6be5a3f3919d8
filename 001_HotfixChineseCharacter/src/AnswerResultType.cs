namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 答题结果
    /// </summary>
    public enum AnswerResultType
    {
        /// <summary>
        /// Right is 0, wrong and unanswered follow.
        /// </summary>
        答对 = 0,
        答错,
        未答,
        
    }
}
