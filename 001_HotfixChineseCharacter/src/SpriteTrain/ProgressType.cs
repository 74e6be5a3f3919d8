/*
 * Two progress bar styles, where 数字进度条 = 0 is the default value.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public enum ProgressType
    {
        数字进度条 = 0,
        圆进度条 = 1,
    }
}
