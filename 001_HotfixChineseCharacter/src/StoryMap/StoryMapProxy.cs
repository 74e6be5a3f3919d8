/*
 * Holds the story map scene's shared state. InitConfig loads the map id, config and learn state,
 * and widgets report camera drag and the character and camera positions. It also holds visibility
 * flags and answers UI-gating questions: CheckCanClick combines asset loading, character movement
 * and a click flag, and IsOpenAnyUI checks a fixed set of windows. Tip voices rotate through an
 * index kept in temp data and seeded at random on registration. Homeland guide checks read storage
 * proxies that are cached in OnRegistered, so registration must come before any of those checks.
 */
using Hotfix.ChineseCharacter.Main;
using Hotfix.Table;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.Rendering;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMapProxy : BaseProxy
    {
        /// <summary>
        /// The key under which the facade registers this proxy and other code looks it up.
        /// </summary>
        public const string NAME = "StoryMapProxy";

        /// <summary>
        /// The first map: its first unlock shifts the camera and plays the opening show, while
        /// later maps get the first-enter block instead.
        /// </summary>
        public const int HEIGHT_MAP = 1;

        /// <summary>
        /// The map whose boss the VIP guide shows; StoryMapPathProxy checks map 2 for the same
        /// fake boss move.
        /// </summary>
        public const int LAST_MAPINDEX = 2;

        /// <summary>
        /// Lesson of the first boss, whose boss widget sits at index 1 (StoryMapPathProxy puts
        /// the character at checkpoint 1 for boss lesson 7).
        /// </summary>
        public const int FIRST_BOSS_LESSON_ID = 7;

        /// <summary>
        /// Set by InitConfig. The mediator loads the extra storymapaddition catalog when this is
        /// above 1.
        /// </summary>
        public int mapId;
        public bool isFirstEnter;
        public StoryMapConfig config;
        /// <summary>
        /// Filled by InitConfig from GameProxy.CheckMapState. CheckIsLearningMap and
        /// IsShowAwardEncouragment read it.
        /// </summary>
        public MapState MapLearnState { get; private set; }

        public bool IsDragCamera { get; private set; }
        /// <summary>
        /// Only stored here. Widgets write it through UpdateCharacterPosition, and CameraPosition
        /// through UpdateCameraPosition.
        /// </summary>
        public float CharacterPosition { get; private set; }
        public float CameraPosition { get; private set; }
        /// <summary>
        /// Built in InitConfig from GameProxy's record of the previous scene, before GameProxy's
        /// record is reset.
        /// </summary>
        public LastEnterSceneState LastEnterScene { get; private set; }

        /// <summary>
        /// Null until SetCharacter is called. CheckCanClick and IsMoving treat null as not moving.
        /// </summary>
        public StoryMapCharacterWidget CharacterWidget { get; private set; }
        public PlayerInfoWidget PlayerInfoWidget { get; set; }

        /// <summary>
        /// 当前关卡点是否可见
        /// </summary>
        public bool isCurrentCheckPointVisible;
        /// <summary>
        /// 当前Boss是否可见
        /// </summary>
        public bool isBossVisible;
        /// <summary>
        /// 是否为vip再显示Boss的状态
        /// </summary>
        public bool isDisplayBoss;

        public bool isVipBossFakeMove;
        
        /// <summary>
        /// Four tip voices that GetTipAudio hands out in turn.
        /// </summary>
        private readonly string[] _tipAudios = new[]
        {
            "_com#storymap/audio/voice/vdt00006.ogg",
            "_com#storymap/audio/voice/vdt00007.ogg",
            "_com#storymap/audio/voice/vdt00008.ogg",
            "_com#storymap/audio/voice/vdt00009.ogg",
        };
        /// <summary>
        /// Key in AppCore.TempData under which the index of the next tip voice is kept.
        /// </summary>
        private readonly string _lastEnterPlayAudioIndexKey = "_lastEnterPlayAudioIndexKey";

        private StorageCommonDataProxy _commonDataProxy;
        private StorageBabyInfoProxy _babyInfoProxy;
        private StorageGuideDataProxy _guideDataProxy;
        private GameProxy _gameProxy;
        private AssetUtilityProxy _assetUtilityProxy;

        /// <summary>
        /// Starts false, so CheckCanClick refuses clicks until SetUiCanClick(true) is called.
        /// </summary>
        private bool _isCanClick = false;

        public EntryButtonBaseWidget entryBtnWidget;
        
        // 判断地图是否已经完整初始化过
        public bool isInitMap = false;

        public bool isAppFirstUnlock = false;

        public bool isForceGuideHomeland;

        public Babybus.Evo.RemoteControl.RemoteControlItemConfig remoteControlItemConfig;
        
        public enum CameraDragState
        {
            End,
            BeginDrag,
            Drag,
        }
        
        public enum CheckpointType
        {
            起点,
            普通关卡,
            测试关卡,
            Boss关卡,
            终点
        }

        public enum EntryButtonType
        {
            None,
            精灵岛,
            识字表,
            精灵训练,
            课外拓展,
            汉字动画,
            幼小衔接,
            节日按钮
        }

        public class CheckpointData
        {
            public CheckpointType checkpointType;
            public int lessonId;
            public int pathIndex;
            public Vector3 position;
            public float pathPercent;
        }

        public StoryMapProxy() : base(NAME)
        {
        }

        private bool _isGetReplay;
        private bool _isReplay;

        public bool GetIsReplay()
        {
            // The first call asks NativeProtocolProxy.ExpiryCanPlay once. Every later call returns
            // that cached answer for the life of this proxy.
            if (!_isGetReplay)
            {
                _isReplay = AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy)).ExpiryCanPlay();
                _isGetReplay = true;
            }
            return _isReplay;
        }

        protected override void OnRegistered()
        {
            // Unity's integer Random.Range excludes its upper bound, so the first tip index is 0
            // to 3 for four entries.
            AppCore.TempData.SetInt(_lastEnterPlayAudioIndexKey, Random.Range(0, _tipAudios.Length), false);
            // These cached proxies are dereferenced by the click and guide checks below without
            // null checks.
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            _guideDataProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME);
        }

        protected override void OnRemoved()
        {
        }

        public void InitConfig(int id)
        {
            mapId = id;
            config = Finder.Get<StoryMapConfig>(id);
            // The learn state is fixed at this call; a later CheckIsLearningMap changes
            // GameProxy's map id but not this value.
            MapLearnState = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).CheckMapState(id);

            GameProxy gp = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            // LastEnterScene is built from GameProxy's value first. GameProxy's record is then
            // replaced and set to 其他模块 with 0, so a later read there does not see the previous
            // scene again.
            LastEnterScene =  new LastEnterSceneState(gp.lastEnterScene);
            gp.lastEnterScene = new LastEnterSceneState();
            gp.SetLastEnterScene(SceneState.其他模块, 0);
            // The map id is cached in local baby config only once all learning is finished, and
            // only when that storage proxy is found.
            if (!gp.IsAllFinishLearn()) return;
            var proxy = AppCore.Facade.GetProxy<StorageLocalBabyConfigProxy>(nameof(StorageLocalBabyConfigProxy));
            proxy?.SetCacheMapId(mapId);
        }

        public void CheckIsLearningMap()
        {
            // Only a map in state 未解锁 redirects GameProxy to the last story map id. Any other
            // state leaves the map id alone.
            if(MapLearnState != MapState.未解锁) return;
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            int mapId = gameProxy.GetLastStoryMapID();
            gameProxy.SetMapId(mapId);
        }
        
        /// <summary>
        /// 覆盖层判断是否为粘纸片精灵，不需要资源存在判断
        /// </summary>
        /// <param name="gameType">表里的game_type</param>
        /// <returns></returns>
        public bool CheckIsPaperSprite(string gameType)
        {
            // A plain substring test with no resource lookup. A null gameType throws
            // NullReferenceException.
            return gameType.Contains("粘纸片精灵");
        }

        public void UpdateDragCameraStatus(bool dragCamera)
        {
            IsDragCamera = dragCamera;
        }

        public void UpdateCharacterPosition(float pos)
        {
            CharacterPosition = pos;
        }

        public void UpdateCameraPosition(float pos)
        {
            CameraPosition = pos;
        }

        public void SetUiCanClick(bool isClick)
        {
            _isCanClick = isClick;
        }

        public bool CheckCanClick()
        {
            // An asset load in progress or a moving character blocks clicks whatever _isCanClick
            // says.
            if (_assetUtilityProxy.CheckIsLoading())
            {
                return false;
            }

            if (CharacterWidget != null && CharacterWidget.IsMoving)
            {
                return false;
            }

            return _isCanClick;
        }

        public bool IsMoving()
        {
            if (CharacterWidget != null && CharacterWidget.IsMoving)
            {
                return true;
            }

            return false;
        }

        public void SetCharacter(StoryMapCharacterWidget widget)
        {
            CharacterWidget = widget;
        }

        public bool IsIgnoreDownloadView()
        {
            // A build that is not preinstalled always ignores the download view. Otherwise the
            // view is ignored only while it is not showing.
            if(!ChineseCharacterUtility.IsPreinstall()) return true;
            return !AppCore.UI.IsShowing(UIs.WndDownloadView);
        }

        public bool IsOpenAnyUI()
        {
            // Returns true at the first listed window that is showing. The order only changes
            // which IsShowing calls run before that.
            var pub = AppCore.UI;
            if (pub.IsShowing(UIs.WndDownloadView))
                return true;
            if (pub.IsShowing(UIs.WndParentCenter))
                return true;
            if (pub.IsShowing(UIs.WndNativeWaiting))
                return true;
            if (pub.IsShowing(UIs.WndLessonInfo))
                return true;
            if (pub.IsShowing(UIs.WndLessonReport))
                return true;
            if (pub.IsShowing(UIs.WndVerification))
                return true;
            if (pub.IsShowing(UIs.WndChangeVerifyPassword))
                return true;
            if (pub.IsShowing(UIs.WndDownloadVc))
                return true;
            if (pub.IsShowing(UIs.WndTvQrCodeView))
                return true;
            if (pub.IsShowing(UIs.FrmMapDownload)
                || pub.IsShowing(UIs.FrmDownloadFull)
                || pub.IsShowing(UIs.WndDownloadTip))
                return true;
            if (pub.IsShowing(UIs.WndCheckpointLocked))
                return true;
            if (pub.IsShowing(UIs.WndCoursePlan) || pub.IsShowing(UIs.WndPlanCheck))
                return true;
            if (pub.IsShowing(UIs.WndAwardEncouragement))
                return true;
            if (pub.IsShowing(UIs.WndAwardWall))
                return true;
            if (pub.IsShowing(UIs.FrmSkipTablePage))
                return true;
            if (pub.IsShowing(UIs.WndOldDataPanel))
                return true;
            if (pub.IsShowing(UIs.WndRenewVip) || pub.IsShowing(UIs.WndSuperVip))
                return true;
            if (pub.IsShowing(UIs.WndSettingAgeView))
                return true;
            if (pub.IsShowing(UIs.WndMessageTip))
                return true;
            if (pub.IsShowing(UIs.WndParentTip))
                return true;
            if (pub.IsShowing(UIs.WndOfflineTip))
                return true;
            if (pub.IsShowing(UIs.WndChooseBaby))
                return true;
            if (pub.IsShowing(UIs.WndShareResult))
                return true;
            if (pub.IsShowing(UIs.WndSharePushPop))
                return true;
            if (pub.IsShowing(UIs.FrmUnitTest) || pub.IsShowing(UIs.WndTestingReport))
                return true;
            if (pub.IsShowing(UIs.WndHeadSelect))
                return true;
            if (pub.IsShowing(UIs.FrmCustomerCenter))
                return true;
            if (pub.IsShowing(UIs.WndLearningTesting))
                return true;
            if(pub.IsShowing(UIs.WndArCardShowing) || pub.IsShowing(UIs.WndArCardScan) || pub.IsShowing(UIs.WndArCardChoose))
                return true;
            if (pub.IsShowing(UIs.WndStoryMapVipDisplayBoss))
                return true;
            if(pub.IsShowing(UIs.WndLearnedLimit))
                return true;
            //开通VIP按钮
            if (pub.IsShowing(UIs.WndSpecialuserPush))
                return true;
            return false;
        }

        public bool IsShowAwardEncouragment()
        {
            // All three must hold. For example, the first finish of learning, state 学习中 and
            // CurrentLessonId exactly 2 return true, while lesson 3 returns false.
            if (_gameProxy.isFirstFinishLearned
                && MapLearnState == MapState.学习中
                && _commonDataProxy.CurrentLessonId == 2)
            {
                return true;
            }

            return false;
        }

        public string GetTipAudio()
        {
            // Reads the stored index (default 0), returns that path, then stores the next index
            // with wraparound. With four entries, index 3 returns the last path and stores 0.
            int value = AppCore.TempData.GetInt(_lastEnterPlayAudioIndexKey, 0);
            string path = _tipAudios[value];
            value++;
            if(value >= _tipAudios.Length)
            {
                value = 0;
            }

            AppCore.TempData.SetInt(_lastEnterPlayAudioIndexKey, value, false);
            return path;
        }

        public bool CheckHomelandGuideState()
        {
            // True only past lesson 1 and when newSpriteForMap holds at least one entry.
            if (_commonDataProxy.CurrentLessonId > 1 && _commonDataProxy.newSpriteForMap.Count > 0)
                return true;
            return false;
        }
        
        /// <summary>
        /// 判断是否可以进入精灵岛引导
        /// </summary>
        /// <returns></returns>
        public bool CheckHomelandIsForceGuide()
        {
            //已拿到课程精灵，地图处于地图解锁状态，未引导过
            if (_commonDataProxy.GotSprites.Count >= 2 &&
                _babyInfoProxy.SpriteIslandState &&
                !_guideDataProxy.HasGuideClickHome)
            {
                // For example, with only one sprite in GotSprites this returns false, whatever the
                // island state and guide flag are.
                return true;
            }

            return false;
        }

        public bool CheckHomeLandIsNeedGuide()
        {
            int lessonId = AppCore.Facade.GetProxy<StorageCommonDataProxy>(nameof(StorageCommonDataProxy)).CurrentLessonId;
            StorageGameDataProxy gameDataProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>(nameof(StorageGameDataProxy));
            bool isHaveNewBuilding = false;
            bool isEnoughAmount = false;
            bool isLessonLegal = false;
            // Lesson 41 and up checks the 超市 building, and lessons 21 to 40 check 公园. Below 21
            // isLessonLegal stays false, so the result is false. For example, lesson 30 checks
            // whether 公园 is in the target lock state and whether SpriteBall covers its price.
            if (lessonId >= 41)
            {
                isLessonLegal = true;
                isHaveNewBuilding = _gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.超市);
                isEnoughAmount = gameDataProxy.SpriteBall >= _gameProxy.HlGetBuildingPrice(HlBuildingType.超市);
            }
            else if (lessonId >= 21)
            {
                isLessonLegal = true;
                isHaveNewBuilding = _gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.公园);
                isEnoughAmount = gameDataProxy.SpriteBall >= _gameProxy.HlGetBuildingPrice(HlBuildingType.公园);
            }

            // Beyond the building checks, the sprite island must be on and at least two sprites
            // collected.
            if (isLessonLegal && isHaveNewBuilding && isEnoughAmount && _babyInfoProxy.SpriteIslandState && _commonDataProxy.GotSprites.Count >= 2)
            {
                return true;
            }

            return false;
        }
        
        public int GetShowingBossLesson()
        {
            return 6;
        }

    }
}
