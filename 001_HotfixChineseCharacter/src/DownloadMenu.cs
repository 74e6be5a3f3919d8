/*
 * Download menu tabs, valued 0 to 2 in declaration order.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 下载菜单
    /// </summary>
    public enum DownloadMenu
    {
        汉字课程 = 0,
        汉字训练,
        历史故事,
    }
}
