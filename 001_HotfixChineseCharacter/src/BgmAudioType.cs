namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Bgm对应的音频类型，数值越大表示优先级越高
    /// </summary>
    public enum BgmAudioType
    {
        /// <summary>
        /// Larger values rank higher in priority, per the summary. Where a member is placed decides
        /// its priority, and NotControl is the highest.
        /// </summary>
        None,
        /// <summary>
        /// 大地图场景
        /// </summary>
        MapScene,
        
        /// <summary>
        /// BOSS战音乐、训练打精灵（3个）
        /// </summary>
        Battle,
        
        /// <summary>
        /// 字卡抽卡场景音乐、抽未知礼物
        /// </summary>
        Training,
        
        /// <summary>
        /// 课外拓展
        /// </summary>
        WordTable,
        
        AdvanceReading,
        
        Homeland,
        
        AgeReading,
        
        NotControl
        
    }
}
