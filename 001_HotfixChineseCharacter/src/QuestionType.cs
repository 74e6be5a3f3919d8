/*
 * Two question kinds, with 听音辨字 as value zero.
 */
namespace Hotfix.ChineseCharacter
{
    public enum QuestionType
    {
        听音辨字,
        听音组词
    }
}
