namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// 精灵训练流程类型
    /// </summary>
    public enum TrainingLinkType
    {
        /// <summary>
        /// None is 0, the value an unset field holds before any training step starts.
        /// </summary>
        None,
        StartTraining,  //游戏开始
        PauseTraining,  //游戏暂停 
        WaitGuideComplete,  //开启引导
        GuideComplete,  //引导关闭
        CompleteTraining,   //完成当前训练步骤
    }
}
