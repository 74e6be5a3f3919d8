namespace Hotfix.ChineseCharacter.ParentCenter
{
    /// <summary>
    /// Download state of one tile on the parent center's offline-cache pages. None until the tile
    /// has checked its assets (a locked tile stays None).
    /// </summary>
    public enum ParentDownloadState
    {
        None,
        未下载,
        等待下载,
        下载中,
        下载完成
    }
}
