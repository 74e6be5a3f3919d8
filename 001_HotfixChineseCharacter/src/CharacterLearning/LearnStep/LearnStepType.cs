namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{

    /// <summary>
    /// None at 8 is last; values are explicit, so stored numbers stay stable.
    /// </summary>
    public enum LearnType
    {
        敲冰块 = 0,
        拼字卡 = 1,
        碰碰车 = 2,
        拼图 = 3,
        收集卡片 = 4,
        迷宫虚影 = 5,
        钓鱼机 = 6,
        娃娃机 = 7,
        None=8
    }
    
    /// <summary>
    /// 选项类型
    /// </summary>
    public enum OptionType
    {
        /// <summary>
        /// Values 0 and 1 are explicit.
        /// </summary>
        群组选项 = 0,
        独立选项 = 1
    }

    /// <summary>
    /// 拼字卡类型
    /// </summary>
    public enum PuzzleStepType
    {
        拼图 = 0,
        拼句子 = 1,

    }

}
