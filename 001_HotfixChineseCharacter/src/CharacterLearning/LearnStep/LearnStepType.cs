namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{

    /// <summary>
    /// None is 8; values are explicit, so stored numbers stay stable. The recognise-only types
    /// after it skip the 学 card (CardAnimationWidget hides it for them).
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
        None=8,
        认字_切图_跳过学环节 = 9,
        认字_切图_跳过拼环节 = 10,
        认字_跳过学左拼读环节 = 11,
        认字_跳过学右拼读环节 = 12,
        认字_跳过学环节 = 13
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
