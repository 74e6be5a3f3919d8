/*
 * Places an AR session can be entered from, valued 0 to 2.
 */
namespace Hotfix.ChineseCharacter
{
    public enum ArEntryType
    {
        欢迎界面,
        汉字复习,
        大地图,
    }
}
