/*
 * Handles segmented resource downloads for the sub-app through notifications: segment names are
 * queued in SegmentDownloadProxy, and a queued item is started on the shared download provider
 * only when the proxy reports nothing running. Foreground requests go through DownloadFile in high
 * download mode, and silent requests go through SilenceDownloadFile in default mode. Each finished
 * entry calls OnEndDownload, which starts the next foreground item if one is queued and otherwise
 * a silent one. OnRegistered must run before any notice is handled, because it creates the
 * cancellation source and fetches the proxy that every path uses.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Babybus.Evo.SubAppSys.SuperDownload;
using Cysharp.Threading.Tasks;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.Download
{
    /// <summary>
    /// 分段下载功能----处理Popup所有分段下载功能的页面
    /// </summary>
    public class SegmentDownloadManageBlock : BlockMediator
    {
        public new const string NAME = "SegmentDownloadManageBlock";

        public SegmentDownloadManageBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Set in Init from Unity's reachability and updated by network status notices.
        /// ShowUseNetTip also rechecks the live reachability, so both must report cellular before a
        /// toast appears.
        /// </summary>
        private bool _isTraffic; // 当前是否是蜂窝流量
        private SegmentDownloadProxy _proxy;
        private ISubAppSuperDownloadProvider _downloader;
        /// <summary>
        /// Created in OnRegistered and cancelled in OnRemoved. Only Init's wait loop checks it, so
        /// removal stops that loop but does not cancel running entries.
        /// </summary>
        private CancellationTokenSource _cancelToken;
        /// <summary>
        /// Holds the realtime seconds of the last toast. It starts at 0, so no toast is shown
        /// during the first 3 seconds after startup.
        /// </summary>
        private float _lastTipTime;
        private IAudioPlaybackInfo _audioPlaybackInfo;
        /// <summary>
        /// Set by CLOSE_DOWNLOAD and never cleared here. Once set, new segment requests are ignored
        /// and no next download starts, but entries already running are left alone.
        /// </summary>
        private bool _isCloseDownload; // 是否是关闭下载
        /// <summary>
        /// Holds the item started most recently. Progress callbacks from any entry are forwarded to
        /// this item.
        /// </summary>
        private DownloadFileData _curDownloadFileData;
        /// <summary>
        /// Defaults to true. While it is false, PlayTipAudio does nothing, and that includes
        /// explicit PLAY_TIP_AUDIO notices.
        /// </summary>
        private bool _isPlayTipAudio = true; // 是否播放提示音频

        #region 类继承方法

        /// <summary>
        /// 注册数据
        /// </summary>
        /// <returns></returns>
        public override List<IProxy> RegisterProxies()
        {
            // OnRegistered later looks this proxy up through the facade by name instead of keeping
            // this instance.
            return new List<IProxy>()
            {
                new SegmentDownloadProxy()
            };
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// 监听通知
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                /*--------------------------------START 分段下载页面对外指令-------------------------------------*/
                SegmentDownloadManageCmds.DOWNLOAD_SEGMENT,
                SegmentDownloadManageCmds.DOWNLOAD_SEGMENT_FIRST,
                SegmentDownloadManageCmds.DOWNLOAD_SEGMENT_WITH_TIP,
                SegmentDownloadManageCmds.DOWNLOAD_SEGMENT_SILENCE,
                SegmentDownloadManageCmds.SET_IS_PLAY_TIP_AUDIO,
                SegmentDownloadManageCmds.PLAY_TIP_AUDIO,
                SegmentDownloadManageCmds.STOP_TIP_AUDIO,
                SegmentDownloadManageCmds.CLOSE_DOWNLOAD,
                SegmentDownloadManageCmds.CANCEL_DOWNLOAD,
                /*--------------------------------END 分段下载页面对外指令-------------------------------------*/
                "networkstatuscmds_network_status_changed",
            };
        }

        /// <summary>
        /// Argument shapes differ by notice. DOWNLOAD_SEGMENT, DOWNLOAD_SEGMENT_FIRST and
        /// DOWNLOAD_SEGMENT_SILENCE expect a string[] passed as the only argument, so it becomes
        /// args itself. DOWNLOAD_SEGMENT_WITH_TIP expects the names at index 0, a bool tip flag at
        /// index 1 and an optional bool priority flag at index 2.
        /// </summary>
        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                /*--------------------------------START 分段下载页面对外指令-------------------------------------*/
                case SegmentDownloadManageCmds.CLOSE_DOWNLOAD:
                    _isCloseDownload = true;
                    break;
                case SegmentDownloadManageCmds.CANCEL_DOWNLOAD:
                    CancelDownload();
                    break;
                case SegmentDownloadManageCmds.DOWNLOAD_SEGMENT:
                    DownloadSegment(args as string[], true, false);
                    break;
                case SegmentDownloadManageCmds.DOWNLOAD_SEGMENT_FIRST:
                    DownloadSegment(args as string[], true, true);
                    break;
                case SegmentDownloadManageCmds.DOWNLOAD_SEGMENT_WITH_TIP:
                    // With two arguments the priority flag is false. For example, (names, true)
                    // plays the tip without priority, and (names, false, true) jumps the queue
                    // without audio.
                    bool isTop = args.Length > 2 && (bool)args[2];
                    DownloadSegment(args[0] as string[], (bool)args[1], isTop);
                    break;
                case SegmentDownloadManageCmds.DOWNLOAD_SEGMENT_SILENCE:
                    DownloadSegmentSilence(args as string[]);
                    break;
                case SegmentDownloadManageCmds.SET_IS_PLAY_TIP_AUDIO:
                    _isPlayTipAudio = (bool)args[0];
                    break;
                case SegmentDownloadManageCmds.PLAY_TIP_AUDIO:
                    PlayTipAudio();
                    break;
                case SegmentDownloadManageCmds.STOP_TIP_AUDIO:
                    StopTipAudio();
                    break;
                /*--------------------------------END 分段下载页面对外指令-------------------------------------*/
                case "networkstatuscmds_network_status_changed":
                    OnNetworkStateChanged((NetworkStatusProxy.NetworkStatus)args[0]);
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // Must exist before Init runs, because the wait loop reads it.
            _cancelToken = new CancellationTokenSource();
            _proxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            Init();
        }

        protected override void OnRemoved()
        {
            _cancelToken?.Cancel();
        }

        /// <summary>
        /// 初始化逻辑
        /// </summary>
        private async void Init()
        {
            _downloader = SubAppSuperDownloadMan.Current;
            _isTraffic = Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
            // Polls every 100 ms until the data service has data. The delay carries no token, so
            // removal is noticed at the next check, within about one delay.
            while (!App.Main.SubAppDataService.Current.HasData)
            {
                await UniTask.Delay(100).SuppressCancellationThrow();
                if (_cancelToken.IsCancellationRequested)
                    return;
            }

            // The model must be set before InitSegmentSize reads it. The silent-download start
            // notice is sent only after the sizes are filled, and never in preview mode.
            _proxy.subAppModel = App.Main.SubAppDataService.Current.GetData(AppCore.SubAppID);
            await InitSegmentSize();

            //预览模式不适用静默下载
            if (ChineseCharacterUtility.IsPreviewMode())
                return;

            SendNotification(SilenceDownloadCmds.START_SILENCE_DOWNLOAD);
        }

        /// <summary>
        /// Runs synchronously even though it returns a Task. It maps each segment name to its
        /// resource FileSize in the proxy, and a duplicate name overwrites the earlier size. The
        /// cast throws if an element is not a ResourceModel.
        /// </summary>
        private Task InitSegmentSize()
        {
            if (_proxy.subAppModel?.SegmentResources == null)
            {
                return Task.CompletedTask;
            }

            for (int i = 0; i < _proxy.subAppModel.SegmentResources.Length; i++)
            {
                _proxy.segmentSize[_proxy.subAppModel.SegmentResources[i].SegmentName] =
                    ((App.Main.BundleSubAppDataModel.ResourceModel)_proxy.subAppModel.SegmentResources[i]).FileSize;
            }

            return Task.CompletedTask;
        }

        private void CancelDownload()
        {
            // The proxy queue is emptied before the provider is told to cancel.
            _proxy.ClearDownloadQueue();
            _downloader.CancelAll();
        }

        /// <summary>
        /// 分段下载状态监听
        /// </summary>
        /// <param name="segment"></param>
        private void DownloadSegment(string[] segment, bool isNeedTip, bool isFirst)
        {
            // The traffic toast is shown before queuing. When isFirst is set, the proxy is paused
            // while the new names are added so they can be prioritised, then resumed. The resume
            // has to come before DownloadFile, because DownloadFile returns early while isPause is
            // true.
            if (_isCloseDownload)
                return;

            if (segment == null || segment.Length == 0)
                return;

            ShowUseNetTip();
            // 停止队列下载，标记准备插入文件，保证根据segment标记文件优先级进行优先下载
            if (isFirst)
                _proxy.PauseDownload();
            // 导入队列
            for (int i = 0; i < segment.Length; i++)
            {
                // The false flag marks the item as foreground. The silent path passes true.
                _proxy.AddFileData(segment[i], false);
            }

            // 分段下载提示
            if (isNeedTip)
                PlayTipAudio();

            if (isFirst)
                _proxy.ContinueDownload();

            //有下载任务直接结束，队列下载完成时会进行下载处理
            if (_proxy.CheckIsDownloading())
                return;

            DownloadFile();
        }

        private void DownloadSegmentSilence(string[] segment)
        {
            if (_isCloseDownload)
                return;

            if (segment == null || segment.Length == 0)
                return;

            // 导入队列
            for (int i = 0; i < segment.Length; i++)
            {
                _proxy.AddFileData(segment[i], true);
            }

            if (_proxy.CheckIsDownloading())
                return;

            SilenceDownloadFile();
        }

        /// <summary>
        /// 下载文件，开始执行下载逻辑
        /// </summary>
        private void DownloadFile()
        {
            if (_isCloseDownload || _proxy.isPause)
                return;

            // When offline, the proxy's DisConnectCancel runs and nothing restarts the chain here
            // until a new segment request arrives.
            if (XPI.Sys.Info.NetworkInfo == XPI.Sys.NetworkInfoValue.NotReachable)
            {
                _proxy.DisConnectCancel();
                return;
            }

            _curDownloadFileData = _proxy.GetDownloadFileData();
            if (_curDownloadFileData == null)
            {
                return;
            }

            // Foreground items use high mode with the Async strategy. Silent items use default
            // mode and keep the default strategy.
            Babybus.Evo.SubAppSys.SuperDownload.DownloadOptions dlOptions =
                Babybus.Evo.SubAppSys.SuperDownload.DownloadOptions.ForSegments(
                    AppCore.SubAppID,
                    _curDownloadFileData.SegNames,
                    Babybus.Evo.SubAppSys.SubAppDownloadMode.High
                );
            dlOptions.DownloadStrategy = Babybus.Evo.SubAppSys.SuperDownloadStrategy.Async;

            IDownloadEntry entry = _downloader.AddDownload(dlOptions, false);

            // The entry is registered with the proxy before callbacks are attached, so
            // DownloadFinish can later match the entry to its item.
            _proxy.AddDownloadEntry(_curDownloadFileData, entry);

            entry.SetRefObject(this.AsDestroyable())
                .SetCallbackProgress(OnDownloading)
                .SetCallbackDone(OnEndDownload);
        }

        private void SilenceDownloadFile()
        {
            if (_isCloseDownload || _proxy.isPause)
                return;

            if (XPI.Sys.Info.NetworkInfo == XPI.Sys.NetworkInfoValue.NotReachable)
            {
                _proxy.DisConnectCancel();
                return;
            }

            _curDownloadFileData = _proxy.GetSilenceDownloadFileData();
            if (_curDownloadFileData == null)
            {
                return;
            }

            var dlOptions = Babybus.Evo.SubAppSys.SuperDownload.DownloadOptions.ForSegments(
                AppCore.SubAppID,
                _curDownloadFileData.SegNames,
                Babybus.Evo.SubAppSys.SubAppDownloadMode.Default
            );
            IDownloadEntry entry = _downloader.AddDownload(dlOptions, false);
            _proxy.AddDownloadEntry(_curDownloadFileData, entry);
            entry.SetRefObject(this.AsDestroyable())
                .SetCallbackProgress(OnDownloading)
                .SetCallbackDone(OnEndDownload);
        }

        /// <summary>
        /// 下载进度回调
        /// </summary>
        /// <param name="entry"></param>
        private void OnDownloading(IDownloadEntry entry)
        {
            try
            {
                // Exceptions are logged rather than thrown back into the provider's progress
                // callback.
                _curDownloadFileData?.Downloading(entry);
            }
            catch (System.Exception e)
            {
                Log.Info("下载进度更新出错");
                Log.Error(e.Message);
            }
        }

        /// <summary>
        /// 单个文件下载结束统一处理
        /// </summary>
        /// <param name="entry"></param>
        private void OnEndDownload(IDownloadEntry entry)
        {
            // The proxy settles the finished entry first. Foreground work then takes precedence
            // over silent work, and the chain ends when both start methods find nothing queued.
            _proxy.DownloadFinish(entry);

            if (XPI.Sys.Info.NetworkInfo == XPI.Sys.NetworkInfoValue.NotReachable)
            {
                _proxy.DisConnectCancel();
            }
            else
            {
                if (_proxy.CheckHasNeedDownload())
                {
                    DownloadFile();
                }
                else
                {
                    SilenceDownloadFile();
                }
            }
        }

        /// <summary>
        /// 网络状态变化
        /// </summary>
        /// <param name="status"></param>
        private void OnNetworkStateChanged(NetworkStatusProxy.NetworkStatus status)
        {
            // Only MobileNetwork counts as cellular. Every other status clears the flag.
            _isTraffic = status == NetworkStatusProxy.NetworkStatus.MobileNetwork;
        }

        /// <summary>
        /// 展示信息
        /// </summary>
        private void ShowUseNetTip()
        {
            // Tips are throttled to one per 3 seconds. For example, with a tip at 10.0 s, a
            // request at 12.5 s is suppressed and one at 13.2 s shows a toast.
            if (!_isTraffic)
                return;

            if (Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork)
                return;

            // 已提示就暂时不提示了
            if (Time.realtimeSinceStartup - _lastTipTime < 3)
                return;

            _lastTipTime = Time.realtimeSinceStartup;
            SendNotification("appcmd_skip_show_toast", "您当前正在使用流量下载，建议开启WiFi");
        }

        /// <summary>
        /// 播放分段下载提示音频
        /// </summary>
        private void PlayTipAudio()
        {
            if (!_isPlayTipAudio)
                return;

            // Replaces the stored handle, so StopTipAudio can only stop the playback started last.
            _audioPlaybackInfo = ChineseCharacterUtility.PlayDownloadVoice();
        }

        /// <summary>
        /// 停止分段下载音频
        /// </summary>
        private void StopTipAudio()
        {
            if (_audioPlaybackInfo == null)
                return;

            _audioPlaybackInfo?.Stop(false, true);
        }

        #endregion
    }
}
