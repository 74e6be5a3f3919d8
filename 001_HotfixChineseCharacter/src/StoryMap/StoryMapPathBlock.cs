/*
 * Runs the story-map path as a PureMVC mediator. On registration it caches its proxies, then
 * asynchronously builds one checkpoint widget for each child of the view's path transform and
 * stores the widgets in StoryMapPathProxy. It then computes the path points and each checkpoint's
 * fraction of the path length, sends INIT_CHECKPOINT_FINISH and, on TV, registers the checkpoint
 * objects as remote-control buttons. After that, HandleNotices routes map notices into
 * ClickCheckpoint, MoveCharacterEnd and a set of check, verify and download helpers. Those helpers
 * decide whether to walk the character, switch maps, play the start video, open a membership
 * popup, or download a checkpoint's segments before opening its lesson or test UI. Several flows
 * span two calls: a check step stores a value in a field (the target map, the segment list), and a
 * later notice, named when the download verification window is opened, finishes the job with that
 * stored value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using PureMVC.Patterns.Mediator;
using UnityEngine;
using Babybus.Evo.RemoteControl;
using XPI.Impl;
using Time = UnityEngine.Time;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// Mediator registered under NAME. _isLock starts true and is cleared only by ENTER_MAP, and
    /// _isCharacterVisible is toggled by the CHARACTER_VISIBLE and CHARACTER_INVISIBLE notices. The
    /// proxy fields are filled once in OnRegistered, so every handler depends on registration
    /// having happened first.
    /// </summary>
    public class StoryMapPathBlock : BlockMediator
    {
        public const string NAME = "StoryMapPathBlock";

        /// <summary>是否锁住地图.</summary>
        private bool _isLock = true;

        /// <summary>人物是否可见.</summary>
        private bool _isCharacterVisible = true;

        /// <summary>地图 View.</summary>
        private StoryMapBaseSceneView _view;

        /// <summary>课程单词面板.</summary>
        private SelectedWordBoardWidget _selectedWordBoard;

        /// <summary>地图位置 Proxy.</summary>
        private StoryMapPathProxy _pathProxy;

        /// <summary>地图数据 Proxy.</summary>
        private StoryMapProxy _mapProxy;

        /// <summary>配置 Proxy.</summary>
        private ConfigProxy _configProxy;

        /// <summary>通用数据Proxy.</summary>
        private StorageCommonDataProxy _commonDataProxy;

        /// <summary>分组管理Proxy.</summary>
        private SegmentProxy _segmentProxy;

        /// <summary>分组下载Proxy.</summary>
        private Download.SegmentDownloadProxy _segmentDownloadProxy;

        /// <summary>网络状态 Proxy.</summary>
        private NetworkStatusProxy _networkStatusProxy;

        /// <summary>悟空事件Proxy.</summary>
        private SharjahEventProxy _sharjahEventProxy;

        /// <summary>全局事件Proxy.</summary>
        private GlobalEventProxy _globalEventProxy;

        /// <summary>游戏数据Proxy.</summary>
        private GameProxy _gameProxy;

        /// <summary>课程关卡数量.</summary>
        private int _lessonCount;

        /// <summary>目标开始视频下载的组.</summary>
        private string[] _segments;

        /// <summary>上次点击时间.</summary>
        private float _lastClickTime;

        /// <summary>地图Id</summary>
        private int _targetMapId = 1;

        public StoryMapPathBlock()
            : base(NAME)
        {
        }

        /// <summary>
        /// Returns null because this mediator declares no proxies of its own; it only looks up
        /// existing ones in OnRegistered.
        /// </summary>
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            return null;
        }

        /// <summary>
        /// Returns null because no command types are declared here; every reaction happens inside
        /// HandleNotices.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Only the names listed here are delivered to HandleNotices, so a new case added to that
        /// switch also needs its name added to this list.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                StoryMapPathCmds.CLICK_CHECKPOINT,
                StoryMapPathCmds.CHECKPOINT_DOWNLOAD_DONE,
                StoryMapPathCmds.SHOW_SELECTED_WORD_BOARD,
                StoryMapCmds.ENTER_MAP,
                StoryMapCmds.MOVE_CHARACTER_END,
                StoryMapCmds.AUTO_MOVE_CHARACTER,
                StoryMapCmds.AUTO_MOVE_CHARACTER_END,
                StoryMapCmds.CHARACTER_VISIBLE,
                StoryMapCmds.CHARACTER_INVISIBLE,
                StoryMapCmds.CHECKPOINT_VERIFY,
                StoryMapCmds.MAP_DOWNLOAD_VERIFY,
                StoryMapCmds.SCRENE_ON_PREPARE_DISPOSE,
                StoryMapCmds.START_VIDEO_VERIFY,
                StoryMapCmds.START_VIDEO_DOWNLOAD,
                StoryMapPathCmds.CHEAT_SHOW_SPRITE_BOX_EFFECT,
                StoryMapPathCmds.SHOW_TELEVISION_CURSOR,
                DisplayMapBossCmd.SHOW_VIP_DISPLAY_BOSS_FINISH,
                DisplayMapBossCmd.BEGIN_MOVE_CHARACTER_TO_VIP_BOSS
            };
        }

        /// <summary>
        /// Dispatches on the notice name. The args are cast with "as" and no further checks, so the
        /// click, download-done and auto-move notices must carry a StoryMapCheckpointWidget in
        /// args[0].
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case StoryMapPathCmds.CLICK_CHECKPOINT:
                {
                    // A click always counts as a manual move, so the auto-move-to-boss flag that
                    // ENTER_MAP would act on is cleared before the click is handled.
                    if (_pathProxy.isAutoMoveToBossCheckPoint)
                    {
                        _pathProxy.isAutoMoveToBossCheckPoint = false;
                    }

                    ClickCheckpoint(args[0] as StoryMapCheckpointWidget);
                    // On TV, once IsLearnedAllLesson is true, the last checkpoint widget's object
                    // is removed from the default remote-control group after the click has been
                    // processed.
                    if (ChineseCharacterUtility.IsTV())
                    {
                        if (IsLearnedAllLesson())
                        {
                            SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, new object[]
                            {
                                TVRemoteProxy.DefaultManifestName, TVRemoteProxy.DefaultGroupId,
                                _pathProxy.CheckpointWidgets[_pathProxy.CheckpointWidgets.Length - 1].gameObject
                            });
                        }
                    }
                    break;
                }
                case StoryMapPathCmds.CHECKPOINT_DOWNLOAD_DONE:
                {
                    CheckpointDownloadDone(args[0] as StoryMapCheckpointWidget);
                    break;
                }
                case StoryMapPathCmds.SHOW_SELECTED_WORD_BOARD:
                {
                    ShowSelectedWordBoard();
                    break;
                }
                case StoryMapCmds.ENTER_MAP:
                {
                    // Clicks become possible from here on. This must happen before the
                    // ClickCheckpoint call just below, or that call would return at once.
                    _isLock = false;
                    // An automatic move to the boss happens only when the flag is set and the
                    // character stands on a 测试关卡 checkpoint, or on a Boss关卡 checkpoint in map 1.
                    // In every other case the flag is dropped, so a stale request cannot fire on a
                    // later map entry.
                    if (_pathProxy.isAutoMoveToBossCheckPoint
                        && (_pathProxy.GetCharacterPosition(false).Data.checkpointType ==
                            StoryMapProxy.CheckpointType.测试关卡
                            || (_mapProxy.mapId == 1 &&
                                _pathProxy.GetCharacterPosition(false).Data.checkpointType ==
                                StoryMapProxy.CheckpointType.Boss关卡)))
                    {
                        // isSkipToEnd is cleared before the synthetic click. ClickCheckpoint can
                        // still refuse that click: within 0.5 s of the last accepted click, or
                        // when the boss is locked or the map is not 学习中.
                        _pathProxy.isSkipToEnd = false;
                        ClickCheckpoint(_pathProxy.GetBossCheckpoint());
                    }
                    else
                    {
                        _pathProxy.isAutoMoveToBossCheckPoint = false;
                    }

                    // On TV, nothing is set up while isAppFirstUnlock is true. Otherwise cursor
                    // lock config 2 is sent (the same value UnBindTVButton sends; BindTVButton
                    // sends 1) and a default focus item is chosen.
                    if (ChineseCharacterUtility.IsTV())
                    {
                        if (!_mapProxy.isAppFirstUnlock)
                        {
                            AppCore.Facade.SendNotification(
                                TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName, 2);
                            //最后一个物体是boss
                            if (_configProxy.CheckIsChapterFinishUnitTest(_commonDataProxy.CurrentLessonId - 1)
                                && _mapProxy.MapLearnState == MapState.学习中)
                            {
                                SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM,
                                    TVRemoteProxy.DefaultManifestName,
                                    _pathProxy.CheckpointWidgets[_pathProxy.CheckpointWidgets.Length - 2].gameObject);
                            }
                            else
                            {
                                // Otherwise the current checkpoint becomes the default item. When
                                // every lesson is learned, it is first added back as a button,
                                // because BindTVButton drops entries on the last chapter and the
                                // CLICK_CHECKPOINT branch removes the last widget.
                                if (IsLearnedAllLesson())
                                {
                                    SendNotification(TVRemoteControllerCmds.ADD_BUTTON,
                                        TVRemoteProxy.DefaultManifestName, TVRemoteProxy.DefaultGroupId,
                                        _pathProxy.CurrentCheckpoint.gameObject);
                                }

                                SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM,
                                    TVRemoteProxy.DefaultManifestName, _pathProxy.CurrentCheckpoint.gameObject);
                            }
                        }
                    }

                    break;
                }
                case StoryMapCmds.MOVE_CHARACTER_END:
                {
                    MoveCharacterEnd();
                    break;
                }
                case DisplayMapBossCmd.SHOW_VIP_DISPLAY_BOSS_FINISH:
                {
                    // The boss widget index is a position on the path, not a lesson id: the first
                    // boss lesson uses CheckpointWidgets[1] and any other boss lesson uses
                    // CheckpointWidgets[2].
                    var lesson = _mapProxy.GetShowingBossLesson();
                    int index = lesson == StoryMapProxy.FIRST_BOSS_LESSON_ID ? 1 : 2;
                    // If the character stands elsewhere, or the move was only a fake move (that
                    // flag is consumed here), the boss is shown again on that widget. If the
                    // character really reached the boss lesson, AUTO_MOVE_CHARACTER_END is sent,
                    // and this mediator handles it by showing the word board.
                    if (_pathProxy.GetCharacterPosition(false).Data.lessonId != lesson)
                    {
                        _pathProxy.CheckpointWidgets[index].ShowBoss();
                    }
                    else if (_mapProxy.isVipBossFakeMove)
                    {
                        _mapProxy.isVipBossFakeMove = false;
                        _pathProxy.CheckpointWidgets[index].ShowBoss();
                    }
                    else
                    {
                        AppCore.Facade.SendNotification(StoryMapCmds.AUTO_MOVE_CHARACTER_END);
                    }

                    break;
                }
                case DisplayMapBossCmd.BEGIN_MOVE_CHARACTER_TO_VIP_BOSS:
                {
                    // Always hides the boss on index 2, the slot the display-finish case above
                    // uses for every boss lesson other than the first.
                    _pathProxy.CheckpointWidgets[2].HideBoss();
                    break;
                }
                case StoryMapCmds.AUTO_MOVE_CHARACTER_END:
                {
                    // AUTO_MOVE_CHARACTER_END only shows the word board. Unlike
                    // MOVE_CHARACTER_END, it starts no download and opens no lesson UI.
                    ShowSelectedWordBoard();
                    break;
                }
                case StoryMapCmds.AUTO_MOVE_CHARACTER:
                {
                    // Swaps the current checkpoint and its boards without sending MOVE_CHARACTER;
                    // a null widget is ignored inside AutoMoveCheckpoint.
                    AutoMoveCheckpoint(args[0] as StoryMapCheckpointWidget);
                    break;
                }
                case StoryMapCmds.CHARACTER_VISIBLE:
                {
                    _isCharacterVisible = true;
                    break;
                }
                case StoryMapCmds.CHARACTER_INVISIBLE:
                {
                    _isCharacterVisible = false;
                    break;
                }
                case StoryMapCmds.CHECKPOINT_VERIFY:
                {
                    // CHECKPOINT_VERIFY is the notice OpenNetVerification hands to the download
                    // verification window. It downloads whatever _segments holds at that moment.
                    DownloadCheckpoint();
                    break;
                }
                case StoryMapCmds.START_VIDEO_DOWNLOAD:
                {
                    // Loads the start-video scene directly, with no segment or network check.
                    LoadStartVideo();
                    break;
                }
                case StoryMapCmds.START_VIDEO_VERIFY:
                {
                    // START_VIDEO_VERIFY is the notice LoadStartVideoVerification passes to the
                    // verification window; it downloads the segments and loads the scene when they
                    // are done.
                    DownloadStartVideo();
                    break;
                }
                case StoryMapCmds.MAP_DOWNLOAD_VERIFY:
                {
                    // MAP_DOWNLOAD_VERIFY is the notice LoadMapNetVerification passes to the
                    // verification window; it loads _targetMapId, which was set by the click that
                    // started the check.
                    SendLoadMap();
                    break;
                }
                case StoryMapCmds.SCRENE_ON_PREPARE_DISPOSE:
                {
                    // Unregisters the checkpoint objects from the TV remote before the scene is
                    // disposed.
                    UnBindTVButton();
                    break;
                }
                case StoryMapPathCmds.CHEAT_SHOW_SPRITE_BOX_EFFECT:
                {
                    // Cheat notice: shows the sprite box on the 普通关卡 checkpoint that GetCheckpoint
                    // returns for the argument 2.
                    var widget = _pathProxy.GetCheckpoint(2, StoryMapProxy.CheckpointType.普通关卡);
                    widget.SpriteBox.Show(true);
                    break;
                }
                case StoryMapPathCmds.SHOW_TELEVISION_CURSOR:
                {
                    // Moves the TV cursor back onto the current checkpoint.
                    AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM , TVRemoteProxy.DefaultManifestName, _pathProxy.CurrentCheckpoint.gameObject);
                    break;
                }
            }
        }

        protected override void OnRegistered()
        {
            // Each proxy is fetched once and cached here. Init is async void, so OnRegistered
            // returns as soon as Init reaches its first await, before any checkpoint widget
            // exists.
            _view = ViewComponent as StoryMapBaseSceneView;
            _mapProxy = AppCore.Facade.GetProxy<StoryMapProxy>(StoryMapProxy.NAME);
            _pathProxy = AppCore.Facade.GetProxy<StoryMapPathProxy>(StoryMapPathProxy.NAME);
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            _segmentDownloadProxy = AppCore.Facade.GetProxy<Download.SegmentDownloadProxy>(Download.SegmentDownloadProxy.NAME);
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>(ConfigProxy.NAME);
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            _globalEventProxy = AppCore.Facade.GetProxy<GlobalEventProxy>(GlobalEventProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // Starts the widget build without awaiting it; INIT_CHECKPOINT_FINISH marks the point
            // at which CheckpointWidgets and CurrentCheckpoint are ready.
            Init();
        }

        /// <summary>
        /// Releases nothing; the TV buttons are removed on SCRENE_ON_PREPARE_DISPOSE instead.
        /// </summary>
        protected override void OnRemoved()
        {
        }

        /// <summary>初始化.</summary>
        private async void Init()
        {
            // Destroyed is checked after the await, because the mediator can be removed while
            // widgets are loading, and the steps below would otherwise touch a dead view.
            await InitCheckpoint();

            if (Destroyed)
            {
                return;
            }

            // The order matters. The current checkpoint is chosen from the freshly stored widgets,
            // InitPath reads their positions, and the finish notice goes out only after the path
            // length and points are stored. BindTVButton then uses the same widget array.
            _pathProxy.SetCurrentCheckpoint(GetCurrentCheckpoint());
            var points = InitPath(out var totalLength);
            _pathProxy.SetPathLength(totalLength);
            _pathProxy.SetPathPoints(points);
            SendNotification(StoryMapCmds.INIT_CHECKPOINT_FINISH);
            BindTVButton();
        }

        /// <summary>根据游戏进度初始化关卡数据（已完成、已解锁、未解锁）.</summary>
        private async UniTask InitCheckpoint()
        {
            // 找出所有关卡节点
            var count = _view.Path.transform.childCount;
            // One task slot per child, indexed by child position, so the results come back in path
            // order.
            var items = new UniTask<StoryMapCheckpointWidget>[count];
            // Reset before the loop, because InitLessonPoint and InitTestingPoint derive lesson
            // ids from this counter as they are called in child order.
            _lessonCount = 0;
            for (var i = 0; i < count; ++i)
            {
                var child = _view.Path.transform.GetChild(i);
                // The child's name decides the checkpoint type. Each Init method runs
                // synchronously up to its first await, so every widget is created and every lesson
                // id assigned during this loop, even though the loads then run concurrently.
                switch (child.name)
                {
                    case "起点":
                        items[i] = InitBeginPoint(child, i);
                        break;
                    case "普通关卡":
                        items[i] = InitLessonPoint(child, i);
                        break;
                    case "测试关卡":
                        items[i] = InitTestingPoint(child, i);
                        break;
                    case "BOSS关卡":
                        items[i] = InitBossPoint(child, i);
                        break;
                    case "终点":
                        items[i] = InitEndPoint(child, i);
                        break;
                }
            }

            // WhenAll keeps the input order, so results[i] belongs to child i and carries
            // pathIndex i. Destroyed is checked again before the array is stored.
            var results = await UniTask.WhenAll(items);
            if (Destroyed)
            {
                return;
            }

            _pathProxy.SetCheckpointWidget(results);
        }

        /// <summary>获取当前关卡对象.</summary>
        /// <returns>当前关卡对象.</returns>
        private StoryMapCheckpointWidget GetCurrentCheckpoint()
        {
            // Searches only when CurrentLessonId lies in the inclusive range from BeginLessonId to
            // BeginLessonId + LearningPointCount, and returns the first widget whose lessonId
            // matches. Otherwise, or when no widget matches, it returns the start widget at index
            // 0. For example, with BeginLessonId 11 and LearningPointCount 10, current 15 is
            // searched and current 22 falls back to index 0.
            var currentLessonId = _commonDataProxy.CurrentLessonId;
            if (_mapProxy.config.BeginLessonId <= currentLessonId &&
                _mapProxy.config.BeginLessonId + _mapProxy.config.LearningPointCount >= currentLessonId)
            {
                for (var i = 0; i < _pathProxy.CheckpointWidgets.Length; ++i)
                {
                    if (_pathProxy.CheckpointWidgets[i].Data.lessonId == currentLessonId)
                    {
                        return _pathProxy.CheckpointWidgets[i];
                    }
                }
            }

            return _pathProxy.CheckpointWidgets[0];
        }

        /// <summary>
        /// The start point stores config.MAPID in lessonId, not a lesson number. It binds no scene
        /// object.
        /// </summary>
        private async UniTask<StoryMapCheckpointWidget> InitBeginPoint(Transform transform, int index)
        {
            var widget = AddWidget<StoryMapCheckpointWidget>(transform);
            await widget.InitCheckpoint(new StoryMapProxy.CheckpointData
            {
                lessonId = _mapProxy.config.MAPID,
                pathIndex = index,
                checkpointType = StoryMapProxy.CheckpointType.起点,
                position = transform.position
            }, _mapProxy, _commonDataProxy.CurrentLessonId);
            return widget;
        }

        /// <summary>
        /// The boss checkpoint uses mapId as its lessonId. It also binds the scene object named
        /// "BOSS关卡" plus the map id as two digits, for example map 3 gives "BOSS关卡03", wrapped in a
        /// CheckpointBossWidget.
        /// </summary>
        private async UniTask<StoryMapCheckpointWidget> InitBossPoint(Transform transform, int index)
        {
            var widget = AddWidget<StoryMapCheckpointWidget>(transform);
            await widget.InitCheckpoint(new StoryMapProxy.CheckpointData
            {
                lessonId = _mapProxy.mapId,
                pathIndex = index,
                checkpointType = StoryMapProxy.CheckpointType.Boss关卡,
                position = transform.position
            }, _mapProxy, _commonDataProxy.CurrentLessonId);
            var bossTransform = _view.CheckpointObject.transform.Find($"BOSS关卡{_mapProxy.mapId:D2}");

            var bossWidget = AddWidget<CheckpointBossWidget>(bossTransform);
            widget.BindCheckpointObject(bossWidget);
            return widget;
        }

        /// <summary>
        /// The end point stores config.MAPID like the start point. It binds no object, but may hide
        /// one.
        /// </summary>
        private async UniTask<StoryMapCheckpointWidget> InitEndPoint(Transform transform, int index)
        {
            StoryMapCheckpointWidget widget = AddWidget<StoryMapCheckpointWidget>(transform);
            await widget.InitCheckpoint(new StoryMapProxy.CheckpointData
            {
                lessonId = _mapProxy.config.MAPID,
                pathIndex = index,
                checkpointType = StoryMapProxy.CheckpointType.终点,
                position = transform.position
            }, _mapProxy, _commonDataProxy.CurrentLessonId);

            // On the last chapter, the end-point scene object ("终点关卡" plus the two-digit map id)
            // is deactivated; ClickCheckpoint also ignores the end point on that chapter.
            if (_mapProxy.mapId == _configProxy.maxChapter)
            {
                var objTrans = _view.CheckpointObject.transform.Find($"终点关卡{_mapProxy.mapId:D2}");
                objTrans.gameObject.SetActive(false);
            }

            return widget;
        }

        /// <summary>
        /// The id is read from the counter, which is then incremented. This happens before the
        /// await, so the nth 普通关卡 child gets BeginLessonId + n - 1: with BeginLessonId 21 that is
        /// 21, 22, 23. The scene object is then found with a three-digit id, for example "课程关卡021".
        /// </summary>
        private async UniTask<StoryMapCheckpointWidget> InitLessonPoint(Transform transform, int index)
        {
            var widget = AddWidget<StoryMapCheckpointWidget>(transform);
            await widget.InitCheckpoint(new StoryMapProxy.CheckpointData
            {
                lessonId = _mapProxy.config.BeginLessonId + _lessonCount++,
                pathIndex = index,
                checkpointType = StoryMapProxy.CheckpointType.普通关卡,
                position = transform.position
            }, _mapProxy, _commonDataProxy.CurrentLessonId);

            var objTrans = _view.CheckpointObject.transform.Find($"课程关卡{widget.Data.lessonId:D3}");
            widget.BindCheckpointObject(AddWidget<CheckpointLessonObjectWidget>(objTrans));
            return widget;
        }

        /// <summary>
        /// A test checkpoint takes the id of the last 普通关卡 placed before it. For example, after
        /// five lessons starting at 21 it gets 21 + 5 - 1 = 25, and binds "测试关卡025".
        /// </summary>
        private async UniTask<StoryMapCheckpointWidget> InitTestingPoint(Transform transform, int index)
        {
            var widget = AddWidget<StoryMapCheckpointWidget>(transform);
            await widget.InitCheckpoint(new StoryMapProxy.CheckpointData
            {
                lessonId = _mapProxy.config.BeginLessonId + _lessonCount - 1,
                pathIndex = index,
                checkpointType = StoryMapProxy.CheckpointType.测试关卡,
                position = transform.position
            }, _mapProxy, _commonDataProxy.CurrentLessonId);

            var objTrans = _view.CheckpointObject.transform.Find($"测试关卡{widget.Data.lessonId:D3}");
            var objWidget = AddWidget<CheckpointTestingObjectWidget>(objTrans);
            widget.BindCheckpointObject(objWidget);
            return widget;
        }

        /// <summary>初始化路径对象.</summary>
        /// <param name="totalLength">整体长度.</param>
        /// <returns>经过的节点.</returns>
        private Vector3[] InitPath(out float totalLength)
        {
            // The first pass sums the straight-line distances between consecutive checkpoints. The
            // second pass gives each widget its cumulative distance divided by that total. For
            // example, gaps of 3 and 4 give a total of 7 and percentages 0, 3/7 and 1.
            totalLength = 0;
            var points = new Vector3[_pathProxy.CheckpointWidgets.Length];
            for (var i = 0; i < points.Length; ++i)
            {
                points[i] = _pathProxy.CheckpointWidgets[i].Data.position;
                if (i > 0)
                {
                    totalLength += Vector3.Distance(points[i], points[i - 1]);
                }
            }

            var length = 0f;
            _pathProxy.CheckpointWidgets[0].SetPathPercent(0);
            for (var i = 1; i < _pathProxy.CheckpointWidgets.Length; ++i)
            {
                length += Vector3.Distance(points[i], points[i - 1]);
                _pathProxy.CheckpointWidgets[i].SetPathPercent(length / totalLength);
            }

            return points;
        }

        /// <summary>关卡节点被点击.</summary>
        /// <param name="widget">被点击的节点.</param>
        private void ClickCheckpoint(StoryMapCheckpointWidget widget)
        {
            // Clicks are ignored until ENTER_MAP clears _isLock.
            if (_isLock)
            {
                return;
            }

            // 0.5 s debounce on Time.time. A click at 10.3 s after one accepted at 10.0 s is
            // dropped, and a dropped click does not move _lastClickTime forward.
            if ((Time.time - _lastClickTime) < 0.5f)
            {
                return;
            }

            _lastClickTime = Time.time;
            // A boss click is ignored while the boss is locked or the map is not 学习中. Otherwise
            // the boss model is hidden and the click falls through to the branches below, usually
            // a move, or MoveCharacterEnd if the boss is already current.
            if (widget.Data.checkpointType == StoryMapProxy.CheckpointType.Boss关卡)
            {
                if (_gameProxy.isBossIsLock || _mapProxy.MapLearnState != MapState.学习中)
                {
                    return;
                }

                SendNotification(StoryMapCmds.SET_BOSS_VISIBLE, new object[] {false});
            }

            if (widget.Data.checkpointType == StoryMapProxy.CheckpointType.起点)
            {
                // On map 1 the start point leads to the start video. On any other map it loads the
                // previous map, for example map 4 gives _targetMapId 3.
                if (_mapProxy.mapId == 1)
                {
                    LoadStartVideoCheck();
                }
                else
                {
                    _targetMapId = _mapProxy.mapId - 1;
                    LoadMapCheck();
                }
            }
            else if (widget.Data.checkpointType == StoryMapProxy.CheckpointType.终点)
            {
                // The end point does nothing on the last chapter or beyond; otherwise it loads the
                // next map, for example map 2 with maxChapter 5 gives _targetMapId 3.
                if (_mapProxy.mapId >= _configProxy.maxChapter)
                {
                    return;
                }

                _targetMapId = _mapProxy.mapId + 1;
                LoadMapCheck();
            }
            else if (widget.IsLock())
            {
                //免费用户后几课锁定弹出免费用户弹窗
                var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
                // Locked checkpoint. When IsFinishFreeCheckpoint is true, a VIP gets the plain
                // locked window, an expired VIP the renew window, and anyone else the super VIP
                // window. The last argument of that window tells whether this is the first lesson
                // past the free limit, for example free max 5 and lesson 6 gives true. When
                // IsFinishFreeCheckpoint is false, the plain locked window opens.
                if (gameProxy.IsFinishFreeCheckpoint())
                {
                    if (gameProxy.IsVip())
                    {
                        SendNotification(StoryMapCmds.OPEN_UI, UIs.WndCheckpointLocked);
                    }
                    else
                    {
                        if (gameProxy.IsVipExpiry())
                        {
                            SendNotification(StoryMapPopupCmds.OPEN_RENEW_UI);
                        }
                        else
                        {
                            SendNotification(AppCmd.OPEN_WAITING_UI);
                            SendNotification(AppCmd.COUNT_WAITING_UI, "展示首充弹窗");
                            AppCore.UI.ShowAsync(UIs.WndSuperVip, StoryMapCmds.OPEN_MEMBER_CENTER,
                                widget.Data.lessonId == gameProxy.GetFreeMaxCheckpointNum() + 1);
                        }
                    }
                }
                else
                {
                    SendNotification(StoryMapCmds.OPEN_UI, UIs.WndCheckpointLocked);
                }
                // After the popup, a locked click is reported as 未解锁 for 普通关卡 and 测试关卡
                // checkpoints; other types report nothing.
                if (widget.Data.checkpointType == StoryMapProxy.CheckpointType.普通关卡)
                {
                    _sharjahEventProxy.SendClickLevel(widget.Data.lessonId, SharjahEventProxy.LevelType.课程, false,
                        SharjahEventProxy.LevelState.未解锁);
                }
                else if (widget.Data.checkpointType == StoryMapProxy.CheckpointType.测试关卡)
                {
                    _sharjahEventProxy.SendClickLevel(widget.Data.lessonId, SharjahEventProxy.LevelType.测试, false,
                        SharjahEventProxy.LevelState.未解锁);
                }
            }
            else if (widget == _pathProxy.CurrentCheckpoint)
            {
                // Clicking the checkpoint the character already stands on skips the walk and runs
                // the arrival logic directly.
                MoveCharacterEnd();
            }
            else
            {
                // A new target: the boss is shown again unless the target is the boss itself, and
                // MOVE_CHARACTER starts the walk. The old checkpoint's board and sprite then
                // reappear, with the board lowered for start and end points. Only after that does
                // the target become current, with its board, sprite and boss hidden. The restore
                // must come before SetCurrentCheckpoint, since both steps go through
                // CurrentCheckpoint.
                if (widget.Data.checkpointType != StoryMapProxy.CheckpointType.Boss关卡)
                {
                    SendNotification(StoryMapCmds.SET_BOSS_VISIBLE, new object[] {true});
                }

                SendNotification(StoryMapCmds.MOVE_CHARACTER, widget.Data);
                _pathProxy.CurrentCheckpoint.ShowBoard(0.3f);
                _pathProxy.CurrentCheckpoint?.ShowSprite(0.3f);
                if (_pathProxy.CurrentCheckpoint.Data.checkpointType == StoryMapProxy.CheckpointType.起点
                    || _pathProxy.CurrentCheckpoint.Data.checkpointType == StoryMapProxy.CheckpointType.终点)
                {
                    _pathProxy.CurrentCheckpoint.LowerBoard();
                }

                _pathProxy.SetCurrentCheckpoint(widget);
                widget.HideBoard();
                widget.HideSprite();
                widget.HideBoss();
                HideSelectedWordBoard();
            }
        }

        //读地图
        private void LoadMapCheck()
        {
            // With no segments for the target map, the map loads at once. Otherwise
            // DownloadNetworkCheck decides: true loads now, and false leaves loading to the
            // verification flow, whose callback, LoadMapNetVerification, is passed in.
            string[] segments = _segmentProxy.GetStoryMapSegment(_targetMapId, true);

            if (segments == null || segments.Length == 0)
            {
                SendLoadMap();
                return;
            }

            if (_networkStatusProxy.DownloadNetworkCheck(segments, LoadMapNetVerification))
            {
                SendLoadMap();
            }
        }

        private void LoadMapNetVerification()
        {
            // The segment list is fetched again with the same arguments, so the size shown in the
            // verification window matches _targetMapId at callback time.
            long size = _segmentDownloadProxy.GetSegmentSize(_segmentProxy.GetStoryMapSegment(_targetMapId, true));

            AppCore.Facade.SendNotification(AppCmd.OPEN_DOWNLOAD_VERIFICATION,
                StoryMapCmds.MAP_DOWNLOAD_VERIFY, size);
        }

        /// <summary>
        /// Reads _targetMapId, so ClickCheckpoint must have set it before either the direct path or
        /// MAP_DOWNLOAD_VERIFY reaches here.
        /// </summary>
        private void SendLoadMap()
        {
            SendNotification(AppCmd.LOAD_MAP, _targetMapId);
        }

        /// <summary>
        /// If no start-video segment needs an update, the scene loads directly. Otherwise the
        /// network check either starts the download now or defers to LoadStartVideoVerification,
        /// which it receives as a callback.
        /// </summary>
        private void LoadStartVideoCheck()
        {
            if (!_segmentDownloadProxy.CheckNeedUpdateSegmentAll(
                _segmentProxy.GetStartVideoSegments(), false))
            {
                LoadStartVideo();
                return;
            }

            if (_networkStatusProxy.DownloadNetworkCheck(_segmentProxy.GetStartVideoSegments().ToArray(),
                    LoadStartVideoVerification))
            {
                DownloadStartVideo();
            }
        }

        /// <summary>
        /// Puts the size of all start-video segments into the verification window, together with
        /// START_VIDEO_VERIFY as the notice to send back.
        /// </summary>
        private void LoadStartVideoVerification()
        {
            long size = _segmentDownloadProxy.GetSegmentSize(_segmentProxy.GetStartVideoSegments().ToArray());

            AppCore.Facade.SendNotification(AppCmd.OPEN_DOWNLOAD_VERIFICATION,
                StoryMapCmds.START_VIDEO_VERIFY, size);
        }

        /// <summary>
        /// Downloads the start-video segments through GlobalEventProxy and passes LoadStartVideo as
        /// the completion callback.
        /// </summary>
        private void DownloadStartVideo()
        {
            var proxy = AppCore.Facade.GetProxy<GlobalEventProxy>(GlobalEventProxy.NAME);
            proxy.DownloadSegment(_segmentProxy.GetStartVideoSegments().ToArray(), LoadStartVideo);
        }

        /// <summary>
        /// Loads the start-video scene from its segment in the Main project; the direct
        /// START_VIDEO_DOWNLOAD notice, the no-update path and the download callback all end here.
        /// </summary>
        private void LoadStartVideo()
        {
            var proxy = AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME);

            proxy.LoadScene("startvideo.seg/startvideo.unity", new[]{"startvideo"}, ProjectID.Main);
        }

        /// <summary>自动移动关卡节点.</summary>
        /// <param name="widget">关卡节点.</param>
        private void AutoMoveCheckpoint(StoryMapCheckpointWidget widget)
        {
            // Does the same board and sprite swap as a manual move in ClickCheckpoint, but sends
            // no MOVE_CHARACTER, leaves the boss untouched and does not lower start or end boards.
            if (widget == null)
            {
                return;
            }

            _pathProxy.CurrentCheckpoint.ShowBoard(0.3f);
            _pathProxy.CurrentCheckpoint?.ShowSprite(0.3f);
            _pathProxy.SetCurrentCheckpoint(widget);
            widget.HideBoard();
            widget.HideSprite();
            HideSelectedWordBoard();
        }

        /// <summary>显示当前关卡的单词板.</summary>
        private async void ShowSelectedWordBoard()
        {
            // The board prefab is loaded and instantiated on first use by any branch, then reused.
            // CurrentCheckpoint is read again after the await, so a move during loading shows the
            // board for the new checkpoint. Start and end points show no board.
            if (_pathProxy.CurrentCheckpoint.Data.checkpointType == StoryMapProxy.CheckpointType.普通关卡)
            {
                if (_selectedWordBoard == null)
                {
                    var res = await AppCore.Res.LoadAsync<GameObject>(R.Main._com_storymap.prefab.selectedwordboard_prefab,
                        Token);
                    if (Destroyed)
                    {
                        return;
                    }

                    var prefab = UnityEngine.Object.Instantiate(res.Result);
                    _selectedWordBoard = AddWidget<SelectedWordBoardWidget>(prefab.transform);
                }

                // The lesson layout changes only when the callback reports true, and then through
                // ChangeLayOut.
                _selectedWordBoard.ShowWordBoard(_pathProxy.CurrentCheckpoint.Data.lessonId,
                    _pathProxy.CurrentCheckpoint.transform, b =>
                    {
                        if (b)
                        {
                            ChangeLayOut();
                        }
                    });
            }
            else if (_pathProxy.CurrentCheckpoint.Data.checkpointType == StoryMapProxy.CheckpointType.测试关卡)
            {
                if (_selectedWordBoard == null)
                {
                    var res = await AppCore.Res.LoadAsync<GameObject>(R.Main._com_storymap.prefab.selectedwordboard_prefab,
                        Token);
                    if (Destroyed)
                    {
                        return;
                    }

                    var prefab = UnityEngine.Object.Instantiate(res.Result);
                    _selectedWordBoard = AddWidget<SelectedWordBoardWidget>(prefab.transform);
                }

                // The test board is shown with no callback and no layout change.
                _selectedWordBoard.ShowTestingBoard(_pathProxy.CurrentCheckpoint.Data.lessonId,
                    _pathProxy.CurrentCheckpoint.transform);
            }
            else if (_pathProxy.CurrentCheckpoint.Data.checkpointType == StoryMapProxy.CheckpointType.Boss关卡)
            {
                if (_selectedWordBoard == null)
                {
                    var res = await AppCore.Res.LoadAsync<GameObject>(R.Main._com_storymap.prefab.selectedwordboard_prefab,
                        Token);
                    if (Destroyed)
                    {
                        return;
                    }

                    var prefab = UnityEngine.Object.Instantiate(res.Result);
                    _selectedWordBoard = AddWidget<SelectedWordBoardWidget>(prefab.transform);
                }

                // Maps below displayBenBenMapId use the boss_ben picture and later maps use
                // boss_dai; for example, with displayBenBenMapId 4, maps 1 to 3 use ben.
                var sprite = _mapProxy.mapId < _configProxy.displayBenBenMapId
                    ? R.Main.storymapfloatingframeui_seg.ui.bossfullpic.boss_ben_png
                    : R.Main.storymapfloatingframeui_seg.ui.bossfullpic.boss_dai_png;
                var sprite_s = _selectedWordBoard.LoadBossSprite(sprite);
                // The sprite is loaded before the board opens and is applied only when the
                // callback reports true.
                _selectedWordBoard.ShowBossBoard(_pathProxy.CurrentCheckpoint.transform, b =>
                {
                    if (b)
                    {
                        _selectedWordBoard.ChangeBossLayOut(sprite_s);
                    }
                });
            }
        }

        /// <summary>改变课程单词板布局.</summary>
        private void ChangeLayOut()
        {
            // Uses the SpriteOrGiftID of the game configured for the lesson that is current when
            // the callback runs.
            _selectedWordBoard.ChangeLayOut(
                _configProxy.GetCheckpointGame(_pathProxy.CurrentCheckpoint.Data.lessonId).SpriteOrGiftID);
        }

        /// <summary>隐藏单词板.</summary>
        private void HideSelectedWordBoard()
        {
            // Null-conditional, because the board does not exist until ShowSelectedWordBoard first
            // loads it.
            _selectedWordBoard?.Hide();
        }
        
        /// <summary>
        /// A lesson earlier than CurrentLessonId counts as a replay: with current 8, lesson 7 gives
        /// true and lesson 8 gives false.
        /// </summary>
        private bool IsPlayAgain(int lessonId)
        {
            return lessonId < _commonDataProxy.CurrentLessonId;
        }

        /// <summary>角色移动结束.</summary>
        private void MoveCharacterEnd()
        {
            // The word board is requested first, so it appears even when a network or popup check
            // below ends the method.
            ShowSelectedWordBoard();
            StoryMapProxy.CheckpointData checkpoint = _pathProxy.CurrentCheckpoint?.Data;
            if (checkpoint == null)
            {
                return;
            }

            // A connection is required only for the newest lesson, when it is at or past the
            // showing boss lesson. For example, with boss lesson 10 and current 12, checkpoint 12
            // is checked and checkpoint 11 is not. Without a connection a tip is shown and nothing
            // opens.
            if (checkpoint.lessonId >= _mapProxy.GetShowingBossLesson() && checkpoint.lessonId == _commonDataProxy.CurrentLessonId)
            {
                if (!_networkStatusProxy.CheckNetworkConnected())
                {
                    SendNotification(AppCmd.SHOW_SIMPLE_TIP, SimpleTipType.无网络提示);
                    return;
                }
            }
            if (checkpoint != null && checkpoint.checkpointType == StoryMapProxy.CheckpointType.普通关卡)
            {
                // For a lesson, an opened membership popup ends the flow here.
                if (CheckShowPop(checkpoint.lessonId,true))
                {
                    return;
                }
                // Saved in the field because OpenNetVerification and DownloadCheckpoint read it
                // later, possibly only when CHECKPOINT_VERIFY comes back from the verification
                // window.
                _segments = _segmentProxy.GetStoryMapCheckpointSegment(checkpoint.lessonId,true,true);
                // A non-empty list is reported as 已解锁未下载. A download already running on the widget
                // stops further action. Otherwise the network check either downloads now or defers
                // to OpenNetVerification.
                if (_segments!=null && _segments.Length != 0)
                {
                    _sharjahEventProxy.SendClickLevel(checkpoint.lessonId, SharjahEventProxy.LevelType.课程,IsPlayAgain(checkpoint.lessonId),
                        SharjahEventProxy.LevelState.已解锁未下载);
                    if (_pathProxy.CurrentCheckpoint.IsDownloading())
                    {
                        return;
                    }
                    if (_networkStatusProxy.DownloadNetworkCheck(_segments, OpenNetVerification))
                    {
                        DownloadCheckpoint();
                    }
                    
                    //如果是第三课没有下载需要打开遥控器
                    if (checkpoint.lessonId <= 3)
                    {
                        AppCore.Facade.GetProxy<StoryMapGuideProxy>(StoryMapGuideProxy.NAME)?.SetGuideState(StoryMapGuideProxy.GuideType.None);
                        SendNotification(StoryMapCmds.OPEN_CONTROL);
                    }
                }
                else
                {
                    // An empty or null segment list means nothing is left to fetch: the lesson UI
                    // opens without another popup check, and the click is reported as 已解锁已下载.
                    OpenLessonInfo(checkpoint.lessonId,false);  
                    _sharjahEventProxy.SendClickLevel(checkpoint.lessonId, SharjahEventProxy.LevelType.课程,IsPlayAgain(checkpoint.lessonId),
                        SharjahEventProxy.LevelState.已解锁已下载);
                }
                
            }
            else if (checkpoint != null && checkpoint.checkpointType == StoryMapProxy.CheckpointType.测试关卡)
            {
                // Tests follow the same flow, except that the in-progress check asks
                // _segmentDownloadProxy about the segment list rather than the widget, and no
                // guide handling follows.
                if (CheckShowPop(checkpoint.lessonId,false))
                {
                    return;
                }
                _segments =_segmentProxy.GetStoryMapTestingSegment(checkpoint.lessonId,true);
                if (_segments!=null && _segments.Length != 0)
                {
                    _sharjahEventProxy.SendClickLevel(checkpoint.lessonId, SharjahEventProxy.LevelType.测试,IsPlayAgain(checkpoint.lessonId),
                        SharjahEventProxy.LevelState.已解锁未下载);
                    if (_segmentDownloadProxy.IsDownloading(_segments))
                    {
                        return;
                    }
                    if (_networkStatusProxy.DownloadNetworkCheck(_segments, OpenNetVerification))
                    {
                        DownloadCheckpoint();
                    }
                }
                else
                {
                    // The test opens without another popup check; OpenUnitTestInfo then shows a
                    // saved report or starts the test.
                    OpenUnitTestInfo(checkpoint.lessonId,false);  
                    _sharjahEventProxy.SendClickLevel(checkpoint.lessonId, SharjahEventProxy.LevelType.测试,IsPlayAgain(checkpoint.lessonId),
                        SharjahEventProxy.LevelState.已解锁已下载);
                }
            }
            else if (checkpoint != null && checkpoint.checkpointType == StoryMapProxy.CheckpointType.Boss关卡)
            {
                // The boss checkpoint needs no download here and opens the final fight directly.
                SendNotification(StoryMapCmds.OPEN_FINALFIGHT_BOSS);
            }
        }

        /// <summary>
        /// Returns true when it has opened a popup, telling the caller to stop. Only non-VIP users
        /// past the free lesson count are affected. A user who is not logged in gets the super VIP
        /// window. A logged-in user gets the renew window only for an unfinished lesson, or for a
        /// test with no saved result outside replay mode. For example, with free max 5, lesson 5
        /// gives false and an unfinished lesson 6 gives true.
        /// </summary>
        private bool CheckShowPop(int lessonID,bool isLesson)
        {
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            if (!gameProxy.IsVip())
            {
                int num = gameProxy.GetFreeMaxCheckpointNum();
                if (lessonID > num)
                {
                    if (!gameProxy.IsLoginAccount())
                    {
                        SendNotification(AppCmd.OPEN_WAITING_UI);
                        SendNotification(AppCmd.COUNT_WAITING_UI, "展示首充弹窗");
                        AppCore.UI.ShowAsync(UIs.WndSuperVip, StoryMapCmds.OPEN_MEMBER_CENTER);
                        return true;
                    }
                    else
                    {
                        StorageLessonTaskDataProxy storageLessonTaskDataProxy =
                            AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(
                                StorageLessonTaskDataProxy.NAME);
                        if (isLesson)
                        {
                            if (!storageLessonTaskDataProxy.IsFinishLesson(lessonID))
                            {
                                SendNotification(AppCmd.OPEN_WAITING_UI);
                                SendNotification(AppCmd.COUNT_WAITING_UI, "展示续费弹窗");
                                AppCore.UI.ShowAsync(UIs.WndRenewVip, StoryMapCmds.OPEN_MEMBER_CENTER);
                                return true;
                            }
                        }
                        else
                        {
                            if (storageLessonTaskDataProxy.GetTestData(lessonID) == null && !_commonDataProxy.IsReplay)
                            {
                                SendNotification(AppCmd.OPEN_WAITING_UI);
                                SendNotification(AppCmd.COUNT_WAITING_UI, "展示续费弹窗");
                                AppCore.UI.ShowAsync(UIs.WndRenewVip, StoryMapCmds.OPEN_MEMBER_CENTER);
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Uses _segments from the last MoveCharacterEnd, so the size matches the checkpoint that
        /// started the check; CHECKPOINT_VERIFY later downloads that same array.
        /// </summary>
        private void OpenNetVerification()
        {
            long size = _segmentDownloadProxy.GetSegmentSize(_segments.ToArray());

            AppCore.Facade.SendNotification(AppCmd.OPEN_DOWNLOAD_VERIFICATION,
                StoryMapCmds.CHECKPOINT_VERIFY, size);
        }

        /// <summary>下载关卡资源.</summary>
        private void DownloadCheckpoint()
        {
            // Preinstall builds download through GlobalEventProxy, with the current checkpoint's
            // OnDownloadDone as the callback. Other builds use NormalDownloadCheckpoint. Either
            // way the target is CurrentCheckpoint at the time of the call.
            if (ChineseCharacterUtility.IsPreinstall())
            {
                _globalEventProxy.DownloadSegment(_segments,_pathProxy.CurrentCheckpoint.OnDownloadDone);
            }
            else
            {
                NormalDownloadCheckpoint();
            }
            
            //如果点击第一课 点击收起引导
            if (_pathProxy.CurrentCheckpoint.Data.lessonId == 1)
            {
                SendNotification(StoryMapCmds.OPEN_CONTROL);
            }
        }

        /// <summary>
        /// Hands the segments to the current widget first, then asks the segment download manager
        /// to fetch them.
        /// </summary>
        private void NormalDownloadCheckpoint()
        {

            _pathProxy.CurrentCheckpoint.DownloadAsset(_segments);
            SendNotification(SegmentDownloadManageCmds.DOWNLOAD_SEGMENT, _segments);
        }
        /// <summary>关卡下载完成.</summary>
        /// <param name="widget">关卡节点.</param>
        private void CheckpointDownloadDone(StoryMapCheckpointWidget widget)
        {
            // The && binds tighter than ||, so the notice is ignored either when an open UI
            // ignores the download view, or on its own when the map cannot be clicked.
            if (_mapProxy.IsOpenAnyUI()
                && _mapProxy.IsIgnoreDownloadView() 
                || !_mapProxy.CheckCanClick())
            {
                return;
            }
            // Only the widget that is still current, with the character visible, opens its lesson
            // or test UI, this time with the popup check enabled; a download finishing on another
            // checkpoint does nothing.
            if (widget == _pathProxy.CurrentCheckpoint)
            {
                if (!_isCharacterVisible)
                {
                    return;
                }

                if (_pathProxy.CurrentCheckpoint.Data.checkpointType == StoryMapProxy.CheckpointType.普通关卡)
                {
                    OpenLessonInfo(_pathProxy.CurrentCheckpoint.Data.lessonId,true);
                }
                else if (_pathProxy.CurrentCheckpoint.Data.checkpointType == StoryMapProxy.CheckpointType.测试关卡)
                {
                    OpenUnitTestInfo(_pathProxy.CurrentCheckpoint.Data.lessonId,true);
                }
            }
        }

        /// <summary>打开课程单词学习.</summary>
        private async void OpenLessonInfo(int lessonId,bool isNeedCheckPop)
        {
            // Destroyed is checked before the popup check and after each delay.
            if (Destroyed)
            {
                return;
            }
            if (isNeedCheckPop && CheckShowPop(lessonId,true))
            {
                return;
            }
            // Map UI clicks are disabled for the whole sequence: the enter effect plays and
            // controls are disabled, 0.5 s later OPEN_LESSON_INFO is sent and controls are
            // re-enabled, and 0.3 s after that clicks return. Token cancels both delays.
            _mapProxy.SetUiCanClick(false);
            SendNotification(StoryMapCmds.PLAY_CHARACTER_ENTER_EFFECT);
            SendNotification(StoryMapCmds.SET_ENABLE_CONTORL, false);
            AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME).CheckLoadKaiFont();
            await UniTask.DelaySeconds(0.5f, cancellationToken: Token);
            if (Destroyed)
            {
                return;
            }
            SendNotification(StoryMapCmds.OPEN_LESSON_INFO, lessonId);
            SendNotification(StoryMapCmds.SET_ENABLE_CONTORL, true);
            
            await UniTask.DelaySeconds(0.3f, cancellationToken: Token);
            if (Destroyed)
            {
                return;
            }

            _mapProxy?.SetUiCanClick(true);
        }

        /// <summary>打开单元测试面板.</summary>
        private async void OpenUnitTestInfo(int lessonId,bool isNeedCheckPop)
        {
            // Same Destroyed and popup guard as OpenLessonInfo, but without the click lock or the
            // delays.
            if (Destroyed)
            {
                return;
            }
            if (isNeedCheckPop && CheckShowPop(lessonId,false))
            {
                return;
            }
            // The storymapuiaddition segment catalog is loaded before either window opens.
            await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadSegmentCatalog(R.Main.segments.storymapuiaddition, ProjectID.Main);
            if (Destroyed)
            {
                return;
            }

            var testingData = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME)
                .GetTestData(lessonId);
            // A saved test result opens the report window. Otherwise OPEN_WORD_TESTING starts the
            // test, reading the id from CurrentCheckpoint after the await rather than from the
            // lessonId parameter.
            if (testingData!=null)
            {
                SendNotification(StoryMapCmds.HIDE_MAP_ACTIVITY);
                SendNotification(AppCmd.OPEN_WAITING_UI);
                SendNotification(AppCmd.COUNT_WAITING_UI, "展示测试报告");
                await AppCore.UI.ShowAsync(UIs.WndTestingReport,lessonId);
            }
            else
            {
                SendNotification(StoryMapCmds.OPEN_WORD_TESTING, _pathProxy.CurrentCheckpoint.Data.lessonId);
            }
            
        }

        private void BindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // When the map is 已完成 or 未解锁, the second-to-last widget is skipped. For example, 6
                // widgets give count 5, and the list receives indexes 0 to 3 and then index 5 in
                // place of index 4.
                var count = _pathProxy.CheckpointWidgets.Length;
                var ifNeedRemove = false;
                if (_mapProxy.MapLearnState == MapState.已完成
                    || _mapProxy.MapLearnState == MapState.未解锁)
                {
                    ifNeedRemove = true;
                    --count;
                }
                var widgetList = new List<GameObject>();
                for (var i = 0; i < count; i++)
                {
                    if (i == count - 1 & ifNeedRemove)
                    {
                        widgetList.Add(_pathProxy.CheckpointWidgets[i + 1].gameObject);
                    }
                    else
                    {
                        widgetList.Add(_pathProxy.CheckpointWidgets[i].gameObject);
                    }
                }

                // On the last chapter the final list entry is dropped as well, so the example
                // above ends with indexes 0 to 3.
                if (_mapProxy.mapId >= _configProxy.maxChapter)
                {
                    widgetList.RemoveAt(widgetList.Count - 1);
                }

                var widgets = widgetList.ToArray();
                SendNotification(TVRemoteControllerCmds.ADD_BUTTONS, TVRemoteProxy.DefaultManifestName,
                    TVRemoteProxy.DefaultGroupId, widgets);
                
                // Sets member navigation for the default group and turns on edge wrap-around for
                // the left, right and bottom groups, then hides the cursor and sends lock config
                // 1.
                SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE , TVRemoteProxy.DefaultManifestName , TVRemoteProxy.DefaultGroupId , RemoteControlNavigation.Mode.Member);
                
                SendNotification(TVRemoteControllerCmds.SET_MEMBER_AUTO_ROTATE_CURSOR_AT_EDGE , TVRemoteProxy.DefaultManifestName , TVRemoteProxy.LeftGroupId, true);

                SendNotification(TVRemoteControllerCmds.SET_MEMBER_AUTO_ROTATE_CURSOR_AT_EDGE , TVRemoteProxy.DefaultManifestName , TVRemoteProxy.RightGroupId , true);

                SendNotification(TVRemoteControllerCmds.SET_MEMBER_AUTO_ROTATE_CURSOR_AT_EDGE , TVRemoteProxy.DefaultManifestName , TVRemoteProxy.BottomGroupId , true);
           
                
                RemoteControlManager.IsShowCursor = false;
                AppCore.Facade.SendNotification(
                    TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName, 1);
            }
        }

        private void UnBindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Removes every widget, including any that BindTVButton skipped. The guard covers
                // the case where Init has not stored the widgets yet. The lock config and the
                // hidden cursor are reset either way.
                if (_pathProxy != null && _pathProxy.CheckpointWidgets != null
                                       && _pathProxy.CheckpointWidgets.Length > 0)
                {
                    var widgets = new GameObject[_pathProxy.CheckpointWidgets.Length];
                    for (var i = 0; i < widgets.Length; i++)
                    {
                        widgets[i] = _pathProxy.CheckpointWidgets[i].gameObject;
                    }

                    SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, TVRemoteProxy.DefaultManifestName,
                        TVRemoteProxy.DefaultGroupId, widgets);
                    
                }

                AppCore.Facade.SendNotification(
                    TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName, 2);
                RemoteControlManager.IsShowCursor = false;
            }
        }
        
        /// <summary>
        /// True only on the last chapter or beyond, with CurrentLessonId past the config's
        /// maxLesson and the map 已完成; for example, maxLesson 100 needs CurrentLessonId 101. The
        /// limits come from GameProxy.Config, and the proxies are fetched fresh instead of using
        /// the cached fields.
        /// </summary>
        private bool IsLearnedAllLesson()
        {
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            var commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            var mapProxy = AppCore.Facade.GetProxy<StoryMapProxy>(StoryMapProxy.NAME);
            return mapProxy.mapId >= gameProxy.Config.maxChapter 
                   && commonDataProxy.CurrentLessonId > gameProxy.Config.maxLesson
                   && mapProxy.MapLearnState == MapState.已完成;
        }
    }
}
