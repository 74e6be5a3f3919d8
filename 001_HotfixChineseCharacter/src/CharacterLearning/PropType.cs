namespace Hotfix.ChineseCharacter.CharacterLearning 
{
    /// <summary>
    /// 文字类型
    /// </summary>
    public enum PropType
    {
        /// <summary>
        /// None is zero, the default text type.
        /// </summary>
        None,
        // 生字
        Character,
        //单词
        SinglePhrase,
        //词语
        DoublePhrase,
        //句子
        Sentence,
    }
}
