namespace Hotfix.ChineseCharacter.ParentCenter
{
    /// <summary>
    /// Skip setting saved in LearningSkipState: 0 always shows skip, 1 only on a repeat play,
    /// 2 never.
    /// </summary>
    public enum DisplayLearningDetailChoice
    {
        始终可跳过 = 0,
        学习后可跳过 = 1,
        始终不可跳过 = 2
    }
}
