/*
 * Works through a shared list of pending words in the background, downloading one word's segment
 * at a time with no progress shown. It stops and asks to be removed by sending
 * REMOVE_AUTO_DOWNLOAD when the list runs out, free disk space is too low or the network is down.
 * The list lives on WordTableCommonProxy, so this block shares it with whatever filled it.
 * StartDownload runs once on registration and DownloadItem takes the head of the list.
 * OnFinishDownload then drops that word and calls DownloadItem again after a one-frame delay.
 * Disconnect and scene-refresh notices discard the shared list, while STOP_AUTO_DOWNLOAD leaves
 * the remaining words in it.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using PureMVC.Interfaces;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.WordTable
{
    public class WordTableAutoDownloadBlock : BlockMediator
    {
        public const string NAME = "WordTableAutoDownloadBlock";

        private Download.SegmentDownloadProxy _downloadProxy;
        private SegmentProxy _segmentProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private WordTableCommonProxy _commonProxy;
        private GlobalEventProxy _globalEventProxy;
        
        /// <summary>
        /// Head of the shared list currently being downloaded; cleared by StopDownload.
        /// </summary>
        private string _currentWord;
        private string _currentSegName;
        /// <summary>
        /// True from the start of a silent download until its finish callback; StopDownload clears
        /// it so that a late OnFinishDownload does nothing.
        /// </summary>
        private bool _isDownloading;
        
        private SegmentDownloadWidget _downloadWidget;
        
        public WordTableAutoDownloadBlock() : base(NAME)
        {
        }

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
            return new List<string>
            {
                "networkstatuscmds_network_disconnected",
                WordTableCmds.STOP_AUTO_DOWNLOAD,
                AppCmd.NEED_REFRESH_SCENE
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            // Disconnect and scene refresh pass false, which also sets the shared list to null;
            // STOP_AUTO_DOWNLOAD passes true and keeps the remaining words.
            switch (name)
            {
                case "networkstatuscmds_network_disconnected":
                    StopDownload(false);
                    break;
                case WordTableCmds.STOP_AUTO_DOWNLOAD:
                    StopDownload(true);
                    break;
                case AppCmd.NEED_REFRESH_SCENE:
                    StopDownload(false);
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
            _downloadProxy = AppCore.Facade.GetProxy<Download.SegmentDownloadProxy>(Download.SegmentDownloadProxy.NAME);
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            _commonProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>(WordTableCommonProxy.NAME);
            _globalEventProxy = AppCore.Facade.GetProxy<GlobalEventProxy>(GlobalEventProxy.NAME);
            // The widget must exist before StartDownload, because DownloadItem calls Init on it
            // for each word.
            _downloadWidget = AddWidget<SegmentDownloadWidget>(_globalEventProxy.dontDestoryObj.transform);
            StartDownload();
        }

        private void StartDownload()
        {
            // Checked once up front; on failure the shared list is dropped and the block requests
            // its own removal.
            if (Sys.Info.FreeDiskSpace <= 5 || 
                _networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                _commonProxy.downloadWordList = null;
                SendNotification(WordTableCmds.REMOVE_AUTO_DOWNLOAD);
                return;
            }
            DownloadItem();
        }

        private void DownloadItem()
        {
            // Assumes the shared list is non-null here; it is only set to null on the exit paths,
            // which return at once.
            if (Sys.Info.FreeDiskSpace <= 5 || _commonProxy.downloadWordList.Count == 0)
            {
                _commonProxy.downloadWordList = null;
                SendNotification(WordTableCmds.REMOVE_AUTO_DOWNLOAD);
                return;
            }
            // Null or empty entries are removed and skipped, e.g. ["", "x"] drops "" and then
            // processes "x".
            if (string.IsNullOrEmpty(_commonProxy.downloadWordList[0]))
            {
                _commonProxy.downloadWordList.RemoveAt(0);
                DownloadItem();
                return;
            }

            _currentWord = _commonProxy.downloadWordList[0];
            _currentSegName = _segmentProxy.GetTargetWordSegmentName(_currentWord);

            // A segment that needs no update means nothing to download, so the word is dropped and
            // the next one is tried.
            if (!_downloadProxy.CheckNeedUpdateSegment(_currentSegName))
            {
                _commonProxy.downloadWordList.Remove(_currentWord);
                DownloadItem();
                return;
            }
            // The connection is checked again for each word; while disconnected, every remaining
            // word is dropped in turn until the empty list reaches the exit path.
            if (_networkStatusProxy.CurrentStatus != NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                _isDownloading = true;
                var segNames = new[] { _currentSegName };
                // Init runs before the notification so that the finish callback is in place when
                // the silent download starts.
                _downloadWidget.Init(segNames, null, null, OnFinishDownload);
                SendNotification(SegmentDownloadManageCmds.DOWNLOAD_SEGMENT_SILENCE, segNames);
            }
            else
            {
                _commonProxy.downloadWordList.Remove(_currentWord);
                DownloadItem();
            }
        }

        /// <summary>
        /// Waits about one frame's duration (deltaTime 0.0167 s gives 16 ms) before the next word,
        /// with cancellation swallowed; the Destroyed check stops the chain once the block is gone.
        /// </summary>
        private async void OnFinishDownload(Exception exception)
        {
            if (_isDownloading)
            {
                _commonProxy.downloadWordList.Remove(_currentWord);
                _isDownloading = false;
                await UniTask.Delay((int)(Time.deltaTime * 1000), PlayerLoopTiming.Update)
                    .SuppressCancellationThrow();
                if (Destroyed) return;
                DownloadItem();
            }
        }

        public void StopDownload(bool isAuto)
        {
            // Returns early when nothing is pending, so no REMOVE_AUTO_DOWNLOAD is sent in that
            // case.
            if (_commonProxy.downloadWordList == null || _commonProxy.downloadWordList.Count == 0) return;
            _isDownloading = false;
            if (_currentSegName != null)
            {
                // With _isDownloading already false, any OnFinishDownload that still arrives will
                // not advance the list.
                _downloadWidget?.ClearCallback();
                _currentSegName = null;
            }
            if (!isAuto)
            {
                _commonProxy.downloadWordList = null;
            }
            _currentWord = null;
            SendNotification(WordTableCmds.REMOVE_AUTO_DOWNLOAD);
        }
    }
}
