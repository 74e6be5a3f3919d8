/*
 * Tracks the download state of a single segment: its total size, whether it is done, whether it
 * failed and how many bytes are in progress. The constructors set the done flag either from a
 * playability check on the current sub-app or from a state code where 1 means done. Progress
 * updates feed GetDownloadSize, which reports 0 after a failure, the full size once done, and the
 * in-progress byte count otherwise. DownloadFail, DeleteSeg and UpdateState reset the state
 * between attempts.
 */
using System;
using Babybus.Evo.SubAppSys;
using SuperDownload = Babybus.Evo.SubAppSys.SuperDownload;
namespace Hotfix.ChineseCharacter
{

public class DownloadFileData
{
    public string segName;
    public long   size;
    public bool   isDone;
    public Exception exception;
    public bool   isDownloadFailed;

    private long _downloading;
    
    public string[] SegNames => new []{ segName };

    public DownloadFileData(string seg, long fileSize, bool isCheckDownload)
    {
        segName = seg;
        size    = fileSize;
        // The playability check runs only when isCheckDownload is true; otherwise the segment
        // starts as not done.
        isDone  = isCheckDownload && SubAppMan.GetData(AppCore.SubAppID).CheckPlayable(seg);
        isDownloadFailed = false;
    }

    public DownloadFileData(string seg, long fileSize, int state)
    {
        segName  = seg;
        size     = fileSize;
        isDone   = state == 1;
        isDownloadFailed = false;
    }

    public void UpdateSize(long fileSize)
    {
        size = fileSize;
    }

    public void UpdateDownloadState(int state)
    {
        isDone = state == 1;
        if (state == 1)
        {
            //下载完关闭下载失败状态
            isDownloadFailed = false;
        }
    }

    public bool CheckIsDownloaded(bool isReCheck = false)
    {
        // The recheck only runs for a segment currently counted as downloaded, so it can clear
        // isDone but never set it.
        if (isReCheck && !isDownloadFailed && isDone)
        {
            isDone = SubAppMan.GetData(AppCore.SubAppID).CheckPlayable(segName);
        }
        return !isDownloadFailed && isDone;
    }

    public void DeleteSeg()
    {
        isDone           = false;
        exception        = null;
        isDownloadFailed = false;
        _downloading     = 0;
    }

    public void UpdateState()
    {
        if (isDownloadFailed)
        {
            DeleteSeg();
        }
    }

    public long GetDownloadSize()
    {
        if (isDownloadFailed)
        {
            return 0;
        }
        if (isDone)
        {
            return size;
        }
        else
        {
            return _downloading;
        }
    }

    public void Downloading(SuperDownload.IDownloadEntry entry)
    {
        // Progress is scaled by the total size and truncated to long, e.g. size 1000 at progress
        // 0.25 gives 250 bytes.
        _downloading = (long)(size * entry.Progress);
    }

    public void DownloadFail(Exception ex)
    {
        isDownloadFailed = true;
        exception        = ex;
        // Failure zeroes the progress, so GetDownloadSize reports 0 until a later state update
        // marks the segment done.
        _downloading     = 0;
    }
    
}
}
