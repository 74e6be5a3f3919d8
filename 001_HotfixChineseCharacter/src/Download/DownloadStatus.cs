/*
 * Waiting is set to 0, so a zero-initialised status reads as Waiting, and Done is 2.
 */
namespace Hotfix.ChineseCharacter.Download
{
    public enum DownloadStatus
    {
        Waiting = 0,
        Downloading,
        Done,
        
    }
}
