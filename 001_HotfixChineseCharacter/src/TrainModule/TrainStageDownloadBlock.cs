/*
 * Queues stage downloads by integer checkpoint id and publishes each stage's state as a float
 * through TrainModuleProxy.SetStageDownloadFloat. Ids wait in _downloadItemList while their
 * segment names sit in _segDic under the same key, and the head of the list is the stage in
 * flight. The float is -1 while a stage waits behind another, 0 at a normal start, the clamped 0
 * to 1 progress during download, 2 when done or when nothing needs fetching, and -2 after a
 * failure, a stop or no network. A finish callback removes the head from both collections and
 * calls DownloadItem for the next id; a disconnect or a Wifi-to-mobile switch clears everything
 * through StopDownload.
 */
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Download;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrainStageDownloadBlock : BlockMediator
    {
        new public const string NAME = "TrainStageDownloadBlock";
        
        /// <summary>
        /// Queue of checkpoint ids; an id of 0 at the head is treated as empty and skipped.
        /// </summary>
        private List<int> _downloadItemList = new List<int>();
        /// <summary>
        /// Segment names for each queued id. Dictionary.Add throws if the key is already present,
        /// so every path that removes an id from the queue also removes it here.
        /// </summary>
        private Dictionary<int, string[]> _segDic = new Dictionary<int, string[]>();
        /// <summary>
        /// Id and segments from the latest StartDown, kept for the verification reply.
        /// _verifyCheckpoint is also the id sent when auto-play is triggered.
        /// </summary>
        private int _verifyCheckpoint;
        private string[] _verifSeg;
        private int _currentCheckpoint;
        private List<string> _currentSegNames = new List<string>();
        
        private NetworkStatusProxy _networkStatusProxy;
        private SegmentDownloadProxy _downloadProxy;
        private TrainModuleProxy _moduleProxy;
        private SharjahEventProxy _sharjahProxy;
        /// <summary>
        /// Status captured when the first stage of a queue started; the Wifi-to-mobile check
        /// compares against it.
        /// </summary>
        private NetworkStatusProxy.NetworkStatus _lastConnectionState;
        
        private bool _isInDisconnectedTip;
        private bool _isDownloading;
        /// <summary>
        /// Start time of the running download; it is shared because only one stage downloads at a
        /// time.
        /// </summary>
        private int _downloadTime;
        
        private SegmentDownloadWidget _downloadWidget;
        
        public TrainStageDownloadBlock() : base(NAME) { }
        
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, global::System.Type> RegisterCommandTypes()
        {
            return null;
        }
        
        protected override void OnRegistered()
        {
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _moduleProxy = AppCore.Facade.GetProxy<TrainModuleProxy>("TrainModuleProxy");
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");

            GameObject _widgetRoot = new GameObject(NAME);
            _downloadWidget = AddWidget<SegmentDownloadWidget>(_widgetRoot.transform);
        }
        
        public override List<string> ListenNotices()
        {
            List<string> noticeList = new List<string>();
            noticeList.Add("trainmodulecmds_start_download_stage");
            noticeList.Add("trainmodulecmds_stop_download");
            noticeList.Add("trainmodulecmds_stage_download_verify");
            noticeList.Add("networkstatuscmds_network_disconnected");
            noticeList.Add("networkstatuscmds_network_status_changed");
            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "trainmodulecmds_start_download_stage":
                    StartDown((int)args[0], args[1] as string[]);
                    break;
                case "trainmodulecmds_stop_download":
                    StopDownload();
                    break;
                case "trainmodulecmds_stage_download_verify":
                    AddDownloadList(_verifyCheckpoint, _verifSeg);
                    break;
                case "networkstatuscmds_network_disconnected":
                    // The tip goes first because it is shown only while _isDownloading is still
                    // true.
                    ShowDisconnectedTip();
                    StopDownload();
                    break;
                case "networkstatuscmds_network_status_changed":
                    // A queue started on Wifi stops on the first mobile-network notice; one
                    // started on mobile network is not stopped here.
                    if (_lastConnectionState == NetworkStatusProxy.NetworkStatus.Wifi && (NetworkStatusProxy.NetworkStatus)args[0] == NetworkStatusProxy.NetworkStatus.MobileNetwork)
                    {
                        StopDownload();
                        return;
                    }
                    break;
            }
        }
        
        public void StartDown(int minCheckpoint, string[] seg)
        {
             switch (_networkStatusProxy.CurrentStatus)
             {
                case NetworkStatusProxy.NetworkStatus.Disconnected:
                    SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
                    return;
             }
            // For an id that is already queued, the tip audio is replayed only while the stage is
            // waiting (-1) or downloading (0 up to but not including 1). For example, 0.4 replays
            // it and 2 stays silent.
            if(_downloadItemList.Contains(minCheckpoint))
            {
                float values = _moduleProxy.GetStageDownloadFloat(minCheckpoint);
                if (values == -1 || (0 <= values && values < 1))
                {
                    AppCore.Facade.SendNotification("segmentdownloadmanagecmds_play_tip_audio");
                }
                return;
            }
            _verifyCheckpoint = minCheckpoint;
            _verifSeg = seg;
            // When DownloadNetworkCheck returns true the stage is queued now. The callback handed
            // to it asks for verification with the segment size and names
            // trainmodulecmds_stage_download_verify as the reply.
            if (_networkStatusProxy.DownloadNetworkCheck(seg, () =>
                {
                    long size = _downloadProxy.GetSegmentSize(seg);
                    AppCore.Facade.SendNotification("appcmd_open_download_verification", "trainmodulecmds_stage_download_verify", size);
                }))
            {
                AddDownloadList(minCheckpoint, seg);
            }
        }

        /// <summary>
        /// Only the stage that makes the queue non-empty starts downloading and records the
        /// connection state; later stages are marked -1 until DownloadItem reaches them.
        /// </summary>
        private void AddDownloadList(int minCheckpoint, string[] seg)
        {
            _downloadItemList.Add(minCheckpoint);
            _segDic.Add(minCheckpoint,seg);
            if (_downloadItemList.Count == 1)
            {
                _lastConnectionState = _networkStatusProxy.CurrentStatus;
                DownloadItem();
                ChineseCharacterUtility.PlayDownloadVoice();
            }
            else
            {
                _moduleProxy.SetStageDownloadFloat(minCheckpoint, -1);
            }
        }

        /// <summary>
        /// Drops id 0 and its segments from the head and recurses; any other head becomes the
        /// current checkpoint.
        /// </summary>
        private void DownloadItem()
        {
            if (_downloadItemList.Count == 0)
            {
                return;
            }
            if (_downloadItemList[0] == 0)
            {
                _segDic.Remove(_downloadItemList[0]);
                _downloadItemList.RemoveAt(0);
                DownloadItem();
                return;
            }
            _currentCheckpoint = _downloadItemList[0];
            DownloadPackage();
        }

        private void DownloadPackage()
        {
            // Cleared first, so an id with no _segDic entry ends up with an empty list and is
            // treated as already complete.
            _currentSegNames.Clear();
            if (_segDic.ContainsKey(_currentCheckpoint))
            {
                _currentSegNames = _downloadProxy.CheckPlayableSegment(new List<string>(_segDic[_currentCheckpoint]), false);
            }
            
            // Nothing left to fetch: the stage is marked 2, removed from both collections, and the
            // next id is tried.
            if (_currentSegNames.Count == 0)
            {
                _moduleProxy.SetStageDownloadFloat(_currentCheckpoint, 2);
                if(_segDic.ContainsKey(_currentCheckpoint))
                {
                    _segDic.Remove(_currentCheckpoint);
                }
                _downloadItemList.Remove(_currentCheckpoint);
                DownloadItem();
                return;
            }
            
            if (_networkStatusProxy.CurrentStatus != NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                // Set before the download starts so that progress and finish callbacks are not
                // ignored.
                _isDownloading = true;
                string[] segs = _currentSegNames.ToArray();
                if (ChineseCharacterUtility.IsPreinstall())
                {
                    // On preinstall the stage's float is not set to 0 and the widget is not used;
                    // the global proxy receives the finish, auto-play and stop callbacks.
                    AppCore.Facade.GetProxy<GlobalEventProxy>("GlobalEventProxy").DownloadSegment(segs, OnFinishDownload, OnFinishAutoPlayPart, StopDownload);
                }
                else
                {
                    NormalDownload(segs);
                }
                _downloadTime = ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime());
                _sharjahProxy.SendStartDownload(SharjahEventProxy.DownloadModule.汉字复习, SharjahEventProxy.DownloadTimingType.手动下载);
                return;
            }
            // Disconnected: the stage is marked -2, removed, and the rest of the queue is tried
            // the same way.
            _moduleProxy.SetStageDownloadFloat(_currentCheckpoint, -2);
            //开始分片无网络清除该集合
            if(_segDic.ContainsKey(_currentCheckpoint))
            {
                _segDic.Remove(_currentCheckpoint);
            }
            _downloadItemList.Remove(_currentCheckpoint);
            DownloadItem();
        }

        private void NormalDownload(string[] segs)
        {
            // 0 marks a started normal download before any progress arrives.
            _moduleProxy.SetStageDownloadFloat(_currentCheckpoint, 0);
            _downloadWidget.Init(segs, null, OnDownloadProgress, OnFinishDownload, OnFinishAutoPlayPart);
            SendNotification("segmentdownloadmanagecmds_download_segment_with_tip", segs, false);
        }

        private void OnDownloadProgress(float value)
        {
            if (!_isDownloading)
            {
                return;
            }
            // Clamped so that progress never takes the -1, -2 or 2 state values; for example 1.03
            // becomes 1 and -0.1 becomes 0.
            if (value > 1)
            {
                value = 1;
            }else if(value < 0)
            {
                value = 0;
            }
            _moduleProxy.SetStageDownloadFloat(_currentCheckpoint, value);
        }

        /// <summary>
        /// Ignored after a stop. Otherwise, once success or failure has removed the current id, the
        /// next queued id starts.
        /// </summary>
        private void OnFinishDownload(Exception exception)
        {
            if (!_isDownloading)
            {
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
        /// Fires only after the queue is empty and sends the id from the latest StartDown that got
        /// past the duplicate check, which can differ from the stage that just finished.
        /// </summary>
        private void OnFinishAutoPlayPart()
        {
            if (_downloadItemList.Count == 0)
            {
                SendNotification("trainmodulecmds_auto_enter_stage_play_part",_verifyCheckpoint);
            }
        }

        private void DownloadSuccess()
        {
            _downloadItemList.Remove(_currentCheckpoint);
            if(_segDic.ContainsKey(_currentCheckpoint))
            {
                _segDic.Remove(_currentCheckpoint);
            }
            _moduleProxy.SetStageDownloadFloat(_currentCheckpoint, 2);
            // The duration is the current time minus _downloadTime, both taken through
            // ConvertDateTimeInt.
            _sharjahProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.汉字复习, SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.成功, ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime()) - _downloadTime, null);
        }

        /// <summary>
        /// A failure while disconnected shows only the disconnect tip. Any other failure stops the
        /// tip audio, shows a toast when GetDownloadExTip gives text, and logs the message. In both
        /// cases the stage is removed and marked -2.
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
            _downloadItemList.Remove(_currentCheckpoint);
            if(_segDic.ContainsKey(_currentCheckpoint))
            {
                _segDic.Remove(_currentCheckpoint);
            }
            _moduleProxy.SetStageDownloadFloat(_currentCheckpoint, -2);
            _sharjahProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.汉字复习, SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.失败, ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime()) - _downloadTime, exception.Message);
        }

        /// <summary>
        /// Marks every queued id -2, empties the queue and the segment map, and resets the current
        /// id to 0. Widget callbacks are detached only when a segment list was active.
        /// ResetDownloadDic then resets the stage state held by the module proxy.
        /// </summary>
        public void StopDownload()
        {
            _isDownloading = false;
            if(_downloadItemList.Count != 0)
            {
                for (int i = 0; i < _downloadItemList.Count; i++)
                {
                    _moduleProxy.SetStageDownloadFloat(_downloadItemList[i], -2);
                }
                _downloadItemList.Clear();
            }
            if (_currentSegNames != null && _currentSegNames.Count > 0)
            {
                _downloadWidget?.ClearCallback();
                _currentSegNames.Clear();
            }
            _segDic?.Clear();
            _currentCheckpoint = 0;
            _moduleProxy.ResetDownloadDic();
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
            }, 3, true);
        }
    }
}
