/*
 * Runs background segment downloads once the game has started, driven by notices. CheckStart
 * checks device, disk and network, then waits for the start-game notice. On Wi‑Fi it first drains
 * a fixed first-priority list, and only after that may the daily lesson list run. On any other
 * network it drains a traffic list capped at lesson 6. All flows share the _segments queue and the
 * one _downloadWidget: each step pops the head segment, binds that flow's done handler, and sends
 * the silence-download notice, and the handler waits _delayTime before popping the next. Start and
 * finish events, with elapsed whole seconds, go to _sharjahEventProxy.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Download
{
    /// <summary>
    /// Mediator that owns no proxies or commands of its own and reacts only to the five notices
    /// returned by ListenNotices.
    /// </summary>
    public class SilenceDownloadBlock : BlockMediator
    {
        public const string NAME = "SilenceDownloadBlock";

        /// <summary>
        /// Fetched lazily in CheckStart and StartDailyDownload rather than in OnRegistered; while
        /// it stays null, both flows return before doing anything.
        /// </summary>
        private SegmentDownloadProxy _downloadProxy;
        private NetworkStatusProxy _networkStatusProxy;//网络状态proxy
        private StorageCommonDataProxy _commonDataProxy;
        private ConfigProxy _configProxy;
        private SegmentProxy _segmentProxy;

        //多媒体服接口相关Proxy
        private SharjahEventProxy _sharjahEventProxy;
        /// <summary>
        /// Set only by the start-game notice and never cleared here; CheckStart polls it every 500
        /// ms.
        /// </summary>
        private bool _isStartGame = false;//是否开始游戏
        /// <summary>
        /// Gate for DailyWaitCheck, set when the first-priority flow empties its queue or is
        /// skipped; if a first-priority segment fails while offline, the chain stops and this stays
        /// false.
        /// </summary>
        private bool _isFinishFirstNecessaryDownloaded;
        /// <summary>
        /// Becomes true only inside DailyWaitCheck once the gate opens, and is cleared again by
        /// ReStartDailyDownload so a restart can pass the guard.
        /// </summary>
        private bool _isStartDailyDownload = false;//是否开始了日常静默下载的第一个分包下载之前的检测（由于语言切换可能有重复，这里加个保护）
        private int _delayTime;//分包下载前延迟，性能好就是10ms，差就300ms确保启动阻塞结束后再进行下载任务
        private GameObject _bindGameObject;
        private SegmentDownloadWidget _downloadWidget;
        /// <summary>
        /// Start timestamps in seconds from realtimeSinceStartup; finish events send the difference
        /// truncated to int, e.g. start 12.4 and end 47.9 give 35.
        /// </summary>
        private float _firstPriorityTimer;

        private float _dailyDownloadTimer;

        private float _downloadTrafficCheckpointTimer;

        //分包加载
        private List<string> _segments = new List<string>();

        public SilenceDownloadBlock() : base(NAME)
        {

        }

        /// <summary>
        /// Returns null because this block registers no proxies; it looks up existing ones in
        /// OnRegistered.
        /// </summary>
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            return null;
        }

        /// <summary>
        /// No command types are registered; all behaviour runs through HandleNotices.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                "silencedownloadcmds_start_daily_download",
                "silencedownloadcmds_restart_daily_download",
                "silencedownloadcmds_start_silence_download",
                "silencedownloadcmds_stop_daily_download",
                "nativeloginmanagercmds_start_game",
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // This notice is listened for but does nothing here, so a running chain keeps
                // going.
                case "silencedownloadcmds_stop_daily_download":

                    break;

                case "silencedownloadcmds_start_silence_download":
                    CheckStart();
                    break;

                case "silencedownloadcmds_start_daily_download":
                    StartDailyDownload();
                    break;

                //主要场景是，下载时退出APP会影响本次静默下载，导致异常，重新开始下载
                case "silencedownloadcmds_restart_daily_download":
                    ReStartDailyDownload();
                    break;

                // Only raises the flag; a CheckStart waiting in its loop notices it on its next
                // 500 ms tick.
                case "nativeloginmanagercmds_start_game":
                    _isStartGame = true;
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            // The ConfigProxy is looked up under the key "CommonProxy".
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            // A Strong performance level gets a 10 ms pause between steps; every other level gets
            // 300 ms.
            _delayTime = Sys.Perf.Overall == Sys.PerfLevel.Strong ? 10 : 300;
            BindGameObject();
        }

        protected override void OnRemoved()
        {
            RemoveGameObject();
        }

        private void BindGameObject()
        {
            // DontDestroyOnLoad keeps the host object and its widget alive across scene loads
            // while downloads continue; OnRemoved destroys it.
            _bindGameObject = new GameObject("[SilenceDownload]");
            UnityEngine.Object.DontDestroyOnLoad(_bindGameObject);
            _downloadWidget = AddWidget<SegmentDownloadWidget>(_bindGameObject.transform);
        }

        private void RemoveGameObject()
        {
            UnityEngine.Object.DestroyImmediate(_bindGameObject);
        }

        /// <summary>
        /// The TV, disk, proxy and disconnected checks run once, before the wait for login, so the
        /// network type is read again after the wait to choose the flow.
        /// </summary>
        private async void CheckStart()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                return;
            }

            if (_downloadProxy == null)
            {
                _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            }

            if (Sys.Info.FreeDiskSpace <= 0 || _downloadProxy == null)
            {
                return;
            }

            //无网络不下载
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                return;
            }

            //等待登录成功
            while (!_isStartGame)
            {
                // This loop has no timeout; it keeps waiting until the start-game notice arrives.
                await UniTask.Delay(500).SuppressCancellationThrow();
            }

            // Wi‑Fi leads to the first-priority flow; any other status read at this point,
            // including one that dropped during the wait, leads to the traffic flow.
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Wifi)
            {
                FirstPriorityAssetsCheck();
            }
            else
            {
                TrafficDownloadCheck();
            }
        }

        //首包检测
        private async void FirstPriorityAssetsCheck()
        {
            // The fixed list is only used on preinstall builds or in the editor; otherwise the
            // gate opens at once and the daily flow may begin.
            if (ChineseCharacterUtility.IsPreinstall() || Application.isEditor)
            {
                _segments.Clear();
                _segments.AddRange(new string[]
                {
                    "dynamicfont",
                    "storymapboss",//燃魂之战相关分包内容
                    "parentcenter",//家长中心内容分包
                    "storymapuiaddition",
                    "comaddition",
                    "commonsegaddition",//内部互动，换肤那一套互动内容分包
                    "t01",//t01分包
                    "shareinformation",//分享界面图
                    "awardencouragement",
                    "awardencouragementextra",
                });
                // The list is replaced by what CheckPlayableSegment returns; a null or empty
                // result fails the null-conditional check below and opens the gate immediately.
                _segments = _downloadProxy.CheckPlayableSegment(_segments, false);
                await UniTask.Delay(_delayTime).SuppressCancellationThrow();
                if (_segments?.Count > 0)
                {
                    _firstPriorityTimer = Time.realtimeSinceStartup;
                    _sharjahEventProxy.SendStartDownload(SharjahEventProxy.DownloadModule.首包缩减内容, SharjahEventProxy.DownloadTimingType.静默下载);
                    FirstPriorityAssetsDownload();
                }
                else
                {
                    _isFinishFirstNecessaryDownloaded = true;
                }
            }
            else
            {
                _isFinishFirstNecessaryDownloaded = true;
            }


        }

        /// <summary>
        /// Pops one segment per call. With [a, b] queued, a is sent, its success pops b, and after
        /// b's success the queue is empty, so the success event is sent and the gate opens.
        /// </summary>
        private void FirstPriorityAssetsDownload(bool isSuccess = true)
        {
            string[] segments;
            if (_segments != null && _segments.Count > 0)
            {
                segments = new string[] { _segments[0] };
                _segments.RemoveAt(0);
                // Init is called again before each notice, so the completion callback is bound to
                // the segment just popped.
                _downloadWidget.Init(segments, null, null, FinishFirstPriorityDownload);
                SendNotification("segmentdownloadmanagecmds_download_segment_silence", segments);
            }
            else
            {
                // A false isSuccess means a failure event was already sent during this run, so no
                // success event follows it.
                if (isSuccess)
                {
                    var result = (int)(Time.realtimeSinceStartup - _firstPriorityTimer);
                    _sharjahEventProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.首包缩减内容, SharjahEventProxy.DownloadTimingType.静默下载, SharjahEventProxy.DownloadResult.成功, result);
                }

                _isFinishFirstNecessaryDownloaded = true;
            }
        }

        //下载完成
        private async void FinishFirstPriorityDownload(Exception exception)
        {
            await UniTask.Delay(_delayTime).SuppressCancellationThrow();
            if (exception == null)
            {
                FirstPriorityAssetsDownload();
            }
            else
            {
                var result = (int)(Time.realtimeSinceStartup - _firstPriorityTimer);
                _sharjahEventProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.首包缩减内容, SharjahEventProxy.DownloadTimingType.静默下载, SharjahEventProxy.DownloadResult.失败, result, exception.Message);
                if (_networkStatusProxy.CheckNetworkConnected())//网络断连不下
                {
                    await UniTask.Delay(_delayTime).SuppressCancellationThrow();
                    FirstPriorityAssetsDownload(false);
                }
            }
        }

        //应用重新联网，重新进行静默下载
        private void ReStartDailyDownload()
        {
            _isStartDailyDownload = false;
            StartDailyDownload();
        }

        private void StartDailyDownload()
        {
            //磁盘空间不足
            if (Sys.Info.FreeDiskSpace <= 0 || _isStartDailyDownload)
            {
                return;
            }

            if (_downloadProxy == null)
            {
                _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            }

            //如果下载Proxy获取失败，则直接退出
            if (_downloadProxy == null)
            {
                return;
            }

            //只有WiFi网下需要重新进入下载流程
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Wifi)
            {
                DailyWaitCheck();
            }
        }

        /// <summary>
        /// Checks the gate first after 0.2 s and then each second, 300 checks in about 299.2 s; if
        /// the gate never opens, it gives up without setting _isStartDailyDownload.
        /// </summary>
        private async void DailyWaitCheck()
        {
            //300s(5min)
            for (int i = 1; i <= 300; i++)
            {
                await UniTask.DelaySeconds(i == 1 ? 0.2f : 1f).SuppressCancellationThrow();
                if (_isFinishFirstNecessaryDownloaded)
                {
                    _isStartDailyDownload = true;
                    DailyDownloadCourseAssetsCheck();
                    break;
                }
            }
        }

        //WIFI下静默下载
        private void DailyDownloadCourseAssetsCheck()
        {
            //选择缓存的进度
            int lessonId = _commonDataProxy.CurrentLessonId;
            // At the maximum lesson there is nothing further to prefetch, so the daily flow ends
            // without any events.
            if (_configProxy.IsMaxLesson(lessonId))
            {
                return;
            }

            if (_networkStatusProxy.CurrentStatus != NetworkStatusProxy.NetworkStatus.Wifi)
            {
                return;
            }

            _segments.Clear();
            //关卡图
            if (lessonId > 3)
            {
                _segments.AddRange(_segmentProxy.GetStoryMapUIEntrySpriteSegment());
            }

            //发音分包
            _segments.Add(_segmentProxy.pronunciation);

            _segments.Add("commonsegaddition");
            //下载当前课程之后若干节课内容的资源包
            int targetLessonId = lessonId + (Sys.Perf.Overall == Sys.PerfLevel.Strong ? 5 : 2);
            // Starting at 1 means chapter 1 never adds map or fight segments, and each later
            // chapter adds them only the first time the loop reaches it; for example, lessons in
            // chapters 2, 2, 3 add chapter 2 once and chapter 3 once.
            int lastChapter = 1;
            for (int i = lessonId; i <= targetLessonId; i++)
            {
                if (i > _configProxy.maxLesson)
                {
                    break;
                }

                _segments.AddRange(_segmentProxy.GetStoryMapCheckpointSegment(i, true, true));
                if (_configProxy.CheckIsUnitTest(i))
                {
                    _segments.AddRange(_segmentProxy.GetStoryMapTestingSegment(i, true));
                }
                //燃魂之战某乘（章）地图分包
                int chapter = _configProxy.ConvertToChapter(i);
                if (chapter > 1 && lastChapter != chapter)
                {
                    lastChapter = chapter;
                    _segments.AddRange(_segmentProxy.GetStoryMapSegment(chapter, true));//地图图片
                    _segments.AddRange(_segmentProxy.GetFinalFightSegment(chapter, true));//战斗相关
                }
            }
            if (lessonId <= 3)
            {
                _segments.AddRange(_segmentProxy.GetStoryMapUIEntrySpriteSegment());//关卡图
            }

            _segments.Add("combatsuit");//一键换肤资源
            // Distinct keeps the first occurrence of each name, so the earlier position decides
            // its place in the queue.
            _segments = _segments.Distinct().ToList();
            _segments = _downloadProxy.CheckPlayableSegment(_segments, false);
            // When nothing is left to fetch, the flow ends before any start event is sent.
            if (_segments.Count <= 0)
            {
                return;
            }

            _dailyDownloadTimer = Time.realtimeSinceStartup;
            _sharjahEventProxy.SendStartDownload(SharjahEventProxy.DownloadModule.课程, SharjahEventProxy.DownloadTimingType.静默下载);
            DailyAssetsDownload();
        }

        /// <summary>
        /// Same pop-and-bind pattern as FirstPriorityAssetsDownload, but it sets no gate when the
        /// queue empties.
        /// </summary>
        private void DailyAssetsDownload(bool isSuccess = true)
        {
            string[] segments;
            if (_segments != null && _segments.Count > 0)
            {
                segments = new string[] { _segments[0] };
                _segments.RemoveAt(0);
                _downloadWidget.Init(segments, null, null, DailyDownloadCheckpointDone);
                SendNotification("segmentdownloadmanagecmds_download_segment_silence", segments);
            }
            else
            {
                if (isSuccess)
                {
                    var result = (int)(Time.realtimeSinceStartup - _dailyDownloadTimer);
                    _sharjahEventProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.课程, SharjahEventProxy.DownloadTimingType.静默下载, SharjahEventProxy.DownloadResult.成功, result);
                }
            }
        }

        /// <summary>
        /// On failure it reports the elapsed time and message, then, only while connected, skips
        /// the failed segment and resumes with the remainder.
        /// </summary>
        private async void DailyDownloadCheckpointDone(Exception exception)
        {
            if (exception == null)
            {
                await UniTask.Delay(_delayTime).SuppressCancellationThrow();
                DailyAssetsDownload();
            }
            else
            {
                var result = (int)(Time.realtimeSinceStartup - _dailyDownloadTimer);
                _sharjahEventProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.课程, SharjahEventProxy.DownloadTimingType.静默下载, SharjahEventProxy.DownloadResult.失败, result, exception.Message);
                if (_networkStatusProxy.CheckNetworkConnected())//网络断连不下
                {
                    await UniTask.Delay(_delayTime).SuppressCancellationThrow();
                    DailyAssetsDownload(false);
                }
            }
        }

        //流量下静默下载
        private void TrafficDownloadCheck()
        {
            _segments.Clear();
            _segments.Add("dynamicfont");
            _segments.Add(_segmentProxy.pronunciation);
            SetTrafficCheckpointAssets(_commonDataProxy.CurrentLessonId);
            var spriteSegments = _segmentProxy.GetStoryMapUIEntrySpriteSegment();
            if (spriteSegments != null && spriteSegments.Length > 0)
            {
                _segments.AddRange(spriteSegments);
            }
            _segments = _segments.Distinct().ToList();

            _downloadTrafficCheckpointTimer = Time.realtimeSinceStartup;
            _sharjahEventProxy.SendStartDownload(SharjahEventProxy.DownloadModule.课程, SharjahEventProxy.DownloadTimingType.静默下载);
            TrafficAssetsDownload();
        }

        /// <summary>
        /// A lesson of 5 with Strong performance gives 10, which is capped to 6, so lessons 5 and 6
        /// are queued along with the lesson 3 testing segment and the chapter 2 fight segment. A
        /// lesson of 1 at another level gives 3, so it adds the testing segment but no fight
        /// segment.
        /// </summary>
        private void SetTrafficCheckpointAssets(int lessonId)
        {
            //如果当前已经过了6课可以关闭静默下载了
            if (lessonId > 6)
            {
                return;
            }
            int targetLessonId = lessonId + (Sys.Perf.Overall == Sys.PerfLevel.Strong ? 5 : 2);
            if (targetLessonId >= 6)
            {
                targetLessonId = 6;
            }

            for (int i = lessonId; i <= targetLessonId; i++)
            {
                var list = _segmentProxy.GetCheckpointSegment(i, true, true);
                for (int j = 0; j < list.Count; j++)
                {
                    // Lesson lists can overlap, so names already queued are skipped;
                    // TrafficDownloadCheck later runs Distinct over the whole list as well.
                    if (!_segments.Contains(list[j]))
                    {
                        _segments.Add(list[j]);
                    }
                }
            }

            if (targetLessonId >= 3)
            {
                _segments.AddRange(_segmentProxy.GetStoryMapTestingSegment(3, true));

            }
            _segments.Add("shareinformation");//分享界面背景图等
            _segments.Add("awardencouragement");
            _segments.Add("awardencouragementextra");
            if (targetLessonId > 5)
            {
                _segments.AddRange(_segmentProxy.GetFinalFightSegment(2, true));
            }
        }

        /// <summary>
        /// Drains the traffic queue one segment at a time, logs when it empties, and reports
        /// success only if no failure occurred along the way.
        /// </summary>
        private void TrafficAssetsDownload(bool isSuccess = true)
        {
            string[] segments;
            if (_segments != null && _segments.Count > 0)
            {
                segments = new string[] { _segments[0] };
                _segments.RemoveAt(0);
                _downloadWidget.Init(segments, null, null, TrafficDownloadCheckpointDone);
                SendNotification("segmentdownloadmanagecmds_download_segment_silence", segments);
            }
            else
            {
                Log.Info("bblog 流量下静默下载结束");
                if (isSuccess)
                {
                    var result = (int)(Time.realtimeSinceStartup - _downloadTrafficCheckpointTimer);
                    _sharjahEventProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.课程, SharjahEventProxy.DownloadTimingType.静默下载, SharjahEventProxy.DownloadResult.成功, result);

                }
            }
        }

        /// <summary>
        /// Mirrors DailyDownloadCheckpointDone: it waits before the next step, and after a failure
        /// it continues only while the network is connected.
        /// </summary>
        private async void TrafficDownloadCheckpointDone(Exception exception)
        {
            if (exception == null)
            {
                await UniTask.Delay(_delayTime).SuppressCancellationThrow();
                TrafficAssetsDownload();
            }
            else
            {
                var result = (int)(Time.realtimeSinceStartup - _downloadTrafficCheckpointTimer);
                _sharjahEventProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.课程, SharjahEventProxy.DownloadTimingType.静默下载, SharjahEventProxy.DownloadResult.失败, result, exception.Message);
                if (_networkStatusProxy.CheckNetworkConnected())//网络断连不下
                {
                    await UniTask.Delay(_delayTime).SuppressCancellationThrow();
                    TrafficAssetsDownload(false);
                }
            }
        }
    }
}
