/*
 * Drives downloads the user starts from the word table: single words (START_DOWNLOAD) or every
 * word of the current grade (START_DOWNLOAD_ALL) are appended to downloadWordList and downloaded
 * one at a time from its head. Per-word progress goes to WordDownloadProxy, and start and finish
 * timing events go through SharjahEventProxy. When the network check asks the user to confirm, the
 * word or word list waits in the verify fields until DOWNLOAD_VERIFY or DOWNLOAD_ALL_VERIFY
 * arrives. An item finishes through the widget or global-event callback into OnFinishDownload,
 * through a short tween when the segment is already present, or through the per-frame OnUpdate
 * watchdog. Each of these paths then calls DownloadItem for the next head. On registration the
 * block stops the background auto-download and takes over its still-needed words; on removal it
 * hands unfinished words back and registers the auto-download again.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using PureMVC.Interfaces;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using ILRuntime.Redstone;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.WordTable
{
    public class WordTableDownloadBlock : BlockMediator
    {
        public const string NAME = "WordTableDownloadBlock";

        private string _currentWord;
        private string _currentSegName;
        /// <summary>
        /// Seconds accumulated by OnUpdate while an item is in flight; reset whenever an item
        /// starts, finishes or stops.
        /// </summary>
        private float _waitTime;
        /// <summary>
        /// Word held while a single-word download confirmation is pending; DOWNLOAD_VERIFY queues
        /// it.
        /// </summary>
        private string _verifyDownloadWord;
        /// <summary>
        /// Words held for a download-all confirmation; DOWNLOAD_ALL_VERIFY is ignored while this is
        /// null.
        /// </summary>
        private List<string> _verifyDownloadWordList;
        /// <summary>
        /// Download queue; index 0 is the item in flight, and a Count of 1 right after an Add means
        /// the queue was idle and must be started.
        /// </summary>
        public List<string> downloadWordList = new List<string>();
        private Download.SegmentDownloadProxy _downloadProxy;
        private SegmentProxy _segmentProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private WordDownloadProxy _wordDownloadProxy;
        private WordTableProxy _wordTableProxy;
        private SharjahEventProxy _sharjahProxy;
        private GlobalEventProxy _globalEventProxy;
        /// <summary>
        /// Start time per word from ConvertDateTimeInt, used to compute the elapsed value sent with
        /// the finish event and removed once reported or stopped.
        /// </summary>
        private Dictionary<string, int> _downloadTime = new Dictionary<string, int>();
        /// <summary>
        /// Lesson catalog segments gathered by DownloadAll and used by the preinstall path of
        /// StartDownloadAll.
        /// </summary>
        private List<string> _downloadAllSegs = new List<string>();
        /// <summary>
        /// Connection status recorded when the queue starts; a change from Wifi to MobileNetwork
        /// stops the queue.
        /// </summary>
        private NetworkStatusProxy.NetworkStatus _lastConnectionState;
        /// <summary>
        /// Suppresses repeated disconnect toasts until the timeout set in ShowDisconnectedTip
        /// clears it.
        /// </summary>
        private bool _isInDisconnectedTip;
        /// <summary>
        /// Short progress tween used for segments that are already present; killed by StopDownload.
        /// </summary>
        private Tween _tween;
        /// <summary>
        /// Parent of the download widget and the SetLink target, so the tween is killed if this
        /// object is destroyed.
        /// </summary>
        private GameObject _gameObject;
        private ITimeHandler _updateTimeHnadler;
        
        private SegmentDownloadWidget _downloadWidget;

        public WordTableDownloadBlock() : base(NAME)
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
                WordTableCmds.START_DOWNLOAD,
                WordTableCmds.START_DOWNLOAD_ALL,
                WordTableCmds.STOP_DOWNLOAD,
                WordTableCmds.DOWNLOAD_VERIFY,
                WordTableCmds.DOWNLOAD_ALL_VERIFY,
                "networkstatuscmds_network_disconnected",
                "networkstatuscmds_network_status_changed",
                WordTableCmds.DOWNLOAD_SYUDY_WINDOW_SUCCESS,
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case WordTableCmds.START_DOWNLOAD:
                    StartDown((string)args[0]);
                    break;
                case WordTableCmds.START_DOWNLOAD_ALL:
                    DownloadAll();
                    break;
                case WordTableCmds.STOP_DOWNLOAD:
                    StopDownload();
                    break;
                case WordTableCmds.DOWNLOAD_VERIFY:
                    // The user confirmed the single-word download, so the held word is queued.
                    AddDownloadList(_verifyDownloadWord);
                    break;
                case WordTableCmds.DOWNLOAD_ALL_VERIFY:
                    if(_verifyDownloadWordList == null) break;
                    StartDownloadAll();
                    break;
                case "networkstatuscmds_network_disconnected":
                    // The tip must come before StopDownload, because ShowDisconnectedTip only
                    // shows while WordTableProxy.isDownloading is true, and StopDownload clears
                    // it.
                    ShowDisconnectedTip();
                    StopDownload();
                    break;
                case "networkstatuscmds_network_status_changed":
                    // Only a change from Wifi (as recorded when the queue started) to mobile
                    // network stops the queue; other changes are ignored.
                    if (_lastConnectionState == NetworkStatusProxy.NetworkStatus.Wifi 
                        && (NetworkStatusProxy.NetworkStatus)args[0] ==  NetworkStatusProxy.NetworkStatus.MobileNetwork)
                        StopDownload();
                    break;
                case WordTableCmds.DOWNLOAD_SYUDY_WINDOW_SUCCESS:
                    // After a study window download succeeds for a word, the other words of that
                    // word's lesson leave the queue, the progress proxy and the timing map. The
                    // current word is kept so that its in-flight download finishes through the
                    // normal path.
                    TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
                    var word = tableDataProxy.GetWordData((string)args[0]);
                    var words = tableDataProxy.GetLessonWords(word.Lesson);
                    for (int i = 0; i < words.Length; i++)
                    {
                        if (words[i] != _currentWord)
                        {
                            if(downloadWordList != null && downloadWordList.Contains(words[i]))
                                downloadWordList.Remove(words[i]);
                            _wordDownloadProxy?.RemoveWord(words[i]);
                            if(_downloadTime != null && _downloadTime.ContainsKey(words[i]))
                            _downloadTime.Remove(words[i]);
                        }
                    }
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
            _downloadProxy = AppCore.Facade.GetProxy<Download.SegmentDownloadProxy>(Download.SegmentDownloadProxy.NAME);
            _wordDownloadProxy = AppCore.Facade.GetProxy<WordDownloadProxy>(WordDownloadProxy.NAME);
            _wordTableProxy = AppCore.Facade.GetProxy<WordTableProxy>(WordTableProxy.NAME);
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            _globalEventProxy = AppCore.Facade.GetProxy<GlobalEventProxy>(GlobalEventProxy.NAME);
            _gameObject = new GameObject(NAME);
            _downloadWidget = AddWidget<SegmentDownloadWidget>(_gameObject.transform);
            // Registers OnUpdate as the per-frame watchdog; OnRemoved removes it.
            _updateTimeHnadler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate);
            // Stops the background auto-download before taking over its shared list.
            SendNotification(WordTableCmds.STOP_AUTO_DOWNLOAD);
            // After about one frame, queues each word from the shared list whose segment still
            // needs an update, skipping duplicates and playing no voice, then empties the shared
            // list. The first word added starts the queue.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                var proxy = AppCore.Facade.GetProxy<WordTableCommonProxy>(WordTableCommonProxy.NAME);
                if (proxy.downloadWordList != null && proxy.downloadWordList.Count > 0)
                {
                    for (int i = 0; i < proxy.downloadWordList.Count; i++)
                    {
                        var value = proxy.downloadWordList[i];
                        if (_downloadProxy.CheckNeedUpdateSegment(_segmentProxy.GetTargetWordSegmentName(value)))
                        {
                            if(!downloadWordList.Contains(value))
                                AddDownloadList(value, false);
                        }
                    }
                    proxy.downloadWordList = null;
                }
            }, Time.deltaTime, true);
        }

        protected override void OnRemoved()
        {
            if (_updateTimeHnadler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_updateTimeHnadler);
            }
            
            // Unfinished words are copied into a new shared list before StopDownload clears the
            // queue, and REGISTER_AUTO_DOWNLOAD hands them to the background downloader.
            if (downloadWordList != null && downloadWordList.Count > 0)
            {
                var proxy = AppCore.Facade.GetProxy<WordTableCommonProxy>(WordTableCommonProxy.NAME);
                proxy.downloadWordList = new List<string>();
                proxy.downloadWordList.AddRange(downloadWordList);
                SendNotification(WordTableCmds.REGISTER_AUTO_DOWNLOAD);
            }
            StopDownload();
        }

        private void OnUpdate(float t)
        {
            // Watchdog: each time more than 10 accumulated seconds pass with an item in flight, it
            // asks the download proxy whether the segment is still downloading. At 30 fps this is
            // roughly every 300 frames.
            if (!_wordTableProxy.isDownloading) return;
            if (_waitTime > 10)
            {
                if (_currentSegName != null)
                {
                    // No longer downloading but no callback came: whether the segment still needs
                    // an update decides fail or success, then the state is reset before
                    // DownloadItem so that the next item can set it again.
                    if (!_downloadProxy.IsDownloading(new[] { _currentSegName }))
                    {
                        _downloadWidget?.ClearCallback();
                        if (_downloadProxy.CheckNeedUpdateSegment(_currentSegName))
                        {
                            DownloadFail(null);
                        }
                        else
                        {
                            DownloadSuccess(true);
                        }

                        _currentSegName = null;
                        _waitTime = 0;
                        _wordTableProxy.isDownloading = false;
                        DownloadItem();
                    }
                    else
                    {
                        XPI.Log.Info("dev正在下载中;" + _currentSegName, Color.yellow);
                    }
                }
                // Reset in every case, so the check repeats about every 10 seconds while a
                // download stays active.
                _waitTime = 0;
                return;
            }
            _waitTime += Time.deltaTime;
        }

        private void DownloadAll()
        {
            if (Sys.Info.FreeDiskSpace <= 5)
            {
                SendNotification(AppCmd.SHOW_SIMPLE_TIP, SimpleTipType.设备空间不足);
                return;
            }
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                SendNotification(AppCmd.SHOW_SIMPLE_TIP, SimpleTipType.无网络提示);
                return;
            }

            // Collects the grade's words that are not already queued and one lesson catalog
            // segment per distinct lesson, e.g. words in lessons 3, 3 and 4 give two segments.
            _verifyDownloadWordList = new List<string>();
            var stageWordsNumLimit = Finder.Get<StageWordsNumLimit>((int)_wordTableProxy.currentGrade);
            var lessons = new List<int>();
            var tableProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            _downloadAllSegs.Clear();
            for (int i = 0; i < stageWordsNumLimit.Words.Length; i++)
            {
                var toString = stageWordsNumLimit.Words[i].ToString();
                if (!downloadWordList.Contains(toString))
                {
                    _verifyDownloadWordList.Add(toString);
                    var data = tableProxy.GetWordData(toString);
                    if (!lessons.Contains(data.Lesson))
                    {
                        lessons.Add(data.Lesson);
                        _downloadAllSegs.Add(_segmentProxy.GetLessonSegmentCatalogName(data.Lesson));
                    }
                }
            }

            // Keeps only the segments that CheckPlayableSegment returns, then drops each word
            // whose own target segment name is not among them.
            _downloadAllSegs = _downloadProxy.CheckPlayableSegment(_downloadAllSegs, false);
            _verifyDownloadWordList.RemoveAll(x=> !_downloadAllSegs.Contains(_segmentProxy.GetTargetWordSegmentName(x)));
            var segNames = _downloadAllSegs.ToArray();
            // True means the download may start at once. Otherwise the callback opens the
            // confirmation with DOWNLOAD_ALL_VERIFY and the total size, and that notice later
            // leads to StartDownloadAll.
            bool canStart = _networkStatusProxy.DownloadNetworkCheck(segNames,
                ()=>
                {
                    var size = _downloadProxy.GetSegmentSize(segNames);
                    AppCore.Facade.SendNotification(AppCmd.OPEN_DOWNLOAD_VERIFICATION, WordTableCmds.DOWNLOAD_ALL_VERIFY,size);
                });
            if (canStart)
                StartDownloadAll();
        }

        private void StartDownloadAll()
        {
            // The preinstall path downloads the whole lesson segments through GlobalEventProxy
            // with StopDownload as its last callback; otherwise each verified word is queued one
            // by one.
            if(ChineseCharacterUtility.IsPreinstall())
            {
                if(_downloadProxy == null || _downloadAllSegs.Count == 0) return;
                var seg = _downloadAllSegs.ToArray();
                _globalEventProxy.DownloadSegment(seg, null, null, StopDownload);
            }else
            {
                for (int i = 0; i < _verifyDownloadWordList.Count; i++)
                {
                    AddDownloadList(_verifyDownloadWordList[i]);
                }
            }
        }

        public void StartDown(string word)
        {
            if (Sys.Info.FreeDiskSpace <= 5)
            {
                SendNotification(AppCmd.SHOW_SIMPLE_TIP, SimpleTipType.设备空间不足);
                return;
            }
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                SendNotification(AppCmd.SHOW_SIMPLE_TIP, SimpleTipType.无网络提示);
                return;
            }
            
            // Stored before the duplicate check so that a later DOWNLOAD_VERIFY can queue it; a
            // word already in the queue is ignored.
            _verifyDownloadWord = word;
            if (downloadWordList.Contains(_verifyDownloadWord)) return;
            var segNames = new[]{_segmentProxy.GetTargetWordSegmentName(word)};
            bool canStart = _networkStatusProxy.DownloadNetworkCheck(segNames,
                () =>
                {
                    var size = _downloadProxy.GetSegmentSize(segNames);
                    AppCore.Facade.SendNotification(AppCmd.OPEN_DOWNLOAD_VERIFICATION, WordTableCmds.DOWNLOAD_VERIFY,size);
                });
            if (canStart) 
                AddDownloadList(_verifyDownloadWord);
        }

        private void AddDownloadList(string word,bool isPlayVoice = true)
        {
            downloadWordList.Add(word);
            // First word in an empty queue: the connection state is recorded and the download
            // starts, with an optional voice. Later words are only marked in the progress proxy
            // with the value 2.
            if (downloadWordList.Count == 1)
            {
                _lastConnectionState = _networkStatusProxy.CurrentStatus;
                DownloadItem();
                if(isPlayVoice)
                    ChineseCharacterUtility.PlayDownloadVoice();
            }
            else
            {
                _wordDownloadProxy.SetDownloadValue(word, 2);
            }
        }
        
        private void DownloadItem()
        {
            if (downloadWordList.Count == 0) return;
            // Unlike the auto-download block, low space or no network here shows a tip and stops
            // the whole queue.
            if (Sys.Info.FreeDiskSpace <= 5)
            {
                SendNotification(AppCmd.SHOW_SIMPLE_TIP, SimpleTipType.设备空间不足);
                StopDownload();
                return;
            }
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                SendNotification(AppCmd.SHOW_SIMPLE_TIP, SimpleTipType.无网络提示);
                StopDownload();
                return;
            }
            // Null or empty entries are removed and the next head is tried.
            if (string.IsNullOrEmpty(downloadWordList[0]))
            {
                downloadWordList.RemoveAt(0);
                DownloadItem();
                return;
            }

            _currentWord = downloadWordList[0];
            _currentSegName = _segmentProxy.GetTargetWordSegmentName(_currentWord);

            // Segment already up to date: a 0.2-second tween drives progress from 0 to 1, then
            // reports success without a timing event and moves on.
            if (!_downloadProxy.CheckNeedUpdateSegment(_currentSegName))
            {
                _waitTime = 0;
                _wordTableProxy.isDownloading = true;
                _wordDownloadProxy.SetDownloadValue(_currentWord, 0);
                _tween = DOTween.To(() => 0, x =>
                {
                    OnDownloadProgress(x);
                }, 1, 0.2f).OnComplete(() =>
                {
                    _waitTime = 0;
                    _wordTableProxy.isDownloading = false;
                    DownloadSuccess(false);
                    DownloadItem();
                }).SetLink(_gameObject);
                return;
            }
            if (_networkStatusProxy.CurrentStatus != NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                _wordTableProxy.isDownloading = true;
                // Preinstall builds download through GlobalEventProxy with OnFinishDownload and
                // StopDownload as callbacks; other builds go through the widget.
                if(ChineseCharacterUtility.IsPreinstall())
                {
                    _globalEventProxy.DownloadSegment(new[]{_currentSegName}, OnFinishDownload, null, StopDownload);
                }else
                {
                    NormalDownload();
                }
                
                // The start time is recorded, replacing any earlier one for the same word, and the
                // start event is sent after the download has been requested.
                if(_downloadTime.ContainsKey(_currentWord))
                    _downloadTime[_currentWord] = ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime());
                else
                    _downloadTime.Add(_currentWord,ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime()));
                _sharjahProxy.SendStartDownload(SharjahEventProxy.DownloadModule.识字表,
                        SharjahEventProxy.DownloadTimingType.手动下载);
            }
            else
            {
                _wordDownloadProxy.RemoveWord(_currentWord);
                downloadWordList.Remove(_currentWord);
                DownloadItem();
            }
        }

        private void NormalDownload()
        {
            _waitTime = 0;
            _wordDownloadProxy.SetDownloadValue(_currentWord, 0);
            var segNames = new[] { _currentSegName };
            // Progress and finish callbacks are set on the widget before the notification starts
            // the download.
            _downloadWidget.Init(segNames, null, OnDownloadProgress, OnFinishDownload);
            SendNotification(SegmentDownloadManageCmds.DOWNLOAD_SEGMENT_WITH_TIP, segNames,false);
        }
        
        private void OnDownloadProgress(float value)
        {
            // Progress that arrives after a stop or finish is ignored, so a cleared word does not
            // reappear in the progress proxy.
            if(_wordTableProxy.isDownloading)
                _wordDownloadProxy.SetDownloadValue(_currentWord, value);
        }

        private async void OnFinishDownload(Exception exception)
        {
            // The outcome follows the exception: null counts as success. The delay of about one
            // frame and the Destroyed check match the auto-download block.
            if(_wordTableProxy.isDownloading)
            {
                if(exception == null)
                    DownloadSuccess(true);
                else
                    DownloadFail(exception);
                _waitTime = 0;
                _wordTableProxy.isDownloading = false;
                await UniTask.Delay((int)(Time.deltaTime * 1000), PlayerLoopTiming.Update)
                    .SuppressCancellationThrow();
                if (Destroyed) return;
                DownloadItem();
            }
        }

        private void DownloadSuccess(bool isSharjah)
        {
            downloadWordList.Remove(_currentWord);
            _wordDownloadProxy.RemoveWord(_currentWord);
            // A pending autoWord opens the study window once and is then cleared.
            if (_wordTableProxy.autoWord != null)
            {
                AppCore.Facade.SendNotification(WordTableCmds.TABLE_TO_STUDY_WINDOW, _wordTableProxy.autoWord);
                _wordTableProxy.autoWord = null;
            }
            
            _wordTableProxy.SetNeedShowDownloadAllTips(true);
            
            // The success event is sent only for real downloads with a recorded start; elapsed is
            // now minus start in ConvertDateTimeInt units, e.g. 112 − 100 = 12.
            if(isSharjah && _downloadTime.ContainsKey(_currentWord))
            {
                _sharjahProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.识字表,
                                                SharjahEventProxy.DownloadTimingType.手动下载,
                                                SharjahEventProxy.DownloadResult.成功,
                                                ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime()) - _downloadTime[_currentWord]);
                _downloadTime.Remove(_currentWord);
            }
        }

        private void DownloadFail(Exception exception)
        {
            // While disconnected only the throttled toast is shown. Otherwise the tip audio stops,
            // and a toast appears when GetDownloadExTip returns text for the exception. A null
            // exception, as passed by OnUpdate, shows nothing.
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                ShowDisconnectedTip();
            }
            else
            {
                SendNotification(SegmentDownloadManageCmds.STOP_TIP_AUDIO);
                if (exception != null)
                {
                    string exTip = ChineseCharacterUtility.GetDownloadExTip(exception);
                    if(exTip != null) AppCore.Facade.SendNotification(AppCmd.SHOW_TOAST, exTip);
                    XPI.Log.Error(exception.Message);
                }
            }
            // On every failure the word leaves the queue and progress. The failure event carries
            // the elapsed time and the exception message, or "" when there is none.
            downloadWordList.Remove(_currentWord);
            _wordDownloadProxy.RemoveWord(_currentWord);
            if(_downloadTime.ContainsKey(_currentWord))
            {
                _sharjahProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.识字表,
                                                SharjahEventProxy.DownloadTimingType.手动下载,
                                                SharjahEventProxy.DownloadResult.失败,
                                                ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime()) - _downloadTime[_currentWord],
                                                exception != null ? exception.Message : "");
                _downloadTime.Remove(_currentWord);
            }
        }

        public void StopDownload()
        {
            // No-op when the queue is empty. Otherwise it clears the whole queue and all progress,
            // drops the current word's start time without sending a finish event, and kills the
            // tween so that its OnComplete does not advance the queue.
            if (downloadWordList.Count == 0) return;
            _waitTime = 0;
            _wordTableProxy.isDownloading = false;
            if (_currentSegName != null)
            {
                _downloadWidget?.ClearCallback();
                _currentSegName = null;
            }
            if(!string.IsNullOrEmpty(_currentWord) && _downloadTime.ContainsKey(_currentWord))
            {
                _downloadTime.Remove(_currentWord);
            }
            downloadWordList.Clear();
            _wordDownloadProxy.ClearDownload();
            _currentWord = null;
            if (_tween != null && _tween.IsActive())
            {
                _tween.Kill();
            }
        }

        private void ShowDisconnectedTip()
        {
            // Shows only while an item is in flight, and at most once until the timeout of 3
            // clears the flag.
            if(_isInDisconnectedTip) return;
            if(!_wordTableProxy.isDownloading) return;
            SendNotification(AppCmd.SHOW_TOAST, AppCore.GetText("100003"));
            _isInDisconnectedTip = true;
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _isInDisconnectedTip = false;
            }, 3);
        }
    }
}
