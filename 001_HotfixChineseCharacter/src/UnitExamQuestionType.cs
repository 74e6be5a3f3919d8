/*
 * Exam question kinds, from 听音辨字 at 0 to 其他 at 9.
 */
namespace Hotfix.ChineseCharacter
{
    public enum UnitExamQuestionType
    {
        听音辨字,//0
        看图识字,
        听音辫字判断,
        听音填词,
        看图填词,
        看图选词,
        听音选词,
        选字填句,
        选词填句,
        其他
    }
}
