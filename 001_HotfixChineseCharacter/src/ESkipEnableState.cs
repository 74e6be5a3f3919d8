namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 学习跳过设置 (StorageBabyInfoProxy.LearningSkipState: 0 skips always, 1 only on a replay)
    /// </summary>
    public enum ESkipEnableState
    {
        Enable = 0,
        OnRepeat = 1,
    }
}
