/*
 * Keeps one baby's homeland day/night state: a small record of flags and timestamps persisted per
 * selected baby, plus in-memory panel flags and pause counters. The record is loaded lazily from a
 * storage region named after the selected baby ID, and each persisted property setter writes the
 * whole record back at once. Night timing starts from a stored night start time. Elapsed seconds
 * are compared with the rest duration plus the seconds spent paused in the night settings panel,
 * which GetNightPauseSecond adds up from the pause start stored by SetEnterSetPanelTime. Play and
 * rest durations come from the baby info proxy in minutes, falling back to game config, and
 * SaveConfig sends them to the server when a logged-in baby is online.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Main;
using Hotfix.ChineseCharacter.Download;
using static XPI.Save;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 家园 持续玩多久推送消息 【存储类】
    /// </summary>
    public class HomelandDayNightProxy : BaseProxy
    {
        /// <summary>
        /// Hides the base NAME with this proxy's registration key, which the constructor passes to
        /// the base.
        /// </summary>
        public new const string NAME = "HomelandDayNightProxy";
        /// <summary>
        /// Seconds per minute; duration settings are in minutes and are multiplied by this to get
        /// seconds.
        /// </summary>
        public const int ONEMINUTE = 60;

        public HomelandDayNightProxy() : base(NAME)
        {

        }

        #region 本地数据结构体
        private HomelandDayNightLocalData _dayNightLocalData;
        /// <summary>
        /// Loads the record on first read, so callers get a loaded object; after a clear resets the
        /// field, the next read loads again from the then-current region.
        /// </summary>
        public HomelandDayNightLocalData DayNightLocalData
        {
            get
            {
                if (_dayNightLocalData == null)
                {
                    InitStorageRegion();
                }

                return _dayNightLocalData;
            }
        }
        #endregion


        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }


        #region 本地存储

        private string _fileName;

        private IRegion _dataSave;

        /// <summary>
        /// The region is chosen by GetFileName on first access, so a change of selected baby has no
        /// effect until ClearData or ClearBabyData drops the cached name and region.
        /// </summary>
        private IRegion DataSave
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

        private void InitRegion()
        {
            // Opens the region from the statically imported Regions by the per-baby file name; the
            // encrypt flag comes from the config proxy registered as CommonProxy.
            _dataSave = Regions[GetFileName()];
            // 【调试开关】使用此开关表示对上转加密后的数据结构可以直接读写
            _dataSave.Encrypt = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").IsEncrypt;
        }

        private readonly string _key = "HlDayNightSaveData";

        public void InitStorageRegion()
        {
            if (_dayNightLocalData != null)
                return;

            if (DataSave.Has(_key))
            {
                // If the stored value is not a HomelandDayNightLocalData, the as-cast gives null
                // and defaults are used in memory without being written back.
                _dayNightLocalData = DataSave.TValue(typeof(HomelandDayNightLocalData))[_key] as HomelandDayNightLocalData;
                if (_dayNightLocalData == null)
                {
                    _dayNightLocalData = new HomelandDayNightLocalData();
                }
            }
            else
            {
                // 全新存档：使用初始化值
                _dayNightLocalData = new HomelandDayNightLocalData();
                Save();
            }
        }

        /// <summary>
        /// Replaces the stored entry under _key with the current record object.
        /// </summary>
        public void Save()
        {
            DataSave.TValue(typeof(HomelandDayNightLocalData))[_key] = _dayNightLocalData;
        }

        private string GetFileName()
        {
            // The name is cached and is not recomputed until a clear sets it back to null.
            if (_fileName != null)
                return _fileName;
            // Example: a selected baby with BabyID 42 gives "_42_HlDayNightSaveData"; with no baby
            // selected the ID 0 is used, giving "_0_HlDayNightSaveData".
            var baby = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).GetSelectedBaby();
            if (baby == null)
            {
                _fileName = "_" + 0 + "_" + "HlDayNightSaveData";
            }
            else
            {
                _fileName = string.Format("_{0}_{1}",
                    baby.BabyID,
                    "HlDayNightSaveData");
            }

            return _fileName;
        }

        public void ClearBabyData(int babyId)
        {
            // For the currently chosen baby, the open region is disposed and deleted and all
            // cached state dropped, so the next access reopens a region for whoever is selected
            // then.
            if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).ChooseBabyId == babyId)
            {
                _dataSave?.Dispose();
                Provider.DeleteRegion(GetFileName());
                _fileName = null;
                _dataSave = null;
                _dayNightLocalData = null;
            }
            else
            {
                // Builds the same name pattern as GetFileName, so another baby's region is deleted
                // without touching the open one.
                string delFileName = string.Format("_{0}_{1}",
                    babyId,
                    "HlDayNightSaveData");
                Provider.DeleteRegion(delFileName);
            }
        }

        /// <summary>
        /// Disposes the open region; the cached name, region field and record are left as they are.
        /// </summary>
        public void CloseDataSave()
        {
            _dataSave?.Dispose();
        }

        public void ClearData(bool isNewUser)
        {
            if (isNewUser)
            {
                _dataSave?.Dispose();
                Provider.DeleteRegion(GetFileName());
                // Clearing the cached name before Save makes GetFileName recompute it from the
                // current selection.
                _fileName = null;
                _dataSave = null;
                // After deletion fresh default data is written into a new region for the now
                // selected baby.
                _dayNightLocalData = new HomelandDayNightLocalData();
                Save();
            }
            else
            {
                // Not a new user: nothing is deleted, only the cached state is dropped so the next
                // access reloads from the selected baby's region.
                _dataSave?.Dispose();
                _fileName = null;
                _dataSave = null;
                _dayNightLocalData = null;
            }
        }
        #endregion

        #region 参数

        /// <summary>
        /// Each persisted flag reads through DayNightLocalData, loading it if needed, and saves the
        /// whole record on every set.
        /// </summary>
        public bool IsShowedNightUI
        {
            get => DayNightLocalData.isShowedNightUI;
            set
            {
                DayNightLocalData.isShowedNightUI = value;
                Save();
            }
        }

        public bool IsRecordEnterNight
        {
            get => DayNightLocalData.isRecordEnterNight;
            set
            {
                DayNightLocalData.isRecordEnterNight = value;
                Save();
            }
        }

        public bool IsParentSetDuration
        {
            get => DayNightLocalData.isParentSetDuraation;
            set
            {
                DayNightLocalData.isParentSetDuraation = value;
                Save();
            }
        }

        /// <summary>
        /// 状态仅记录
        /// </summary>
        public bool IsShowNight
        {
            get => DayNightLocalData.isShowNight;
            set
            {
                DayNightLocalData.isShowNight = value;
                Save();
            }
        }

        #endregion

        #region 首次进入黑夜引导气泡逻辑
        /// <summary>
        ///  首次进入引导气泡
        /// </summary>
        public bool isShowOther;

        /// <summary>
        /// 是否在设置面板
        /// </summary>
        public bool isShowDaySetPanel;

        /// <summary>
        /// True while the night settings panel is open. While it is set, IsOverWaitNightTime
        /// reports false and GetNightPauseSecond measures the pause; these panel fields live only
        /// in memory.
        /// </summary>
        public bool isShowNightSetPanel;

        /// <summary>
        /// Sum of seconds paused in the night settings panel, added to the rest window by
        /// GetTotalRestTimeSecond; cleared when the night timer restarts or resets.
        /// </summary>
        public int showTotalSetPanelTime;

        /// <summary>
        /// Length in seconds of the most recent pause, zeroed when a new pause starts.
        /// </summary>
        public int showSetTimePanelSecond;

        /// <summary>
        /// Resets the first-night flag and moves the night start back to the default past date, so
        /// HlHasFirstEnterNight returns true again and the elapsed night time becomes large.
        /// </summary>
        public void SetFirstEnterNight()
        {
            DayNightLocalData.hasFirstEnterNight = 0;
            SetEnterNightTime(new DateTime(2020, 1, 1));
        }

        /// <summary>
        /// Returns true once per reset: the first call marks the flag complete and saves, and later
        /// calls return false.
        /// </summary>
        public bool HlHasFirstEnterNight()
        {
            if (DayNightLocalData.hasFirstEnterNight == 0)
            {
                DayNightLocalData.CompleteFirstEnterNight();
                Save();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Acts only while the day settings panel flag is set; it clears the flag and sends the
        /// pause notification with false.
        /// </summary>
        public void ContinueDayCount()
        {
            if (isShowDaySetPanel == false)
                return;
            isShowDaySetPanel = false;
            AppCore.Facade.SendNotification(HomelandCmds.SET_DAY_COUNT_PAUSE, false);
        }

        /// <summary>
        /// Clears the guide-bubble flag before asking for the exit scene check.
        /// </summary>
        public void ExitHomelandScene()
        {
            isShowOther = false;
            AppCore.Facade.SendNotification(HomelandCmds.EXIT_SCENE_CHECK);
        }

        public void ResetNightCount(bool isInHomelandSet, bool isUnLimitUse)
        {
            // Acts when the night panel is open or the caller is not in the homeland setting; in
            // either case the night is marked as recorded.
            if (isShowNightSetPanel || (isInHomelandSet == false))
            {
                IsRecordEnterNight = true;
                if (isShowNightSetPanel)
                {
                    // With unlimited use, the state is reset and the hide-and-exit notification
                    // sent only if the change-to-night push window is showing.
                    if (isUnLimitUse)
                    {
                        if (AppCore.UI != null && AppCore.UI.IsShowing(Main.UIs.WndHlChangeToNightPush))
                        {
                            ResetNightParameter();
                            AppCore.Facade.SendNotification(HomelandCmds.HIDE_AND_EXIT_NIGHT);    
                        }
                    }
                    else
                    {
                        // With limited use, the night timer restarts from now, dropping the
                        // accumulated pause time and setting IsRecordEnterNight back to false, so
                        // two saves happen on this path.
                        SetEnterNightTimeParameters();    
                    }
                }

                // Clearing the flag here means a later GetNightPauseSecond returns without adding
                // this panel session's pause.
                isShowNightSetPanel = false;
            }
        }

        /// <summary>
        /// 当天第一次进入客户端 重置黑夜相关-11.24-策划需求
        /// 这样进客户端就可以先判断进入时间 再设置最新敌人
        /// </summary>
        public void SetEnterNightTimeParameters()
        {
            // Uses machine time, as GetUsedNightTime and GetNightPauseSecond do, so all night
            // differences come from the same clock.
            DateTime enteNightTime = ChineseCharacterUtility.GetMachineCurrentTime();
            SetEnterNightTime(enteNightTime);
            showTotalSetPanelTime = 0;
            IsRecordEnterNight = false;
            XPI.Log.Info($"白天黑夜---记录进入黑夜时间：{enteNightTime}",UnityEngine.Color.cyan);
        }

        /// <summary>
        /// 重置黑夜
        /// </summary>
        public void ResetNightParameter()
        {
            // Clears the pause total and the night flag but leaves the stored night start time
            // unchanged.
            IsRecordEnterNight = true;
            showTotalSetPanelTime = 0;
            IsShowNight = false;
            XPI.Log.Info($"白天黑夜--ResetNightParameter----isShowOther：{isShowOther}=={IsShowNight}",UnityEngine.Color.cyan);
        }

        /// <summary>
        /// 需在进入家园后第一次获取 进入黑夜模式标识时使用
        /// </summary>
        public bool ShowOtherFalseCheckIsNight()
        {
            // Clears the guide-bubble flag and sends ENTER_NIGHT only when night is recorded as
            // showing.
            isShowOther = false;
            if (IsShowNight)
            {
                AppCore.Facade.SendNotification(HomelandCmds.ENTER_NIGHT);
            }

            return IsShowNight;
        }
        
        /// <summary>
        /// 重置暂停黑夜的时间 进行累加
        /// </summary>
        public void GetNightPauseSecond()
        {
            XPI.Log.Info($"白天黑夜---是否需要计算暂停黑夜的时间：{isShowNightSetPanel}===",UnityEngine.Color.cyan);
            if (!isShowNightSetPanel)
                return;
            DateTime enteTime = GetEnterSetPanelTime();
            DateTime currrentTime = ChineseCharacterUtility.GetMachineCurrentTime();
            // Example: a pause stored at 10:00:00 and a current time of 10:02:30 give 150 seconds,
            // which are added to showTotalSetPanelTime.
            showSetTimePanelSecond = (int)(currrentTime - enteTime).TotalSeconds;
            XPI.Log.Info($"当前：{currrentTime} 进入设置面板时间：{enteTime}  更新showSetTimePanelSecond：{showSetTimePanelSecond} ",UnityEngine.Color.cyan);
            // A negative value means the machine clock is now before the stored pause start; it is
            // counted as zero.
            if (showSetTimePanelSecond < 0)
            {
                XPI.Log.Error($"当前：{currrentTime} 进入设置面板时间：{enteTime} 进入时间比当前时间大 直接把暂停计算黑夜的时间置为0");
                showSetTimePanelSecond = 0;
            }

            showTotalSetPanelTime += showSetTimePanelSecond;
            isShowNightSetPanel = false;
            XPI.Log.Info($"白天黑夜---单次暂停黑夜的时间为：{showSetTimePanelSecond}（s）==总暂停时间：{showTotalSetPanelTime}",UnityEngine.Color.cyan);
        }

        /// <summary>
        /// Starts a pause: zeroes the last pause length and persists the pause start that
        /// GetNightPauseSecond later subtracts from now.
        /// </summary>
        public void SetEnterSetPanelTime(DateTime enteTime)
        {
            showSetTimePanelSecond = 0;
            DayNightLocalData.enterPauseNightTime = enteTime;
            Save();
        }

        public DateTime GetEnterSetPanelTime()
        {
            return DayNightLocalData.enterPauseNightTime;
        }

        public DateTime GetEnterNightTime()
        {
            return DayNightLocalData.enterNightTime;
        }

        public void SetEnterNightTime(DateTime enteTime)
        {
            DayNightLocalData.enterNightTime = enteTime;
            Save();
        }

        /// <summary>
        /// 判断黑夜时间是否过完
        /// </summary>
        public bool IsOverWaitNightTime()
        {
            // 如果进入黑夜面板 当前不能进行判断
            if (isShowNightSetPanel)
                return false;
            DateTime enteNightTime = GetEnterNightTime();
            bool isOverTime = false;
            // Example: a 10-minute rest plus 150 paused seconds gives a total of 750; if night
            // began 800 seconds ago, diff 800 ≥ 750, so night is over. A negative diff means the
            // clock is now before the stored start, and that also ends the night.
            int diff = GetUsedNightTime();
            if (diff < 0)
            {
                XPI.Log.Error($"白天黑夜---判断是否黑夜过去  ==进入黑夜时间：{enteNightTime}==当前时间：{ChineseCharacterUtility.GetMachineCurrentTime()} 当前时间小于进入时间 直接关闭黑夜");
                isOverTime = true;
            }
            else if (diff >= GetTotalRestTimeSecond())
            {
                XPI.Log.Info($"白天黑夜--判断黑夜过去咯  ==进入黑夜时间：{enteNightTime}==当前时间：{ChineseCharacterUtility.GetMachineCurrentTime()} 差值：{diff} 黑夜计时usedTime:{GetUsedNightTime()} 黑夜总时长：{GetTotalRestTimeSecond()}",UnityEngine.Color.cyan);
                isOverTime = true;
            }

            return isOverTime;
        }

        public int GetUsedNightTime()
        {
            // The int cast truncates fractional seconds toward zero.
            return (int)(ChineseCharacterUtility.GetMachineCurrentTime() - GetEnterNightTime()).TotalSeconds;
        }

        #endregion

        #region 接口

        /// <summary>
        /// 总休息时间
        /// </summary>
        public int GetTotalRestTimeSecond()
        {
            // GetRestTimeMin already returns seconds, so both parts are in seconds.
            return GetRestTimeMin() + showTotalSetPanelTime;
        }

        //持续玩多少秒
        public int GetDayTimeSecond()
        {
            var babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);

            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // A negative stored duration counts as unset, and the game config value is used
            // instead.
            var configDuration = babyInfoProxy.HomelandDuration < 0;
            var duration = configDuration
                ? gameProxy.Config.homelandDuration
                : babyInfoProxy.HomelandDuration;
            // A duration that is a multiple of 6 is scaled by 5/6 and written into the baby info
            // proxy; e.g. 30 becomes 25, while 25 stays as is because 25 % 6 is 1.
            var rate = duration % 6;
            if (rate == 0)
            {
                babyInfoProxy.HomelandDuration = duration / 6 * 5;
                duration = babyInfoProxy.HomelandDuration;
            }
            
            // Only a value taken from config is saved through SaveConfig, together with the
            // current stored rest duration; e.g. config 30 gives a save of 25 and a return of 1500
            // seconds.
            if (configDuration)
            {
                SaveConfig(duration, babyInfoProxy.HomelandRestDuration);
            }

            return duration * ONEMINUTE;
        }

        //休息多少秒
        public int GetRestTimeMin()
        {
            var babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // A stored rest of zero or below falls back to config; e.g. 10 minutes gives 600
            // seconds.
            var varRestDuration = babyInfoProxy.HomelandRestDuration <= 0
                ? gameProxy.Config.homelandRestDuration
                : babyInfoProxy.HomelandRestDuration;
            return varRestDuration * ONEMINUTE;
        }

        /*
        * SpiritCustomDuration：int     //自定义持续时长
        * SpiritCustomRestDuration：int  //自定义休息时长
        * SpriteIslandState：int  //黑夜模式状态
        * IslandEnterState：int //设置状态
        */
        public void SaveConfig(int duration, int restduration)
        {
            var proxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            var proxyNetSendMsg = AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME);
            var proxyNetStatus = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
            // The proxy values are set in memory before any of the checks below, so they hold even
            // on an early return.
            proxy.HomelandDuration = duration;
            proxy.HomelandRestDuration = restduration;

            // Without a logged-in baby, the values are saved locally only and nothing is sent.
            if (!AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).IsLoginBaby())
            {
                proxy.Save();
                return;
            }

            // When disconnected, the method returns without a local save and without a request.
            if (proxyNetStatus.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                XPI.Log.Info("没有网络了",UnityEngine.Color.cyan);
                return;
            }

            var body = new Dictionary<string, object>();
            // The flag is sent inverted as an int: true becomes 0 and false becomes 1.
            int state = proxy.SpriteIslandState ? 0 : 1;
            body["SpriteIslandState"] = state;

            var islandConfig = new Dictionary<string, int>();
            islandConfig["SpiritCustomDuration"] = proxy.HomelandDuration;
            islandConfig["SpiritCustomRestDuration"] = proxy.HomelandRestDuration;
            islandConfig["IslandEnterState"] = proxy.HomelandEnterState;

            body["SpiritIslandConfig"] = islandConfig;

            if (body.Count == 0)
                return;

            // BabyID is added to the body after the island config; the request is sent with no
            // callbacks.
            body["BabyID"] = proxy.BabyId;
            SaveBabyConfigRequest req = new SaveBabyConfigRequest();
            req.body = body;
            proxyNetSendMsg.SendGameMessage(req, null, null);
        }

        #endregion
        #region 随机选取宝宝空间推送黑夜单元城里测试场景
        /// <summary>
        /// Picks a test scene ID from the downloaded candidates, avoiding the previous pick, and
        /// persists the choice.
        /// </summary>
        public int GetRandomPushUnitTest()
        {
            List<SceneType> listTypes = GetSceneType();
            if(listTypes.Count == 0)
            {
                // With no downloaded candidate, -1 is stored and returned.
                DayNightLocalData.currentPushUnitTestId = -1 ;
                Save();
                return DayNightLocalData.currentPushUnitTestId;
            }
            else if(listTypes.Count == 1)
            {
                // A single candidate is returned even if it matches the previous pick.
                DayNightLocalData.currentPushUnitTestId = GetTypeFromSceneType(listTypes[0]);
                Save();
                return DayNightLocalData.currentPushUnitTestId;
            }
            List<SceneType> temList = new List<SceneType>();
            temList.AddRange(listTypes);
            // A copy is reordered by OutOfOrder, so the list from GetSceneType is not changed.
            temList.OutOfOrder();
            int currentType = GetTypeFromSceneType(temList[0]);
            temList.RemoveAt(0);
            // Example: candidates dessert and park with previous pick 1; if dessert (1) comes
            // first, it matches, so park (2) is taken next.
            while(currentType == DayNightLocalData.currentPushUnitTestId)
            {
                
                if(temList.Count == 0)
                {
                    XPI.Log.Error($"没有找到可供选择的测试场景 跳出 检查检查");
                    DayNightLocalData.currentPushUnitTestId = 0 ;
                    Save();
                    return -1;
                }
                currentType = GetTypeFromSceneType(temList[0]);
                temList.RemoveAt(0);
            }
            DayNightLocalData.currentPushUnitTestId = currentType;
            Save();
            return currentType;
        }
        private void SetRandomLists()
        {
        }
        /// <summary>
        /// 获取测试场景数据
        /// </summary>
        private List<SceneType> GetSceneType()
        {
            // The five candidate scenes, checked in this order.
            SceneType[] unzipSceneTypes = new SceneType[]{
                SceneType.FindRabbit_dessert,
                SceneType.FindRabbit_park,
                SceneType.FindRabbit_toy,
                SceneType.CatchFish,
                SceneType.Skewers
            };
            List<SceneType> sceneTypes = new List<SceneType>();
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            var segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            foreach(var sceneType in unzipSceneTypes)
            {
                string[] segments = segmentProxy.GetStoryMapTestingSegment(sceneType).ToArray();
                // A scene is kept only when CheckNeedUpdateSegmentAll returns false for its
                // testing segments.
                bool res = segmentDownloadProxy.CheckNeedUpdateSegmentAll(segments.ToList(), false);
                if(!res)
                {
                    sceneTypes.Add(sceneType);
                }
            }
            return sceneTypes;
        }
        /// <summary>
        /// 对应推送单借测试场景类型
        /// </summary>
        private int GetTypeFromSceneType(SceneType sceneType)
        {
            // Maps the five candidate scenes to IDs 1–5; any other scene gives -1.
            switch(sceneType)
            {
                case SceneType.FindRabbit_dessert:
                    return 1;
                case SceneType.FindRabbit_park:
                    return 2;
                case SceneType.FindRabbit_toy:
                    return 3;
                case SceneType.CatchFish:
                    return 4;
                case SceneType.Skewers:
                    return 5;
            }
            return -1;
        }
        private SceneType GetSceneTypeFromType(int type)
        {
            // Inverse of GetTypeFromSceneType for 1–4; any other value, including 5, gives
            // Skewers.
            switch(type)
            {
                case 1:
                    return SceneType.FindRabbit_dessert;
                case 2:
                    return SceneType.FindRabbit_park;
                case 3:
                    return SceneType.FindRabbit_toy;
                case 4:
                    return SceneType.CatchFish;
                default:
                    return SceneType.Skewers;
            }
        }
        #endregion
    }

    /// <summary>
    /// Plain record stored whole under the proxy's key; the constructor supplies the defaults for a
    /// fresh save.
    /// </summary>
    public class HomelandDayNightLocalData
    {
        /// <summary>
        /// 0 means the first night has not been seen yet; CompleteFirstEnterNight sets it to 1.
        /// </summary>
        public int hasFirstEnterNight;
        public DateTime enterNightTime;
        public DateTime enterPauseNightTime;
        public bool isShowNight;
        public bool isRecordEnterNight;
        public bool isShowedNightUI;
        public bool isParentSetDuraation;
        /// <summary>
        /// ID of the last picked test scene from GetTypeFromSceneType; 0 before any pick, -1 when
        /// none was available.
        /// </summary>
        public int currentPushUnitTestId; //黑夜推送的单元测试优化
        
        public HomelandDayNightLocalData()
        {
            hasFirstEnterNight = 0;
            isShowNight = false;
            isShowedNightUI = false;
            isRecordEnterNight = false;
            isParentSetDuraation = false;
            // Both timestamps default to a fixed past date, so elapsed-time checks on a fresh
            // record see a large positive difference.
            enterNightTime = new DateTime(2020, 1, 1);
            enterPauseNightTime = new DateTime(2020, 1, 1);
            currentPushUnitTestId = 0;
        }

        /// <summary>
        /// 首次提示引导气泡
        /// </summary>
        public void CompleteFirstEnterNight()
        {
            hasFirstEnterNight = 1;
        }
    }
}
