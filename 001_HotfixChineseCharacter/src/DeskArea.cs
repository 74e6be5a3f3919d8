/*
 * Three desk regions, left to right, valued 0 to 2.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 桌面区域
    /// </summary>
    public enum DeskArea
    {
        左边区域 = 0,
        中间区域,
        右边区域,
    }
}
