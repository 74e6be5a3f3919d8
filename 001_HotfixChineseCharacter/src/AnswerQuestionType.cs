/*
 * Question types for answer rounds; NULL is pinned to -1, so it never collides with the implicit
 * values counting up from 0.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 题目类型
    /// </summary>
    public enum AnswerQuestionType
    {
        听音辨字 = 0,
        看图识字,
        听音组词,

        其他,
        象形字, //识字443课有象形字，但是这一课有些特殊，所以，我们需要在数据表中设置题目类型为象形字，来策划的要求，发布没有声音，不用播放音频

        听音辫字判断, //识字737课

        //词句题目类型
        看图填词,
        听音填词,
        看图选词,
        听音选词,
        选字填句,
        选词填句,
        特殊填词,
        NULL = -1,
    }
}
