/*
 * Downloads what one picture book needs (subtitle file, name sound, play audio and pictures) as a
 * strict chain of steps, reporting start, fractional progress and a final result through
 * callbacks. Init captures the book detail and collects the picture URLs that are not yet cached.
 * Download counts the pending items and starts the chain; each step, on success, raises the done
 * count and calls the next, and any failure ends the chain through the end callback. StopDownload
 * clears the state and bumps a version number so that steps still in flight drop their results.
 * GetIsDownload checks the same resources against the caches.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using XPI.Impl;
using static DG.Tweening.DOTweenModuleUnityVersion;
using Hotfix.ChineseCharacter.Download;
using Babybus.Evo.DrawMask;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class DownloadPicBookTool : BaseWidget
    {
        /// <summary>
        /// This is the detail passed to Init. It stays set after StopDownload, so DeleteAudio still
        /// works on it.
        /// </summary>
        private PictureBookDetailServerResult _bookDetail; //缓存数据
        /// <summary>
        /// Holds the picture URLs that were uncached at Init time. The chain downloads from a copy,
        /// so this list stays intact for GetIsDownload.
        /// </summary>
        private List<string> _picUrl = new List<string>();
        private string _lrcUrl;
        private List<string> _segments = new List<string>();
        /// <summary>
        /// True between Init and StopDownload. While it is set, Init is ignored; once it is
        /// cleared, every step returns early.
        /// </summary>
        private bool _isInit;
        private int _needDownloadCount;
        private int _curDownloadCount;
        /// <summary>
        /// Each async step captures this before it waits and compares it afterwards; a change means
        /// the download was stopped in the meantime.
        /// </summary>
        private int _downloadVersion;

        private Action _startAction;
        private Action<float> _progressAction;
        private Action<bool, string, string> _endAction;
        /// <summary>
        /// 下载代理
        /// </summary>
        private SegmentDownloadProxy _downloadProxy;
        private SegmentProxy _segmentProxy;
        private AgeReadingProxy _ageReadingProxy;
        private AgeReadingCommonProxy _ageReadingCommonProxy;
        private NetworkStatusProxy _networkStatusProxy;

        protected DownloadPicBookTool(Transform trans) : base(trans)
        {
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            _ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
        }

        /// <summary>
        /// 重置回调数据
        /// </summary>
        private void ReState()
        {
            _startAction = null;
            _endAction = null;
            _progressAction = null;
            _picUrl.Clear();
            _lrcUrl = "";

            _needDownloadCount = 0;
            _curDownloadCount = 0;
        }
        /// <summary>
        /// 停止下载
        /// </summary>
        public void StopDownload()
        {
            // Clearing _isInit and bumping the version makes any pending async step return early
            // when it resumes, even after a new Init, so a stopped download never reports progress
            // or an end result.
            _isInit = false;
            _downloadVersion++;
            ReState();
            // Segments are emptied so that GetIsDownload and the download count no longer include
            // them.
            if(_segments != null && _segments.Count > 0)
            {
                _segments.Clear();
            }
            
        }

        public void Init(PictureBookDetailServerResult bookDetail, string albumID, string mediaId)
        {
            // A second Init without a StopDownload in between keeps the first book's data.
            if(_isInit)
            {
                return;
            }
            _isInit = true;
            _bookDetail = bookDetail;
            ReState();

            _lrcUrl = _bookDetail.audioInfo.lrcUrl;

            for (int i = 0, max = _bookDetail.bookList.Length; i < max; i++)
            {
                PicBookData picBook = _bookDetail.bookList[i];
                // For each page, both the mid-size and the full picture are queued, each only if
                // it is non-empty and missing from the default cache.
                if (!string.IsNullOrEmpty(picBook.pictureMidUrl) && !_ageReadingProxy.CheckDefaultCache(picBook.pictureMidUrl))
                {
                    _picUrl.Add(picBook.pictureMidUrl);
                }
                if (!string.IsNullOrEmpty(picBook.pictureUrl) && !_ageReadingProxy.CheckDefaultCache(picBook.pictureUrl))
                {
                    _picUrl.Add(picBook.pictureUrl);
                }
            }
        }
        /// <summary>
        /// 删除音频资源
        /// </summary>
        public void DeleteAudio()
        {
            
            XPI.Log.Info("删除音频文件：" + _isInit);
            // Without a detail or its play data there is nothing to delete; the audio is
            // identified by its URL and MD5.
            if (_bookDetail == null || _bookDetail.playDataInfo == null)
            {
                return;
            }
            _ageReadingProxy.DeleteServerAudio(_bookDetail.playDataInfo.playUrl, _bookDetail.playDataInfo.fileMD5);
        }
        /// <summary>
        /// 检查已经下载过的内容
        /// </summary>
        public bool GetIsDownload()
        {
            // Before Init nothing is known about the book, so it reports not downloaded.
            if(!_isInit)
            {
                return false;
            }
            if(_segments != null && _segments.Count > 0)
            {
                if(_downloadProxy.CheckNeedUpdateSegmentAll(_segments, false))
                {
                    return false;
                }
            }
            
            // The first resource missing from its cache makes the answer false.
            if (StringExtention.IsNotNullAndEmpty(_lrcUrl) && !_ageReadingProxy.CheckDefaultCache(_lrcUrl))
            {
                return false;
            }

            //名字发音
            if (!_ageReadingProxy.CheckServerAudioCache(_bookDetail.audioInfo.nameSoundUrl, ""))
            {
                return false;
            }

            if (!_ageReadingProxy.CheckServerAudioCache(_bookDetail.playDataInfo.playUrl, _bookDetail.playDataInfo.fileMD5))
            {
                return false;
            }
            // Pictures already cached at Init are not in _picUrl, so they are not checked again
            // here.
            for (int i = 0; i < _picUrl.Count; i++)
            {
                if(!_ageReadingProxy.CheckDefaultCache(_picUrl[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 获取切片总大小
        /// </summary>
        public long GetSegmentsSize()
        {
            // Returns zero when no segments are listed, without calling the download proxy.
            if (_segments == null || _segments.Count == 0)
            {
                return 0;
            }
            return _downloadProxy.GetSegmentSize(_segments.ToArray());
        }
        /// <summary>
        /// 绘本下载
        /// </summary>
        public void Download(Action startAction, Action<float> progressAction, Action<bool, string, string> endAction)
        {
            // These callbacks replace any from an earlier call, and the done count restarts from
            // zero.
            XPI.Log.Info("绘本下载：开始下载检测");
            _startAction = startAction;
            _progressAction = progressAction;
            _endAction = endAction;
            
            _curDownloadCount = 0;
            // Each non-empty resource adds one. For example, 3 uncached pictures plus a name
            // sound, play audio and a subtitle give 7, so the play audio step starts at a progress
            // of 2/7.
            _needDownloadCount = _picUrl.Count;
            if (!string.IsNullOrEmpty(_bookDetail.audioInfo.nameSoundUrl))
            {
                _needDownloadCount++;
            }
            if (!string.IsNullOrEmpty(_bookDetail.playDataInfo.playUrl))
            {
                _needDownloadCount++;
            }
            if (StringExtention.IsNotNullAndEmpty(_lrcUrl))
            {
                _needDownloadCount++;
            }
            //切片
            if (_segments != null)
            {
                _needDownloadCount += _segments.Count;
            }
            _startAction?.Invoke();
            try
            {
                DownloadLrc(_lrcUrl);
            }
            catch (Exception e)
            {
                XPI.Log.Info(e.Message);
                XPI.Log.Info("绘本下载失败");
                endAction?.Invoke(false, "下载失败", e.Message);
            }

        }
        /// <summary>
        /// 下载字幕
        /// </summary>
        private async void DownloadLrc(string url)
        {

            XPI.Log.Info("绘本下载：开始下载字幕 " + _isInit + " - " + url);
            // Free disk space is checked once, before the first resource. A shortage ends the
            // download and also shows a tip.
            if (IsDisposed || !_isInit)
            {
                return;
            }
            if (!XPI.Sys.Info.HasFreeDiskSpace)
            {
                _endAction?.Invoke(false, "设备空间不足", "");
                AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.设备空间不足);
                return;
            }
            // With no subtitle URL the chain goes straight to the name sound; in that case the
            // subtitle was not counted in _needDownloadCount.
            if (StringExtention.IsNullOrEmpty(url))
            {
                DownloadNameAudio(_bookDetail?.audioInfo?.nameSoundUrl);
                return;
            }
            int version = _downloadVersion;
            bool isDownload = await _ageReadingProxy.DownloadDefaultResult(url);
            XPI.Log.Info("绘本下载：字幕下载完成 " + _isInit +" - "+ isDownload);
            if (IsDisposed || !_isInit || version != _downloadVersion)
            {
                return;
            }
            if (isDownload)
            {
                _curDownloadCount++;
                DownloadNameAudio(_bookDetail?.audioInfo?.nameSoundUrl);
            }
            else
            {
                _endAction?.Invoke(false, "字幕获取失败", url);
            }

        }
        /// <summary>
        /// 下载名字音频
        /// </summary>
        private void DownloadNameAudio(string nameUrl)
        {
            XPI.Log.Info("绘本下载：开始下载音频 " + _isInit + " - " + nameUrl);
            if (IsDisposed || !_isInit || _bookDetail == null)
            {
                return;
            }
            // Progress is reported as each step starts, from the steps finished so far. With 7
            // needed and the subtitle done, this reports 1/7.
            _progressAction?.Invoke((_curDownloadCount * 1.0f) / _needDownloadCount);
            if (string.IsNullOrEmpty(nameUrl))
            {
                DownloadPlayAudio();
                return;
            }
            int version = _downloadVersion;
            _ageReadingProxy.DownloadServerAudio(nameUrl, "", null, (isSuc, msg, nUrl) => {
                XPI.Log.Info("绘本下载：音频下载完成 " + isSuc + " - "+ msg+" - "+ nUrl);
                if (IsDisposed || !_isInit || version != _downloadVersion)
                {
                    return;
                }
                if (isSuc)
                {
                    _curDownloadCount++;
                    DownloadPlayAudio();
                }
                else
                {
                    _endAction?.Invoke(false, msg, nUrl);
                }
            });
        }
        /// <summary>
        /// 下载播放音频
        /// </summary>
        private void DownloadPlayAudio()
        {
            XPI.Log.Info("绘本下载：开始下载音频2 " + _isInit + " - " );
            if (IsDisposed || !_isInit || _bookDetail == null)
            {
                return;
            }
            _progressAction?.Invoke((_curDownloadCount * 1.0f) / _needDownloadCount);
            int version = _downloadVersion;
            _ageReadingProxy.DownloadServerAudio(_bookDetail.playDataInfo.playUrl, _bookDetail.playDataInfo.fileMD5, null, (isSuc, msg, url) => {
                XPI.Log.Info("绘本下载：音频下载完成 " + isSuc + " - " + msg + " - " + url);
                if (IsDisposed || !_isInit || version != _downloadVersion)
                {
                    return;
                }
                if (isSuc)
                {
                    _curDownloadCount++;
                    // DownloadPic consumes a copy, so _picUrl stays whole for GetIsDownload and
                    // for a later Download.
                    DownloadPic(new List<string>(_picUrl));
                }
                else
                {
                    _endAction?.Invoke(false, msg, url);
                }
            });
        }

        /// <summary>
        /// 下载图片
        /// </summary>
        private async void DownloadPic(List<string> picUrl)
        {
            XPI.Log.Info("绘本下载：开始下载图片 " + _isInit + " - "+ picUrl.Count);
            if (IsDisposed || !_isInit)
            {
                return;
            }
            _progressAction?.Invoke((_curDownloadCount * 1.0f) / _needDownloadCount);
            if (picUrl.Count == 0)
            {
                DownloadSegments();
                return;
            }
            // Pictures download one at a time: the head is removed and fetched, and on success the
            // method calls itself with the shorter list until the list is empty.
            string currentUrl = picUrl[0];
            picUrl.RemoveAt(0);

            int version = _downloadVersion;
            bool isDownload = await _ageReadingProxy.DownloadDefaultResult(currentUrl);
            if (IsDisposed || !_isInit || version != _downloadVersion)
            {
                return;
            }
            if (isDownload)
            {
                _curDownloadCount++;
                DownloadPic(picUrl);
            }
            else
            {
                // The first failing picture ends the download, and the remaining pictures are not
                // attempted.
                _endAction?.Invoke(false, "图片获取失败", currentUrl);
            }
        }

        /// <summary>
        /// 切片下载
        /// </summary>
        private void DownloadSegments()
        {
            // Reached once the picture list is empty; it reports success with an empty message and
            // an empty URL.
            _endAction?.Invoke(true, "", "");
        }
    }
}
