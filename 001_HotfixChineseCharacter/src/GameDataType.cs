namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 数据配置类型
    /// </summary>
    public enum GameDataType
    {
        /// <summary>
        /// None is 0. The other types count up in the order listed, so a new type must go at the
        /// end.
        /// </summary>
        None,

        /// <summary>
        /// 学习数据
        /// </summary>
        learningdata,

        /// <summary>
        /// 新手数据
        /// </summary>
        guidedata,

        /// <summary>
        /// 游戏数据
        /// </summary>
        gamedata,

        /// <summary>
        /// 家园数据
        /// </summary>
        homelanddata,

        /// <summary>
        /// 拓展数据
        /// </summary>
        extensiondata,

        /// <summary>
        /// 公用数据
        /// </summary>
        commondata,
        
        /// <summary>
        /// Added after the commondata type.
        /// </summary>
        newHomelanddata,
        
        trainData,
        
        coursedata,
        
        lessondata,
        
         connectcoursedata,
    }
}
