/*
 * Three rubbish kinds, with 塑料瓶 as the zero default.
 */
namespace Hotfix.ChineseCharacter
{
    public enum RubbishType
    {
        塑料瓶,
        易拉罐,
        苹果核
    }
}
