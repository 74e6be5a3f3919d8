/*
 * Holds main-land scene state shared through the facade: the camera the sprites use, UI visibility
 * flags, the current holiday and boss-attack modes, the buildings being downloaded, and
 * fail/success counters. Most members are plain setters. The decisions live in
 * IsCanAutoEnterBuilding, UpdateHolidayEnterType, CheckIsGuideUnLockBuilding and PlayBgm, which
 * combine these flags with other proxies. PlayBgm reads bossAttackType and the current holiday, so
 * those must be updated before it is called.
 */
using System.Collections.Generic;
using App.Main;
using UnityEngine;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlMainLandProxy : BaseProxy
    {
        /// <summary>
        /// Key used with GetProxy to fetch this proxy, as the sprite widgets do; new hides the base
        /// NAME.
        /// </summary>
        public new const string NAME = "HlMainLandProxy";

        /// <summary>
        /// Sprite widgets read this in their init methods to cast drop rays, so it must be assigned
        /// before they initialise.
        /// </summary>
        public Camera mainCamera;

        /// <summary>
        /// Read-only through IsBen, IsShowHolidayMission and CurrentHolidayType, and changed only
        /// by the matching Update methods.
        /// </summary>
        private bool _isBen;
        private bool _isShowHolidayMission;
        private HolidayType _currentHolidayType;

        public bool isShowSpriteAtlas;
        public bool isShowVerification;
        public bool isShowDayNightSet;
        public bool isInBossAttackPerform;
        public bool isNeedShowHolidayPerform;
        public bool hasMoveInAllUi;


        public HolidayEnterType holidayEnterType;
        public BossAttackType bossAttackType;

        public bool isInFreeCheckpoint;

        public bool IsBen => _isBen;
        public bool IsShowHolidayMission => _isShowHolidayMission;
        public HolidayType CurrentHolidayType => _currentHolidayType;

        public void UpdateCurrentHolidayType(HolidayType holidayType)
        {
            _currentHolidayType = holidayType;
        }

        public void UpdateIsShowHolidayMission(bool isShow)
        {
            _isShowHolidayMission = isShow;
        }

        /// <summary>
        /// True only when none of the atlas, day/night settings, verification or boss-attack
        /// performance is active.
        /// </summary>
        public bool IsCanAutoEnterBuilding()
        {
            return !isShowSpriteAtlas && !isShowDayNightSet && !isShowVerification && !isInBossAttackPerform;
        }

        public void UpdateIsBen(bool isBen)
        {
            _isBen = isBen;
        }

        public void SetIsShowDayNightSet(bool isShow)
        {
            isShowDayNightSet = isShow;
        }

        /// <summary>
        /// Only two holiday types map to an enter type: day 0 selects the opening performance and
        /// any other day the preview; every other type resets to 无.
        /// </summary>
        public void UpdateHolidayEnterType(HolidayType type, int day = 0)
        {
            switch (type)
            {
                case HolidayType.端午节:
                    if (day == 0)
                        holidayEnterType = HolidayEnterType.端午节开场表演;
                    else
                        holidayEnterType = HolidayEnterType.端午节预告表演;
                    break;
                case HolidayType.游泳比赛:
                    if (day == 0)
                        holidayEnterType = HolidayEnterType.游泳比赛开场表演;
                    else
                        holidayEnterType = HolidayEnterType.游泳比赛预告表演;
                    break;
                default:
                    holidayEnterType = HolidayEnterType.无;
                    break;
            }
        }

        public void UpdateBossAttackType(BossAttackType type)
        {
            bossAttackType = type;
        }

        public void UpdateHasMoveInAllUi(bool hasMoveIn)
        {
            hasMoveInAllUi = hasMoveIn;
        }

        public HlMainLandProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }


        /// <summary>
        /// 检测哪个建筑需要强制解锁
        /// </summary>
        public int CheckIsGuideUnLockBuilding(HomelandMainLandSceneView view)
        {
            // Returns a code for the building to force-unlock, or -1. With the default challenge
            // tower, a still-locked tower gives -1; otherwise a locked 精灵之家 with the checkpoint
            // strictly above the first threshold and enough flowers gives 6. The else branch
            // mirrors this with the two buildings swapped and returns 7. Costs come from
            // view.buildingWidgetsDic only after the lock and checkpoint tests pass, because &&
            // short-circuits.
            int currentCheckPointId = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME)
                .CurrentLessonId;
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            if (AppCore.Facade.GetProxy<HomelandCommonProxy>(HomelandCommonProxy.NAME).IsDefaultChallengeTower)
            {
                if (gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.挑战塔))
                {
                    return -1;
                }

                if (gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.精灵之家) &&
                    currentCheckPointId > gameProxy.fisrtForceUnlockBuildingCheckPoint
                    && gameProxy.HlCheckFlowerIsEnough(view.buildingWidgetsDic[HlBuildingType.精灵之家].GetCost()))
                {
                    return 6;
                }
            }
            else
            {
                if (gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.精灵之家))
                {
                    return -1;
                }

                if (gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.挑战塔) &&
                    currentCheckPointId > gameProxy.fisrtForceUnlockBuildingCheckPoint &&
                    gameProxy.HlCheckFlowerIsEnough(view.buildingWidgetsDic[HlBuildingType.挑战塔].GetCost()))
                {
                    return 7;
                }
            }


            // The park, then the supermarket, are each tested against a later threshold; the first
            // match wins, so a qualifying park hides the supermarket.
            if (gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.公园) &&
                currentCheckPointId >
                gameProxy.secondForceUnlockBuildingCheckPoint
                && gameProxy.HlCheckFlowerIsEnough(view.buildingWidgetsDic[HlBuildingType.公园].GetCost()))
            {
                return 4;
            }

            if (gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.超市) &&
                currentCheckPointId >
                gameProxy.thirdForceUnlockBuildingCheckPoint
                && gameProxy.HlCheckFlowerIsEnough(view.buildingWidgetsDic[HlBuildingType.超市].GetCost()))
            {
                return 5;
            }

            return -1;
        }

        /// <summary>
        /// Created on the first add; null means nothing is downloading.
        /// </summary>
        private List<HlBuildingType> _downloadings;

        /// <summary>
        /// Duplicates are ignored, so one Remove clears a building.
        /// </summary>
        public void AddDownloadingBuilding(HlBuildingType buildingType)
        {
            _downloadings ??= new List<HlBuildingType>();
            if (!_downloadings.Contains(buildingType))
            {
                _downloadings.Add(buildingType);
            }
        }

        /// <summary>
        /// Returns false when the list has never been created.
        /// </summary>
        public bool CheckBuildingIsDownloading(HlBuildingType buildingType)
        {
            if (_downloadings == null)
            {
                return false;
            }

            if (_downloadings.Contains(buildingType))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Does nothing when the list is missing or the building is absent.
        /// </summary>
        public void RemoveDownloadBuilding(HlBuildingType buildingType)
        {
            if (_downloadings == null || !_downloadings.Contains(buildingType))
            {
                return;
            }

            _downloadings.Remove(buildingType);
        }

        /// <summary>
        /// Boss tracks play only when isBossAttack is true and bossAttackType is one of the two
        /// handled values; any other type falls through to the holiday switch. Every branch sends
        /// the same fade-in notification with 0.5, 0.5 and the Homeland type; only the path
        /// differs.
        /// </summary>
        public void PlayBgm(bool isBossAttack)
        {
            if (isBossAttack)
            {
                switch (bossAttackType)
                {
                    case BossAttackType.主动防御:
                        AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm",
                            "homelandmainland.seg/audio/bgm/bgmcgjld02002.ogg", BgmAudioType.Homeland,
                            0.5f,
                            0.5f);
                        return;
                    case BossAttackType.boss进攻:
                        AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm",
                            "homelandmainland.seg/audio/bgm/bgmcgjld02003.ogg", BgmAudioType.Homeland,
                            0.5f,
                            0.5f);
                        return;
                }
            }

            switch (CurrentHolidayType)
            {
                case HolidayType.端午节:
                    AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm",
                        "homelandholiday.seg/audio/bgm/bgmcgjld08001.ogg", BgmAudioType.Homeland,
                        0.5f,
                        0.5f);
                    return;
                case HolidayType.游泳比赛:
                    AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm",
                        "homelandholiday.seg/audio/bgm/bgmcgjld08003.ogg", BgmAudioType.Homeland,
                        0.5f,
                        0.5f);
                    return;
                default:
                    AppCore.Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm",
                        "homelandmainland.seg/audio/bgm/bgmcgjld02001.ogg", BgmAudioType.Homeland,
                        0.5f,
                        0.5f);
                    return;
            }
        }

        public enum DownloadState
        {
            默认状态,
            正在下载,
            等待下载,
            下载完成,
        }


        private int _maxFailCount;
        private int _maxSuccessCount;
        private int _curFailCount;
        private int _curSuccessCount;

        /// <summary>
        /// Sets both limits and resets only the fail count to 0; the success count keeps
        /// accumulating across calls.
        /// </summary>
        public void InitMaxCount(int maxFailCount, int maxSuccessCount)
        {
            _maxFailCount = maxFailCount;
            _maxSuccessCount = maxSuccessCount;
            _curFailCount = 0;
        }

        public void UpdateCurFailCount(int count)
        {
            _curFailCount += count;
        }

        /// <summary>
        /// With a limit of 3, this is true after three UpdateCurFailCount(1) calls. Before
        /// InitMaxCount both values are 0, so it returns true.
        /// </summary>
        public bool CheckIsMaxFailCount()
        {
            return _curFailCount >= _maxFailCount;
        }

        public void UpdateCurSuccessCount(int count)
        {
            _curSuccessCount += count;
        }
    }
}
