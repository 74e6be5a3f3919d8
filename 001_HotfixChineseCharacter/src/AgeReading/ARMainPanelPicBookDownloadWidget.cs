/*
 * Drives one picture-book download on the main panel and passes its state on to every linked
 * ARMainPanelPicBookDownloadShowWidget with the same media id. A click goes through
 * OnClickDownload's checks: a fetch in progress, network, disk space, an earlier fetch failure, a
 * 0.5 s debounce and a visible progress bar. The network check then either calls StartDownload,
 * which only invokes the start callback, or opens traffic verification through ShowVerify.
 * StartDownloadAsset loads book detail from this instance, the shared cache or the server.
 * LastStartDownload then builds the DownloadPicBookTool once and runs it, and its progress and
 * completion come back through the broadcast methods.
 */
using System;
using System.Collections.Generic;
using Babybus.Uno;
using Cinemachine;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ARMainPanelPicBookDownloadWidget : ARDownloadWidget
    {
        private ReadHistoryData _readHistoryData;
        private AgeReadingProxy.ModeFrom _modeFrom;
        private PictureBookDetailServerResult _bookDetail;
        private Action _loadDataEndCallback;
        private Action _downloadEndAutoCallback;
        private bool _isInit;
        private DownloadPicBookTool _downloadPicBookTool;
        /// <summary>
        /// True from StartDownloadCallback until DownloadCompleteCallback. It decides whether a
        /// newly linked show widget starts at once or waits.
        /// </summary>
        private bool _isDownloading;
        /// <summary>
        /// Show widgets mirroring this download. UpdateLinkShowWidget adds entries,
        /// RemoveLinkShowWidget drops them, and every broadcast loops over the whole list.
        /// </summary>
        private List<ARMainPanelPicBookDownloadShowWidget> _linkShowWidgets = new();

        protected ARMainPanelPicBookDownloadWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // ShowVerify sends this same command name to the verification panel as its success
            // reply.
            _verificationSuccessCmd = "agereadingcmds_download_mainpanel_pic_book_verify_success";
        }

        public void SetDownloadCallback(Action loadDataEndCallback, Action downloadEndAutoCallback)
        {
            _loadDataEndCallback = loadDataEndCallback;
            _downloadEndAutoCallback = downloadEndAutoCallback;
        }

        /// <summary>
        /// Runs the auto-enter callback after a download, unless none is set or the proxy's
        /// IsIgnoreDownloadAutoEnter flag is on. The callback is not cleared afterwards.
        /// </summary>
        public void DownloadEndAutoCallback()
        {
            if (_downloadEndAutoCallback == null)
            {
                XPI.Log.Info("没有自动进入的回调 到此结束");
                return;
            }

            if (AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy").IsIgnoreDownloadAutoEnter)
            {
                return;
            }

            XPI.Log.Info("执行自动进入的回调");
            _downloadEndAutoCallback.Invoke();
        }

        public void RemoveDownloadEndAutoCallback()
        {
            _downloadEndAutoCallback = null;
        }

        public bool CheckIsSameId(string referId)
        {
            if (referId == _mediaId)
                return true;

            return false;
        }

        public void UpdateLinkShowWidget(ARMainPanelPicBookDownloadShowWidget downloadShowWidget)
        {
            // Widgets for other media ids are ignored. The list is not checked for repeats, so a
            // widget linked twice gets every broadcast twice.
            if (downloadShowWidget.GetAudioId() == _mediaId)
            {
                XPI.Log.Info(string.Format("绑定:{0}::{1}", downloadShowWidget.GetModeFrom(),
                    downloadShowWidget.GetAudioId()));
                _linkShowWidgets.Add(downloadShowWidget);
                if (_isDownloading)
                {
                    XPI.Log.Info(string.Format("下载状态中绑定：绑定:{0}::{1}", downloadShowWidget.GetModeFrom(),
                        downloadShowWidget.GetAudioId()), Color.green);
                    downloadShowWidget.StartDownload();
                }
                else
                {
                    XPI.Log.Info(string.Format("等待状态中绑定：绑定:{0}::{1}", downloadShowWidget.GetModeFrom(),
                        downloadShowWidget.GetAudioId()), Color.green);
                    downloadShowWidget.WaitingDownload();
                }
            }
        }

        public void RemoveLinkShowWidget(ARMainPanelPicBookDownloadShowWidget downloadShowWidget,
            AgeReadingProxy.AgeType ageType)
        {
            // Only the first match is removed. The age is compared with each stored widget's own
            // age through IsSameAge.
            for (int i = 0; i < _linkShowWidgets.Count; i++)
            {
                if (_linkShowWidgets[i].CheckIsTheSame(downloadShowWidget, ageType))
                {
                    _linkShowWidgets.RemoveAt(i);
                    return;
                }
            }
        }

        public ReadHistoryData GetReadHistoryData()
        {
            return _readHistoryData;
        }

        public AgeReadingProxy.ModeFrom GetModeFrom()
        {
            return _modeFrom;
        }

        public string GetAudioId()
        {
            return _mediaId;
        }

        public void InitNormalData(ReadHistoryData readHistoryData)
        {
            _readHistoryData = readHistoryData;
            _mediaId = _readHistoryData.compositionId;
            _albumID = _readHistoryData.albumId;
        }

        /// <summary>
        /// Does nothing while a detail fetch is running; otherwise it acts like a user click.
        /// </summary>
        public void InitDownloadState()
        {
            if (_isGettingData)
            {
                XPI.Log.Info(_readHistoryData.title + " 正在下拉数据中 跳出");
                return;
            }

            OnClickToDownload();
        }

        protected override void RefreshItem()
        {
            // Retries a previous fetch failure; otherwise it checks the cached detail against the
            // local files.
            if (_isGetDataFail)
            {
                ReTryGetData();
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
            // The success handler of this fetch also calls LastStartDownload, so a successful
            // retry starts the download.
            GetBookDetail(_mediaId);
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

            // All three parts of the detail are required. If any one is missing, the tool is not
            // built and _isDownload keeps its old value.
            if (_bookDetail?.audioInfo == null || _bookDetail.bookList == null || _bookDetail.playDataInfo == null)
            {
                XPI.Log.Info("没有下载地址 "+ _mediaId);
                return;
            }
            Init();
            _isDownload = _downloadPicBookTool.GetIsDownload();
        }

        private void Init()
        {
            // Builds the tool once; later calls keep the first tool even if _bookDetail has since
            // been replaced.
            if (_isInit)
            {
                return;
            }

            _isInit = true;
            _downloadPicBookTool = AddWidget<DownloadPicBookTool>(transform);
            _downloadPicBookTool.Init(_bookDetail, _albumID, _mediaId);
        }

        private void GetBookDetail(string audioID)
        {
            var request = new GetPictureBookDetailRequest()
            {
                audioID = audioID,
                albumID = _albumID
            };
            // Every linked show widget shows its loading overlay during the request, and both
            // reply handlers hide them again.
            SetAllShowGetDataState();
            _networkMessageProxy.SendPictureBookMessage(request, GetBookDetailSuccess, GetBookDetailFail);
        }

        private void GetBookDetailFail(string code, string msg)
        {
            if (IsDisposed)
            {
                return;
            }
            ExitAllShowGetDataState();
            XPI.Log.Info("GetBookDetailFail 获取绘本报错：" + code + " " + msg,Color.red);
            // The failure is also reported as a failed download. That clears _isDownloading, fails
            // every linked widget, shows msg as a toast and fires the completion callback with
            // false.
            GetDataFail(code, msg);
            DownloadCompleteCallback(false, "获取绘本报错", msg + "绘本数据GetBookDetailFail 不去下载" + " _albumID:" + _albumID + " _mediaId" + _mediaId);
        }

        private void GetBookDetailSuccess(BBJsonObject data)
        {
            if (IsDisposed)
            {
                return;
            }

            XPI.Log.Info("GetBookDetailSuccess 获取数据成功");
            _bookDetail = new PictureBookDetailServerResult(data);
            _ageReadingCommonProxy.SetPicBookDetail(_albumID + "-" + _mediaId, _bookDetail);
            _isGettingData = false;
            ExitAllShowGetDataState();
            // The load-data callback runs first, and then the download starts straight away.
            _loadDataEndCallback?.Invoke();
            LastStartDownload();
        }

        /// <summary>
        /// Zeroing _lastTime means the 0.5 s debounce in OnClickDownload cannot drop this call.
        /// </summary>
        public void OnClickToDownload()
        {
            _lastTime = 0; //防止视频没有回调出来 界面无法进入的问题处理
            XPI.Log.Info("OnClickToDownload 触发下载 走一系列的验证流程");
            OnClickDownload();
        }

        public override void OnClickDownload()
        {
            if (_isGettingData)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "正在获取数据中...");
                XPI.Log.Info("OnClickDownload 正在获取数据中 跳出");
                return;
            }

            // With no network, the audio stops, a tip is shown and a failed download is reported,
            // so the linked widgets show failure.
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                AppCore.Facade.SendNotification("agereadingcmds_stop_audio");
                AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
                XPI.Log.Info("OnClickDownload 无网络 跳出");
                DownloadCompleteCallback(false, "无网络", "_albumID:" + _albumID + " _mediaId" + _mediaId);
                return;
            }

            // Also fails when the free-space figure is 50 or less, in whatever unit XPI reports
            // it.
            if (!XPI.Sys.Info.HasFreeDiskSpace || XPI.Sys.Info.FreeDiskSpace <= 50)
            {
                XPI.Log.Info("OnClickDownload 设备空间不足 跳出");
                AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.设备空间不足);
                DownloadCompleteCallback(false, "设备空间不足", "_albumID:" + _albumID + " _mediaId" + _mediaId);
                return;
            }

            // A prior fetch failure turns the click into a retry instead of a download.
            if (_isGetDataFail)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "获取数据失败，请检查网络...");
                ReTryGetData();
                return;
            }

            // Drops clicks within 0.5 s of the last accepted one: a click at 10.3 after one at
            // 10.0 gives 0.3 and is ignored. The time is recorded only after the earlier checks
            // pass.
            if (Time.realtimeSinceStartup - _lastTime < 0.5f)
            {
                return;
            }

            _lastTime = Time.realtimeSinceStartup;

            // A visible progress bar means a fetch or a download is already showing.
            if (Progress != null && Progress.activeSelf)
            {
                return;
            }

            _clickCallback?.Invoke(this);

            // DownloadNetworkCheck chooses between starting now and calling ShowVerify. In the
            // second case StartDownload is reached through StartDownloadAfterVerification.
            if (_networkStatusProxy.DownloadNetworkCheck(null, ShowVerify))
            {
                StartDownload();
            }
        }

        protected override void ShowVerify()
        {
            // Before the panel opens, the proxy is flagged, auto-end callbacks for this media id
            // are removed and this widget is stored as the temporary target. The panel receives
            // the success and fail command names and the fixed size from GetDownloadSize.
            AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy")._isInNetCheckPanel = true;
            AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy").DownloadControl.RemoveAllDownloadAutoEndCallback(_mediaId);
            AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy").DownloadControl.SetTempDownloadWidget(this);
            AppCore.Facade.SendNotification("appcmd_open_download_verification", _verificationSuccessCmd, GetDownloadSize(),
                "agereadingcmds_download_mainpanel_pic_book_verify_fail");
        }

        public void StartDownloadAfterVerification()
        {
            XPI.Log.Info("StartDownloadAfterVerification 流量验证通过");
            StartDownload();
        }

        /// <summary>
        /// Only notifies the start callback; the download itself begins in StartDownloadAsset.
        /// </summary>
        public override void StartDownload()
        {
            XPI.Log.Info("一系列操作后 执行开始回调咯");
            _startCallback?.Invoke(this);
        }

        public void StartDownloadAsset()
        {
            // Detail is looked up in this instance, then in the shared "albumId-mediaId" cache,
            // then on the server. In the server case, GetBookDetailSuccess continues to
            // LastStartDownload.
            if (_bookDetail == null)
            {
                _bookDetail = _ageReadingCommonProxy.GetPicBookDetailData(_albumID + "-" + _mediaId);
                if (_bookDetail == null)
                {
                    _isGettingData = true;
                    GetBookDetail(_mediaId);
                    return;
                }
            }

            LastStartDownload();
        }

        private void LastStartDownload()
        {
            XPI.Log.Info("LastStartDownload 正式开始下载咯");
            Init();
            // Linked widgets switch to downloading and _isDownloading is set before the tool
            // starts, so widgets linked during the download start at once.
            StartDownloadCallback();
            DownloadAssets();
        }

        protected override void DownloadAssets()
        {
            base.DownloadAssets();
            // Missing detail parts are reported as a failed download instead of calling the tool.
            if (_bookDetail?.audioInfo == null || _bookDetail.bookList == null || _bookDetail.playDataInfo == null)
            {
                DownloadCompleteCallback(false, "绘本数据未获取到 不去下载", "_albumID:" + _albumID + " _mediaId" + _mediaId);
                XPI.Log.Info("绘本数据未获取到 不去下载");
                return;
            }

            // The tool's progress and completion go to this class's broadcast methods, not the
            // base-class handlers.
            _downloadPicBookTool.Download(null, UpdateDownloadPressCallback, DownloadCompleteCallback);
        }

        private void SetAllShowGetDataState()
        {
            for (int i = 0; i < _linkShowWidgets.Count; i++)
            {
                _linkShowWidgets[i].SetGetDataState();
            }
        }

        private void ExitAllShowGetDataState()
        {
            for (int i = 0; i < _linkShowWidgets.Count; i++)
            {
                _linkShowWidgets[i].ExitGetDataState(true);
            }
        }

        public void StartOriDownloadStateCallback()
        {
            for (int i = 0; i < _linkShowWidgets.Count; i++)
            {
                // Sets every linked widget back to the not-downloaded state.
                _linkShowWidgets[i].SetState(false);
            }
        }

        public void StartDownloadWaitingCallback()
        {
            for (int i = 0; i < _linkShowWidgets.Count; i++)
            {
                _linkShowWidgets[i].SetWaitingDownloadState();
            }
        }

        public void StartDownloadCallback()
        {
            _isDownloading = true;
            for (int i = 0; i < _linkShowWidgets.Count; i++)
            {
                _linkShowWidgets[i].StartDownload();
            }
        }

        public void UpdateDownloadPressCallback(float t)
        {
            for (int i = 0; i < _linkShowWidgets.Count; i++)
            {
                _linkShowWidgets[i].UpdateDownloadPressCallback(t);
            }
        }

        public void DownloadCompleteCallback(bool isSuc, string msg, string exceptMsg)
        {
            if (IsDisposed)
            {
                return;
            }

            // Cleared first, so a widget linked after this point waits instead of starting.
            _isDownloading = false;
            for (int i = 0; i < _linkShowWidgets.Count; i++)
            {
                _linkShowWidgets[i].DownloadCompleteCallback(isSuc, msg, exceptMsg);
            }

            if (isSuc)
            {
                _isDownload = true;
            }
            else
            {
                _isDownload = false;
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", msg);
            }

            // Linked widgets are updated and any failure is shown as a toast before the owner's
            // completion callback runs.
            _completeCallback?.Invoke(this, isSuc);
        }

        protected override long GetDownloadSize()
        {
            // A fixed estimate of 15 MiB (15 × 1,048,576 = 15,728,640 bytes), passed to the
            // verification panel whatever the book's real size.
            return 15 * 1048576;
        }
    }
}
