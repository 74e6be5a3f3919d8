/*
 * Manages the sprite eggs, the boss and the entry into the final fight on the story map. On
 * registration it caches its proxies and adds a download widget under the checkpoint object.
 * Depending on the map's learn state, it then places sprites or eggs on normal checkpoints and
 * builds the boss on the boss checkpoint. A boss click is checked against the lock decision made
 * in CreateBoss: a locked boss opens lock or membership UI. The open_finalfight_boss notice checks
 * the final-fight segments, downloads them when needed and loads the exam scene. _isClickBoss
 * blocks repeat entries until a failure or a skipped entry resets it, and _segments collects every
 * requested segment name.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using PureMVC.Interfaces;
using Hotfix.ChineseCharacter.Download;
using Hotfix.Scripts.Settlement;
using Hotfix.Scripts.Settlement.Args;
using UnityEngine;
using XPI;
using static XPI.Res;
using Continue = System.Action;
using Hotfix.Scripts;
using Hotfix.ChineseCharacter.Main;
using Babybus.Uno;
using System.Linq;
using System.Collections.Generic;
namespace Hotfix.ChineseCharacter.StoryMap
{
    public class SpriteManageBlock : BlockMediator
    {
        public const string NAME = "BossManageBlock";

        private StoryMapBaseSceneView _view;
        private StoryMapProxy _mapProxy;
        private ConfigProxy _configProxy;
        private StoryMapPathProxy _pathProxy;
        private StorageCommonDataProxy _commonDataProxy;
        private StorageGameDataProxy _gameDataProxy;
        private GameProxy _gameProxy;
        private SegmentProxy _segmentProxy;
        private Hotfix.ChineseCharacter.Download.SegmentDownloadProxy _downloadProxy;
        private AssetUtilityProxy _assetUtility;
        private SharjahEventProxy _sharjahEvent;
        private NetworkStatusProxy _networkStatusProxy;
        private GlobalEventProxy _globalEventProxy;
        private StoryMapCheckpointWidget _endCheckpoint;
        private SegmentDownloadWidget _downloadWidget;
        /// <summary>
        /// Name of a block that OnRemoved removes when it is non-empty.
        /// </summary>
        private string _firstEnterBlock;
        /// <summary>
        /// Starts true, so the boss counts as locked until CreateBoss finishes its lock decision.
        /// </summary>
        private bool _isLock = true;
        /// <summary>
        /// Set by the first unlocked boss click or by a download start, and blocks later clicks. It
        /// is reset only by a failed download, a failed scene load, the preinstall download's last
        /// callback or a skipped EnterFinalFight.
        /// </summary>
        private bool _isClickBoss;
        private bool _isNeedDownload;
        /// <summary>
        /// Unique segment names requested by eggs, boss downloads and the final fight. Its only
        /// read here is the check in OnRemoved.
        /// </summary>
        private List<string> _segments;
        private bool _isAutoClick;

        private GameObject _bossObj;
        private GameObject _bossUIObj;
        /// <summary>
        /// Last requested boss visibility; CreateBoss applies it again once the board exists,
        /// because a hide request can arrive while loading is still awaited.
        /// </summary>
        private bool _isBossVisible;
        public SpriteManageBlock() : base(NAME)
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
            List<string> result = new List<string>();
            result.Add("storymappathcmds_click_boss");
            result.Add("storymapcmds_map_boss_download_verification");
            result.Add("storymapcmds_open_finalfight_boss");
            result.Add("storymapcmds_set_boss_visible");
            return result;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "storymappathcmds_click_boss":
                    // With no args this is a manual click; one arg is the auto flag; two args are
                    // the auto and cheat flags. Example: args (true) gives ClickBoss(true, false).
                    if (args.Length > 0)
                    {
                        if (args.Length > 1)
                        {
                            ClickBoss((bool)args[0], (bool)args[1]);
                        }
                        else
                        {
                            ClickBoss((bool)args[0]);
                        }
                    }
                    else
                    {
                        ClickBoss(false);
                    }

                    break;
                // Sent back by the download verification dialog that OpenNetVerification opens,
                // since that call passes this notice name along.
                case "storymapcmds_map_boss_download_verification":
                    StartDownload();
                    break;
                case "storymapcmds_open_finalfight_boss":
                    MoveCharacterEnd();
                    break;
                case "storymapcmds_set_boss_visible":
                    SetBossVisible((bool)args[0]);
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as StoryMapBaseSceneView;
            _mapProxy = AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy");
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _gameDataProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>(nameof(StorageGameDataProxy));
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy));
            _downloadProxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.Download.SegmentDownloadProxy>("SegmentDownloadProxy");
            _pathProxy = AppCore.Facade.GetProxy<StoryMapPathProxy>("StoryMapPathProxy");
            _assetUtility = AppCore.Facade.GetProxy<AssetUtilityProxy>(nameof(AssetUtilityProxy));
            _sharjahEvent = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(nameof(NetworkStatusProxy));
            _globalEventProxy = AppCore.Facade.GetProxy<GlobalEventProxy>(nameof(GlobalEventProxy));

            // The widget's callbacks are cleared in OnRemoved when a download was needed.
            _downloadWidget = AddWidget<SegmentDownloadWidget>(_view.CheckpointObject.transform);

            _segments = new List<string>();
            
            Init();
        }

        protected override void OnRemoved()
        {
            if (!string.IsNullOrEmpty(_firstEnterBlock))
            {
                RemoveBlock(_firstEnterBlock);
            }

            //去除监听
            if (_segments != null && _isNeedDownload)
            {
                _downloadWidget?.ClearCallback();
            }
        }

        /// <summary>
        /// 关卡初始化
        /// </summary>
        private void Init()
        {
            // Only synchronous failures are caught here. CreateBoss and CreateEgg are async void,
            // so errors after their first await never reach this catch.
            try
            {
                // On a map still in 未解锁 nothing is placed; any other state places sprites, and
                // only 学习中 also builds the boss.
                if (_mapProxy.MapLearnState != MapState.未解锁)
                {
                    InitSprites();
                }

                if (_mapProxy.MapLearnState == MapState.学习中)
                {
                    CreateBoss();
                }

            }
            catch (Exception e)
            {
                Log.Exception(e);
            }
        }

        private void InitSprites()
        {
            // On the app's first unlock, sprites are placed only on a preinstall build.
            if (_mapProxy.isAppFirstUnlock)
            {
                if (!ChineseCharacterUtility.IsPreinstall())
                {
                    return;
                }
            }

            for (var i = 0; i < _pathProxy.CheckpointWidgets.Length; i++)
            {
                var type = _configProxy.GetCheckpointGameType(_pathProxy.CheckpointWidgets[i].Data.lessonId);
                // Only normal checkpoints whose game is one of the four sprite types get a sprite,
                // and only if the player has not got that sprite yet.
                if (_pathProxy.CheckpointWidgets[i].Data.checkpointType == StoryMapProxy.CheckpointType.普通关卡)
                {
                    if (type == CheckpointGameType.打精灵_草原 ||
                        type == CheckpointGameType.打精灵_沙漠 ||
                        type == CheckpointGameType.打精灵_雪地 ||
                        type == CheckpointGameType.粘纸片精灵
                    )
                    {
                        //未获得该精灵
                        string spriteId = _configProxy.GetCheckpointGame(_pathProxy.CheckpointWidgets[i].Data.lessonId).SpriteOrGiftID;
                        if (!_commonDataProxy.HasGotSprite(spriteId))
                        {
                            // If the sprite's catalog still needs an update, an egg is shown and
                            // its download starts; otherwise the sprite is created at once.
                            if (_downloadProxy.CheckNeedUpdateSegment(_segmentProxy.GetSpriteSegmentCatalogName(spriteId)))
                            {
                                CreateEgg(_pathProxy.CheckpointWidgets[i], spriteId);
                            }
                            else
                            {
                                _pathProxy.CheckpointWidgets[i].CreateSprite(spriteId, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Waits for the egg to be created. Outside preview mode it then starts both the widget's
        /// auto download and a silent segment download, and records the segments. The board is
        /// raised in both cases.
        /// </summary>
        private async void CreateEgg(StoryMapCheckpointWidget checkpointWidget, string spriteId)
        {
            await checkpointWidget.CreateEgg(spriteId);
            if (!ChineseCharacterUtility.IsPreviewMode())
            {
                string[] seg = _segmentProxy.GetSpriteSegmentName(spriteId);
                checkpointWidget.AutoDownloadSprite(seg);
                SendNotification("segmentdownloadmanagecmds_download_segment_silence", seg);
                AppendSegments(seg);
            }

            checkpointWidget.RiseBoardForEgg();
        }

        private async void CreateBoss()
        {
            // The boss checkpoint is expected second from the end; if that one is not a boss, the
            // loop scans from the last widget backward and takes the last boss checkpoint found.
            // Example: with 10 widgets, index 8 is tried first, then 9 down to 0. If no boss
            // exists, index 8 is kept.
            _endCheckpoint = _pathProxy.CheckpointWidgets[_pathProxy.CheckpointWidgets.Length - 2];
            if (_endCheckpoint.Data.checkpointType != StoryMapProxy.CheckpointType.Boss关卡)
            {
                for (int i = _pathProxy.CheckpointWidgets.Length - 1; i > -1; i--)
                {
                    if (_pathProxy.CheckpointWidgets[i].Data.checkpointType == StoryMapProxy.CheckpointType.Boss关卡)
                    {
                        _endCheckpoint = _pathProxy.CheckpointWidgets[i];
                        break;
                    }
                }
            }

            // The boss model is loaded only when the storymapboss segment needs no update;
            // otherwise _bossObj stays null and the board is later placed lower.
            if (!_downloadProxy.CheckNeedUpdateSegment("storymapboss"))
            {
                var bossPath = "storymapboss.seg/prefab/boss_ben.prefab";
                // Maps at or beyond displayBenBenMapId use a different prefab from another
                // segment, and get a matching position offset below.
                if (_mapProxy.mapId >= _configProxy.displayBenBenMapId)
                {
                    bossPath = "storymapaddition.seg/prefab/bossdai.prefab";
                }
                
                _bossObj = await _endCheckpoint.CreateBoss(bossPath,_mapProxy.mapId);
                // The block may have been removed while awaiting, so nothing is touched after
                // destruction.
                if (!Destroyed && _bossObj != null)
                {
                    if (_mapProxy.mapId < _configProxy.displayBenBenMapId)
                    {
                        _bossObj.transform.localPosition = new Vector3(-0.077f, -0.077f, -4f);
                    }
                    else
                    {
                        _bossObj.transform.localPosition = new Vector3(0.095f, 0f, -4f);
                    }
                }
            }

            _endCheckpoint.RiseBoard();

            // Starts locked, and unlocks only when IsLockMap for the previous map is true and
            // either check on the current lesson passes. For any map after the first, it locks
            // again when the free checkpoints are finished and the player is not VIP. Example:
            // mapId 3, previous map locked, lesson finished before testing gives unlocked, but
            // with free checkpoints done and no VIP it is locked again.
            _isLock = true;
            if (_gameDataProxy.IsLockMap(_mapProxy.mapId - 1))
            {
                if (_gameProxy.CheckIsFinishedBeforeTesting(_commonDataProxy.CurrentLessonId))
                {
                    _isLock = false;
                }

                bool canSkipTesting = _gameProxy.TestCanSkip(_commonDataProxy.CurrentLessonId - 1);
                if (canSkipTesting)
                {
                    _isLock = false;
                }
            }

            if (_mapProxy.mapId > 1)
            {
                if (_gameProxy.IsFinishFreeCheckpoint() && !_gameProxy.IsVip())
                {
                    _isLock = true;
                }
            }

            // Shared through GameProxy so other code can read the lock state.
            _gameProxy.isBossIsLock = _isLock;

            var assets = _isLock ? "_com#storymap/prefab/wordboardbosslocked.prefab" : "_com#storymap/prefab/wordboardbossunlocked.prefab";
            var result = await AppCore.Res.LoadAsync<GameObject>(assets, Token);
            if (!Destroyed)
            {
                _bossUIObj = UnityEngine.Object.Instantiate(result.Result, _endCheckpoint.transform);
                // Board height is 3.7 for later maps and 3.2 for earlier ones, but 1 when no boss
                // model was loaded. Example: an early map with its boss missing gets 1, not 3.2.
                float bossY = 3.7f;
                if (_mapProxy.mapId < _configProxy.displayBenBenMapId)
                {
                    bossY = 3.2f;
                }
                if(_bossObj == null)
                {
                    bossY = 1f;
                }
                _bossUIObj.transform.localPosition = new Vector3(-0.3f, bossY, 0);

                // Enlarges the checkpoint collider so clicks over the raised boss and board also
                // hit it.
                BoxCollider b = _endCheckpoint.transform.GetComponent<BoxCollider>();
                if (b != null)
                {
                    b.center = new Vector3(0, 1, 0);
                    b.size = new Vector3(2, 3, 0.1f);
                }

                // The VIP case moves child 1 of the board prefab, shows it and hides child 4;
                // otherwise child 1 is hidden and child 4 is left as the prefab has it.
                if (IsShowBossVip())
                {
                    _bossUIObj.transform.GetChild(1).transform.localPosition = new Vector3(0.9f, 0.4f, 0);
                    _bossUIObj.transform.GetChild(1).gameObject.SetActive(true);
                    _bossUIObj.transform.GetChild(4).gameObject.SetActive(false);
                }
                else
                {
                    _bossUIObj.transform.GetChild(1).gameObject.SetActive(false);
                }

                _endCheckpoint.SetCheckPointActive(true);

                // When isDisplayBoss is false, the stored visibility is applied. It is false
                // unless a set-visible notice already arrived, so the boss starts hidden.
                if (!_mapProxy.isDisplayBoss)
                {
                    SetBossVisible(_isBossVisible);
                }
            }
        }

        /// <summary>
        /// Replay is read from common data first, then from StoryMapProxy. Maps after the first
        /// show the VIP mark for non-members, meaning neither VIP nor expired, or when not
        /// replaying. An expired member replaying shows it only when the boss is locked. A VIP
        /// never sees it. Example: an expired member replaying map 2 with an unlocked boss gets
        /// false.
        /// </summary>
        private bool IsShowBossVip()
        {
            bool result = false;
            bool isMoonOrDolphin = !_gameProxy.IsVip() && !_gameProxy.IsVipExpiry(); //非会员
            bool isReplay = _commonDataProxy.IsReplay;
            if (!isReplay)
            {
                isReplay = AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy").GetIsReplay();
            }
            if (isMoonOrDolphin || !isReplay)
            {
                if (_gameProxy.CurrentMapID > 1)
                {
                    result = true;
                }
            }
            else
            {
                if (_isLock)
                {
                    if (_gameProxy.CurrentMapID > 1)
                    {
                        result = true;
                    }
                }
            }
            if (_gameProxy.IsVip())
            {
                result = false;
            }
            return result;
        }

        private void ClickBoss(bool isAutoClick, bool isCheat=false)
        {
            _isAutoClick = isAutoClick;
            // On a 已学习 map, only cheat clicks pass.
            if (_mapProxy.MapLearnState == MapState.已学习 && isCheat == false)
            {
                return;
            }
            Log.Info("点击boss: islock:"+_isLock+" isClickBoss:"+ _isClickBoss, UnityEngine.Color.cyan);

            // A locked boss ignores auto clicks. A manual click opens lock UI: if the free
            // checkpoints are done, a VIP gets the locked window, an expired member gets the renew
            // popup, and others get the waiting UI plus the super-VIP window. A click before that
            // point gets the locked window. The click is then reported as locked.
            if (_isLock)
            {
                if (_isAutoClick)
                {
                    return;
                } 
                if (_gameProxy.IsFinishFreeCheckpoint())
                {
                    if (_gameProxy.IsVip())
                    {
                        SendNotification("storymapcmds_open_ui", UIs.WndCheckpointLocked);
                    }
                    else if (_gameProxy.IsVipExpiry())
                    {
                        SendNotification("storymappopupcmds_open_renew_ui");
                    }
                    else
                    {
                        SendNotification("appcmd_open_waiting_ui");
                        SendNotification("appcmd_count_waiting_ui", "展示首充弹窗");
                        AppCore.UI.ShowAsync(UIs.WndSuperVip, "storymapcmds_open_member_center");
                    }
                }
                else
                {
                    SendNotification("storymapcmds_open_ui", UIs.WndCheckpointLocked);
                }

                _sharjahEvent.SendClickLevel(_mapProxy.mapId, SharjahEventProxy.LevelType.boss, false, SharjahEventProxy.LevelState.未解锁);
                return;
            }
            else
            {
                // Both unlocked branches set _isClickBoss, so a manual click after an auto click
                // returns here.
                if (_isClickBoss) //已点击
                {
                    return;
                }
                _isClickBoss = true;

                // A manual click only hides the boss; an auto click only flags the path proxy to
                // move to the boss checkpoint. The final fight itself starts from the
                // open_finalfight_boss notice.
                if (!_isAutoClick)
                {
                    SetBossVisible(false);
                }
                else
                {
                    StoryMapPathProxy proxy = AppCore.Facade.GetProxy<StoryMapPathProxy>("StoryMapPathProxy");
                    if (proxy != null)
                    {
                        AppCore.Facade.GetProxy<StoryMapPathProxy>("StoryMapPathProxy").isAutoMoveToBossCheckPoint = true;
                        return;
                    }
                    else
                    {
                        Log.Error("proxy为空");
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Scales the model to 1 or 0 over 0.3 seconds, with the tween linked to the model's
        /// lifetime, and toggles the board's active state. Both parts skip null objects.
        /// </summary>
        private void SetBossVisible(bool isVisible)
        {
            _isBossVisible = isVisible;
            if (_isBossVisible)
            {
                if (_bossObj != null)
                {
                    _bossObj.transform.DOScale(1f, 0.3f).SetLink(_bossObj);
                }

                if (_bossUIObj != null)
                {
                    _bossUIObj.SetActive(true);
                }
            }
            else
            {
                if (_bossObj != null)
                {
                    _bossObj.transform.DOScale(0f, 0.3f).SetLink(_bossObj);
                }

                if (_bossUIObj != null)
                {
                    _bossUIObj.SetActive(false);
                }
            }
        }

        private void MoveCharacterEnd()
        {
            // Uses the final-fight segments for the next map id, CurrentMapID + 1. A null or empty
            // list enters the fight directly. Otherwise the network check decides: true starts the
            // download now, while other outcomes are left to OpenNetVerification as its callback.
            var segment = _segmentProxy.GetFinalFightSegment(_gameProxy.CurrentMapID + 1, true);
            AppendSegments(segment);
            if (segment == null || segment.Length == 0)
            {
                _sharjahEvent.SendClickLevel(_mapProxy.mapId, SharjahEventProxy.LevelType.boss, false, SharjahEventProxy.LevelState.已解锁已下载);
                EnterFinalFight();
            }
            else
            {
                _sharjahEvent.SendClickLevel(_mapProxy.mapId, SharjahEventProxy.LevelType.boss, false, SharjahEventProxy.LevelState.已解锁未下载);
                if (_networkStatusProxy.DownloadNetworkCheck(segment.ToArray(), OpenNetVerification))
                {
                    StartDownload();
                }
            }
        }

        private void OpenNetVerification()
        {
            // Passes the size of the same segment list to the verification dialog, with the notice
            // name that brings the player back to StartDownload.
            long size = _downloadProxy.GetSegmentSize(_segmentProxy.GetFinalFightSegment(_gameProxy.CurrentMapID + 1, true));
            AppCore.Facade.SendNotification("appcmd_open_download_verification", "storymapcmds_map_boss_download_verification", size);
        }

        private void StartDownload()
        {
            // Marked as clicked before downloading so repeat clicks are ignored while the download
            // runs.
            _isClickBoss = true;
            var segment = _segmentProxy.GetFinalFightSegment(_gameProxy.CurrentMapID + 1, true);
            if (ChineseCharacterUtility.IsPreinstall())
            {
                // On preinstall builds the global event download is used, and its last callback
                // resets the flag; otherwise the checkpoint widget downloads with a notification.
                // Both paths report to OnDone.
                _globalEventProxy.DownloadSegment(segment, OnDone, null, () => { _isClickBoss = false; });
            }
            else
            {
                NormalStartDownload(segment);
            }
            _sharjahEvent.SendStartDownload(SharjahEventProxy.DownloadModule.boss, SharjahEventProxy.DownloadTimingType.手动下载);
            AppendSegments(segment);
        }

        private void NormalStartDownload(string[] seg)
        {
            _endCheckpoint?.DownloadAsset(seg, OnDone);
            SendNotification("segmentdownloadmanagecmds_download_segment", seg);
        }

        private void OnDone(Exception exception)
        {
            // The widget is always told the result. Success enters the fight unless the block was
            // destroyed; failure resets the flag so the boss can be clicked again.
            _endCheckpoint?.OnDownloadDone(exception);
            if (exception == null)
            {
                if (!Destroyed)
                {
                    EnterFinalFight();
                }
            }
            else
            {
                _isClickBoss = false;
                Log.Error(exception.Message);
            }
        }

        private void EnterFinalFight()
        {
            // Entry is skipped when some UI is open and the download view is ignored; the flag is
            // reset so a later click can retry.
            if (_mapProxy.IsOpenAnyUI() && _mapProxy.IsIgnoreDownloadView())
            {
                _isClickBoss = false;
                return;
            }
            // The scene is loaded with the segments from GetFinalFightSegment() using its default
            // arguments, not the map-specific list that was downloaded. A failure reaches
            // LoadFail.
            _assetUtility.LoadScene("unitexam.seg/unitexam.unity", _segmentProxy.GetFinalFightSegment().ToArray(), ProjectID.Main, null, LoadFail);
        }

        private void LoadFail()
        {
            _isClickBoss = false;
        }

        /// <summary>
        /// 比对segment添加至数组
        /// </summary>
        /// <param name="seg"></param>
        private void AppendSegments(string[] seg)
        {
            // Adds only names not yet present, so order follows first appearance. Example:
            // appending [a, b] and then [b, c] leaves [a, b, c]. A null or empty array adds
            // nothing.
            if (seg != null && seg.Length > 0)
            {
                for (int i = 0; i < seg.Length; i++)
                {
                    if (!_segments.Contains(seg[i]))
                    {
                        _segments.Add(seg[i]);
                    }
                }
            }
        }
    }
}
