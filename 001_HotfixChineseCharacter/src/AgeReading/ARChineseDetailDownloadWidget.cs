/*
 * Tracks whether the segment resources of one checkpoint in the Chinese-knowledge detail view are
 * present, and downloads them. InitDownloadData must run first. Checkpoints 0 and 1000 are marked
 * downloaded outright. Other checkpoints take their segment names from SegmentProxy and count as
 * downloaded unless SegmentDownloadProxy reports that the list needs an update. A download goes
 * through a child SegmentDownloadWidget, which relays progress and completion, plus a notification
 * naming the segments. DownloadComplete turns the result into state, a toast and the completion
 * callback.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Hotfix.ChineseCharacter.AgeReading
{

/// <summary>
/// 汉语知识界面的下载状态
/// </summary>
public class ARChineseDetailDownloadWidget : ARDownloadWidget
{
    //目前仅用在汉语知识界面

    private SegmentProxy _segmentProxy;
    private SegmentDownloadProxy _segmentDownloadProxy;
    /// <summary>
    /// Segment names for the current checkpoint. They stay null for checkpoints 0 and 1000, which
    /// is why ForceSetDownloadFail checks for null.
    /// </summary>
    private string[] _segments;
    private SegmentDownloadWidget _downloadWidget;

    private int _checkPoint;
   
    
    protected ARChineseDetailDownloadWidget(Transform transform) : base(transform)
    {
    }

    protected override void Initialize()
    {
        base.Initialize();
        _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
        _segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
        // Replaces the base verification-success notification name with the one used by this
        // history detail view.
        _verificationSuccessCmd = "agereadingcmds_download_history_verify_success";
        
        _downloadWidget = AddWidget<SegmentDownloadWidget>(transform);
    }

    /// <summary>
    /// 数据初始化 一定要执行
    /// </summary>
    public void InitDownloadData(int checkPoint)
    {
        // Existing listeners are cleared; this view starts downloads through OnClickToDownload.
        Download_Button.onClick.RemoveAllListeners();
        //详情界面的进度条是自定义的 需要关闭默认背景  
        Download.GetComponent<Image>().enabled = false;
        if (checkPoint == 0 || checkPoint == 1000)
        {
            //分类 和 汉字起源不用下载直接进去
            _isDownload = true;
        }
        else
        {
            List<string> list = _segmentProxy.GetHistoryCharacterSegmentName(checkPoint);
            _segments = list.ToArray();
            _isDownload = !_segmentDownloadProxy.CheckNeedUpdateSegmentAll(list, false);
        }

        _checkPoint = checkPoint;

        if (!_isDownload)
        {
            InitMaterial($"chineseHistory{checkPoint}");
        }
        
        SetState(_isDownload);
    }

    public void OnClickToDownload()
    {
        XPI.Log.Info($"触发详情面板的下载 _checkPoint:{_checkPoint}");
        OnClickDownload();
    }
    
    public void StartDownloadAfterVerification()
    {
        // Resources that are already present are not downloaded again.
        if (_isDownload)
        {
            return;
        }
        XPI.Log.Info($"流量验证通过 开始下载  _checkPoint:{_checkPoint}");
        
        StartDownload();
    }
    protected override long GetDownloadSize()
    {
        return _segmentDownloadProxy.GetSegmentSize(_segments);
    }

    /// <summary>
    /// 外部强制控制失败
    /// </summary>
    public void ForceSetDownloadFail()
    {
        ResetProgressState();
        Download.SetActive(false);
        Progress.SetActive(false);

        if (_segments != null)
        {
            _downloadWidget?.ClearCallback();
        }
    }

    
    #region 图音区分
    protected override void DownloadAssets()
    {
        base.DownloadAssets();
        Download.SetActive(false);
        Progress.SetActive(true);

        // The child widget receives the segment names and the progress and completion callbacks
        // before the notification asks for those segments.
        _downloadWidget.Init(_segments, null, UpdateDownloadPress, DownloadDone);
        AppCore.Facade.SendNotification("segmentdownloadmanagecmds_download_segment", _segments);
    }
    
    private void DownloadDone(Exception exception)
    {
        DownloadComplete(exception == null, ChineseCharacterUtility.GetDownloadExTip(exception), "");
    }
    
    protected override void DownloadComplete(bool isSuc, string msg, string exceptMsg)
    {
        if (IsDisposed)
        {
            return;
        }

        if (isSuc)
        {
            _isDownload = isSuc;
            SetState(_isDownload);
        }
        else if(msg== "下载异常：无可下载内容，请重试")
        {
            // When the tip matches this exact text, the resources are treated as present: the
            // state becomes downloaded and isSuc is set true, so the callback reports success.
            XPI.Log.Info("下载好了 进去吧");
            _isDownload = true;
            SetState(_isDownload);
            isSuc = true;
        }
        else
        {
            //详情界面
            _isDownload = false;
            SetState(_isDownload);
            
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", msg);
        }
        
        // Runs on every path except a disposed widget, with the possibly corrected success flag.
        _completeCallback?.Invoke(this, isSuc);
    }
    #endregion
}
}
