/*
 * Queues training items for download one at a time and reports each item's progress through the
 * item's own state methods. StartDown refuses while disconnected or for an item already queued;
 * otherwise it queues the item at once, or hands DownloadNetworkCheck a callback that asks for
 * user verification and names trainmodulecmds_download_verify as the reply, which then queues the
 * stored _verifyDownloadData. The head of downloadItemList is the item in flight: DownloadItem
 * picks it, filters its segments and starts the download, and OnFinishDownload removes it and
 * calls DownloadItem again for the next one. A disconnect, a switch from Wifi to mobile network,
 * or a stop notice empties the whole queue through StopDownload.
 */
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Download;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrainExDownloadBlock : BlockMediator
    {
        public new const string NAME = "TrainExDownloadBlock";

        /// <summary>
        /// Download queue: index 0 is the item being downloaded and later entries wait their turn.
        /// StartDown's Contains check keeps an item that is already here from being queued a second
        /// time.
        /// </summary>
        public List<TrainingItemDownloadData> downloadItemList = new List<TrainingItemDownloadData>();
        private TrainingItemDownloadData _currentItem;
        /// <summary>
        /// Item from the latest StartDown, held so the verification reply, whose arguments are
        /// ignored, knows what to queue.
        /// </summary>
        private TrainingItemDownloadData _verifyDownloadData;
        /// <summary>
        /// Segments picked for the current item after filtering; an empty list means the item needs
        /// no download.
        /// </summary>
        private List<string> _currentSegNames = new List<string>();

        private SegmentDownloadProxy _downloadProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private SharjahEventProxy _sharjahProxy;

        /// <summary>
        /// True from the start of a segment download until it finishes or is stopped. Progress and
        /// finish callbacks that arrive while it is false are ignored, and that is how StopDownload
        /// mutes a download that is still running.
        /// </summary>
        private bool _isDownloading;
        /// <summary>
        /// Keeps the disconnect toast from repeating for 3 seconds after it was shown.
        /// </summary>
        private bool _isInDisconnectedTip;
        /// <summary>
        /// Network status captured when the first item of a queue started, not updated on later
        /// notices.
        /// </summary>
        private NetworkStatusProxy.NetworkStatus _lastConnectionState;

        private SegmentDownloadWidget _downloadWidget;

        public TrainExDownloadBlock() : base(NAME) { }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }
        
        public override List<string> ListenNotices()
        {
            List<string> noticeList = new List<string>();
            noticeList.Add("trainmodulecmds_start_download");
            noticeList.Add("trainmodulecmds_stop_download");
            noticeList.Add("trainmodulecmds_download_verify");
            noticeList.Add("networkstatuscmds_network_disconnected");
            noticeList.Add("networkstatuscmds_network_status_changed");
            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "trainmodulecmds_start_download":
                    StartDown((TrainingItemDownloadData)args[0]);
                    break;
                case "trainmodulecmds_stop_download":
                    StopDownload();
                    break;
                case "trainmodulecmds_download_verify":
                    AddDownloadList(_verifyDownloadData);
                    break;
                // The tip is shown before StopDownload because ShowDisconnectedTip only shows
                // while _isDownloading is still true.
                case "networkstatuscmds_network_disconnected":
                    ShowDisconnectedTip();
                    StopDownload();
                    break;
                case "networkstatuscmds_network_status_changed":
                    // Compared against the status captured at queue start: a queue started on Wifi
                    // stops on the first mobile-network notice, while one started on mobile
                    // network is never stopped here.
                    if (_lastConnectionState == NetworkStatusProxy.NetworkStatus.Wifi && (NetworkStatusProxy.NetworkStatus)args[0] == NetworkStatusProxy.NetworkStatus.MobileNetwork)
                    {
                        StopDownload();
                        return;
                    }
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");

            // The download widget lives on a new GameObject named after the block.
            GameObject widgetRoot = new GameObject(NAME);
            _downloadWidget = AddWidget<SegmentDownloadWidget>(widgetRoot.transform);
        }

        public void StartDown(TrainingItemDownloadData data)
        {
            switch (_networkStatusProxy.CurrentStatus)
            {
                case NetworkStatusProxy.NetworkStatus.Disconnected:
                    SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
                    return;
            }

            // An item that is already queued is ignored with no feedback.
            if (downloadItemList.Contains(data))
            {
                return;
            }
            _verifyDownloadData = data;
            string[] segs = _verifyDownloadData.segNames.ToArray();
            if (_networkStatusProxy.DownloadNetworkCheck(segs, () =>
                {
                    long size = _downloadProxy.GetSegmentSize(segs);
                    AppCore.Facade.SendNotification("appcmd_open_download_verification", "trainmodulecmds_download_verify", size);
                }))
            {
                AddDownloadList(_verifyDownloadData);
            }
        }

        /// <summary>
        /// Only an item that makes the queue non-empty starts a download and records the connection
        /// state; any later item is only put into its wait state and is reached when DownloadItem
        /// runs after the current one finishes.
        /// </summary>
        private void AddDownloadList(TrainingItemDownloadData data)
        {
            downloadItemList.Add(data);
            if (downloadItemList.Count == 1)
            {
                _lastConnectionState = _networkStatusProxy.CurrentStatus;
                DownloadItem();
                ChineseCharacterUtility.PlayDownloadVoice();
            }
            else
            {
                data.SetWaitState();
            }
        }

        /// <summary>
        /// Works on the queue head: null entries, items with nothing left to fetch, and items met
        /// while disconnected are each removed, and the method calls itself again. One call can
        /// therefore drop several entries until a download starts or the list is empty.
        /// </summary>
        private void DownloadItem()
        {
            if (downloadItemList.Count == 0)
            {
                return;
            }
            if (downloadItemList[0] == null)
            {
                downloadItemList.RemoveAt(0);
                DownloadItem();
                return;
            }
            _currentItem = downloadItemList[0];

            /* PC和TV做区分，PC只下载原始包的片段 */
            if (ChineseCharacterUtility.IsTV())
            {
                _currentSegNames = new List<string>(_currentItem.segNames);
            }
            else
            {
                _currentSegNames = _downloadProxy.CheckPlayableSegment(_currentItem.segNames, false);
            }

            // Nothing left to fetch counts as finished, for example when every segment is already
            // present.
            if (_currentSegNames.Count == 0)
            {
                _currentItem.SetDownloadFinishState();
                downloadItemList.Remove(_currentItem);
                DownloadItem();
                return;
            }

            if (_networkStatusProxy.CurrentStatus != NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                // Set before the download starts so that its callbacks are not ignored.
                _isDownloading = true;
                string[] segs = _currentSegNames.ToArray();
                if (ChineseCharacterUtility.IsPreinstall())
                {
                    // On preinstall the global proxy does the download with the finish,
                    // auto-action and stop callbacks. The widget is not set up and the item's
                    // start-download state is not set on this path.
                    AppCore.Facade.GetProxy<GlobalEventProxy>("GlobalEventProxy").DownloadSegment(segs, OnFinishDownload, OnFinishAutoAction, StopDownload);
                }
                else
                {
                    NormalDownload(segs);
                }
                // Start time stored on the item; DownloadSuccess and DownloadFail report now minus
                // this value as the duration.
                _currentItem.downloadTime = ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime());
                _sharjahProxy.SendStartDownload(SharjahEventProxy.DownloadModule.汉字复习, SharjahEventProxy.DownloadTimingType.手动下载);
                return;
            }
            // Disconnected: the item goes back to ready-to-start and is dropped so the rest of the
            // queue is tried.
            _currentItem.SetReadyStartDownloadState();
            downloadItemList.Remove(_currentItem);
            DownloadItem();
        }

        private void NormalDownload(string[] segs)
        {
            _currentItem.SetStartDownloadState();
            // The widget gets its callbacks before the download notice is sent, so its progress
            // and finish events reach this block.
            _downloadWidget.Init(segs, null, OnDownloadProgress, OnFinishDownload, OnFinishAutoAction);
            SendNotification("segmentdownloadmanagecmds_download_segment_with_tip", segs, false);
        }

        private void OnDownloadProgress(float value)
        {
            if (!_isDownloading)
            {
                return;
            }
            _currentItem.SetDownloadingState(value);
        }

        /// <summary>
        /// Runs once per finished segment download. If the block is already destroyed, only the
        /// flag is reset and the queue is left as it is; otherwise, after success or failure, the
        /// next queue head is started.
        /// </summary>
        private void OnFinishDownload(Exception exception)
        {
            if (!_isDownloading)
            {
                return;
            }
            if (Destroyed)
            {
                _isDownloading = false;
                return;
            }
            if (exception == null)
            {
                DownloadSuccess();
            }
            else
            {
                DownloadFail(exception);
            }
            _isDownloading = false;
            DownloadItem();
        }

        /// <summary>
        /// Fires only once the queue is empty. _currentItem then still holds the last item, because
        /// DownloadItem returns early on an empty list without changing it.
        /// </summary>
        private void OnFinishAutoAction()
        {
            if (downloadItemList.Count == 0)
            {
                SendNotification("trainmodulecmds_auto_enter_ex_play_part", _currentItem);
            }
        }

        private void DownloadSuccess()
        {
            downloadItemList.Remove(_currentItem);
            _currentItem.SetDownloadFinishState();
            _sharjahProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.汉字复习, SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.成功, ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime()) - _currentItem.downloadTime, null);
        }

        /// <summary>
        /// A failure while disconnected shows only the disconnect tip. Any other failure stops the
        /// tip audio, shows a toast when GetDownloadExTip gives text, and logs the message. In both
        /// cases the item is dropped and reset to ready-to-start.
        /// </summary>
        private void DownloadFail(Exception exception)
        {
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                ShowDisconnectedTip();
            }
            else
            {
                SendNotification("segmentdownloadmanagecmds_stop_tip_audio");
                string tip = ChineseCharacterUtility.GetDownloadExTip(exception);
                if (tip != null)
                {
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", tip);
                }
                var message = exception.Message;
                XPI.Log.Error(message);
            }
            downloadItemList.Remove(_currentItem);
            _currentItem.SetReadyStartDownloadState();
            _sharjahProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.汉字复习, SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.失败, ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime()) - _currentItem.downloadTime, exception.Message);
        }

        /// <summary>
        /// Puts every queued item, the current one included, back to ready-to-start, detaches the
        /// widget callbacks and forgets the current item. Because _isDownloading is cleared, a
        /// download still in flight can no longer change any item.
        /// </summary>
        public void StopDownload()
        {
            _isDownloading = false;
            if (_currentSegNames != null)
            {
                _downloadWidget?.ClearCallback();
            }
            for (int i = 0; i < downloadItemList.Count; i++)
            {
                downloadItemList[i].SetReadyStartDownloadState();
            }
            downloadItemList.Clear();
            _currentSegNames?.Clear();
            _currentItem = null;
        }

        /// <summary>
        /// Shows the no-network toast at most once in any 3-second window, and only while a
        /// download is running; a timeout on the current scene clears the guard.
        /// </summary>
        private void ShowDisconnectedTip()
        {
            if (_isInDisconnectedTip)
            {
                return;
            }
            if (!_isDownloading)
            {
                return;
            }
            SendNotification("appcmd_skip_show_toast", AppCore.GetText("100003"));
            _isInDisconnectedTip = true;
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _isInDisconnectedTip = false;
            }, 3f, true);
        }
    }
}
