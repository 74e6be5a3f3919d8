/*
 * Runs background downloads for the parent center page, one item at a time. A start notice may
 * first show a mobile-data toast, then downloads chapter items in turn and moves to train items
 * once no chapter item is left. Each item's segments go to the download widget, which reports
 * progress and finish, and then to the segment download command. On finish, the item's result is
 * shown, the proxy is told the item is done, and the next item is started. _isDownloading allows
 * only one item in flight, and _isRemove makes late callbacks do nothing after the block is
 * removed.
 */
using System;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.ParentCenter;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class ParentCenterDownloadBlock : BlockMediator
    {
        public const string NAME = "ParentCenterDownloadBlock";
        private UI_Wnd_ParentCenterView _view;
        private NetworkStatusProxy      _networkStatusProxy;
        private ParentCenterProxy       _parentCenterProxy;
        private SegmentDownloadProxy    _downloadProxy;
        /// <summary>
        /// Set on the first toast and never reset, so the mobile-data toast shows at most once per
        /// block instance.
        /// </summary>
        private bool                    _isTipUseNetFlow;
        private CourseItemWidget        _downloadingChapterItem;
        private TrainItemWidget         _downloadingTrainItem;
        /// <summary>
        /// Guards DownloadChapter and DownloadTrain against starting a second item while one is in
        /// flight.
        /// </summary>
        private bool                    _isDownloading;     // 正在下载
        private float                   _lastTipTimer;      //上次提示的时间
        
        /// <summary>
        /// Checked by every widget callback, so progress or finish arriving after removal cannot
        /// touch items or start the next download.
        /// </summary>
        private bool                    _isRemove;  //界面销毁
       
        private SegmentDownloadWidget   _downloadWidget;    //下载控件 

        
        public ParentCenterDownloadBlock() : base(NAME, null)
        {
        }
        
        
        /// <summary>
        /// Only these two notices reach HandleNotices; any other name falls through the switch with
        /// no effect.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var list = new List<string>
            {
                "parentcenterpagecmds_start_download",
                "parentcenterpagecmds_stop_download"
            };

            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                //开启下载
                case "parentcenterpagecmds_start_download":
                    StartDownload();
                    break;
                //停止下载
                case "parentcenterpagecmds_stop_download":
                    StopDownload();
                    break;
            }
        }

        
        /// <summary>
        /// Returning null here and in RegisterCommandTypes means this block adds no proxies or
        /// commands of its own; it fetches shared ones in OnRegistered.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as UI_Wnd_ParentCenterView;
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _parentCenterProxy = AppCore.Facade.GetProxy<ParentCenterProxy>("ParentCenterProxy");
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            // The widget is parented under the page's parent node; later calls use ?. so a missing
            // widget skips the callback hookup but still sends the download notification.
            _downloadWidget = AddWidget<SegmentDownloadWidget>(_view.Page_parent.transform);
        }
        
        protected override void OnRemoved()
        {
            base.OnRemoved();
            _isRemove = true;
            // Callbacks are cleared only while a download is active, which is the only time one
            // can still arrive.
            if (_isDownloading)
            {
                _downloadWidget?.ClearCallback();
            }
        }

        //开始下载
        private void StartDownload()
        {
            //提示是否使用流量
            NetFlowUsedTip();
            //开始下载所有章节
            DownloadChapter();
        }
        
        //停止下载
        private void StopDownload()
        {
            if (!_isDownloading)
                return;
            
            // Callbacks are cleared first so a late finish cannot run DownloadChapterSuccess and
            // chain into the next item after the stop.
            _downloadWidget.ClearCallback();
            
            //停止下载
            _parentCenterProxy.DownloadDone();

            // Both items are marked failed because at most one of them is set while downloading.
            _downloadingChapterItem?.DownloadComplete(false);
            _downloadingChapterItem = null;
            
            _downloadingTrainItem?.DownloadComplete(false);
            _downloadingTrainItem = null;
            
            _isDownloading = false;
        }

        #region 章节下载
        //下载章节
        private void DownloadChapter()
        {
            if(_isDownloading || _isRemove)
                return;

            // A null result means no chapter is left, so control passes to the train queue with
            // _isDownloading still false, which lets DownloadTrain's guard pass.
            _downloadingChapterItem = _parentCenterProxy.GetDownloadItem();
            if (_downloadingChapterItem == null)
            {
                DownloadTrain();
                return;
            }
            // Set before the network check so the failure path through DownloadChapterSuccess
            // clears it again.
            _isDownloading = true;
            
            bool isNoNetwork =
                _networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected;

            if (isNoNetwork)
            {
                string tip = AppCore.GetText("100003", null);
                // With no network the item fails at once; DownloadChapterSuccess then either stops
                // through the proxy or goes on to the next chapter.
                DownloadChapterSuccess(false, tip);
                return;
            }

            //考虑到 没有初始化 但地图开启下载的情况
            _downloadWidget?.Init(_downloadingChapterItem.segments, null,
                OnDownloadProgress, OnFinishDownload, null);
            
            // The command gets the same segment list the widget was just initialised with, so the
            // widget's callbacks track this exact download.
            SendNotification("segmentdownloadmanagecmds_download_segment", _downloadingChapterItem.segments);
        }
        
        private void OnDownloadProgress(float value)
        {
            if (_isRemove)
                return;
            _downloadingChapterItem?.UpdateDownloadPress(value);
        }
        
        private void OnFinishDownload(Exception exception)
        {
            if (_isRemove)
                return;
            //下载失败
            if (exception != null)
            {
                string tip = ChineseCharacterUtility.GetDownloadExTip(exception);
                DownloadChapterSuccess(false, tip);
            }
            else
            {
                // An empty tip is passed because the success path never shows a toast.
                DownloadChapterSuccess(true, "");
            }
        }
        
        //下载章节完成/错误
        private void DownloadChapterSuccess(bool isSuc, string tipMessage)
        {
            if (!isSuc)
            {
                // The toast appears only when the item's GameObject is active; see DisConnectTip.
                DisConnectTip(_downloadingChapterItem?.gameObject, tipMessage);
            }
            // The proxy is told the item is done before it is cleared, so GetDownloadItem can hand
            // out a different item next.
            _parentCenterProxy.DownloadDone();
            
            //进度条更新
            _downloadingChapterItem?.DownloadComplete(isSuc);
            _downloadingChapterItem = null;
            _isDownloading = false;
            
            // For example, with a failure and the system reporting NOTLINE, the proxy's
            // StopDownload ends the chain; a failure with any other network state still moves on
            // to the next chapter.
            if (!isSuc && XPI.Sys.Info.NetworkInfo == XPI.Sys.NetworkInfoValue.NOTLINE)
            {
                _parentCenterProxy.StopDownload();
            }
            else
            {
                DownloadChapter();
            }
        }
        #endregion
        
        #region 列车下载
        //下载列车
        private void DownloadTrain()
        {
            if(_isDownloading || _isRemove)
                return;

            // When neither a chapter nor a train item is left, the chain ends here with
            // _isDownloading false.
            _downloadingTrainItem = _parentCenterProxy.GetDownloadTrain();
            if (_downloadingTrainItem == null)
                return;
            _isDownloading = true;
            
            bool isNoNetwork =
                _networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected;

            if (isNoNetwork)
            {
                string tip = AppCore.GetText("100003", null);
                TrainDownloadSuccess(false, tip);
                return;
            }

            //考虑到 没有初始化 但地图开启下载的情况
            _downloadWidget?.Init(_downloadingTrainItem.segments, null,
                OnDownloadTrainProgress, OnFinishTrainDownload, null);

            SendNotification("segmentdownloadmanagecmds_download_segment", _downloadingTrainItem.segments);
        }
        
        private void OnDownloadTrainProgress(float value)
        {
            if (_isRemove)
                return;
            _downloadingTrainItem?.UpdateDownloadPress(value);
        }
        
        private void OnFinishTrainDownload(Exception exception)
        {
            if (_isRemove)
                return;
            //下载失败
            if (exception != null)
            {
                string tip = ChineseCharacterUtility.GetDownloadExTip(exception);
                TrainDownloadSuccess(false, tip);
            }
            else
            {
                TrainDownloadSuccess(true, "");
            }
        }
        
       
        //下载列车完成/错误
        private void TrainDownloadSuccess(bool isSuc, string tipMessage)
        {
            if (!isSuc)
            {
                DisConnectTip(_downloadingTrainItem?.gameObject, tipMessage);  
            }
            // Unlike the chapter path, the result never ends the chain: control always returns to
            // DownloadChapter, which prefers remaining chapters before the next train.
            _parentCenterProxy?.DownloadDone();
            
            //进度条更新
            _downloadingTrainItem?.DownloadComplete(isSuc);
            _downloadingTrainItem = null;
            _isDownloading = false;
            //继续下载下一个章节
            DownloadChapter();
        }
        #endregion

        private void NetFlowUsedTip()
        {
            if(_isTipUseNetFlow)
                return;
            // The toast is only for the mobile-network state; the flag is set just when it is
            // actually shown, so a later switch to mobile data still gets one toast.
            if (_networkStatusProxy.CurrentStatus != NetworkStatusProxy.NetworkStatus.MobileNetwork)
                return;
            
            _isTipUseNetFlow = true;
            SendNotification("appcmd_skip_show_toast", "您当前正在使用流量下载，建议开启WiFi");
        }

        //下载失败提示
        private void DisConnectTip(GameObject gameObject, string tipMessage)
        {
            //下载控件不处于活跃中就不提示了
            if(gameObject == null || !gameObject.activeSelf)
                return;

            // The same failure toast is used for chapter and train items, followed by a facade
            // notice to stop the tip audio.
            SendNotification("appcmd_skip_show_toast", tipMessage);
            AppCore.Facade.SendNotification("segmentdownloadmanagecmds_stop_tip_audio");
        }
    }
}
