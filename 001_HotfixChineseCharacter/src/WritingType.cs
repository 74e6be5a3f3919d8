/*
 * Writing modes start at 1, so default(WritingType) matches neither member.
 */
namespace Hotfix.ChineseCharacter
{
    public enum WritingType
    {
        General = 1,//通用书写模式 
        Free = 2,//自由模式
    }
}
