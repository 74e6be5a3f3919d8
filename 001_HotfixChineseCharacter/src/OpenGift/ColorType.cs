/*
 * Thirteen colour kinds valued 0 to 12, so default(ColorType) is 橙色.
 */
namespace Hotfix.ChineseCharacter.OpenGift
{
    public enum ColorType
    {
        橙色,
        红棕色,
        深紫色,
        淡紫色,
        粉色,
        蓝色,
        黄色,
        马车黄,
        绿色,
        棕色,
        红色,
        玫红色,
        白色,
    }
}
