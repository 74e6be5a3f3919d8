/*
 * Shows and drives the download of one age-reading audio item. InitAudio must run first. It takes
 * the download data (URL list, MD5, length) cached per media and album id, or requests it from the
 * server and caches it once it has a URL. CheckAudioResources then checks the local cache with the
 * first URL and MD5 and sets the downloaded or not-downloaded state. DownloadAssets fetches the
 * audio with progress and completion callbacks, and also downloads the lyrics, whose URL comes
 * from the cache or the server. The server callbacks here return early once the widget is
 * disposed.
 */
using System;
using Babybus.Uno;
using UnityEngine;

namespace Hotfix.ChineseCharacter.AgeReading
{

/// <summary>
/// 分龄阅读的音频下载进度控件
/// </summary>
public class ARAudioDownloadWidget : ARDownloadWidget
{
    
    /// <summary>
    /// Download data for _mediaId: URL list, file MD5 and file length. It is null until it is found
    /// in the cache or fetched, and only its first URL is used.
    /// </summary>
    private AudioDownloadData _audioInfoData;
    /// <summary>
    /// Lyric info fetched by GetAudioLrcSuccess. Cached copies are read in GetAudioInfo without
    /// being stored here.
    /// </summary>
    private AudioInfoData _audioInfo;

    protected ARAudioDownloadWidget(Transform transform) : base(transform)
    {
    }

    /// <summary>
    /// 数据初始化 一定要执行
    /// </summary>
    public void InitAudio(string mediaId,string albumID,bool isNeedVip, Action<ARDownloadWidget> clickAction)
    {
        _isNeedVip = isNeedVip;
        _mediaId = mediaId;
        _albumID = albumID;
     
        _clickCallback = clickAction;

        // The cached download data is looked up on every call, since the media id may differ from
        // the previous one.
        _audioInfoData = _ageReadingCommonProxy.GetAudioDownData(_mediaId,albumID);
        
        // On a cache miss no state is set here; GetAudioInfoSuccess sets it once the response
        // arrives.
        if (_audioInfoData == null)
        { 
            _isGettingData = true;
            //需要请求接口获取
            GetAudioUrl(_mediaId);
            return;
        }
        
        CheckAudioResources();
    }

    protected override void RefreshItem()
    {
        // A failed fetch is retried only when the network is connected. In every other case only
        // the local cache is rechecked.
        if (_isGetDataFail)
        {
            if (_networkStatusProxy.CheckNetworkConnected())
            {
                ReTryGetData();
            }
        }
        else
        {
            CheckAudioResources();
        }
    }

    protected override void ReTryGetData()
    {
        base.ReTryGetData();
        _isGettingData = true;

        GetAudioUrl(_mediaId);
    }

    protected override void CheckAssetsExist()
    {
        base.CheckAssetsExist();
        CheckAudioResources();
    }

    private void CheckAudioResources()
    {
        if (IsDisposed)
        {
            return;
        }

        // Without a URL nothing can be checked, so the widget keeps whatever state it already
        // shows.
        if (_audioInfoData?.urlList == null || _audioInfoData.urlList.Length == 0)
        {
            XPI.Log.Info("没有下载地址 "+_mediaId);
            return;
        }
        // Cache presence is judged from the first URL together with the file MD5, both taken from
        // the same AudioDownloadData.
        _isDownload = _ageReadingProxy.CheckServerAudioCache(_audioInfoData.urlList[0], _audioInfoData.fileMD5);

        if (!_isDownload)
        {
            InitMaterial(_mediaId);
        }

        SetState(_isDownload);
    }

    /// <summary>
    /// 获取
    /// </summary>
    /// <param name="audioID"></param>
    private void GetAudioUrl(string audioID)
    {
        var request = new GetAudioDownRequest()
        {
            audioID = audioID
        };
        _networkMessageProxy.SendAudioMessage(request, GetAudioInfoSuccess, GetAudioInfoFail);
    }

    /// <summary>
    /// 获取音频下载链接失败
    /// </summary>
    /// <param name="code"></param>
    /// <param name="msg"></param>
    private void GetAudioInfoFail(string code, string msg)
    {
        if (IsDisposed)
        {
            return;
        }
        XPI.Log.Error($"获取音频报错：{code} {msg}");
        GetDataFail(code, msg);
    }
    
    private void GetAudioInfoSuccess(BBJsonObject data)
    {
        if (IsDisposed)
        {
            return;
        }
        
        _audioInfoData = new AudioDownloadData(data);
        // An empty URL list goes through the failure path with code "996" and is not cached.
        if (_audioInfoData.urlList == null || _audioInfoData.urlList.Length == 0)
        {
            GetAudioInfoFail("996", "获取到的数据是空的");
            return;
        }
        
        // The response is cached only after it has been validated.
        _ageReadingCommonProxy.SetAudioDown(_mediaId, _albumID, _audioInfoData);
        
        CheckAudioResources();
        _isGettingData = false;
    }
    
    #region 图音区分

    protected override void DownloadAssets()
    {
        base.DownloadAssets();
        if (_audioInfoData?.urlList == null || _audioInfoData.urlList.Length == 0)
        {
            XPI.Log.Info($"音频数据未获取到 不去下载");
            return;
        }

        //开始下载 判断 缓存中是否存在
        _ageReadingProxy.DownloadServerAudio(_audioInfoData.urlList[0], _audioInfoData.fileMD5, UpdateDownloadPress, DownloadComplete);
        //下载歌词
        GetAudioInfo(_mediaId, _albumID);
    }
    
    private void GetAudioInfo(string audioID, string albumID)
    {
        // Lyric info is read from the common proxy cache first. Only on a miss is it requested,
        // and GetAudioLrcSuccess caches the response.
        var result = _ageReadingCommonProxy.GetAudioInfoData(audioID, albumID);
        
        if (result != null)
        {
            _ageReadingProxy.DownloadLrc(result.lrcUrl);
            return;
        }

        var request = new GetAudioInfoRequest()
        {
            audioID = audioID,
            albumID = albumID
        };

        _networkMessageProxy.SendAudioMessage(request, GetAudioLrcSuccess);
    }

    private void GetAudioLrcSuccess(BBJsonObject data)
    {
        if (IsDisposed)
        {
            return;
        }

        _audioInfo = new AudioInfoData(data);
        _ageReadingCommonProxy.SetAudioInfo(_mediaId, _albumID, _audioInfo);
        _ageReadingProxy.DownloadLrc(_audioInfo.lrcUrl);
    }

    protected override long GetDownloadSize()
    {
        // Falls back to 1 when no download data has been fetched yet.
        return _audioInfoData?.fileLength ?? 1;
    }
    #endregion
}
}
