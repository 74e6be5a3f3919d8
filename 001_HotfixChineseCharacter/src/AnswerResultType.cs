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
        /// <summary>
        /// 强制通过：不答题直接算通过（送出复习结束事件）
        /// </summary>
        强制通过,
        /// <summary>
        /// 直接结算：最后一个字直接进入结算
        /// </summary>
        直接结算,
    }
}
