/*
 * Acts as a front for the Homeland part of the module, forwarding most calls to other proxies
 * looked up on each call: HomelandDayNightProxy, HlChallengeTowerProxy, HomelandProxy and
 * GameProxy. Holiday lookups scan the GameProxy holiday config for the entry covering the current
 * machine time. They cache that entry's start, end and type, which GetDurationDay and
 * GetDurationEndDay read, so one of the lookups must run first. Boss-attack state lives in a
 * HomelandCommonLocalData object. It is loaded lazily from a save region named after the selected
 * baby and written back after each change. The clear methods drop or delete that region so the
 * next access reopens it.
 */
using System;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Homeland;
using UnityEngine;
using System.Threading;
using XPI;


namespace Hotfix.ChineseCharacter
{
    public class HomelandCommonProxy:BaseProxy
    {
        public const string NAME = "HomelandCommonProxy";

        private CancellationTokenSource _tokenSource;

        public bool IsDefaultChallengeTower
        {
            get
            {
                // Returns false when ComUtilityPorxy is not registered, instead of reading its
                // property through null.
                if (AppCore.Facade.GetProxy<ComUtilityPorxy>(ComUtilityPorxy.NAME)==null)
                {
                    return false;
                }

                return AppCore.Facade.GetProxy<ComUtilityPorxy>(ComUtilityPorxy.NAME).IsHomelandDefaultChallengeTower;
            }
        }
   
        public HomelandCommonProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
            // Cancels only if not already cancelled, then disposes. The save region is closed
            // last, so a later access reopens it.
            if (_tokenSource != null && !_tokenSource.IsCancellationRequested)
            {
                _tokenSource.Cancel();
            }
            _tokenSource?.Dispose();
            CloseDataSave();
        }

        #region 打开热更流程关闭本地存档  打开热更流程关闭本地存档
      

        /// <summary>
        /// The null-conditional calls here and in the next few methods make them no-ops when the
        /// target proxy is not registered.
        /// </summary>
        public void HomelandCloseDataSave()
        {
            var holdLandProxy = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME);
            holdLandProxy?.CloseDataSave();
        }

        public void SetMainlandIsShowDayNightSet(bool isShow)
        {
            var lndProxy = AppCore.Facade.GetProxy<HlMainLandProxy>(HlMainLandProxy.NAME);
            lndProxy?.SetIsShowDayNightSet(isShow);
        }

        public void HomelandDayAndNightCloseDataSave()
        {
            var dayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);
            dayNightProxy?.CloseDataSave();
            // Closes the day/night save, then closes this proxy's own region without deleting its
            // file, so the next access reloads from storage.
            ClearLocalData(false);
        }

        public void HomelandClearBabyData(int babyId)
        {
            var dayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);
            dayNightProxy?.ClearBabyData(babyId);
            // Clears this proxy's own copy for the same baby after the day/night proxy clears its
            // data.
            ClearBabyData(babyId);
        }

        public void HomelandClearData(bool isNewUser = false)
        {
            var dayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);
            dayNightProxy?.ClearData(isNewUser);
            // The isNewUser flag decides whether this proxy's file is deleted or only closed; see
            // ClearLocalData.
            ClearLocalData(isNewUser);
        }

        public void CheckIsResetNightParameter()
        {
            var dayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);
            // Resets only when night is currently showing and the wait time for night is over.
            if (dayNightProxy.IsShowNight&&dayNightProxy.IsOverWaitNightTime())
            {
                dayNightProxy.ResetNightParameter();
            }
          
        }

        public void SetIsShowNightSetPanel(bool isShow)
        {
            var dayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);
            dayNightProxy.isShowNightSetPanel = isShow;
        }
        
        public void SetIsShowDaySetPanel(bool isShow)
        {
            var dayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);
            dayNightProxy.isShowDaySetPanel = isShow;
        }
        public void HlDayAndNightSaveConfig(int duration,int restduration)
        {
            var dayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);
            dayNightProxy.SaveConfig(duration, restduration);
        }

        public void GetNightPauseSecond()
        {
            var dayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);
            dayNightProxy.GetNightPauseSecond();
        }
        
        public void ContinueDayCount()
        {
            var dayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);
            dayNightProxy.ContinueDayCount();
        }

        public void ResetNightCount(bool isInHomelandSet, bool isUnLimitUse)
        {
            var dayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);
            dayNightProxy.ResetNightCount(isInHomelandSet, isUnLimitUse);
        }

        public string GetResetDayAndNightCmd()
        {
            // Fixed command name returned as is.
            return "homelandcmds_reset_day_night_time";
        }
        #endregion

        public async UniTask<AudioClip> GetSpriteAnimationSoundAudioClip(string spriteId, SpriteAnimationType type)
        {
            // SuppressCancellationThrow turns cancellation into a flag instead of an exception. On
            // cancellation audioClip is the default null, which is returned as is, and the flag is
            // not used.
            var (result, audioClip) = await AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).GetSpriteAnimationSoundAudioClip(spriteId, type).SuppressCancellationThrow();

            return audioClip;
        }

        public bool GetTempIsFormMapToHomeland()
        {
           // Stored as an int: 1 means true, and any other value, including the default 0 when
           // unset, means false.
           return XPI.TempData.GetInt("TempIsFormMapToHomeland", 0) == 1;
        }

        public void SetTempIsFormMapToHomeland(int isFromMap)
        {
            // Stores the value unchanged; only 1 reads back as true in GetTempIsFormMapToHomeland.
            XPI.TempData.SetInt("TempIsFormMapToHomeland", isFromMap);
        }

        public int GetTowerAccuracyRate()
        {
            return AppCore.Facade.GetProxy<HlChallengeTowerProxy>(HlChallengeTowerProxy.NAME)
                .GetAccuracyRate();
        }

        public int GetTowerReviseCount()
        {
            return AppCore.Facade.GetProxy<HlChallengeTowerProxy>(HlChallengeTowerProxy.NAME)
                .GetReviseCount();
        }

        public int GetTowerTranscendenceRate()
        {
            return AppCore.Facade.GetProxy<HlChallengeTowerProxy>(HlChallengeTowerProxy.NAME)
                .GetTranscendenceRate();
        }

        public HlTowerWordData[] GetTowerSettlementWord(int targetCount = 5)
        {
            return AppCore.Facade.GetProxy<HlChallengeTowerProxy>(HlChallengeTowerProxy.NAME)
                .GetSettlementWord(targetCount);
        }

        #region 节日

        /// <summary>
        /// Cache filled by GetCurrentHolidayType and GetButtonConfig; it stays null until one of
        /// them matches an entry.
        /// </summary>
        private string _holidayTime;
        private string _holidayEndTime;
        private HolidayType _holidayType;

        public HolidayType GetCurrentHolidayType(bool isNeedExact = false)
        {
            var config = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).GetHomelandHolidayConfig();
            var time = ChineseCharacterUtility.GetMachineCurrentLongTime();
            if (config.CheckHasConfig())
            {
                // The first entry whose window contains the current time wins, so the order of
                // holidayData decides overlaps.
                for (int i = 0; i < config.holidayData.Length; i++)
                {
                    if (config.holidayData[i].CheckIsDuringTime(time))
                    {
                        _holidayTime = config.holidayData[i].holidayTime;
                        _holidayEndTime = config.holidayData[i].endDateTime;
                        _holidayType = ChangeHolidayType(config.holidayData[i].holidayType);
                        // With isNeedExact, a match counts only when GetDurationDay returns 0,
                        // meaning the start time has been reached. Otherwise 无 is returned and
                        // cached in _holidayType, while the start and end times stay cached.
                        if (isNeedExact)
                        {
                            Log.Info("需要精准判断是否是节日当天 ", Color.green);
                            if (GetDurationDay()==0)
                            {
                                Log.Info("是节日当天 ！！！", Color.green);
                                return _holidayType;
                            }
                            else
                            {
                                Log.Info("不是节日当天 跳出去",Color.green);
                                _holidayType= HolidayType.无;
                            }
                        }
                        return _holidayType;
                    }
                }
                Log.Info("当前时间不在任何配置区间内 跳出", Color.green);
                return HolidayType.无;
            }

            Log.Info("精灵岛节日没有配置 跳出", Color.green);
            return HolidayType.无;
        }

        /// <summary>
        /// Same scan as GetCurrentHolidayType, but returns the matching entry's buttonConfig. It
        /// returns null when there is no config or when no window contains the current time.
        /// </summary>
        public ButtonConfig GetButtonConfig()
        {
            var config = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).GetHomelandHolidayConfig();
            var time = ChineseCharacterUtility.GetMachineCurrentLongTime();
            if (config.CheckHasConfig())
            {
                for (int i = 0; i < config.holidayData.Length; i++)
                {
                    if (config.holidayData[i].CheckIsDuringTime(time))
                    {
                        // Like GetCurrentHolidayType, this caches the start and end times for
                        // GetDurationDay and GetDurationEndDay.
                        _holidayTime = config.holidayData[i].holidayTime;                        
                        _holidayEndTime = config.holidayData[i].endDateTime;
                        _holidayType = ChangeHolidayType(config.holidayData[i].holidayType);
                        return config.holidayData[i].buttonConfig;
                    }
                }
                
                
                Log.Info("GetButtonConfig 当前时间不在任何配置区间内 跳出", Color.green);
    
            }
            return null;
        }
        
        /// <summary>
        /// Maps config integers 1 to 9 to HolidayType; any other value, including 0, gives 无.
        /// </summary>
        private HolidayType ChangeHolidayType(int type)
        {
            switch (type)
            {
                case 1:
                    return HolidayType.春节;
                case 2:
                    return HolidayType.元宵节;
                case 3:
                    return HolidayType.清明节;
                case 4:
                    return HolidayType.劳动节;
                case 5:
                    return HolidayType.儿童节;
                case 6:
                    return HolidayType.端午节;
                case 7:
                    return HolidayType.中秋节;
                case 8:
                    return HolidayType.国庆节;
                case 9:
                    return HolidayType.游泳比赛;
                default:
                    return HolidayType.无;
            }
        }

        public int GetDurationDay()
        {
            // Without a cached start time the result is -1, the same as a holiday more than five
            // days away.
            if (_holidayTime==null)
            {
                return -1;
            }
            var nowDate = ChineseCharacterUtility.GetMachineCurrentTime();
            var duration = ChineseCharacterUtility.ConvertStringTimeToDataTime(_holidayTime, "yyyy-MM-dd HH:mm:ss") - nowDate;
            Log.Info($"精灵岛节日{_holidayType} 剩余天数：{duration.TotalDays}",Color.green);
            // Days to the start are rounded up to a whole day within five days. For example, 4.5
            // days gives 5, 0.2 gives 1, exactly 2.0 gives 2, and a start already reached (0 or
            // less) gives 0.
            if (duration.TotalDays>5)
            {
                return -1;
            }

            if (duration.TotalDays <= 5 && duration.TotalDays > 4)
            {
                return 5;
            }
            
            if (duration.TotalDays <= 4 && duration.TotalDays > 3)
            {
                return 4;
            }
            
            if (duration.TotalDays <= 3 && duration.TotalDays > 2)
            {
                return 3;
            }
            
            if (duration.TotalDays <= 2 && duration.TotalDays > 1)
            {
                return 2;
            }
            
            if (duration.TotalDays <= 1 && duration.TotalDays > 0)
            {
                return 1;
            }

            return 0;
        }
        
        public int GetDurationEndDay()
        {
            // The guard checks _holidayTime, which is always cached together with _holidayEndTime.
            if (_holidayTime==null)
            {
                return -1;
            }
            var nowDate = ChineseCharacterUtility.GetMachineCurrentTime();
            // Uses the cached end time with the same rounding as GetDurationDay.
            var duration = ChineseCharacterUtility.ConvertStringTimeToDataTime(_holidayEndTime, "yyyy-MM-dd HH:mm:ss") - nowDate;
            Log.Info($"精灵岛节日{_holidayType} 距离结束节日剩余天数：{duration.TotalDays}",Color.green);
       
            // Uses the same banding as GetDurationDay. For example, 1.5 days to the end gives 2,
            // and an end already passed gives 0.
            if (duration.TotalDays>5)
            {
                return -1;
            }

            if (duration.TotalDays <= 5 && duration.TotalDays > 4)
            {
                return 5;
            }
            
            if (duration.TotalDays <= 4 && duration.TotalDays > 3)
            {
                return 4;
            }
            
            if (duration.TotalDays <= 3 && duration.TotalDays > 2)
            {
                return 3;
            }
            
            if (duration.TotalDays <= 2 && duration.TotalDays > 1)
            {
                return 2;
            }
            
            if (duration.TotalDays <= 1 && duration.TotalDays > 0)
            {
                return 1;
            }

            return 0;
        }
        #endregion

        #region 精灵岛存档

        private XPI.Save.IRegion _dataSave;

        /// <summary>
        /// Opens the region on first use. After CloseDataSave or a clear sets _dataSave to null,
        /// the next access opens it again under the name GetFileName returns at that moment.
        /// </summary>
        private XPI.Save.IRegion DataSave
        {
            get
            {
                if (_dataSave == null)
                {
                    InitRegion();
                }
                return _dataSave;
            }
        }

        /// <summary>
        /// Cached region name of the form {BabyID}_HomelandCommonLocalData, with prefix 0 when no
        /// baby is selected. The clear methods reset it so it is resolved again.
        /// </summary>
        private string _fileName;
        
        /// <summary>
        /// The single key in the region, under which the whole local data object is stored.
        /// </summary>
        private readonly string _key="HlCommonLocalData";
        

        private HomelandCommonLocalData _homelandCommonLocalData;
        public HomelandCommonLocalData HlCommonLocalData
        {
            // Loads on first access. After ClearLocalData(false), or ClearBabyData for the
            // selected baby, the object is null again and is reloaded from storage here.
            get
            {
                if (_homelandCommonLocalData == null)
                {
                    InitStorageRegion();
                }
                return _homelandCommonLocalData;

            }
        }

        /// <summary>
        /// Stored as one value under _key. CheckData re-creates bossAttackData when the field is
        /// null.
        /// </summary>
        public class HomelandCommonLocalData
        {
            public BossAttackData bossAttackData;
            public HomelandCommonLocalData()
            {
                bossAttackData = new BossAttackData();
            }

            public void CheckData()
            {
                if (bossAttackData == null)
                {
                    bossAttackData = new BossAttackData();
                }
            }
        }

        private void InitRegion()
        {
            // The Encrypt flag is taken from ConfigProxy right after the region is obtained,
            // before any read or write through DataSave.
            _dataSave = XPI.Save.Regions[GetFileName()];
            _dataSave.Encrypt = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").IsEncrypt;
        }
        
        private void InitStorageRegion()
        {
            if (_homelandCommonLocalData != null) return;

            // If the stored value does not come back as a HomelandCommonLocalData, the cast gives
            // null. A fresh object then replaces it in memory, but it is written only on the next
            // Save.
            if (DataSave.Has(_key))
            {
                _homelandCommonLocalData=DataSave.TValue(typeof(HomelandCommonLocalData))[_key] as HomelandCommonLocalData;
                if (_homelandCommonLocalData == null)
                {
                    _homelandCommonLocalData = new HomelandCommonLocalData();
                }
                return;
            }

            // With nothing stored, the new object is saved at once so the key exists from then on.
            _homelandCommonLocalData = new HomelandCommonLocalData();
            Save();
        }
        
        private void Save()
        {
            // Writes the whole object under _key; each method below that changes boss data calls
            // this right after.
            DataSave.TValue(typeof(HomelandCommonLocalData))[_key]=_homelandCommonLocalData;
        }
        
        private void CloseDataSave()
        {
            // Keeps _fileName, so reopening targets the same file as before.
            _dataSave?.Dispose();
            _dataSave = null;
        }

        private void ClearBabyData(int babyId)
        {
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // For the selected baby, the open region is disposed before its file is deleted, and
            // every cache is dropped. For any other baby, only the file named from babyId is
            // deleted, following the same pattern GetFileName builds.
            if (gameProxy.ChooseBabyId==babyId)
            {
                _dataSave?.Dispose();
                XPI.Save.Provider.DeleteRegion(GetFileName());
                _fileName = null;
                _dataSave = null;
                _homelandCommonLocalData = null;
            }
            else
            {
                var filename = $"{babyId}_HomelandCommonLocalData";
                XPI.Save.Provider.DeleteRegion(filename);
            }
        }

        private string GetFileName()
        {
            if (_fileName!=null)
            {
                return _fileName;
            }
            // The selected baby is looked up only when no name is cached.
            var babyInfo = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).GetSelectedBaby();
            if (babyInfo==null)
            {
                _fileName = "0_HomelandCommonLocalData";
            }
            else
            {
                _fileName = $"{babyInfo.BabyID}_HomelandCommonLocalData";
            }
            return _fileName;
        }

        private void ClearLocalData(bool isNewUser)
        {
            // A new user's file is deleted outright. Otherwise the region is only closed and the
            // caches dropped, leaving the file on disk for the next load.
            if (isNewUser)
            {
                _dataSave?.Dispose();
                XPI.Save.Provider.DeleteRegion(GetFileName());
                _fileName = null;
                _dataSave = null;
                // For a new user a fresh data object is written into a newly opened region;
                // otherwise it is dropped and reloaded on next access.
                _homelandCommonLocalData = new HomelandCommonLocalData();
                // Save reopens the region through DataSave, with the name resolved again because
                // _fileName was cleared.
                Save();
            }
            else
            {
                _dataSave?.Dispose();
                _fileName = null;
                _dataSave = null;
                _homelandCommonLocalData = null;
            }
          
        }
        #endregion
        
        #region Boss进攻
        public void UpdateEnterTime()
        {
            // Each boss method reads through HlCommonLocalData, so the first call loads storage.
            // The methods that change data save right after.
            HlCommonLocalData.bossAttackData.UpdateEnterTime();
            Save();
        }

        public bool CheckIsBossAttack()
        {
            // Saved after the check, like the updating methods, so any change the check makes to
            // bossAttackData is written.
            var isBossAttack= HlCommonLocalData.bossAttackData.CheckIsBossAttack();
            Save();
            return isBossAttack;
        }

        public string GetAttackCondition()
        {
            // Read-only boss queries like this one do not save.
            return HlCommonLocalData.bossAttackData.GetAttackCondition();
        }

        public int GetAttackDay()
        {
            return HlCommonLocalData.bossAttackData.GetAttackDay();
        }

        public int GetBornEnemy()
        {
            return HlCommonLocalData.bossAttackData.GetBornEnemy();
        }

        public void UpdateKillEnemy(int count)
        {
            HlCommonLocalData.bossAttackData.UpdateKillEnemy(count);
            Save();
        }

        public void CompleteBossAttack()
        {
            HlCommonLocalData.bossAttackData.CompleteBossAttack();
            Save();
        }
        #endregion
    }
}
