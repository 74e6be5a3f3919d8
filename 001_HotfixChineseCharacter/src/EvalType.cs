namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 评估类型
    /// </summary>
    public enum EvalType
    {
        /// <summary>
        /// 英文单词评估
        /// </summary>
        EnglishWord,

        /// <summary>
        /// 中文单字评估
        /// </summary>
        ChineseWord,

        /// <summary>
        /// 英文句子评估
        /// </summary>
        EnglishSentence,

        /// <summary>
        /// 中文句子评估
        /// </summary>
        ChineseSentence,
    }
}
