/*
 * Tip states of a download button; None is 0, then 1 to 4.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 下载按钮提示状态
    /// </summary>
    public enum DownloadButtonTipState
    {
        None = 0,
        初始状态,
        开始状态,
        等待中,
        下载完成,
    }
}
