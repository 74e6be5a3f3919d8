/*
 * Holds the session state for the signed-in account and the chosen baby profile. Other code uses
 * it as one shared place to ask about membership, learning progress, server-side configs and
 * homeland (精灵岛) data. OnRegistered resolves the storage, table, config and native-protocol
 * proxies by name from AppCore.Facade; nearly every method then reads or changes data those
 * proxies own and calls their Save. LoginOut and ChangeBaby reset in-memory state, rebind or clear
 * the storage proxies and call ClearCache, which resets the per-baby caches of other proxies.
 * Server configs are fetched on first request and kept in private fields. The scene-entry methods
 * record checkpoint and entry state, then hand loading to AssetUtilityProxy with segment lists
 * from SegmentProxy.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.StoryMap;
using Hotfix.Table;
using UnityEngine;
using XPI;
using ChallengeTowerData = Hotfix.ChineseCharacter.ChallengeTowerData;
using HouseDeskFoodData = Hotfix.ChineseCharacter.HouseDeskFoodData;
using HouseJuiceCupData = Hotfix.ChineseCharacter.HouseJuiceCupData;
using HouseSeedData = Hotfix.ChineseCharacter.HouseSeedData;
using HomelandToolData = Hotfix.ChineseCharacter.HomelandToolData;
using ParkBbqFoodData = Hotfix.ChineseCharacter.ParkBbqFoodData;
using PopUpType = Hotfix.ChineseCharacter.PopUpType;
using HomelandBuildData = Hotfix.ChineseCharacter.HomelandBuildData;
using ShareType = Hotfix.ChineseCharacter.ShareType;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Every private proxy field is null until OnRegistered runs. Any member that touches one of
    /// them, which is most of this class, must not be called before the proxy is registered with
    /// the facade.
    /// </summary>
    public class GameProxy : BaseProxy
    {
        /// <summary>
        /// Passed to the base constructor as this proxy's registration name. It is the same kind of
        /// string key that OnRegistered uses to look up every other proxy.
        /// </summary>
        public const string NAME = "GameProxy";

        /// <summary>
        /// 是否需要重新选择宝宝
        /// </summary>
        public bool isNeedReChooseBaby;

        /// <summary>
        /// 显示登录界面
        /// </summary>
        public bool isShowLogin;

        /// <summary>
        /// 登录状态
        /// </summary>
        public LoginState loginState;


        /// <summary>
        /// 快速切换宝宝
        /// </summary>
        public bool isFastChangeBaby;

        /// <summary>
        /// 当前宝宝在线状态
        /// </summary>
        public bool isOnline;

        /// <summary>
        /// Filled by InitConfig. GetAppConfig substitutes an empty AppConfigResult while this is
        /// still null, so callers of GetAppConfig and GetFreeMaxCheckpointNum do not get null.
        /// </summary>
        private AppConfigResult _appConfig;
        /// <summary>
        /// Activity picture configs. The field stays null when InitConfig returns early for
        /// isTianMao, and both timing-image getters then return null.
        /// </summary>
        private List<ActivityPicConfig> _imageDatas;
        /// <summary>
        /// Pop-up list fetched on first use. GetAllPopUpConfig resets it to null when the list is
        /// empty, so a later call fetches again. GetPopUpConfig keeps an empty list cached as it
        /// is.
        /// </summary>
        private PopUpListConfig _popUpListConfig;
        /// <summary>
        /// Share configs fetched when the field is null. An empty non-null list stays cached, so
        /// GetShareConfig does not fetch again after an empty response; a null response is fetched
        /// again on the next call.
        /// </summary>
        private List<ShareConfig> _popShareConfigList;
        /// <summary>
        /// Built from the 'mediaAlbumConfig' global config. GetMediaConfig resets it to null when
        /// its album list is missing or empty, so the next lookup rebuilds it.
        /// </summary>
        private MediaAlbumListConfig _mediaAlbumListConfig;
        /// <summary>
        /// This field and the three below it are each built once from a global config on first
        /// request. Neither ClearCache nor LoginOut resets them, so they persist across account and
        /// baby changes for the life of the proxy.
        /// </summary>
        private CourseRewardConfig _courseRewardConfig;
        private VipPublicizeConfig _vipPublicizeConfig;
        private LoginEntranceConfig _loginEntranceConfig;
        private SpriteLandHolidayConfig _spriteLandHolidayConfig;
        /// <summary>
        /// Set before the first await in CacheVideo, so the caching pass runs at most once per
        /// proxy instance, even if CacheVideo is called again while downloads are pending. Nothing
        /// in this class resets it.
        /// </summary>
        private bool _isCacheVideo;
        /// <summary>
        /// Memo for IsDouyinVip: this flag marks _isDouyinVip as fetched. ResetDouyinConfig, called
        /// from LoginOut, clears only this flag, so the next query asks the protocol proxy again.
        /// </summary>
        private bool _isGetDouyinConfig;
        private bool _isDouyinVip;

        /// <summary>
        /// When true, SaveCheckpointData records progress in the connecting-courses store instead
        /// of finishing the daily lesson task. RecordBeforeEnterLearning also returns without
        /// recording anything, and RepeatPlay checks course completion.
        /// </summary>
        public bool isFromConnectCourse;
        public bool isStrokeCourse;
        public SchoolLevelModule curCourseType;

        private StorageBabyInfoProxy _babyInfoProxy;
        private StorageAccountDataProxy _accountDataProxy;
        private StorageCommonDataProxy _commonDataProxy;
        private StorageGameDataProxy _gameDataProxy;
        private StorageCourseTaskDataProxy _courseTaskDataProxy;
        private StorageLessonTaskDataProxy _lessonTaskDataProxy;
        private StorageGuideDataProxy _guideDataProxy;
        private StorageLearningDataProxy _learningDataProxy;
        private StorageHomelandDataProxy _homelandDataProxy;
        private StorageNewHomelandDataProxy _newHomelandDataProxy;
        private StorageTrainDataProxy _trainDataProxy;
        private StorageExtensionDataProxy _extensionDataProxy;
        private TableDataProxy _tableDataProxy;
        private StroageKeyProxy _stroageKeyProxy;
        private ConfigProxy _configProxy;
        private NativeProtocolProxy _protocolProxy;
        private StorageCCoursesDataProxy _cCoursesDataProxy;

        /// <summary>
        /// Upper bound for IsLessonWithFeedbackProp: every lesson id up to and including 65 returns
        /// true, and 66 or above returns false.
        /// </summary>
        public readonly int fillLesson = 65;
        /// <summary>
        /// Upper bound for IsLessonFillCardImage: lesson ids up to and including 85 return true.
        /// </summary>
        public readonly int fillCardImageLesson = 85;
        /// <summary>
        /// Current connecting-course id. Every table lookup in this class maps 0 to 1 before
        /// calling Finder.Get, so an id of 0 behaves exactly like course 1.
        /// </summary>
        public int curEntryCourseId = 1;
        public int fisrtForceUnlockBuildingCheckPoint = 4;
        public int secondForceUnlockBuildingCheckPoint = 20;
        public int thirdForceUnlockBuildingCheckPoint = 40;

        public GameProxy() : base(NAME)
        {
        }

        /// <summary>
        /// Looks up each collaborator by its registered string name; ConfigProxy is looked up under
        /// 'CommonProxy', not under its own type name. It then seeds the story-map state: no forced
        /// map entry, a last-entered scene of checkpoint 1 with SceneState.None, and checkpoint 1
        /// as current.
        /// </summary>
        protected override void OnRegistered()
        {
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            _stroageKeyProxy = AppCore.Facade.GetProxy<StroageKeyProxy>("StroageKeyProxy");
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            _accountDataProxy = AppCore.Facade.GetProxy<StorageAccountDataProxy>("StorageAccountDataProxy");
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _gameDataProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
            _courseTaskDataProxy = AppCore.Facade.GetProxy<StorageCourseTaskDataProxy>("StorageCourseTaskDataProxy");
            _lessonTaskDataProxy = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>("StorageLessonTaskDataProxy");
            _guideDataProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy");
            _learningDataProxy = AppCore.Facade.GetProxy<StorageLearningDataProxy>("StorageLearningDataProxy");
            _homelandDataProxy = AppCore.Facade.GetProxy<StorageHomelandDataProxy>("StorageHomelandDataProxy");
            _newHomelandDataProxy = AppCore.Facade.GetProxy<StorageNewHomelandDataProxy>("StorageNewHomelandDataProxy");
            _trainDataProxy = AppCore.Facade.GetProxy<StorageTrainDataProxy>("StorageTrainDataProxy");
            _extensionDataProxy = AppCore.Facade.GetProxy<StorageExtensionDataProxy>("StorageExtensionDataProxy");
            _cCoursesDataProxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>("StorageCCoursesDataProxy");
            MapEnterType = MapForceEnterType.None;
            lastEnterScene = new StoryMap.LastEnterSceneState(1, 1, SceneState.None);
            CurrentCheckpointId = 1;
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// 客服开关
        /// </summary>
        public bool OnlineServiceSwitch { get; private set; }

        /// <summary>
        /// 客户消息数量
        /// </summary>
        public int OnlineServiceMsg { get; private set; }

        /// <summary>
        /// An account counts as signed in only when the stored account id is positive. Zero, the
        /// value an account record is expected to hold after clearing, or any negative id means
        /// signed out.
        /// </summary>
        public bool IsLoginAccount()
        {
            return _accountDataProxy.AccountId > 0;
        }

        /// <summary>
        /// 是否已登录
        /// </summary>
        public bool IsLoginBaby()
        {
            // A baby counts as signed in only when the account is signed in and the stored baby id
            // is also positive. A positive baby id alone is not enough.
            return IsLoginAccount() && _babyInfoProxy.BabyId > 0;
        }

        /// <summary>
        /// 会员状态
        /// </summary>
        public bool IsVip()
        {
            // Checked in order. Foreign channels under audit defer entirely to the native
            // membership flag. In debug builds the saved 'TestVip' value can act as an override.
            // Otherwise membership requires a signed-in account whose account data reports VIP.
            if (ChineseCharacterUtility.IsForeignChannel() && _protocolProxy.GetAuditState())
            {
                return _protocolProxy.IsMember();
            }

            if (Sys.Info.IsDebugBuild)
            {
                // The 'TestVip' override is honoured only when no account is signed in, or at any
                // time in the editor. If the key is absent, control falls through to the normal
                // account check.
                if (!IsLoginAccount() || Sys.Info.IsEditor)
                {
                    if (AppCore.DataSave.Has("TestVip"))
                    {
                        return AppCore.DataSave.BoolValue["TestVip"];
                    }
                }
            }

            return IsLoginAccount() && _accountDataProxy.IsVip();
        }

        /// <summary>
        /// 会员是否到期
        /// </summary>
        public bool IsVipExpiry()
        {
            // Membership counts as expired when signed in and either the account-level check or
            // the product-level check reports expiry. A signed-out user always gets false.
            return IsLoginAccount() && (_accountDataProxy.IsVipExpiry() || _accountDataProxy.ProductVipExpiry());
        }

        /// <summary>
        /// 设置客服开关
        /// </summary>
        /// <param name="sw"></param>
        public void SetOnlineServiceSwitch(bool sw)
        {
            // The 'appcmd_open_online_service' notification is sent only when switching on.
            // Switching off just records the state, and LoginOut also resets it to false.
            OnlineServiceSwitch = sw;
            if (sw)
            {
                SendNotification("appcmd_open_online_service");
            }
        }

        /// <summary>
        /// 设置客户消息数量
        /// </summary>
        public void SetOnlineServiceMsg(int count)
        {
        }

        /// <summary>
        /// 强制登出
        /// </summary>
        public async void ForceLoginOut()
        {
            // State is cleared synchronously first. The method then waits until AssetUtilityProxy
            // no longer reports loading, polling every 0.2 s plus one extra 0.2 s, before sending
            // the logout notifications. Because it is async void, callers cannot await its
            // completion.
            LoginOut();
            var assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            if (assetUtilityProxy.CheckIsLoading())
            {
                while (assetUtilityProxy.CheckIsLoading())
                {
                    await UniTask.DelaySeconds(0.2f);
                }

                // The extra settle delay runs only when a load was in progress when the method
                // reached this point. Otherwise the notifications go out immediately after
                // LoginOut.
                await UniTask.DelaySeconds(0.2f);
            }

            SendNotification("appcmd_force_logout");
            SendNotification("appcmd_login_logout");

            // The map is reloaded unless the active scene is the loading scene, '__Launch__' or
            // 'Welcome'. For those three, only a log line is written.
            var sceneName = _configProxy.GetActiveSceneName();
            if (sceneName == _configProxy.loadingSceneName || sceneName == "__Launch__" ||
                sceneName == "Welcome")
            {
                Log.Info($"不刷新场景: {sceneName}");
            }
            else
            {
                SendNotification("appcmd_load_map");
            }
        }

        /// <summary>
        /// 强制切换宝宝
        /// </summary>
        public async void ForceBabyOut()
        {
            // Switching to another baby is offered only when native login is active (or in the
            // editor) and the account can actually choose: either VIP or more than one baby.
            // Otherwise a toast is shown and the method falls back to a full ForceLoginOut.
            if ((_protocolProxy.IsLogin() || Sys.Info.IsEditor) && (IsVip() || GetBabyCount() > 1))
            {
                // Passing false keeps the account signed in: account data is cleared with
                // isExitAccount false, and ChooseBabyCancel skips the native LoginOut, while the
                // chosen baby and all per-user storage bindings are still dropped.
                LoginOut(false);
                // Must follow LoginOut, which resets MapEnterType to None. Swapping these two
                // lines would silently lose the re-choose request.
                MapEnterType = MapForceEnterType.重新选择宝宝登录;
                var assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
                if (assetUtilityProxy.CheckIsLoading())
                {
                    while (assetUtilityProxy.CheckIsLoading())
                    {
                        await UniTask.DelaySeconds(0.2f);
                    }

                    await UniTask.DelaySeconds(0.2f);
                }

                var sceneName = _configProxy.GetActiveSceneName();
                // Unlike ForceLoginOut, only the loading scene suppresses the map reload here. A
                // switch that starts from '__Launch__' or 'Welcome' still sends 'appcmd_load_map'.
                if (sceneName == _configProxy.loadingSceneName)
                {
                    Log.Info($"不刷新场景: {sceneName}");
                }
                else
                {
                    SendNotification("appcmd_load_map");
                }
            }
            else
            {
                SendNotification("appcmd_skip_show_toast", "宝宝已下线");
                // ForceLoginOut is async void and is not awaited. This call returns once the
                // synchronous LoginOut part has run, while its notifications may follow later.
                ForceLoginOut();
            }
        }


        /// <summary>
        /// 退出登录
        /// </summary>
        public void LoginOut(bool isExitAccount = true)
        {
            // Runs in three phases: reset this proxy's session fields and the account and baby
            // stores, unbind each per-user storage proxy, then clear feature caches and reapply
            // the native rest, eye-protection and traffic settings. Those settings are read from
            // _babyInfoProxy after its Clear call.
            isOnline = false;
            loginState = LoginState.None;
            //清空选中宝宝
            SetChooseBaby(0);
            IsNewUser = false;
            //清楚账号及宝宝数据
            _accountDataProxy.Clear(isExitAccount);
            SendNotification("appcmd_close_data_save");
            //清除宝宝信息
            _babyInfoProxy.Clear();
            // Stops the heartbeat and drops BabyInfo. The native sign-out happens only when
            // isExitAccount is true, which is what separates a full logout from ForceBabyOut.
            ChooseBabyCancel(isExitAccount);

            _commonDataProxy.RestTemp();

            // These eleven UpdateUserId(false) calls cover every storage proxy field resolved in
            // OnRegistered except _babyInfoProxy and _accountDataProxy, which are cleared above.
            _commonDataProxy.UpdateUserId(false);
            _courseTaskDataProxy.UpdateUserId(false);
            _lessonTaskDataProxy.UpdateUserId(false);
            _gameDataProxy.UpdateUserId(false);
            _guideDataProxy.UpdateUserId(false);
            _learningDataProxy.UpdateUserId(false);
            _homelandDataProxy.UpdateUserId(false);
            _newHomelandDataProxy.UpdateUserId(false);
            _trainDataProxy.UpdateUserId(false);
            _extensionDataProxy.UpdateUserId(false);
            _cCoursesDataProxy.UpdateUserId(false);

            HomelandCommonProxy homeLandProxy =
                AppCore.Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy");
            homeLandProxy.HomelandClearData();

            // Resets any forced map entry. ForceBabyOut sets its own value only after this method
            // returns.
            MapEnterType = MapForceEnterType.None;
            ClearCache();
            SendNotification("appcmd_corvert_old_version_data");
            //清空客服相关
            OnlineServiceSwitch = false;
            OnlineServiceMsg = 0;
            //离线Toast提示
            TempData.SetBool(KeyProxy.offlineToLogin, false, false);
            // InitRestTime does nothing unless isStartGame is already set. With true it also
            // passes the night rest window parsed from RestTime.
            InitRestTime(true);
            InitEyeProtection();
            ResetDouyinConfig();
            SetNeedTrafficVerify();
            //清除点击入口所带状态
            TempData.SetInt("ClickLearningPlanButton", 0, false);
        }

        /// <summary>
        /// 清除缓存数据
        /// </summary>
        public void ClearCache()
        {
            // Resets the per-baby runtime caches held by other proxies and forgets the exercise
            // and last-entered checkpoints. Both LoginOut and ChangeBaby call it.
            _commonDataProxy.ClearSkipCourse();

            var trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
            trainingProxy.ReSet();

            WordTableCommonProxy wordTableCommonProxy =
                AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy");
            wordTableCommonProxy.ResetData(true);
            HistoryCommonProxy historyCommonProxy =
                AppCore.Facade.GetProxy<HistoryCommonProxy>("HistoryCommonProxy");
            historyCommonProxy.ResetData();

            AgeReadingCommonProxy ageReadingCommonProxy =
                AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
            ageReadingCommonProxy.ClearReadClickData();

            var arCardProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>("ArCardCommonProxy");
            arCardProxy.ResetArCardData();

            SetCourseExerciseCheckpoint(0);
            // Passing null clears only the in-memory record. SetLastEnterCheckpoint returns before
            // touching the local baby config when data is null, so any cached checkpoint stays
            // stored there.
            SetLastEnterCheckpoint(null);
        }

        /// <summary>
        /// 宝宝们信息（1被宝宝~3背宝宝）
        /// </summary>
        public BabyInfoResult BabyInfo { get; private set; }

        /// <summary>
        /// 当前选中宝宝ID
        /// </summary>
        public int ChooseBabyId { get; private set; }

        /// <summary>
        /// 是否是新注册的账号
        /// </summary>
        public bool IsNewUser { get; private set; }


        /// <summary>
        /// 查看宝宝是否处于快速切换中
        /// </summary>
        /// <param name="babyId"></param>
        /// <returns></returns>
        public bool FastChangeIsOnline(int babyId)
        {
            // True only while a fast change is flagged and the asked-about baby is the chosen one.
            // Any other baby id gives false even during a fast change.
            return isFastChangeBaby && ChooseBabyId == babyId;
        }


        /// <summary>
        /// 重新获取最新宝宝信息
        /// </summary>
        public void ReGetBabyInfo()
        {
            // Either network signal reporting no connection is enough to show the text for key
            // '100003' as a toast and stop. Otherwise a waiting UI is opened, and then the native
            // refetch is requested.
            if (Sys.Info.NetworkInfo == Sys.NetworkInfoValue.Disconnected ||
                Application.internetReachability == NetworkReachability.NotReachable)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", $"{AppCore.GetText("100003")}");
                return;
            }

            // The waiting UI receives a two-element payload: the message string and true. This
            // method does not close it.
            AppCore.Facade.SendNotification("appcmd_open_waiting_ui", new object[] { "宝宝信息获取中，请勿退出应用", true });
            AppCore.Facade.SendNotification("nativeloginmanagercmds_reget_baby_info");
        }

        /// <summary>
        /// 取消切换宝宝
        /// </summary>
        public void ChooseBabyCancel(bool isExitAccount = true)
        {
            // Used both when a baby choice is abandoned and from LoginOut. The heartbeat always
            // stops, but the native LoginOut runs only for a full account exit.
            loginState = LoginState.None;
            _protocolProxy.StopHeartBeat();
            if (isExitAccount)
            {
                _protocolProxy.LoginOut();
            }

            // With BabyInfo null, GetSelectedBaby returns null and GetBabyCount returns 0 until
            // SetBabyInfo or GetLastBabyInfo fills it again.
            BabyInfo = null;
        }

        /// <summary>
        /// 获取当前选中宝宝信息
        /// </summary>
        /// <returns></returns>
        public BabyInfo GetSelectedBaby()
        {
            // With one baby, that baby is returned regardless of ChooseBabyId. With several, the
            // one matching ChooseBabyId is returned, falling back to the first. Example: ids [11,
            // 12] and ChooseBabyId 0 after LoginOut returns baby 11. The array is expected to hold
            // at least one entry.
            if (BabyInfo == null)
            {
                return null;
            }

            if (BabyInfo.babyInfos.Length == 1)
            {
                return BabyInfo.babyInfos[0];
            }

            for (var i = 0; i < BabyInfo.babyInfos.Length; i++)
            {
                if (BabyInfo.babyInfos[i].BabyID == ChooseBabyId)
                {
                    return BabyInfo.babyInfos[i];
                }
            }

            return BabyInfo.babyInfos[0];
        }

        /// <summary>
        /// Treats both a missing BabyInfo and a missing array as zero babies. ForceBabyOut and
        /// GetLastBabyInfo rely on this count before selecting.
        /// </summary>
        public int GetBabyCount()
        {
            if (BabyInfo?.babyInfos == null)
            {
                return 0;
            }

            return BabyInfo.babyInfos.Length;
        }

        /// <summary>
        /// Returns the position of the baby GetSelectedBaby would pick. An unmatched ChooseBabyId
        /// gives 0, the same first entry GetSelectedBaby falls back to.
        /// </summary>
        public int GetChooseBabyIndex()
        {
            if (BabyInfo == null)
            {
                return 0;
            }

            if (BabyInfo.babyInfos.Length == 1)
            {
                return 0;
            }

            for (var i = 0; i < BabyInfo.babyInfos.Length; i++)
            {
                if (BabyInfo.babyInfos[i].BabyID == ChooseBabyId)
                {
                    return i;
                }
            }

            return 0;
        }


        /// <summary>
        /// 获取当前宝宝存储键值
        /// </summary>
        /// <returns></returns>
        public string GetCurBabyDataSave()
        {
            // Builds a per-baby storage key. Example: ChooseBabyId 1234 gives '_1234_BabyConfig';
            // after LoginOut the id is 0, giving '_0_BabyConfig'.
            return $"_{ChooseBabyId}_BabyConfig";
        }

        public string GetBabyNum()
        {
            // One-based label from GetChooseBabyIndex. Example: the second baby (index 1) yields
            // '2宝'. ChangeBaby sends this label with the baby's age and sex.
            return $"{GetChooseBabyIndex() + 1}宝";
        }

        /// <summary>
        /// 设置当前选中宝宝
        /// </summary>
        /// <param name="babyId"></param>
        public void SetChooseBaby(int babyId)
        {
            // Also persists the id under the lastChooseBabyID key and clears IsNewUser. A
            // SetIsNew(true) call must therefore come after this call, or it is overwritten.
            ChooseBabyId = babyId;
            IsNewUser = false;
            //存储最近一次登录宝宝信息
            AppCore.DataSave.IntValue[_stroageKeyProxy.lastChooseBabyID] = babyId;
            Log.Info("当前选中宝宝: " + babyId, Color.cyan);
        }


        /// <summary>
        /// 刷新宝宝信息
        /// </summary>
        /// <param name="babyId"></param>
        /// <param name="info"></param>
        public void RefreshBabyInfo(int babyId, BabyInfo info)
        {
            // Replaces the entry with the matching id, except that an entry flagged IsNew is left
            // as it is. The loop stops at the first matching id either way, and an unknown id
            // changes nothing. BabyInfo and its array must exist.
            for (var i = 0; i < BabyInfo.babyInfos.Length; i++)
            {
                if (BabyInfo.babyInfos[i].BabyID == babyId)
                {
                    if (BabyInfo.babyInfos[i].IsNew)
                    {
                        break;
                    }

                    BabyInfo.babyInfos[i] = info;
                    return;
                }
            }
        }

        /// <summary>
        /// 设置是否是新注册的账号
        /// </summary>
        /// <param name="isNew"></param>
        public void SetIsNew(bool isNew)
        {
            IsNewUser = isNew;
        }

        /// <summary>
        /// 设置宝宝信息
        /// </summary>
        /// <param name="info"></param>
        public void SetBabyInfo(BabyInfoResult info)
        {
            // Keeps the result in memory and also stores it under 'LastBabyInfo' in DataSave,
            // which GetLastBabyInfo reads back.
            BabyInfo = info;
            //储存数据
            AppCore.DataSave.TValue(typeof(BabyInfoResult))["LastBabyInfo"] = info;
        }

        public BabyInfo GetLastBabyInfo()
        {
            // Overwrites the in-memory BabyInfo with the saved copy, or with a fresh empty
            // BabyInfoResult when none was saved. It then returns the selected baby, or null when
            // that result holds no babies.
            BabyInfo = AppCore.DataSave.TValue(typeof(BabyInfoResult))["LastBabyInfo"] as BabyInfoResult ??
                       new BabyInfoResult();
            return GetBabyCount() > 0 ? GetSelectedBaby() : null;
        }

        public int GetLastChooseBabyID()
        {
            // A value found under the 'LastChooseBabyID' PlayerPrefs key is copied into DataSave
            // and then deleted from PlayerPrefs, so this move happens once. After that, DataSave
            // alone is read.
            if (PlayerPrefs.HasKey("LastChooseBabyID"))
            {
                var lastChooseBabyID = PlayerPrefs.GetInt("LastChooseBabyID");
                //存储最近一次登录宝宝信息
                AppCore.DataSave.IntValue[_stroageKeyProxy.lastChooseBabyID] = lastChooseBabyID;
                PlayerPrefs.DeleteKey("LastChooseBabyID");
                return lastChooseBabyID;
            }

            return AppCore.DataSave.IntValue[_stroageKeyProxy.lastChooseBabyID];
        }

        /// <summary>
        /// Used only when the array grows from two to three entries, to keep an already listed id
        /// from being appended again.
        /// </summary>
        private bool CheckHasBaby(int babyId)
        {
            if (BabyInfo?.babyInfos == null || BabyInfo.babyInfos.Length == 0)
            {
                return false;
            }

            for (var i = 0; i < BabyInfo.babyInfos.Length; i++)
            {
                var baby = BabyInfo.babyInfos[i];
                if (baby.BabyID == babyId)
                {
                    return true;
                }
            }

            return false;
        }

        public void ChangeBaby(BBJsonObject json, BabyInfo info, bool isNewBaby)
        {
            // New babies are appended with growth capped at three: one entry becomes two, and two
            // become three when the id is not already present. At three entries nothing is
            // appended, but the baby is still selected below. Example: [7] with new id 9 becomes
            // [7, 9].
            if (isNewBaby && info.BabyID > 0)
            {
                if (BabyInfo.babyInfos.Length == 1)
                {
                    Array.Resize<BabyInfo>(ref BabyInfo.babyInfos, 2);
                    BabyInfo.babyInfos[1] = info;
                }
                else if (BabyInfo.babyInfos.Length == 2 && !CheckHasBaby(info.BabyID))
                {
                    Array.Resize<BabyInfo>(ref BabyInfo.babyInfos, 3);
                    BabyInfo.babyInfos[2] = info;
                }
            }

            // Temporary data and skipped-course records are cleared before the new baby is
            // selected.
            _commonDataProxy.RestTemp();
            _commonDataProxy.ClearSkipCourse();

            SetChooseBaby(info.BabyID);
            IsNewUser = false;
            Log.Info("change baby orijson: " + json);
            // The json may carry fresher details under 'babyInfo'. They replace the stored entry
            // only when the embedded id equals info.BabyID. A non-dictionary payload or a missing
            // key is only logged, and the switch continues with the data already held.
            if (!json.IsDictionary)
            {
                Log.Info("切换宝宝补充数据无法赋值 " + json, Color.yellow);
            }
            else
            {
                var des = json.AsDictionary();
                if (des == null || !des.ContainsKey("babyInfo"))
                {
                    Log.Info("切换宝宝补充数据为空 " + json, Color.yellow);
                }
                else
                {
                    Log.Info("change baby babyinfojson: " + des["babyInfo"]);
                    var tp = new BabyInfo(des["babyInfo"]);
                    if (tp.BabyID == info.BabyID)
                    {
                        //切换宝宝成功
                        RefreshBabyInfo(info.BabyID, tp);
                    }
                }
            }

            // Runs after the optional refresh, so the baby-info store receives the replaced entry.
            // GetSelectedBaby resolves through the ChooseBabyId set just above.
            _babyInfoProxy.UpdateBabyInfo(GetSelectedBaby());

            SendNotification("nativeloginmanagercmds_get_baby_game_data");

            ClearCache();
            // Reports the age, sex and the '宝' label of the newly chosen baby, which is why this
            // step must follow SetChooseBaby.
            SharjahEventProxy sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            sharjahEventProxy.SendBabyInfomation(info.GetAgeStr(), info.GetSex(), GetBabyNum());
        }

        /// <summary>
        /// Uses the same capped growth as ChangeBaby but first rejects non-positive ids. It touches
        /// neither caches nor storage, and selects the baby only when isChoose is true.
        /// </summary>
        public void AddBaby(BabyInfo info, bool isChoose)
        {
            if (info.BabyID <= 0)
            {
                return;
            }

            if (BabyInfo.babyInfos.Length == 1)
            {
                Array.Resize<BabyInfo>(ref BabyInfo.babyInfos, 2);
                BabyInfo.babyInfos[1] = info;
            }
            else if (BabyInfo.babyInfos.Length == 2 && !CheckHasBaby(info.BabyID))
            {
                Array.Resize<BabyInfo>(ref BabyInfo.babyInfos, 3);
                BabyInfo.babyInfos[2] = info;
            }

            if (isChoose)
            {
                SetChooseBaby(info.BabyID);
            }
        }


        public bool isStartGame;

        private EntranceType _entranceType;
        public bool isBossIsLock;
        public bool isReadPermissionTipShowed;
        public bool hasEnterMap;
        public bool isFirstFinishLearned;

        #region 广告图相关档位配置

        /// <summary>
        /// 获取服务器参数配置
        /// </summary>
        public void InitConfig()
        {
            // The app config is refreshed on every call, but the activity picture list is rebuilt
            // only when isTianMao is false. The rebuilt list starts empty, so a null response
            // leaves no images rather than the previous ones.
            _appConfig = _protocolProxy.GetAppConfig();

            if (_configProxy.isTianMao)
            {
                return;
            }

            _imageDatas = new List<ActivityPicConfig>();
            List<ActivityPicConfig> activityList = _protocolProxy.GetActivityPicConfigList();
            if (activityList != null)
            {
                _imageDatas.AddRange(activityList);
            }
        }

        public AppConfigResult GetAppConfig()
        {
            // Falls back to a default-constructed config, so the free-checkpoint and daily-speed
            // readers work even before InitConfig has run.
            if (_appConfig == null)
            {
                _appConfig = new AppConfigResult();
            }

            return _appConfig;
        }

        /// <summary>
        /// 获取免费关卡上限
        /// </summary>
        /// <returns></returns>
        public int GetFreeMaxCheckpointNum()
        {
            // Read through GetAppConfig, so this works before InitConfig and then returns whatever
            // a default AppConfigResult holds.
            return GetAppConfig().FreeMaxCheckpointNum;
        }

        /// <summary>
        /// 获取所有的定时图片配置信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public List<ActivityPicConfig> GetTimingImageList(string code)
        {
            // Returns null when nothing is cached. A non-empty cache with no matching code gives
            // an empty list from FindAll, so callers must handle both null and empty.
            if (_imageDatas == null || _imageDatas.Count == 0)
            {
                return null;
            }

            return _imageDatas.FindAll((x) => { return x.PicData.Code == code; });
        }

        /// <summary>
        /// 获取单个定时图片配置信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActivityPicConfig GetTimingImage(string code)
        {
            // Returns the first config whose picture code matches, or null when the cache is empty
            // or has no match.
            if (_imageDatas == null || _imageDatas.Count == 0)
            {
                return null;
            }

            return _imageDatas.Find((x) => { return x.PicData.Code == code; });
        }

        /// <summary>
        /// 加载视频
        /// </summary>
        public async void CacheVideo()
        {
            // Walks pop-up configs that are switched on and carry a video config. For each one it
            // resolves the first video and then the main video through ResourceUtilityProxy, one
            // at a time, with a 50 ms pause after each resolved URL. Empty URLs are skipped.
            if (_isCacheVideo)
            {
                return;
            }

            _isCacheVideo = true;
            var resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            var list = GetAllPopUpConfig();
            if (list != null)
            {
                for (var index = 0; index < list.Count; index++)
                {
                    var config = list[index];
                    if (config == null || !config.DisplaySwitch || config.VideoConfig == null)
                        continue;
                    if (!config.VideoConfig.FirstVideoUrl.IsNullOrEmpty())
                    {
                        await resourceUtilityProxy.GetServerFilePath(config.VideoConfig.FirstVideoUrl);
                        await UniTask.Delay(50);
                    }

                    if (!config.VideoConfig.VideoUrl.IsNullOrEmpty())
                    {
                        await resourceUtilityProxy.GetServerFilePath(config.VideoConfig.VideoUrl);
                        await UniTask.Delay(50);
                    }
                }
            }
        }

        /// <summary>
        /// Matches each entry's PopModule against ConfigProxy's string for the requested type and
        /// returns the first match. A missing list, an empty list or no match returns null, and an
        /// empty list stays cached here.
        /// </summary>
        public PopUpConfig GetPopUpConfig(PopUpType type)
        {
            if (_popUpListConfig == null)
            {
                _popUpListConfig = _protocolProxy.GetPopUpConfig();
            }

            if (_popUpListConfig == null)
            {
                return null;
            }

            if (_popUpListConfig.PopUpList == null || _popUpListConfig.PopUpList.Count == 0)
            {
                return null;
            }

            for (var i = 0; i < _popUpListConfig.PopUpList.Count; i++)
            {
                if (_popUpListConfig.PopUpList[i].PopModule.Equals(_configProxy.GetPopUpTypeString(type)))
                {
                    return _popUpListConfig.PopUpList[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the cached list itself, not a copy, so a caller that changes the list also
        /// changes what later lookups see.
        /// </summary>
        public List<PopUpConfig> GetAllPopUpConfig()
        {
            if (_popUpListConfig == null)
            {
                _popUpListConfig = _protocolProxy.GetPopUpConfig();
            }

            if (_popUpListConfig == null)
            {
                return null;
            }

            if (_popUpListConfig.PopUpList == null || _popUpListConfig.PopUpList.Count == 0)
            {
                // Dropping the cache on an empty list lets the next call fetch from the native
                // side again.
                _popUpListConfig = null;
                return null;
            }

            return _popUpListConfig.PopUpList;
        }

        public ShareConfig GetShareConfig(ShareType type)
        {
            // Foreign channels get no share config at all, and no fetch is attempted for them.
            if (ChineseCharacterUtility.IsForeignChannel())
            {
                return null;
            }

            if (_popShareConfigList == null)
            {
                _popShareConfigList = _protocolProxy.GetAllShareConfigs();
            }

            if (_popShareConfigList == null || _popShareConfigList.Count == 0)
            {
                return null;
            }

            for (var i = 0; i < _popShareConfigList.Count; i++)
            {
                // The first config whose ShareModule equals ConfigProxy's string for the type
                // wins; otherwise the result is null.
                if (_configProxy.GetShareTypeString(type).Equals(_popShareConfigList[i].ShareModule))
                {
                    return _popShareConfigList[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the albumID whose albumShowName equals the enum member's name as given by
        /// ToString. The cache is built even from a null global config, and is dropped again when
        /// it yields no albums.
        /// </summary>
        public string GetMediaConfig(MediaType mediaType)
        {
            if (_mediaAlbumListConfig == null)
            {
                var config = _protocolProxy.GetGlobalConfig("mediaAlbumConfig");
                _mediaAlbumListConfig = new MediaAlbumListConfig(config);
            }

            if (_mediaAlbumListConfig.mediaAlbumList == null || _mediaAlbumListConfig.mediaAlbumList.Count == 0)
            {
                _mediaAlbumListConfig = null;
                return null;
            }

            for (var i = 0; i < _mediaAlbumListConfig.mediaAlbumList.Count; i++)
            {
                if (_mediaAlbumListConfig.mediaAlbumList[i].albumShowName.Equals( mediaType.ToString()))
                {
                    return _mediaAlbumListConfig.mediaAlbumList[i].albumID;
                }
            }

            return null;
        }

        /// <summary>
        /// 获取课程结束运营图配置
        /// </summary>
        public CourseRewardConfig GetCourseRewardConfig()
        {
            // Built once from the 'courseRewardConfig' global config and never rebuilt afterwards,
            // even after logout.
            if (_courseRewardConfig == null)
            {
                BBJsonObject config = _protocolProxy.GetGlobalConfig("courseRewardConfig");
                _courseRewardConfig = new CourseRewardConfig(config);
            }

            return _courseRewardConfig;
        }

        /// <summary>
        /// 获取精灵岛节日特殊配置
        /// </summary>
        public SpriteLandHolidayConfig GetHomelandHolidayConfig()
        {
            // Built once from the 'spiritLandHoliday' global config; the raw config is logged on
            // that first build.
            if (_spriteLandHolidayConfig == null)
            {
                BBJsonObject config = _protocolProxy.GetGlobalConfig("spiritLandHoliday");
                Log.Info($"获取的节日配置信息：{config}");
                _spriteLandHolidayConfig = new SpriteLandHolidayConfig(config);
            }

            return _spriteLandHolidayConfig;
        }

		/// <summary>
        /// 获取会员宣传视频配置
        /// </summary>
        public VipPublicizeConfig GetVipPublicizeConfig()
        {
            // Built once in two layers. Base fields come from the TV or non-TV member-center tag,
            // then videoUrl and picUrl are overlaid from 'vipPublicizeConfig'. In the editor the
            // overlay comes from ConfigPageDataProxy instead of the native side.
            if (_vipPublicizeConfig == null)
            {
                string vipCenterTag = ChineseCharacterUtility.IsTV() ? "Matrix_TV_Enter_MemberCenter_Tag" : "matrix_Enter_MemberCenter_Tag";
                var config0 = _protocolProxy.GetGlobalConfig(vipCenterTag);
                if (config0 == null)
                {
                    Log.Info("获取数据为空");
                }

                _vipPublicizeConfig = new VipPublicizeConfig(config0);
				var config = _protocolProxy.GetGlobalConfig("vipPublicizeConfig");
				if (Sys.Info.IsEditor)
				{
					config = AppCore.Facade.GetProxy<ConfigPageDataProxy>("ConfigPageDataProxy")
						.GetGlobalConfig("vipPublicizeConfig");
				}

				if (config != null)
				{
					// A non-dictionary value holding non-empty text is parsed as JSON with BBJson
					// first. Each key is read only when the resulting dictionary exists and
					// contains it, so a missing key keeps the value set by the constructor.
					if (!config.IsDictionary && !string.IsNullOrEmpty(config.AsString()))
					{
						config = BBJson.Deserialize(config.AsString());
					}

					var des = config.AsDictionary();
					if (des!=null &&des.ContainsKey("videoUrl"))
					{
						_vipPublicizeConfig.videoUrl = des["videoUrl"].AsString();
					}
					if (des!=null && des.ContainsKey("vipCenterIcon"))
					{
						_vipPublicizeConfig.picUrl = des["vipCenterIcon"].AsString();
					}
				}
            }

			
            // This check logs on every call when info is null, not only on the call that builds
            // the config.
            if (_vipPublicizeConfig.info == null)
            {
                Log.Info("-------文案为空---------", Color.green);
            }
				
            return _vipPublicizeConfig;
        }

        public void ToMemberCenter(string source, string vipTag, string contain, int vipType = -1, string name = "")
        {
            _protocolProxy.OpenMemberCenter(source, vipTag, contain, vipType,name);
        }

        /// <summary>
        /// Returns the cached info text and background URL as a tuple. The config is built once,
        /// even when the global config was null.
        /// </summary>
        public (string info, string url) GetUnLoginInfo()
        {
            if (_loginEntranceConfig == null)
            {
                BBJsonObject config = _protocolProxy.GetGlobalConfig("loginEntranceConfig");
                if (config == null)
                {
                    Log.Info("获取数据为空");
                }

                _loginEntranceConfig = new LoginEntranceConfig(config);
            }

            return (_loginEntranceConfig.info, _loginEntranceConfig.backGroundUrl);
        }

        /// <summary>
        /// 初始化休息路由
        /// </summary>
        public void InitRestTime(bool includeNight)
        {
            // Does nothing before isStartGame is set. With includeNight, RestTime is split on '-'
            // into start and end; fewer than two parts falls back to 22:00 and 08:00. Example:
            // '21:30-07:00' sends '21:30' and '07:00', and extra parts are ignored.
            if (!isStartGame)
            {
                Log.Info("未经过欢迎界面，不进行休息路由的调用");
                return;
            }

            if (includeNight)
            {
                var str = _babyInfoProxy.RestTime;
                var array = string.IsNullOrEmpty(str) ? new string[] { } : str.Split('-');
                if (array.Length < 2)
                {
                    array = new[] { "22:00", "08:00" }; //容错处理
                }

                _protocolProxy.InitCharactersRestConfig(_babyInfoProxy.Duration, _babyInfoProxy.CustomRestDuration,
                    _babyInfoProxy.RestSwitch, array[0], array[1]);
            }
            else
            {
                _protocolProxy.InitCharactersRestConfig(_babyInfoProxy.Duration, _babyInfoProxy.CustomRestDuration);
            }
        }

        /// <summary>
        /// 初始化护眼模式
        /// </summary>
        public void InitEyeProtection()
        {
            // Pushes the baby's eye-protection setting to the native side. LoginOut calls it after
            // clearing baby info.
            _protocolProxy.SetEyeProtection(_babyInfoProxy.EyeProtection);
        }

        /// <summary>
        /// 初始化 SetNeedTrafficVerify
        /// </summary>
        public void SetNeedTrafficVerify()
        {
            // Sends the traffic-verify flag, type and password from the baby store in that order.
            // LoginOut reapplies them after clearing baby info.
            _protocolProxy.SetNeedTrafficVerify(_babyInfoProxy.IsFlowVerify);
            _protocolProxy.SaveVerifyType(_babyInfoProxy.VerifyType);
            _protocolProxy.SaveVerifyPassword(_babyInfoProxy.VerifyPassword);
        }

        /// <summary>
        /// Asks the native side once and answers from the memo until ResetDouyinConfig clears the
        /// fetched flag.
        /// </summary>
        public bool IsDouyinVip()
        {
            if (!_isGetDouyinConfig)
            {
                _isGetDouyinConfig = true;
                _isDouyinVip = _protocolProxy.IsDouyinVip();
            }

            return _isDouyinVip;
        }

        public void ResetDouyinConfig()
        {
            _isGetDouyinConfig = false;
        }

        #endregion

        #region 学习进度相关

        /// <summary>
        /// Same test as CheckIsFreeLesson. Example: with FreeMaxCheckpointNum 5, checkpoint 5 is
        /// free and checkpoint 6 is not.
        /// </summary>
        public bool IsInFreeCheckpoint()
        {
            return CurrentCheckpointId <= GetFreeMaxCheckpointNum();
        }

        /// <summary>
        /// Example with free maximum 5: current lesson 7 gives true. Lesson 6 gives false when map
        /// 0 is locked, and otherwise true only if CheckIsFinishedBeforeTesting(6) holds. Lesson 5
        /// or lower gives false.
        /// </summary>
        public bool IsFinishFreeCheckpoint()
        {
            var freeMax = GetFreeMaxCheckpointNum();
            var isFinish = false;
            if (_commonDataProxy.CurrentLessonId > freeMax + 1)
            {
                isFinish = true;
            }
            else if (_commonDataProxy.CurrentLessonId == freeMax + 1)
            {
                if (_gameDataProxy.IsLockMap(0))
                {
                    return false;
                }

                if (CheckIsFinishedBeforeTesting(_commonDataProxy.CurrentLessonId))
                {
                    return true;
                }
            }

            return isFinish;
        }

        /// <summary>
        /// Non-VIP speed is DayMaxCheckpointNum times 6, clamped to the range 0 to 1440; VIP speed
        /// is the baby's stored Speed, unclamped. Example: DayMaxCheckpointNum 3 gives 18, and 300
        /// gives 1440.
        /// </summary>
        public int GetLearnSpeed()
        {
            if (!IsVip())
            {
                var speed = GetAppConfig().DayMaxCheckpointNum * 6;
                if (speed >= 1440)
                {
                    return 1440;
                }

                if (speed < 0)
                {
                    return 0;
                }

                return speed;
            }

            return _babyInfoProxy.Speed;
        }

        /// <summary>
        /// Turns speed into a lesson count: 1440 or more means maxLesson, otherwise integer
        /// division by wordsCountEachLesson. Example: speed 18 with 6 words per lesson allows 3
        /// lessons, and 17 allows 2.
        /// </summary>
        public int GetMaxSpeed()
        {
            var speed = GetLearnSpeed();
            if (speed >= 1440)
            {
                return _configProxy.maxLesson;
            }

            return speed / _configProxy.wordsCountEachLesson;
        }

        /// <summary>
        /// VIPs count every lesson learned today. Others count only lessons above the free maximum,
        /// so free lessons never use up the daily allowance. Example: free maximum 5, today's
        /// lessons [4, 6, 7] and maxSpeed 2 give a count of 2, so the limit is reached.
        /// </summary>
        public bool IsReachLimit()
        {
            var maxSpeed = GetMaxSpeed();
            var learnedLesson = _extensionDataProxy.TodayNewLearnedLessons(true);
            if (IsVip())
            {
                return learnedLesson.lessons.Count >= maxSpeed;
            }

            var count = 0;
            for (var i = 0; i < learnedLesson.lessons.Count; i++)
            {
                if (learnedLesson.lessons[i] > GetFreeMaxCheckpointNum())
                {
                    count++;
                }
            }

            return count >= maxSpeed;
        }

        /// <summary>
        /// Only a signed-in VIP baby can hit the limit through this method. Everyone else gets
        /// false, even when IsReachLimit alone would report true.
        /// </summary>
        public bool IsReachLessonLimit()
        {
            var isReach = false;
            if (IsLoginBaby() && IsVip())
            {
                isReach = IsReachLimit();
            }

            return isReach;
        }

        /// <summary>
        /// 是否已学完全部课程
        /// </summary>
        public bool IsAllFinishLearn()
        {
            // Past maxLesson + 1 this getter also writes: learnedState becomes 2 and the game data
            // is saved. Example with maxLesson 500: lesson 501 counts only when chapter maxChapter
            // - 1 is in unlockBenBenMap, while lesson 502 saves and returns true.
            if (_gameDataProxy.IsLearnAll)
            {
                return true;
            }

            if (_commonDataProxy.CurrentLessonId <= _configProxy.maxLesson + 1)
            {
                return _commonDataProxy.CurrentLessonId > _configProxy.maxLesson &&
                       _gameDataProxy.GameData.unlockBenBenMap.Contains(_configProxy.maxChapter - 1);
            }

            _gameDataProxy.GameData.learnedState = 2;
            _gameDataProxy.Save();
            return true;
        }

        /// <summary>
        /// True only when none of the exemptions apply: a TV build, VIP membership, the stored read
        /// setting, or the baby's LearningHasRead flag.
        /// </summary>
        public bool CheckNeedLockRead()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                return false;
            }

            if (IsVip())
            {
                return false;
            }

            if (_stroageKeyProxy.GetHasSetRead())
            {
                return false;
            }

            if (_babyInfoProxy.LearningHasRead)
            {
                return false;
            }

            return true;
        }

        public bool IsLessonWithFeedbackProp(int lessonId)
        {
            return lessonId <= fillLesson;
        }

        public bool IsLessonFillCardImage(int lessonId)
        {
            return lessonId <= fillCardImageLesson;
        }

        /// <summary>
        /// Only connecting-course sessions can be repeats, and only when the current course (0
        /// treated as 1) is already marked finished.
        /// </summary>
        public bool RepeatPlay()
        {
            var isRepeat = false;
            if (isFromConnectCourse)
            {
                isRepeat = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>("StorageCCoursesDataProxy")
                    .GetCourseFinish(curEntryCourseId == 0 ? 1 : curEntryCourseId);
            }

            return isRepeat;
        }

        /// <summary>
        /// Parses the table's GameType text by enum member name. Enum.Parse throws if the text
        /// names no CheckpointGameType member.
        /// </summary>
        public CheckpointGameType GetCcourseGameType()
        {
            var gameType = (CheckpointGameType)Enum.Parse(typeof(CheckpointGameType),
                Finder.Get<Table.ConnectingCoursesData>(curEntryCourseId == 0 ? 1 : curEntryCourseId).GameType);
            Log.Info("当前幼小衔接课程新字巩固类型" + gameType, Color.yellow);
            return gameType;
        }

        /// <summary>
        /// Out-of-range word indexes fall back to the course's first lesson. Example: lessons [12,
        /// 13] with index 5 return 12.
        /// </summary>
        public int GetCheckpointId(int wordIndex)
        {
            var lessons = Finder.Get<Table.ConnectingCoursesData>(curEntryCourseId == 0 ? 1 : curEntryCourseId).Lesson;
            if (wordIndex < lessons.Length)
            {
                return lessons[wordIndex];
            }

            return lessons[0];
        }

        /// <summary>
        /// Only for a course already marked finished: every word of that course has its flower data
        /// reset to 0 in the connecting-courses store.
        /// </summary>
        public void ClearWordFlowerData()
        {
            if (AppCore.Facade.GetProxy<StorageCCoursesDataProxy>("StorageCCoursesDataProxy")
                .GetCourseFinish(curEntryCourseId == 0 ? 1 : curEntryCourseId))
            {
                var words = CcourseWords();
                for (var i = 0; i < words.Length; i++)
                {
                    AppCore.Facade.GetProxy<StorageCCoursesDataProxy>("StorageCCoursesDataProxy")
                        .SetWordFlowerData(words[i], 0);
                }
            }
        }

        public string[] CcourseWords()
        {
            // Returns a clone, so callers can reorder or change the array without altering the
            // table's word list.
            return (string[])Finder.Get<Table.ConnectingCoursesData>(curEntryCourseId == 0 ? 1 : curEntryCourseId)
                .Word.Clone();
        }

        public int StrokesColorIndex()
        {
            return Finder.Get<Table.ConnectingCoursesData>(curEntryCourseId == 0 ? 1 : curEntryCourseId).ColorIndex;
        }

        /// <summary>
        /// Compares the course's example character with the given word using string Equals, so the
        /// match is exact and ordinal.
        /// </summary>
        public bool IsExamplecharacter(string word)
        {
            return Finder.Get<Table.ConnectingCoursesData>(curEntryCourseId == 0 ? 1 : curEntryCourseId)
                .Examplecharacter.Equals(word);
        }

        public void LoadConnectingCourseScene()
        {
            // The connecting-course scene is loaded into the Main project with the course-scene
            // segments and no callbacks.
            AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadScene(
                "connectingcourses.seg/connectingcourses.unity",
                AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy").GetCourseScenseSegmentName().ToArray(),
                ProjectID.Main, null, null);
        }

        public ConfigProxy Config => _configProxy;

        public StroageKeyProxy KeyProxy => _stroageKeyProxy;

        public StorageAccountDataProxy AccountData => _accountDataProxy;

        public void SetCurrentCheckpointId(int checkpoint)
        {
            CurrentCheckpointId = checkpoint;
        }

        public void SetShowParentCenterInfix(bool isShow)
        {
            IsShowParentCenterInfix = isShow;
        }

        /// <summary>
        /// 登录完成刷新场景
        /// </summary>
        public void RefreshScene()
        {
            // Leaves the loading, '__Launch__' and 'Welcome' scenes alone. Elsewhere, if
            // 'appcmd_need_refresh_scene' is registered as a command or as a notification, that
            // refresh is sent; otherwise the map is opened.
            var sceneName = _configProxy.GetActiveSceneName();
            if (sceneName == _configProxy.loadingSceneName || sceneName == "__Launch__" || sceneName == "Welcome")
            {
                Log.Info("不刷新场景: " + sceneName);
                return;
            }

            var isNeedRefresh = AppCore.Facade.HasCommand("appcmd_need_refresh_scene") ||
                                AppCore.Facade.HasRegisterNotificationName("appcmd_need_refresh_scene");
            Log.Info("登录完成刷新场景: " + sceneName + " 是否刷新当前场景 " + isNeedRefresh, Color.cyan);
            if (isNeedRefresh)
            {
                SendNotification("appcmd_need_refresh_scene");
                return;
            }

            SendNotification("appcmd_open_map");
        }

        /// <summary>
        /// Acts only when the active scene's name contains 'StoryMap'. Coming from the parent
        /// center it updates account info instead of refreshing the scene.
        /// </summary>
        public void RefreshMapScene(bool isOpenParentCenter)
        {
            var sceneName = _configProxy.GetActiveSceneName();
            Log.Info("bblog 当前场景：" + sceneName + " 是否家长中心 " + isOpenParentCenter);
            if (!sceneName.Contains("StoryMap"))
            {
                return;
            }

            if (isOpenParentCenter)
            {
                SendNotification("appcmd_update_account_info");
                return;
            }

            SendNotification("appcmd_need_refresh_scene");
        }

        /// <summary>
        /// Gift checkpoints stay visible while the checkpoint is at or ahead of the current lesson.
        /// Sprite checkpoints stay visible until that sprite has been obtained.
        /// </summary>
        public bool IsDisplay(CheckpointConfigData data)
        {
            if (data.IsGift())
            {
                return data.Checkpoint >= _commonDataProxy.CurrentLessonId;
            }

            return !_commonDataProxy.HasGotSprite(data.SpriteOrGiftID);
        }

        /// <summary>
        /// 测试关卡之前的课程是否已完成
        /// </summary>
        public bool CheckIsFinishedBeforeTesting(int checkpointID)
        {
            // Example: with current lesson 10 and checkpoint 10, the answer is true when lesson 9
            // is not a unit test. If lesson 9 is a unit test and 10 is beyond UnitLesson, the
            // answer comes from IsPassBeforeTestingCheckpoint(9).
            if (checkpointID <= 3)
            {
                return true;
            }

            if (_commonDataProxy.CurrentLessonId > checkpointID)
            {
                return true;
            }

            if (_commonDataProxy.CurrentLessonId == checkpointID &&
                !_configProxy.CheckIsUnitTest(_commonDataProxy.CurrentLessonId - 1))
            {
                return true;
            }

            if (checkpointID <= _extensionDataProxy.UnitLesson)
            {
                return true;
            }

            return IsPassBeforeTestingCheckpoint(checkpointID - 1);
        }

        public bool IsPassBeforeTestingCheckpoint(int checkpointId)
        {
            // Ids below 3 and the ids 6 and 7 pass outright. From 8 to 508 the id is walked down
            // to the nearest value where id + 1 is a multiple of 3, and 509 maps to 506. Example:
            // 10 becomes 8, 14 stays 14, 16 becomes 14.
            if (checkpointId < 3 || checkpointId > 5 && checkpointId < 8)
            {
                return true;
            }

            if (checkpointId > 7 && checkpointId < 509)
            {
                while ((checkpointId + 1) % 3 != 0)
                {
                    checkpointId--;
                }
            }
            else if (checkpointId == 509)
            {
                checkpointId = 506;
            }

            // The test at that id counts as passed when its three preceding courses were all
            // skipped, or when stored test data exists for it.
            if (TestCanSkip(checkpointId))
            {
                return true;
            }

            return _lessonTaskDataProxy.GetTestData(checkpointId) != null;
        }

        /// <summary>
        /// Checks the three ids ending at checkpointId. Example: 14 checks 14, 13 and 12, and any
        /// one not skipped gives false.
        /// </summary>
        public bool TestCanSkip(int checkpointId)
        {
            for (var i = checkpointId; i > checkpointId - 3; i--)
            {
                if (!_commonDataProxy.IsSkipCourse(i))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Identical test to IsInFreeCheckpoint: the current checkpoint must not exceed the free
        /// maximum.
        /// </summary>
        public bool CheckIsFreeLesson()
        {
            return CurrentCheckpointId <= GetFreeMaxCheckpointNum();
        }

        /// <summary>
        /// Reads the stored type and, with isNeedReset, consumes it. The stored type becomes None
        /// after being returned, so a second consuming read gets None.
        /// </summary>
        public EntranceType GetEnterType(bool isNeedReset)
        {
            var entranceType = _entranceType;
            if (isNeedReset)
            {
                _entranceType = EntranceType.None;
            }

            return entranceType;
        }

        public void SetEnterType(EntranceType entranceType)
        {
            _entranceType = entranceType;
        }

        /// <summary>
        /// Records the entrance type before starting the load, so GetEnterType already sees it
        /// while the scene is loading.
        /// </summary>
        public void EnterScene(EntranceType entranceType, string scenePath, string[] segments,
            ProjectID project = ProjectID.Main, Action successCallback = null, Action failCallback = null)
        {
            _entranceType = entranceType;
            AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy")
                .LoadScene(scenePath, segments, project, successCallback, failCallback);
        }

        /// <summary>
        /// Local flower, review and learned-word records are updated first. The lesson task proxy
        /// then records the word and is handed both callbacks.
        /// </summary>
        public void FinishWord(int checkPoint, string character, int flowerSum, int exerciseCount,
            Action successCallBack, Action failCallback)
        {
            _gameDataProxy.AddSpriteBall(flowerSum, true);
            _extensionDataProxy.AddOldReviewWord(character, true);
            _commonDataProxy.AddLearnedWord(character, true);
            _lessonTaskDataProxy.FinishWord(checkPoint, character, flowerSum, exerciseCount, successCallBack,
                failCallback);
        }

        /// <summary>
        /// A gift that has been drawn saves its own data and the flower bonus is ignored. Without a
        /// draw, a nonzero flower count is added instead. Both paths then save checkpoint data.
        /// </summary>
        public void GiftGameCheckpointFinish(GiftDraw draw, int flower, Action saveCallback)
        {
            if (draw != null && draw.HasDraw)
            {
                draw.SaveData(false);
            }
            else if (flower != 0)
            {
                _gameDataProxy.AddSpriteBall(flower, false);
            }

            SaveCheckpointData(saveCallback);
        }

        /// <summary>
        /// Flowers are added only when nonzero, the sprite is recorded, and then the shared
        /// checkpoint save runs.
        /// </summary>
        public void SpriteGameCheckpointFinish(string spriteId, int flower, Action saveCallback)
        {
            if (flower != 0)
            {
                _gameDataProxy.AddSpriteBall(flower, false);
            }

            _commonDataProxy.AddSprite(spriteId, false);
            SaveCheckpointData(saveCallback);
        }

        /// <summary>
        /// 保存关卡完成数据
        /// </summary>
        public void SaveCheckpointData(Action saveCallback)
        {
            // Checkpoints above maxLesson are ignored entirely, including the callback, which then
            // is never invoked.
            var checkpoint = CurrentCheckpointId;
            if (checkpoint > _configProxy.maxLesson)
            {
                return;
            }

            // Both the 'new progress' argument and isFirstFinishLearned are decided from
            // CurrentLessonId before FinishLesson runs, so they use the value held before this
            // checkpoint was finished.
            _extensionDataProxy.RecordLearnedLessonsOnFinish(checkpoint,
                checkpoint >= _commonDataProxy.CurrentLessonId, false);
            if (checkpoint == _commonDataProxy.CurrentLessonId)
            {
                isFirstFinishLearned = true;
            }

            _commonDataProxy.FinishLesson(checkpoint, false);
            if (isFromConnectCourse)
            {
                AppCore.Facade.GetProxy<StorageCCoursesDataProxy>("StorageCCoursesDataProxy")
                    .SetStudyCourseData(new StudyCourse(curEntryCourseId, new CStepInfo(1, true)));
            }
            else
            {
                _lessonTaskDataProxy.FinishLessonTask(checkpoint, DailyTaskType.新字巩固, null, null);
            }

            // Builds a play record of CourseType 1 for this checkpoint. It holds the task's total
            // practice frequency and only those lesson words already marked learned.
            var playData = new CoursePlayData() { CourseNo = checkpoint, CourseType = 1 };
            var taskData = _lessonTaskDataProxy.GetTaskData(checkpoint, true);
            playData.CourseLearnData.PractiseCount = taskData.GetTotalFreq();
            var words = _tableDataProxy.GetLessonWords(checkpoint);
            for (var i = 0; i < words.Length; i++)
            {
                if (_commonDataProxy.IsLearnedWord(words[i]))
                {
                    playData.CourseLearnData.WordCourseData.Add(new WordCourseInfo(words[i]));
                }
            }

            // The play data is added first, then the four stores are saved, then the native side
            // is asked to check and send game data, and only then is the callback invoked.
            AppCore.Facade.GetProxy<PlayDataProxy>("PlayDataProxy").AddPlayData(playData, true);
            _commonDataProxy.Save();
            _gameDataProxy.Save();
            _guideDataProxy.Save();
            _extensionDataProxy.Save();
            AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
            saveCallback?.Invoke();
        }

        #endregion

        #region 精灵岛相关

        /// <summary>
        /// Data already at version 2060 only gets the seed cart check. The seed conversion runs
        /// only for older versions, which are then marked 2060.
        /// </summary>
        public void CheckVirsion()
        {
            Log.Info($"检查版本{_newHomelandDataProxy.NewHomelandData.virsion}", Color.green);
            if (_newHomelandDataProxy.NewHomelandData.virsion == 2060)
            {
                CheckUnlockPlantingCar();
                return;
            }

            // The version mark is set before the conversion and saved after it, so this single
            // Save also persists the seed entries the conversion adds to the new homeland store.
            _newHomelandDataProxy.NewHomelandData.virsion = 2060;
            OldToNewHouseSeedData();
            _newHomelandDataProxy.Save();
        }

        /// <summary>
        /// The flag in the new store wins. Otherwise completion is taken from the old homeland data
        /// or inferred from an unlocked default building; in both cases the new flag is set and
        /// saved, so later calls return at the first check.
        /// </summary>
        public bool HlHasFirstEnterMapSceneGuide()
        {
            if (_newHomelandDataProxy.NewHomelandData.hasFirstEnterMapSceneGuide == 1)
            {
                return true;
            }

            if (_homelandDataProxy.HomelandData.hasFirstEnterMapSceneGuide)
            {
                Log.Info("旧数据引导过了 直接过");
                _newHomelandDataProxy.NewHomelandData.hasFirstEnterMapSceneGuide = 1;
                _newHomelandDataProxy.Save();
                return true;
            }

            if (HlCheckDefaultGuideBuildingUnlock())
            {
                _newHomelandDataProxy.NewHomelandData.hasFirstEnterMapSceneGuide = 1;
                _newHomelandDataProxy.Save();
                return true;
            }

            return false;
        }

        public void HlCompleteFirstEnterMapSceneGuide()
        {
            _newHomelandDataProxy.NewHomelandData.hasFirstEnterMapSceneGuide = 1;
            _newHomelandDataProxy.Save();
        }

        /// <summary>
        /// The new-store flag uses 1 for done; any other value, including 0, means the guide is
        /// still pending.
        /// </summary>
        public bool HlHasPostSpriteToAtlasGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.hasPostSpriteToAtlasGuide == 1;
        }

        public void CompletePostSpriteToAtlasGuide()
        {
            _newHomelandDataProxy.NewHomelandData.hasPostSpriteToAtlasGuide = 1;
            _newHomelandDataProxy.Save();
        }

        public int HlGetFlowerCount()
        {
            return _gameDataProxy.SpriteBall;
        }

        public bool HlCheckFlowerIsEnough(int count)
        {
            return _gameDataProxy.SpriteBall >= count;
        }

        /// <summary>
        /// Adds flowers and saves the game data immediately, unlike checkpoint completion, which
        /// defers the save to SaveCheckpointData.
        /// </summary>
        public void HlAddFlower(int count)
        {
            _gameDataProxy.AddSpriteBall(count, false);
            _gameDataProxy.Save();
        }

        /// <summary>
        /// Reduces through the game data store and saves at once. Checking whether enough flowers
        /// remain is left to HlCheckFlowerIsEnough.
        /// </summary>
        public void HlReduceFlower(int count)
        {
            _gameDataProxy.ReduceSpriteBall(count);
            _gameDataProxy.Save();
        }

        /// <summary>
        /// Syncs the flag in both directions between the old and new homeland stores: an old true
        /// is copied into the new store, and a completed new flag is copied back into the old one.
        /// </summary>
        public void RefreshFlowerNotEnouthGuide()
        {
            if (_newHomelandDataProxy.NewHomelandData.hasFlowerNotEnouthGuide == 0)
            {
                if (_homelandDataProxy.HomelandData.hasFlowerNotEnouthGuide)
                {
                    Log.Info("初始化刷新 hasFlowerNotEnouthGuide 旧版本已经引导过 同步 过来");
                    HlCompleteFlowerNotEnouthGuide();
                }
            }
            else if (!_homelandDataProxy.HomelandData.hasFlowerNotEnouthGuide)
            {
                Log.Info("初始化刷新 hasFlowerNotEnouthGuide 旧版本h还没引导过 同步过去");
                _homelandDataProxy.HomelandData.hasFlowerNotEnouthGuide = true;
                _homelandDataProxy.Save();
            }
        }

        /// <summary>
        /// Performs the same two-way sync as RefreshFlowerNotEnouthGuide, and returns whether
        /// either store already had the guide completed.
        /// </summary>
        public bool HlHasFlowerNotEnouthGuide()
        {
            if (_newHomelandDataProxy.NewHomelandData.hasFlowerNotEnouthGuide == 0)
            {
                if (_homelandDataProxy.HomelandData.hasFlowerNotEnouthGuide)
                {
                    Log.Info("hasFlowerNotEnouthGuide 旧版本已经引导过 同步 过来");
                    HlCompleteFlowerNotEnouthGuide();
                    return true;
                }

                return false;
            }

            if (!_homelandDataProxy.HomelandData.hasFlowerNotEnouthGuide)
            {
                Log.Info("hasFlowerNotEnouthGuide 旧版本h还没引导过 同步过去");
                _homelandDataProxy.HomelandData.hasFlowerNotEnouthGuide = true;
                _homelandDataProxy.Save();
            }

            return true;
        }

        public void HlCompleteFlowerNotEnouthGuide()
        {
            _newHomelandDataProxy.NewHomelandData.hasFlowerNotEnouthGuide = 1;
            _newHomelandDataProxy.Save();
        }

        /// <summary>
        /// A linear scan of obtained sprites comparing spriteID with ordinal string equality.
        /// </summary>
        public bool CheckIsTargetSpriteGet(string spriteId)
        {
            var gotSprites = _commonDataProxy.GotSprites;
            for (var i = 0; i < gotSprites.Count; i++)
            {
                if (gotSprites[i].spriteID == spriteId)
                {
                    return true;
                }
            }

            return false;
        }

        public int HlGetGotSpriteCount()
        {
            return _commonDataProxy.GotSprites.Count;
        }

        /// <summary>
        /// Returns a new list of ids, so callers can change it without affecting the stored sprite
        /// records.
        /// </summary>
        public List<string> HlGetGotSprite()
        {
            var gotSprites = _commonDataProxy.GotSprites;
            var spriteIds = new List<string>();
            for (var i = 0; i < gotSprites.Count; i++)
            {
                spriteIds.Add(gotSprites[i].spriteID);
            }

            return spriteIds;
        }

        public List<string> HlOnlyGetNewGetSprite()
        {
            return _commonDataProxy.OnlyGetNewGetSprites();
        }

        public List<string> HlGetNewGetSprite()
        {
            return _commonDataProxy.GetNewGetSprites();
        }

        public void HlSetAllSpriteUnNew()
        {
            _commonDataProxy.SetAllSpriteUnNew();
        }

        /// <summary>
        /// 获取精灵岛地图上展示的精灵（最多8个）
        /// </summary>
        public List<string> HlGetMainlandSprite()
        {
            // With no saved map sprites, it first seeds them from obtained sprites that are not
            // newly obtained. The loop stops once the list exceeds 8, so nine can be stored. Saved
            // entries no longer among the obtained sprites are removed and persisted, and the
            // returned copy is trimmed to eight.
            var gotSprites = HlGetGotSprite();
            if (_commonDataProxy.MapSceneSprites.Count == 0 && _commonDataProxy.GotSprites.Count > 0)
            {
                for (var i = 0; i < _commonDataProxy.GotSprites.Count; i++)
                {
                    if (!_commonDataProxy.GotSprites[i].isNewGet)
                    {
                        _commonDataProxy.MapSceneSprites.Add(_commonDataProxy.GotSprites[i].spriteID);
                    }

                    if (_commonDataProxy.MapSceneSprites.Count > 8)
                    {
                        break;
                    }
                }

                _commonDataProxy.Save();
            }

            // The check below runs over a copy, so removing stale ids does not disturb the loop
            // over the stored list.
            var sprites = new List<string>(_commonDataProxy.MapSceneSprites);
            var isChanged = false;
            for (var i = 0; i < _commonDataProxy.MapSceneSprites.Count; i++)
            {
                if (!gotSprites.Contains(_commonDataProxy.MapSceneSprites[i]))
                {
                    Log.Info(_commonDataProxy.MapSceneSprites[i] + ": 场景数据有 但是解锁数据没有 做个保护", Color.green);
                    sprites.Remove(_commonDataProxy.MapSceneSprites[i]);
                    isChanged = true;
                }
            }

            if (isChanged)
            {
                HlSetMainlandSprite(sprites);
            }

            // Trimming removes from the front and keeps the last eight. Only the returned list is
            // trimmed, so the stored list can still hold more than eight.
            if (sprites.Count > 8)
            {
                var removeCount = sprites.Count - 8;
                for (var i = 0; i < removeCount; i++)
                {
                    sprites.RemoveAt(0);
                }
            }

            return sprites;
        }

        /// <summary>
        /// Replaces the stored list's contents in place, one add per id, and saves the common data
        /// once at the end.
        /// </summary>
        public void HlSetMainlandSprite(List<string> sprites)
        {
            _commonDataProxy.MapSceneSprites.Clear();
            for (var i = 0; i < sprites.Count; i++)
            {
                _commonDataProxy.MapSceneSprites.Add(sprites[i]);
                Log.Info("更新精灵岛地图精灵：" + sprites[i]);
            }

            _commonDataProxy.Save();
        }

        public List<string> GetHasPostSprite()
        {
            return _newHomelandDataProxy.NewHomelandData.hasPostSpriteId;
        }

        /// <summary>
        /// Adds the sprite id only when it is not already listed. The save is left to the caller
        /// when isSave is false.
        /// </summary>
        public void UpdateHasPostSprite(string spriteId, bool isSave)
        {
            if (!_newHomelandDataProxy.NewHomelandData.hasPostSpriteId.Contains(spriteId))
            {
                _newHomelandDataProxy.NewHomelandData.hasPostSpriteId.Add(spriteId);
            }

            if (isSave)
            {
                _newHomelandDataProxy.Save();
            }
        }

        /// <summary>
        /// 精灵之家 and 挑战塔 swap their prices depending on IsDefaultChallengeTower: the default
        /// building costs 3 and the other costs 10. 公园 costs 45, 超市 costs 60, and any other type
        /// costs 0.
        /// </summary>
        public int HlGetBuildingPrice(HlBuildingType buildingType)
        {
            switch (buildingType)
            {
                case HlBuildingType.公园:
                    return 45;
                case HlBuildingType.超市:
                    return 60;
                case HlBuildingType.精灵之家:
                    if (AppCore.Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy").IsDefaultChallengeTower)
                    {
                        return 10;
                    }

                    return 3;
                case HlBuildingType.挑战塔:
                    if (AppCore.Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy").IsDefaultChallengeTower)
                    {
                        return 3;
                    }

                    return 10;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Iterates the enum range 公园 through 挑战塔 by numeric value. Each type in that range needs a
        /// record, and the first record of each type must be unlocked; a missing record or a locked
        /// first record returns false.
        /// </summary>
        public bool HlIsAllBuildingUnlock()
        {
            for (var type = HlBuildingType.公园; type <= HlBuildingType.挑战塔; type++)
            {
                var hasData = false;
                for (var i = 0; i < _commonDataProxy.BuildingDatas.Count; i++)
                {
                    if (_commonDataProxy.BuildingDatas[i].type == type)
                    {
                        hasData = true;
                        if (!_commonDataProxy.BuildingDatas[i].isLock)
                        {
                            break;
                        }

                        return false;
                    }
                }

                if (!hasData)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Repairs building data first, then returns the unlocked buildings except 餐厅, 浴室, 照相馆 and
        /// 厕所. The returned objects are the stored instances themselves.
        /// </summary>
        public List<HomelandBuildData> HlGetAllUnlockBuildingData()
        {
            RefreshBuildingData();
            var buildDatas = new List<HomelandBuildData>();
            for (var i = 0; i < _commonDataProxy.BuildingDatas.Count; i++)
            {
                var buildData = _commonDataProxy.BuildingDatas[i];
                if (buildData.type != HlBuildingType.餐厅 && buildData.type != HlBuildingType.浴室 &&
                    buildData.type != HlBuildingType.照相馆 && buildData.type != HlBuildingType.厕所 &&
                    !buildData.isLock)
                {
                    buildDatas.Add(buildData);
                }
            }

            return buildDatas;
        }

        /// <summary>
        /// 修正建筑解锁数据
        /// </summary>
        public void RefreshBuildingData()
        {
            // Three repairs in order. An unlocked 餐厅 without any default-building record gets an
            // unlocked default building. A completed first-entry guide with a locked default
            // building unlocks it. An unlocked default building makes sure 餐厅 exists and is
            // unlocked.
            var isChanged = false;
            var defaultBuilding = HlBuildingType.精灵之家;
            if (AppCore.Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy").IsDefaultChallengeTower)
            {
                defaultBuilding = HlBuildingType.挑战塔;
            }

            for (var i = 0; i < _commonDataProxy.BuildingDatas.Count; i++)
            {
                if (_commonDataProxy.BuildingDatas[i].type == HlBuildingType.餐厅 &&
                    !_commonDataProxy.BuildingDatas[i].isLock)
                {
                    // This checks only that some default-building record exists, not its lock
                    // state; a locked one is handled by the second repair below.
                    if (!_commonDataProxy.BuildingDatas.Exists(x => x.type == defaultBuilding))
                    {
                        Log.Info($"解锁餐厅 但{defaultBuilding}未解锁 => 同步解锁{defaultBuilding}");
                        var buildData = new HomelandBuildData(defaultBuilding);
                        buildData.isLock = false;
                        _commonDataProxy.AddBuild(buildData);
                        isChanged = true;
                        _commonDataProxy.Save();
                    }
                }
            }

            // HlHasFirstEnterMapSceneGuide can itself write and save the new homeland store while
            // answering this check.
            if (HlHasFirstEnterMapSceneGuide() && HlCheckIsTargetBuildingLockState(defaultBuilding))
            {
                Log.Info($"修正数据 引导过了但是{defaultBuilding}锁住了 修修修修修");
                HlAddUnlockBuilding(defaultBuilding);
            }

            // The loop ends at the first unlocked default-building record, whether or not 餐厅 had
            // to be changed or created.
            for (var i = 0; i < _commonDataProxy.BuildingDatas.Count; i++)
            {
                if (_commonDataProxy.BuildingDatas[i].type == defaultBuilding &&
                    !_commonDataProxy.BuildingDatas[i].isLock)
                {
                    var hasRestaurant = false;
                    for (var j = 0; j < _commonDataProxy.BuildingDatas.Count; j++)
                    {
                        if (_commonDataProxy.BuildingDatas[j].type == HlBuildingType.餐厅)
                        {
                            hasRestaurant = true;
                            if (!_commonDataProxy.BuildingDatas[j].isLock)
                            {
                                break;
                            }

                            _commonDataProxy.BuildingDatas[j].isLock = false;
                            isChanged = true;
                            break;
                        }
                    }

                    if (hasRestaurant)
                    {
                        break;
                    }

                    var restaurant = new HomelandBuildData(HlBuildingType.餐厅);
                    restaurant.isLock = false;
                    isChanged = true;
                    _commonDataProxy.AddBuild(restaurant);
                    break;
                }
            }

            if (isChanged)
            {
                _commonDataProxy.Save();
            }
        }

        /// <summary>
        /// True when any building record is an unlocked 餐厅 or an unlocked default building, checked
        /// record by record in list order.
        /// </summary>
        public bool HlCheckDefaultGuideBuildingUnlock()
        {
            var defaultBuilding = HlBuildingType.精灵之家;
            if (AppCore.Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy").IsDefaultChallengeTower)
            {
                defaultBuilding = HlBuildingType.挑战塔;
            }

            Log.Info($"当前默认引导解锁建筑为：{defaultBuilding}");
            for (var i = 0; i < _commonDataProxy.BuildingDatas.Count; i++)
            {
                if (_commonDataProxy.BuildingDatas[i].type == HlBuildingType.餐厅 &&
                    !_commonDataProxy.BuildingDatas[i].isLock)
                {
                    Log.Info("解锁过餐厅了  引导直接过");
                    return true;
                }

                if (_commonDataProxy.BuildingDatas[i].type == defaultBuilding &&
                    !_commonDataProxy.BuildingDatas[i].isLock)
                {
                    Log.Info($"解锁{defaultBuilding}过了  引导直接过");
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A type with no record counts as locked; otherwise the lock state of the first matching
        /// record is returned.
        /// </summary>
        public bool HlCheckIsTargetBuildingLockState(HlBuildingType type)
        {
            for (var i = 0; i < _commonDataProxy.BuildingDatas.Count; i++)
            {
                if (_commonDataProxy.BuildingDatas[i].type == type)
                {
                    return _commonDataProxy.BuildingDatas[i].isLock;
                }
            }

            return true;
        }

        /// <summary>
        /// An existing record is unlocked in place and a copy goes into the temporary build data. A
        /// missing type gets a new record built from the type, with no explicit unlock. Only the
        /// new-record path sends the game-data check notification.
        /// </summary>
        public void HlAddUnlockBuilding(HlBuildingType type)
        {
            for (var i = 0; i < _commonDataProxy.BuildingDatas.Count; i++)
            {
                if (_commonDataProxy.BuildingDatas[i].type == type)
                {
                    _commonDataProxy.BuildingDatas[i].isLock = false;
                    _commonDataProxy.AddTempBuildData(new HomelandBuildData(_commonDataProxy.BuildingDatas[i]));
                    CheckRestaurant(type);
                    _commonDataProxy.Save();
                    return;
                }
            }

            var buildData = new HomelandBuildData(type);
            _commonDataProxy.AddBuild(buildData);
            CheckRestaurant(type);
            _commonDataProxy.Save();
            SendNotification("nativeloginmanagercmds_check_send_game_data");
        }

        /// <summary>
        /// Acts only for 精灵之家. It first ensures the wardrobe tool without gating or saving, then
        /// unlocks the first 餐厅 record or adds a new 餐厅 record. The caller performs the save
        /// afterwards.
        /// </summary>
        private void CheckRestaurant(HlBuildingType type)
        {
            if (type == HlBuildingType.精灵之家)
            {
                CheckIsNeedForceUnlockData(false, false);
                for (var i = 0; i < _commonDataProxy.BuildingDatas.Count; i++)
                {
                    if (_commonDataProxy.BuildingDatas[i].type == HlBuildingType.餐厅)
                    {
                        _commonDataProxy.BuildingDatas[i].isLock = false;
                        _commonDataProxy.AddTempBuildData(new HomelandBuildData(_commonDataProxy.BuildingDatas[i]));
                        return;
                    }
                }

                var restaurant = new HomelandBuildData(HlBuildingType.餐厅);
                _commonDataProxy.AddBuild(restaurant);
            }
        }

        /// <summary>
        /// At the maximum lesson, grants every missing tool of each listed category with
        /// ToolGetType 2, plus the cake and candy gift tools. Each grant skips its own save, and
        /// the common data is saved once if any category reported a change.
        /// </summary>
        public void HlCheckIsAllLearnedAccount()
        {
            var currentLessonId = _commonDataProxy.CurrentLessonId;
            var changeCount = 0;
            if (_configProxy.IsMaxLesson(currentLessonId))
            {
                Log.Info("全解锁账号 判断是否作弊解锁礼物盒道具");
                changeCount += HlSetAllToolUnlock(HlBuildingType.蛋糕店, false);
                changeCount += HlSetAllToolUnlock(HlBuildingType.糖果屋, false);
                changeCount += HlSetAllParkToolUnlock(2, false);
                changeCount += HlSetAllHouseToolUnlock(2, false);
                changeCount += HlSetAllSuperMarketToolUnlock(2, false);
                changeCount += HlSetAllWardrobeToolUnlock(2, false);
            }

            if (changeCount > 0)
            {
                _commonDataProxy.Save();
            }
        }

        /// <summary>
        /// Normally skipped until the default guide building is unlocked. CheckRestaurant passes
        /// false for both arguments, which bypasses that gate and leaves the save to the caller.
        /// </summary>
        public void CheckIsNeedForceUnlockData(bool isNeedCheckSprite = true, bool isNeedSave = true)
        {
            var changeCount = 0;
            if (isNeedCheckSprite && !HlCheckDefaultGuideBuildingUnlock())
            {
                return;
            }

            if (!CheckToolIsUnLock(HlToolDes.卧室_家具_衣柜, false))
            {
                Log.Info("检测到衣柜没解锁 解锁一下");
                AddUnlockToolData(HlToolDes.卧室_家具_衣柜.ToString(), HlToolType.精灵之家道具, false, false, false);
                changeCount++;
            }

            if (changeCount > 0 && isNeedSave)
            {
                _commonDataProxy.Save();
            }
        }

        /// <summary>
        /// Lists HlToolData gift tools and non-ignored house tools with ToolGetType 2 that have no
        /// unlocked entry. Matching compares the enum name of each unlocked tool with the table ID
        /// string.
        /// </summary>
        public List<string> HlGetAllLockGiftTool()
        {
            var lockTools = new List<string>();
            var table = Finder.All<Table.HlToolData>();
            for (var i = 0; i < table.Count; i++)
            {
                if (table[i].IsGiftTool &&
                    !_commonDataProxy.UnlockToolDatas.Exists(x => x.toolEnum.ToString() == table[i].ID))
                {
                    lockTools.Add(table[i].ID);
                }
            }

            var houseToolTable = Finder.All<Table.HlSpriteHouseTool>();
            for (var i = 0; i < houseToolTable.Count; i++)
            {
                if (houseToolTable[i].Ignore == 0 && houseToolTable[i].ToolGetType == 2 &&
                    !_commonDataProxy.UnlockToolDatas.Exists(x => x.toolEnum.ToString() == houseToolTable[i].ID))
                {
                    lockTools.Add(houseToolTable[i].ID);
                }
            }

            return lockTools;
        }

        /// <summary>
        /// Same kind of scan as the gift list, limited to non-ignored house tools with ToolGetType
        /// 3.
        /// </summary>
        public List<string> HlGetAllLockTowerTool()
        {
            var lockTools = new List<string>();
            var houseToolTable = Finder.All<Table.HlSpriteHouseTool>();
            for (var i = 0; i < houseToolTable.Count; i++)
            {
                if (houseToolTable[i].Ignore == 0 && houseToolTable[i].ToolGetType == 3)
                {
                    if (!_commonDataProxy.UnlockToolDatas.Exists(x => x.toolEnum.ToString() == houseToolTable[i].ID))
                    {
                        lockTools.Add(houseToolTable[i].ID);
                    }
                }
            }

            return lockTools;
        }

        /// <summary>
        /// The result is 1 when any gift tool was missing, even if no missing tool belonged to the
        /// requested building. Only IDs containing '蛋糕店' are added for 蛋糕店, and only IDs containing
        /// '糖果乐园' for 糖果屋.
        /// </summary>
        public int HlSetAllToolUnlock(HlBuildingType type, bool isSave = true)
        {
            var result = 0;
            var table = Finder.All<Table.HlToolData>();
            for (var i = 0; i < table.Count; i++)
            {
                if (table[i].IsGiftTool)
                {
                    if (!_commonDataProxy.UnlockToolDatas.Exists(x => x.toolEnum.ToString() == table[i].ID))
                    {
                        result = 1;
                        var toolData = new HomelandToolData();
                        toolData.toolEnum = ChineseCharacterUtility.GetEnumByString<HlToolDes>(table[i].ID);
                        if (table[i].ID.Contains("蛋糕店"))
                        {
                            toolData.toolType = HlToolType.蛋糕碗类;
                        }
                        else if (table[i].ID.Contains("糖果乐园"))
                        {
                            toolData.toolType = HlToolType.糖果乐园球类;
                        }

                        toolData.isNewGet = true;
                        toolData.isNewGetForMap = true;
                        toolData.isNewShow = true;
                        if (type == HlBuildingType.蛋糕店 && toolData.toolType == HlToolType.蛋糕碗类)
                        {
                            Log.Info($"====== 作弊解锁：{toolData.toolEnum} ======");
                            _commonDataProxy.AddToolData(toolData);
                        }

                        if (type == HlBuildingType.糖果屋 && toolData.toolType == HlToolType.糖果乐园球类)
                        {
                            Log.Info($"====== 作弊解锁：{toolData.toolEnum} ======");
                            _commonDataProxy.AddToolData(toolData);
                        }
                    }
                }
            }

            if (isSave)
            {
                _commonDataProxy.Save();
            }

            return result;
        }

        /// <summary>
        /// Adds each missing, non-ignored house tool of the given ToolGetType as a 精灵之家道具 entry
        /// with isNewGet cleared, then syncs paired old and new entries without saving. The result
        /// is 1 when anything was added.
        /// </summary>
        public int HlSetAllHouseToolUnlock(int type, bool isSave = true)
        {
            var result = 0;
            var toolIds = new List<string>();
            var houseToolTable = Finder.All<Table.HlSpriteHouseTool>();
            for (var i = 0; i < houseToolTable.Count; i++)
            {
                if (houseToolTable[i].Ignore == 0)
                {
                    if (!_commonDataProxy.UnlockToolDatas.Exists(x => x.toolEnum.ToString() == houseToolTable[i].ID) &&
                        houseToolTable[i].ToolGetType == type)
                    {
                        toolIds.Add(houseToolTable[i].ID);
                        result = 1;
                    }
                }
            }

            for (var i = 0; i < toolIds.Count; i++)
            {
                var toolData = new HomelandToolData(HlToolType.精灵之家道具,
                    ChineseCharacterUtility.GetEnumByString<HlToolDes>(toolIds[i]), true, true);
                toolData.isNewGet = false;
                Log.Info($"====== 作弊解锁：{toolData.toolEnum} ======");
                _commonDataProxy.AddToolData(toolData);
            }

            RefreshUnlockToolDatas(false);
            if (isSave)
            {
                _commonDataProxy.Save();
            }

            return result;
        }

        /// <summary>
        /// Adds each missing, non-ignored supermarket tool of the given ToolGetType as a 超市道具 entry
        /// with isNewGet cleared. The result is 1 when anything was added.
        /// </summary>
        public int HlSetAllSuperMarketToolUnlock(int type, bool isSave = true)
        {
            var result = 0;
            var toolIds = new List<string>();
            var superMarketToolTable = Finder.All<Table.HlSuperMarketTool>();
            for (var i = 0; i < superMarketToolTable.Count; i++)
            {
                if (superMarketToolTable[i].Ignore == 0 && superMarketToolTable[i].ToolGetType == type)
                {
                    if (!_commonDataProxy.UnlockToolDatas.Exists(x => x.toolEnum.ToString() == superMarketToolTable[i].ID))
                    {
                        toolIds.Add(superMarketToolTable[i].ID);
                        result = 1;
                    }
                }
            }

            for (var i = 0; i < toolIds.Count; i++)
            {
                var toolData = new HomelandToolData(HlToolType.超市道具,
                    ChineseCharacterUtility.GetEnumByString<HlToolDes>(toolIds[i]), true, true);
                toolData.isNewGet = false;
                Log.Info($"====== 作弊解锁：{toolData.toolEnum} ======");
                _commonDataProxy.AddToolData(toolData);
            }

            RefreshUnlockToolDatas(false);
            if (isSave)
            {
                _commonDataProxy.Save();
            }

            return result;
        }

        /// <summary>
        /// Adds each missing, non-ignored park tool of the given ToolGetType as a 公园道具 entry with
        /// isNewGet cleared, with no pair sync afterwards.
        /// </summary>
        public int HlSetAllParkToolUnlock(int type, bool isSave = true)
        {
            var result = 0;
            var toolIds = new List<string>();
            var parkToolTable = Finder.All<Table.HlParkTool>();
            for (var i = 0; i < parkToolTable.Count; i++)
            {
                if (parkToolTable[i].Ignore == 0 && parkToolTable[i].ToolGetType == type)
                {
                    if (!_commonDataProxy.UnlockToolDatas.Exists(x => x.toolEnum.ToString() == parkToolTable[i].ID))
                    {
                        toolIds.Add(parkToolTable[i].ID);
                        result = 1;
                    }
                }
            }

            for (var i = 0; i < toolIds.Count; i++)
            {
                var toolData = new HomelandToolData(HlToolType.公园道具,
                    ChineseCharacterUtility.GetEnumByString<HlToolDes>(toolIds[i]), true, true);
                toolData.isNewGet = false;
                Log.Info($"====== 作弊解锁：{toolData.toolEnum} ======");
                _commonDataProxy.AddToolData(toolData);
            }

            if (isSave)
            {
                _commonDataProxy.Save();
            }

            return result;
        }

        /// <summary>
        /// Adds each missing, non-ignored wardrobe tool of the given ToolGetType as a 衣柜道具 entry
        /// with isNewGet cleared, with no pair sync afterwards.
        /// </summary>
        public int HlSetAllWardrobeToolUnlock(int type, bool isSave = true)
        {
            var result = 0;
            var toolIds = new List<string>();
            var wardrobeToolTable = Finder.All<Table.HlWardrobeTool>();
            for (var i = 0; i < wardrobeToolTable.Count; i++)
            {
                if (wardrobeToolTable[i].Ignore == 0 && wardrobeToolTable[i].ToolGetType == type)
                {
                    if (!_commonDataProxy.UnlockToolDatas.Exists(x => x.toolEnum.ToString() == wardrobeToolTable[i].ID))
                    {
                        toolIds.Add(wardrobeToolTable[i].ID);
                        result = 1;
                    }
                }
            }

            for (var i = 0; i < toolIds.Count; i++)
            {
                var toolData = new HomelandToolData(HlToolType.衣柜道具,
                    ChineseCharacterUtility.GetEnumByString<HlToolDes>(toolIds[i]), true, true);
                toolData.isNewGet = false;
                Log.Info($"====== 作弊解锁：{toolData.toolEnum} ======");
                _commonDataProxy.AddToolData(toolData);
            }

            if (isSave)
            {
                _commonDataProxy.Save();
            }

            return result;
        }

        public bool CheckIsGotTool(HlToolDes hlToolDes)
        {
            return _commonDataProxy.CheckIsGotTool(hlToolDes);
        }

        /// <summary>
        /// 添加解锁道具
        /// </summary>
        public void AddUnlockToolData(string toolName, HlToolType toolType, bool isSave = true, bool isNew = true,
            bool isNeedRefresh = true)
        {
            // Unlocking the new seed cart first unlocks the old seed cart, before the name is
            // validated. The name must parse as an HlToolDes member with matching case and must
            // not be 空位. A tool already owned is skipped.
            if (toolName.Equals(HlToolDes.种植区_新家具_种子车.ToString()))
            {
                UnlockOldPlantingCar();
            }

            var toolData = new HomelandToolData();
            if (!Enum.TryParse<HlToolDes>(toolName, false, out _))
            {
                Log.Error($"传入道具名：{toolName}  {toolType} 与设定枚举不符，检查");
                return;
            }

            if (toolName == HlToolDes.空位.ToString())
            {
                Log.Error($"传入道具名：{toolName}  {toolType} 与设定枚举不符，检查");
                return;
            }

            var toolDes = ChineseCharacterUtility.GetEnumByString<HlToolDes>(toolName);
            toolData.toolEnum = toolDes;
            toolData.toolType = toolType;
            if (CheckIsGotTool(toolDes))
            {
                Log.Info($"传入道具名：{toolName} {toolType} 已经有了 不再添加入数据", Color.red);
                return;
            }

            if (isNew)
            {
                toolData.isNewGetForMap = true;
                // With isNew, isNewGet is set only for tool types numbered below 5, while
                // isNewGetForMap and isNewShow are always set.
                toolData.isNewGet = (int)toolData.toolType < 5;
                toolData.isNewShow = true;
            }
            else
            {
                toolData.isNewGetForMap = false;
                toolData.isNewGet = false;
                toolData.isNewShow = false;
            }

            _commonDataProxy.AddToolData(toolData);
            Log.Info(
                $"新增抽取道具：{toolData.toolType}  {toolData.toolEnum}  {toolData.isNewGetForMap}  {toolData.isNewShow}",
                Color.green);
            if (isNeedRefresh)
            {
                RefreshUnlockToolDatas(false);
            }

            if (isSave)
            {
                _commonDataProxy.Save();
            }
        }

        /// <summary>
        /// For each food, soap or house tool, mirrors its flags onto the paired entry through
        /// CheckDataIsNeedUpdate. Count is re-read on every pass, so pair entries appended during
        /// the loop are visited too.
        /// </summary>
        public void RefreshUnlockToolDatas(bool isSave = true)
        {
            var changeCount = 0;
            for (var i = 0; i < _commonDataProxy.UnlockToolDatas.Count; i++)
            {
                var toolType = _commonDataProxy.UnlockToolDatas[i].toolType;
                if (toolType == HlToolType.餐厅食物类 || toolType == HlToolType.浴室肥皂类 ||
                    toolType == HlToolType.精灵之家道具)
                {
                    changeCount += CheckDataIsNeedUpdate(_commonDataProxy.UnlockToolDatas[i]);
                }
            }

            if (isSave && changeCount > 0)
            {
                _commonDataProxy.Save();
            }
        }

        /// <summary>
        /// 新旧版本对应道具数据同步
        /// </summary>
        private int CheckDataIsNeedUpdate(HomelandToolData data)
        {
            var result = 0;
            switch (data.toolEnum)
            {
                case HlToolDes.浴室_奶牛肥皂:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.洗澡区_沐浴用品_奶牛肥皂, data);
                    break;
                case HlToolDes.浴室_小狗肥皂:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.洗澡区_沐浴用品_小狗肥皂, data);
                    break;
                case HlToolDes.浴室_小鸭肥皂:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.洗澡区_沐浴用品_小鸭肥皂, data);
                    break;
                case HlToolDes.浴室_青蛙肥皂:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.洗澡区_沐浴用品_青蛙肥皂, data);
                    break;
                case HlToolDes.餐厅_辣椒:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.厨房_冰箱_辣椒, data);
                    break;
                case HlToolDes.餐厅_鸡蛋:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.厨房_冰箱_蛋, data);
                    break;
                case HlToolDes.餐厅_西红柿:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.厨房_冰箱_西红柿, data);
                    break;
                case HlToolDes.餐厅_草莓:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.厨房_冰箱_草莓, data);
                    break;
                case HlToolDes.浴室_小鱼肥皂:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.洗澡区_沐浴用品_小鱼肥皂, data);
                    break;
                case HlToolDes.浴室_企鹅沐浴露:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.洗澡区_沐浴用品_企鹅沐浴露, data);
                    break;
                case HlToolDes.浴室_小兔肥皂:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.洗澡区_沐浴用品_小兔肥皂, data);
                    break;
                case HlToolDes.浴室_鸭子沐浴露:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.洗澡区_沐浴用品_鸭子沐浴露, data);
                    break;
                case HlToolDes.浴室_章鱼沐浴露:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.洗澡区_沐浴用品_章鱼沐浴露, data);
                    break;
                case HlToolDes.浴室_狐狸肥皂:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.洗澡区_沐浴用品_狐狸肥皂, data);
                    break;
                case HlToolDes.浴室_海豹沐浴露:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.洗澡区_沐浴用品_海豹沐浴露, data);
                    break;
                case HlToolDes.浴室_长颈鹿肥皂:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.洗澡区_沐浴用品_长颈鹿肥皂, data);
                    break;
                case HlToolDes.浴室_新版小猪沐浴露:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.洗澡区_沐浴用品_新版小猪沐浴露, data);
                    break;
                case HlToolDes.浴室_河马肥皂:
                    result += CheckIsExit(HlToolType.精灵之家道具, HlToolDes.洗澡区_沐浴用品_河马肥皂, data);
                    break;
                case HlToolDes.厨房_冰箱_草莓:
                    result += CheckIsExit(HlToolType.餐厅食物类, HlToolDes.餐厅_草莓, data);
                    break;
                case HlToolDes.厨房_冰箱_辣椒:
                    result += CheckIsExit(HlToolType.餐厅食物类, HlToolDes.餐厅_辣椒, data);
                    break;
                case HlToolDes.厨房_冰箱_西红柿:
                    result += CheckIsExit(HlToolType.餐厅食物类, HlToolDes.餐厅_西红柿, data);
                    break;
                case HlToolDes.厨房_冰箱_蛋:
                    result += CheckIsExit(HlToolType.餐厅食物类, HlToolDes.餐厅_鸡蛋, data);
                    break;
                case HlToolDes.洗澡区_沐浴用品_小鱼肥皂:
                    result += CheckIsExit(HlToolType.浴室肥皂类, HlToolDes.浴室_小鱼肥皂, data);
                    break;
                case HlToolDes.洗澡区_沐浴用品_小兔肥皂:
                    result += CheckIsExit(HlToolType.浴室肥皂类, HlToolDes.浴室_小兔肥皂, data);
                    break;
                case HlToolDes.洗澡区_沐浴用品_狐狸肥皂:
                    result += CheckIsExit(HlToolType.浴室肥皂类, HlToolDes.浴室_狐狸肥皂, data);
                    break;
                case HlToolDes.洗澡区_沐浴用品_长颈鹿肥皂:
                    result += CheckIsExit(HlToolType.浴室肥皂类, HlToolDes.浴室_长颈鹿肥皂, data);
                    break;
                case HlToolDes.洗澡区_沐浴用品_河马肥皂:
                    result += CheckIsExit(HlToolType.浴室肥皂类, HlToolDes.浴室_河马肥皂, data);
                    break;
                case HlToolDes.洗澡区_沐浴用品_奶牛肥皂:
                    result += CheckIsExit(HlToolType.浴室肥皂类, HlToolDes.浴室_奶牛肥皂, data);
                    break;
                case HlToolDes.洗澡区_沐浴用品_小狗肥皂:
                    result += CheckIsExit(HlToolType.浴室肥皂类, HlToolDes.浴室_小狗肥皂, data);
                    break;
                case HlToolDes.洗澡区_沐浴用品_青蛙肥皂:
                    result += CheckIsExit(HlToolType.浴室肥皂类, HlToolDes.浴室_青蛙肥皂, data);
                    break;
                case HlToolDes.洗澡区_沐浴用品_小鸭肥皂:
                    result += CheckIsExit(HlToolType.浴室肥皂类, HlToolDes.浴室_小鸭肥皂, data);
                    break;
                case HlToolDes.洗澡区_沐浴用品_鸭子沐浴露:
                    result += CheckIsExit(HlToolType.浴室肥皂类, HlToolDes.浴室_鸭子沐浴露, data);
                    break;
                case HlToolDes.洗澡区_沐浴用品_新版小猪沐浴露:
                    result += CheckIsExit(HlToolType.浴室肥皂类, HlToolDes.浴室_新版小猪沐浴露, data);
                    break;
                case HlToolDes.洗澡区_沐浴用品_章鱼沐浴露:
                    result += CheckIsExit(HlToolType.浴室肥皂类, HlToolDes.浴室_章鱼沐浴露, data);
                    break;
                case HlToolDes.洗澡区_沐浴用品_海豹沐浴露:
                    result += CheckIsExit(HlToolType.浴室肥皂类, HlToolDes.浴室_海豹沐浴露, data);
                    break;
                case HlToolDes.洗澡区_沐浴用品_企鹅沐浴露:
                    result += CheckIsExit(HlToolType.浴室肥皂类, HlToolDes.浴室_企鹅沐浴露, data);
                    break;
            }

            return result;
        }

        /// <summary>
        /// For an existing target: a reference that is not new clears target isNewGet (target type
        /// 5+) or isNewGetForMap (type below 5), and a new one sets isNewGetForMap. A reference not
        /// new for map clears target isNewGet, plus isNewGetForMap when the reference type is 5+. A
        /// reference without isNewShow clears target isNewShow.
        /// </summary>
        private int CheckIsExit(HlToolType toolType, HlToolDes targetToolDes, HomelandToolData data)
        {
            var result = 0;
            for (var i = 0; i < _commonDataProxy.UnlockToolDatas.Count; i++)
            {
                var toolData = _commonDataProxy.UnlockToolDatas[i];
                if (toolData.toolEnum == targetToolDes)
                {
                    if (!data.isNewGet)
                    {
                        if (toolData.isNewGet && (int)toolData.toolType >= 5)
                        {
                            Log.Info($"{targetToolDes} 更新isNewGet   one", Color.green);
                            toolData.isNewGet = false;
                            _commonDataProxy.AddTempToolData(new HomelandToolData(toolData));
                            result = 1;
                        }

                        if (toolData.isNewGetForMap && (int)toolData.toolType < 5)
                        {
                            Log.Info($"{targetToolDes} 更新isNewGet   two", Color.green);
                            toolData.isNewGetForMap = false;
                            _commonDataProxy.AddTempToolData(new HomelandToolData(toolData));
                            result = 1;
                        }
                    }
                    else if (!toolData.isNewGetForMap)
                    {
                        Log.Info($"参考对象{data.toolType} isNewGet 为true {targetToolDes} 更新isNewGet   three",
                            Color.green);
                        toolData.isNewGetForMap = true;
                        _commonDataProxy.AddTempToolData(new HomelandToolData(toolData));
                        result = 1;
                    }

                    if (!data.isNewGetForMap)
                    {
                        if (toolData.isNewGet)
                        {
                            Log.Info($"{targetToolDes} 更新isNewGetForMap   one", Color.green);
                            toolData.isNewGet = false;
                            _commonDataProxy.AddTempToolData(new HomelandToolData(toolData));
                            result = 1;
                        }

                        if (toolData.isNewGetForMap && (int)data.toolType >= 5)
                        {
                            Log.Info($"{targetToolDes} 更新isNewGetForMap   two", Color.green);
                            toolData.isNewGetForMap = false;
                            _commonDataProxy.AddTempToolData(new HomelandToolData(toolData));
                            result = 1;
                        }
                    }

                    if (!data.isNewShow && toolData.isNewShow)
                    {
                        Log.Info($"{targetToolDes} 更新isNewShow ", Color.green);
                        toolData.isNewShow = false;
                        _commonDataProxy.AddTempToolData(new HomelandToolData(toolData));
                        result = 1;
                    }

                    return result;
                }
            }

            // With no target entry, a new one is created from the reference's map and show flags;
            // isNewGet is set only for target types below 5 that are new for the map.
            Log.Info($"不存在类型：{targetToolDes} 新增一个", Color.blue);
            var newToolData = new HomelandToolData(toolType, targetToolDes, data.isNewGetForMap, data.isNewShow);
            newToolData.isNewGet = (int)toolType < 5 && newToolData.isNewGetForMap;
            _commonDataProxy.AddToolData(newToolData);
            result = 1;
            return result;
        }

        /// <summary>
        /// Returns enum names of unlocked tools of the given type. Ignored tools are left out
        /// unless isNeedCheckIgnoreTool is false.
        /// </summary>
        public List<string> HlGetUnlockTools(HlToolType toolType, bool isNeedCheckIgnoreTool = true)
        {
            var tools = new List<string>();
            for (var i = 0; i < _commonDataProxy.UnlockToolDatas.Count; i++)
            {
                if (_commonDataProxy.UnlockToolDatas[i].toolType == toolType)
                {
                    if (!isNeedCheckIgnoreTool || !HlCheckIsIgnoreTool(_commonDataProxy.UnlockToolDatas[i].toolEnum))
                    {
                        tools.Add(_commonDataProxy.UnlockToolDatas[i].toolEnum.ToString());
                    }
                }
            }

            return tools;
        }

        public HomelandToolData HlGetToolData(HlToolType toolType, string toolEnum)
        {
            for (var i = 0; i < _commonDataProxy.UnlockToolDatas.Count; i++)
            {
                var toolData = _commonDataProxy.UnlockToolDatas[i];
                if (toolData.toolType == toolType && toolData.toolEnum.ToString().Equals(toolEnum))
                {
                    return toolData;
                }
            }

            return null;
        }

        /// <summary>
        /// Counts flagged tools of the seven displayable types that are not ignored, plus each
        /// seed's pending newGetCount. Example: two flagged tools and seeds pending 1 and 2 give 5.
        /// </summary>
        public int HlNewGetUnlockToolCount()
        {
            var count = 0;
            for (var i = 0; i < _commonDataProxy.UnlockToolDatas.Count; i++)
            {
                var toolData = _commonDataProxy.UnlockToolDatas[i];
                if (toolData.isNewGet || toolData.isNewGetForMap)
                {
                    if (toolData.toolType == HlToolType.精灵之家道具 || toolData.toolType == HlToolType.糖果乐园球类 ||
                        toolData.toolType == HlToolType.超市道具 || toolData.toolType == HlToolType.蛋糕碗类 ||
                        toolData.toolType == HlToolType.公园道具 || toolData.toolType == HlToolType.精灵之家道具_换皮 ||
                        toolData.toolType == HlToolType.衣柜道具)
                    {
                        if (!HlCheckIsIgnoreTool(toolData.toolEnum))
                        {
                            count++;
                        }
                    }
                }
            }

            for (var i = 0; i < _newHomelandDataProxy.NewHomelandData.houseSeedData.Count; i++)
            {
                count += _newHomelandDataProxy.NewHomelandData.houseSeedData[i].newGetCount;
            }

            return count;
        }

        /// <summary>
        /// Ignores three named tools, and also any value not defined in HlToolDes, such as a stored
        /// number with no enum member.
        /// </summary>
        private bool HlCheckIsIgnoreTool(HlToolDes toolDes)
        {
            if (toolDes == HlToolDes.公园_石头花 || toolDes == HlToolDes.种植区_家具_种子车 ||
                toolDes == HlToolDes.种植区_种子_辣椒)
            {
                return true;
            }

            if (!Enum.IsDefined(typeof(HlToolDes), toolDes))
            {
                return true;
            }

            return false;
        }

        public List<string> HlNewGetTowerTool(int maxShowCount)
        {
            var newTowerTool = new List<string>();
            return AddNewTowerTool(_newHomelandDataProxy.NewHomelandData.houseSeedData, newTowerTool, maxShowCount);
        }

        /// <summary>
        /// Takes one pending entry per seed on each pass, decrementing newGetCount, and recurses
        /// while slots remain and the last pass took something. Example: seeds A(2) and B(1) with a
        /// maximum of 4 give A, B, A. The store is saved once at the end.
        /// </summary>
        private List<string> AddNewTowerTool(List<HouseSeedData> seedData, List<string> newTowerTool,
            int maxShowCount)
        {
            var addCount = 0;
            for (var i = 0; i < seedData.Count; i++)
            {
                if (newTowerTool.Count >= maxShowCount)
                {
                    break;
                }

                if (seedData[i].newGetCount > 0 && newTowerTool.Count < maxShowCount)
                {
                    seedData[i].newGetCount--;
                    newTowerTool.Add(seedData[i].toolDes.ToString());
                    addCount++;
                }
            }

            if (newTowerTool.Count < maxShowCount && addCount > 0)
            {
                return AddNewTowerTool(seedData, newTowerTool, maxShowCount);
            }

            _newHomelandDataProxy.Save();
            return newTowerTool;
        }

        /// <summary>
        /// With the ignore check on, ignored tools read as locked even when owned. Callers pass
        /// false to test plain ownership.
        /// </summary>
        public bool CheckToolIsUnLock(HlToolDes toolDes, bool isContainerIgnoreCheck = true)
        {
            if (isContainerIgnoreCheck && HlCheckIsIgnoreTool(toolDes))
            {
                return false;
            }

            return _commonDataProxy.UnlockToolDatas.Exists(x => x.toolEnum == toolDes);
        }

        /// <summary>
        /// Collects flagged, displayable tools without clearing their flags, recording only copies
        /// through AddTempToolData. Beyond maxShowCount the earliest entries are dropped. The store
        /// is saved whenever any tool was flagged, including types that are not shown.
        /// </summary>
        public List<string> HlNewGetUnlockTool(int maxShowCount)
        {
            var isChanged = false;
            var newTools = new List<string>();
            for (var i = 0; i < _commonDataProxy.UnlockToolDatas.Count; i++)
            {
                var toolData = _commonDataProxy.UnlockToolDatas[i];
                if (toolData.isNewGetForMap || toolData.isNewGet)
                {
                    isChanged = true;
                    if (toolData.toolType == HlToolType.精灵之家道具 || toolData.toolType == HlToolType.糖果乐园球类 ||
                        toolData.toolType == HlToolType.超市道具 || toolData.toolType == HlToolType.蛋糕碗类 ||
                        toolData.toolType == HlToolType.公园道具 || toolData.toolType == HlToolType.精灵之家道具_换皮 ||
                        toolData.toolType == HlToolType.衣柜道具)
                    {
                        _commonDataProxy.AddTempToolData(new HomelandToolData(toolData));
                        if (HlCheckIsIgnoreTool(toolData.toolEnum))
                        {
                            Log.Info($"获取新展示道具：{toolData.toolEnum} 被排除掉 不用做展示了", Color.red);
                        }
                        else
                        {
                            newTools.Add(toolData.toolEnum.ToString());
                            Log.Info("获取新展示道具：" + toolData.toolEnum, Color.green);
                        }
                    }
                }
            }

            if (newTools.Count > maxShowCount)
            {
                var removeCount = newTools.Count - maxShowCount;
                for (var i = 0; i < removeCount; i++)
                {
                    Log.Info("数量过载 移出待展示道具：" + newTools[0]);
                    newTools.RemoveAt(0);
                }
            }

            if (isChanged)
            {
                _commonDataProxy.Save();
            }

            return newTools;
        }

        /// <summary>
        /// Clears both new flags on every tool and zeroes every seed's newGetCount. Each store is
        /// saved only if it changed, and the isChanged flag is reset between the two stores.
        /// </summary>
        public void SetAllToolUnNew()
        {
            var isChanged = false;
            for (var i = 0; i < _commonDataProxy.UnlockToolDatas.Count; i++)
            {
                var toolData = _commonDataProxy.UnlockToolDatas[i];
                if (toolData.isNewGetForMap || toolData.isNewGet)
                {
                    toolData.isNewGet = false;
                    toolData.isNewGetForMap = false;
                    _commonDataProxy.AddTempToolData(new HomelandToolData(toolData));
                    isChanged = true;
                }
            }

            if (isChanged)
            {
                _commonDataProxy.Save();
                isChanged = false;
            }

            for (var i = 0; i < _newHomelandDataProxy.NewHomelandData.houseSeedData.Count; i++)
            {
                if (_newHomelandDataProxy.NewHomelandData.houseSeedData[i].newGetCount > 0)
                {
                    _newHomelandDataProxy.NewHomelandData.houseSeedData[i].newGetCount = 0;
                    isChanged = true;
                }
            }

            if (isChanged)
            {
                _newHomelandDataProxy.Save();
            }
        }

        /// <summary>
        /// Consumes isNewShow for every tool of the given type. Ignored tools are cleared too but
        /// are left out of the result, and the store is saved only when something is returned.
        /// </summary>
        public List<string> HlNewShowTools(HlToolType toolType)
        {
            var tools = new List<string>();
            for (var i = 0; i < _commonDataProxy.UnlockToolDatas.Count; i++)
            {
                var toolData = _commonDataProxy.UnlockToolDatas[i];
                if (toolData.toolType == toolType && toolData.isNewShow)
                {
                    toolData.isNewShow = false;
                    _commonDataProxy.AddTempToolData(new HomelandToolData(toolData));
                    if (!HlCheckIsIgnoreTool(toolData.toolEnum))
                    {
                        tools.Add(toolData.toolEnum.ToString());
                    }
                }
            }

            if (tools.Count > 0)
            {
                _commonDataProxy.Save();
            }

            return tools;
        }

        /// <summary>
        /// Records a food name once: an already finished name is neither added again nor saved.
        /// </summary>
        public void AddFinishedFood(string finishFood)
        {
            if (HlCheckFoodIsFinished(finishFood))
            {
                return;
            }

            _newHomelandDataProxy.NewHomelandData.finishedFoodName.Add(finishFood);
            _newHomelandDataProxy.Save();
        }

        public bool HlCheckFoodIsFinished(string finishFood)
        {
            return _newHomelandDataProxy.NewHomelandData.finishedFoodName.Exists(x => x == finishFood);
        }

        /// <summary>
        /// Only house tools with ToolGetType 2 need an unlocked entry; any other house tool counts
        /// as unlocked.
        /// </summary>
        public bool HlCheckIsGiftToolUnlock(string name)
        {
            if (_tableDataProxy.ToolGetHouseTool(name).ToolGetType == 2)
            {
                for (var i = 0; i < _commonDataProxy.UnlockToolDatas.Count; i++)
                {
                    if (_commonDataProxy.UnlockToolDatas[i].toolEnum.ToString() == name)
                    {
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        public bool HlHasPutFridgeGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.hasPutFriGuide == 1;
        }

        public void HlCompletePutFridgeGuide()
        {
            _newHomelandDataProxy.NewHomelandData.hasPutFriGuide = 1;
            _newHomelandDataProxy.Save();
        }

        public bool HlHasFeedGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.hasFeedFoodGuide == 1;
        }

        public void HlCompleteFeedGuide()
        {
            _newHomelandDataProxy.NewHomelandData.hasFeedFoodGuide = 1;
            _newHomelandDataProxy.Save();
        }

        public bool HlHasToiletGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.hasToiletGuide == 1;
        }

        public void HlCompleteToiletGuide()
        {
            _newHomelandDataProxy.NewHomelandData.hasToiletGuide = 1;
            _newHomelandDataProxy.Save();
        }

        public bool HlHasSpriteBarGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.hasSpriteBarGuide == 1;
        }

        public void HlCompleteSpriteBarGuide()
        {
            _newHomelandDataProxy.NewHomelandData.hasSpriteBarGuide = 1;
            _newHomelandDataProxy.Save();
        }

        public bool HlHasSaveSpritePopGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.hasSaveSpritePopGuide == 1;
        }

        public void HlCompleteSaveSpritePopGuide()
        {
            _newHomelandDataProxy.NewHomelandData.hasSaveSpritePopGuide = 1;
            _newHomelandDataProxy.Save();
        }

        public bool HlHouseHasAutoWatering()
        {
            return _newHomelandDataProxy.NewHomelandData.hasAutoWatering == 1;
        }

        public void HlCompleteAutoWatering()
        {
            _newHomelandDataProxy.NewHomelandData.hasAutoWatering = 1;
            _newHomelandDataProxy.Save();
        }

        /// <summary>
        /// Not saved here; the count is persisted by the next Save on the new homeland store, for
        /// example through SaveHomelandData.
        /// </summary>
        public void AddFruitNum()
        {
            _newHomelandDataProxy.NewHomelandData.fruitNum++;
        }

        public int GetFruitNum()
        {
            return _newHomelandDataProxy.NewHomelandData.fruitNum;
        }

        /// <summary>
        /// Returns the stored desk food entries whose belongTo equals the tool name, in a new list
        /// that holds the stored instances.
        /// </summary>
        public List<HouseDeskFoodData> HlGetTargetDeskToolDatas(string toolName)
        {
            var foodDatas = new List<HouseDeskFoodData>();
            for (var i = 0; i < _newHomelandDataProxy.NewHomelandData.deskFoodDatas_960.Count; i++)
            {
                if (_newHomelandDataProxy.NewHomelandData.deskFoodDatas_960[i].belongTo == toolName)
                {
                    foodDatas.Add(_newHomelandDataProxy.NewHomelandData.deskFoodDatas_960[i]);
                }
            }

            return foodDatas;
        }

        /// <summary>
        /// Duplicates are judged by List.Contains, which uses the data type's Equals. A duplicate
        /// is logged as an error and not added.
        /// </summary>
        public void HlAddDeskTool(HouseDeskFoodData data)
        {
            if (_newHomelandDataProxy.NewHomelandData.deskFoodDatas_960.Contains(data))
            {
                Log.Error("重复添加" + data.foodName);
                return;
            }

            Log.Info($"保存食物：{data.foodName}+++{data.belongTo}+++{data.deskArea}", Color.green);
            _newHomelandDataProxy.NewHomelandData.deskFoodDatas_960.Add(data);
            _newHomelandDataProxy.Save();
        }

        public void HlRemoveDeskTool(HouseDeskFoodData data)
        {
            if (_newHomelandDataProxy.NewHomelandData.deskFoodDatas_960.Contains(data))
            {
                _newHomelandDataProxy.NewHomelandData.deskFoodDatas_960.Remove(data);
                _newHomelandDataProxy.Save();
            }
        }

        /// <summary>
        /// Returns a new list holding the same cup objects, so adding to or removing from the
        /// result does not change storage.
        /// </summary>
        public List<HouseJuiceCupData> HlGetJuiceCupDatas()
        {
            return new List<HouseJuiceCupData>(_newHomelandDataProxy.NewHomelandData.juiceCupDatas);
        }

        public void HlAddJuiceCup(HouseJuiceCupData data)
        {
            _newHomelandDataProxy.NewHomelandData.juiceCupDatas.Add(data);
            _newHomelandDataProxy.Save();
        }

        public void HlRemoveJuiceCup(HouseJuiceCupData data)
        {
            if (_newHomelandDataProxy.NewHomelandData.juiceCupDatas.Contains(data))
            {
                _newHomelandDataProxy.NewHomelandData.juiceCupDatas.Remove(data);
                _newHomelandDataProxy.Save();
                return;
            }

            Log.Error("未找到目标data" + data.cupName);
        }

        /// <summary>
        /// Names containing '特殊食物' are placed as food addCount times; any other tool is added to
        /// the seed inventory. Each food placement saves on its own, and the final save covers the
        /// seed counts.
        /// </summary>
        public void HlSaveTowerTool(HlToolDes getToolName, bool isSave = true, int addCount = 1,
            bool isAddNewGet = true)
        {
            var isFood = getToolName.ToString().Contains("特殊食物");
            for (var i = 0; i < addCount; i++)
            {
                if (isFood)
                {
                    SaveFood(getToolName);
                }
                else
                {
                    AddHouseSeedData(getToolName, isAddNewGet);
                }
            }

            if (isSave)
            {
                _newHomelandDataProxy.Save();
            }
        }

        /// <summary>
        /// 将特殊食物放到茶几或锅上
        /// </summary>
        private void SaveFood(HlToolDes getToolName)
        {
            // 0: 没有茶几 30: 茶几未满 1: 茶几已满
            var deskState = 0;
            var potMaxCount = 0;
            var deskFoods = new Dictionary<DeskArea, List<HouseDeskFoodData>>();
            var potFoods = new Dictionary<DeskArea, List<HouseDeskFoodData>>();
            // With the tea table unlocked, an empty left side and then an empty right side are
            // filled first. Otherwise deskState becomes 30, or 1 when the table already holds 30
            // or more items.
            if (_commonDataProxy.UnlockToolDatas.Exists(x => x.toolEnum == HlToolDes.客厅_家具_茶几))
            {
                deskFoods.Add(DeskArea.左边区域, new List<HouseDeskFoodData>());
                deskFoods.Add(DeskArea.右边区域, new List<HouseDeskFoodData>());
                var deskDatas = HlGetTargetDeskToolDatas(HlToolDes.客厅_家具_茶几.ToString());
                for (var i = 0; i < deskDatas.Count; i++)
                {
                    if (deskFoods.ContainsKey(deskDatas[i].deskArea))
                    {
                        deskFoods[deskDatas[i].deskArea].Add(deskDatas[i]);
                    }
                }

                if (deskFoods[DeskArea.左边区域].Count == 0)
                {
                    HlAddDeskTool(new HouseDeskFoodData(getToolName.ToString(), HlToolDes.客厅_家具_茶几.ToString(),
                        DeskArea.左边区域, null));
                    return;
                }

                if (deskFoods[DeskArea.右边区域].Count == 0)
                {
                    HlAddDeskTool(new HouseDeskFoodData(getToolName.ToString(), HlToolDes.客厅_家具_茶几.ToString(),
                        DeskArea.右边区域, null));
                    return;
                }

                deskState = 30;
                if (deskFoods[DeskArea.左边区域].Count + deskFoods[DeskArea.右边区域].Count >= deskState)
                {
                    deskState = 1;
                }
            }

            // The pot gets the same empty-slot-first treatment for its 中间区域 and 右边区域, before any
            // balancing.
            potFoods.Add(DeskArea.中间区域, new List<HouseDeskFoodData>());
            potFoods.Add(DeskArea.右边区域, new List<HouseDeskFoodData>());
            var potDatas = HlGetTargetDeskToolDatas(HlToolDes.厨房_家具_锅.ToString());
            for (var i = 0; i < potDatas.Count; i++)
            {
                if (potFoods.ContainsKey(potDatas[i].deskArea))
                {
                    potFoods[potDatas[i].deskArea].Add(potDatas[i]);
                }
            }

            if (potFoods[DeskArea.中间区域].Count == 0)
            {
                HlAddDeskTool(new HouseDeskFoodData(getToolName.ToString(), HlToolDes.厨房_家具_锅.ToString(),
                    DeskArea.中间区域, null));
                return;
            }

            if (potFoods[DeskArea.右边区域].Count == 0)
            {
                HlAddDeskTool(new HouseDeskFoodData(getToolName.ToString(), HlToolDes.厨房_家具_锅.ToString(),
                    DeskArea.右边区域, null));
                return;
            }

            // At 60 or more pot items, one item is removed first. When deskState is 1 the earliest
            // left-table item goes; when there is no table the earliest middle-pot item goes; with
            // state 30 nothing is removed.
            potMaxCount = 60;
            if (potFoods[DeskArea.中间区域].Count + potFoods[DeskArea.右边区域].Count >= potMaxCount)
            {
                if (deskState == 1)
                {
                    var removeFood = deskFoods[DeskArea.左边区域][0];
                    deskFoods[DeskArea.左边区域].RemoveAt(0);
                    HlRemoveDeskTool(removeFood);
                }
                else if (deskState == 0)
                {
                    var removeFood = potFoods[DeskArea.中间区域][0];
                    potFoods[DeskArea.中间区域].RemoveAt(0);
                    HlRemoveDeskTool(removeFood);
                }
            }

            // Without a table, food goes to the pot side holding fewer items, with ties going to
            // 中间区域. With a table it goes to the table side holding fewer items, with ties going to
            // 左边区域. Example: table left 5 and right 4 gives 右边区域.
            if (deskState == 0)
            {
                if (potFoods[DeskArea.中间区域].Count <= potFoods[DeskArea.右边区域].Count)
                {
                    HlAddDeskTool(new HouseDeskFoodData(getToolName.ToString(), HlToolDes.厨房_家具_锅.ToString(),
                        DeskArea.中间区域, null));
                    return;
                }

                HlAddDeskTool(new HouseDeskFoodData(getToolName.ToString(), HlToolDes.厨房_家具_锅.ToString(),
                    DeskArea.右边区域, null));
                return;
            }

            if (deskFoods[DeskArea.左边区域].Count <= deskFoods[DeskArea.右边区域].Count)
            {
                HlAddDeskTool(new HouseDeskFoodData(getToolName.ToString(), HlToolDes.客厅_家具_茶几.ToString(),
                    DeskArea.左边区域, null));
                return;
            }

            HlAddDeskTool(new HouseDeskFoodData(getToolName.ToString(), HlToolDes.客厅_家具_茶几.ToString(),
                DeskArea.右边区域, null));
        }

        /// <summary>
        /// Grants the old seed cart if it is missing, without marking it new and without a pair
        /// sync. It then sets and saves the unlocked flag.
        /// </summary>
        public void UnlockOldPlantingCar()
        {
            if (!CheckIsGotTool(HlToolDes.种植区_家具_种子车))
            {
                AddUnlockToolData(HlToolDes.种植区_家具_种子车.ToString(), HlToolType.精灵之家道具, true, false, false);
            }

            _newHomelandDataProxy.NewHomelandData.hasUnlockPlantingCar = 1;
            _newHomelandDataProxy.Save();
        }

        /// <summary>
        /// When the old cart was unlocked, by flag or by an owned tool, and the new cart is
        /// missing, this grants the new cart. The new cart takes its new state from the old cart's
        /// isNewGetForMap.
        /// </summary>
        private void CheckUnlockPlantingCar()
        {
            if (_newHomelandDataProxy.NewHomelandData.hasUnlockPlantingCar == 1 ||
                CheckIsGotTool(HlToolDes.种植区_家具_种子车))
            {
                if (!CheckIsGotTool(HlToolDes.种植区_新家具_种子车))
                {
                    var oldCar = HlGetToolData(HlToolType.精灵之家道具, HlToolDes.种植区_家具_种子车.ToString());
                    var isNew = false;
                    if (oldCar != null)
                    {
                        isNew = oldCar.isNewGetForMap;
                    }

                    AddUnlockToolData(HlToolDes.种植区_新家具_种子车.ToString(), HlToolType.精灵之家道具, true, isNew, false);
                }
            }
        }

        /// <summary>
        /// 旧版种子数据转换为新版
        /// </summary>
        private void OldToNewHouseSeedData()
        {
            // Stops unless the new seed cart is owned after CheckUnlockPlantingCar. It then
            // ensures a corn seed entry and converts an owned old pepper seed. Each recorded tower
            // seed moves into the new inventory, marked new if it was in the old new-get list; the
            // old lists are cleared afterwards.
            CheckUnlockPlantingCar();
            if (!CheckIsGotTool(HlToolDes.种植区_新家具_种子车))
            {
                return;
            }

            if (GetHlHouseSeedData(HlToolDes.种植区_种子道具_玉米) == null)
            {
                AddHouseSeedData(HlToolDes.种植区_种子道具_玉米, false);
            }

            if (CheckIsGotTool(HlToolDes.种植区_种子_辣椒))
            {
                var pepperData = HlGetToolData(HlToolType.精灵之家道具, HlToolDes.种植区_种子_辣椒.ToString());
                if (GetHlHouseSeedData(HlToolDes.种植区_种子道具_辣椒) == null)
                {
                    AddHouseSeedData(HlToolDes.种植区_种子道具_辣椒, pepperData.isNewGetForMap);
                }
            }

            var towerSeeds = _newHomelandDataProxy.NewHomelandData.towerGetSeeds_980;
            if (towerSeeds.Count > 0)
            {
                for (var i = 0; i < towerSeeds.Count; i++)
                {
                    var oldType = towerSeeds[i];
                    var newType = GetNewHouseSeedType(oldType);
                    Log.Info($"精灵岛旧类型【{oldType}】转【{newType}】", Color.green);
                    AddHouseSeedData(newType, _newHomelandDataProxy.NewHomelandData.towerNewGetTool_980.Contains(oldType));
                }
            }

            _newHomelandDataProxy.NewHomelandData.towerGetSeeds_980.Clear();
            _newHomelandDataProxy.NewHomelandData.towerNewGetTool_980.Clear();
        }

        /// <summary>
        /// Maps each old seed type to its new seed item. Any unlisted type becomes corn.
        /// </summary>
        private HlToolDes GetNewHouseSeedType(HlToolDes toolDes)
        {
            switch (toolDes)
            {
                case HlToolDes.种植区_种子_蘑菇:
                    return HlToolDes.种植区_种子道具_蘑菇;
                case HlToolDes.种植区_种子_辣椒:
                    return HlToolDes.种植区_种子道具_辣椒;
                case HlToolDes.种植区_种子_西瓜:
                    return HlToolDes.种植区_种子道具_西瓜;
                case HlToolDes.种植区_种子_柠檬:
                    return HlToolDes.种植区_种子道具_柠檬;
                case HlToolDes.种植区_种子_草莓:
                    return HlToolDes.种植区_种子道具_草莓;
                default:
                    return HlToolDes.种植区_种子道具_玉米;
            }
        }

        /// <summary>
        /// Increments the matching entry's count, and its newGetCount when requested, or creates an
        /// entry with count 1. This method does not save.
        /// </summary>
        private void AddHouseSeedData(HlToolDes towerSeed, bool isAddNewGet)
        {
            HouseSeedData seedData = null;
            for (var i = 0; i < _newHomelandDataProxy.NewHomelandData.houseSeedData.Count; i++)
            {
                if (_newHomelandDataProxy.NewHomelandData.houseSeedData[i].toolDes.Equals(towerSeed))
                {
                    seedData = _newHomelandDataProxy.NewHomelandData.houseSeedData[i];
                    seedData.count++;
                    if (isAddNewGet)
                    {
                        seedData.newGetCount++;
                    }

                    break;
                }
            }

            if (seedData == null)
            {
                seedData = new HouseSeedData()
                {
                    toolDes = towerSeed, count = 1, newGetCount = isAddNewGet ? 1 : 0
                };
                _newHomelandDataProxy.NewHomelandData.houseSeedData.Add(seedData);
            }

            Log.Info($"添加种子{towerSeed},当前存在数量{seedData.count}", Color.green);
        }

        /// <summary>
        /// Decrements every matching entry, never going below 0, and saves even when nothing
        /// matched.
        /// </summary>
        public void ReduceHlHouseSeedCountData(HlToolDes toolDes)
        {
            for (var i = 0; i < _newHomelandDataProxy.NewHomelandData.houseSeedData.Count; i++)
            {
                if (_newHomelandDataProxy.NewHomelandData.houseSeedData[i].toolDes.Equals(toolDes))
                {
                    var seedData = _newHomelandDataProxy.NewHomelandData.houseSeedData[i];
                    seedData.count--;
                    if (seedData.count < 0)
                    {
                        seedData.count = 0;
                    }
                }
            }

            _newHomelandDataProxy.Save();
        }

        /// <summary>
        /// Returns the stored list itself, so changes made by the caller are persisted by the next
        /// save of the new homeland store.
        /// </summary>
        public List<HouseSeedData> GetHlHouseSeedData()
        {
            return _newHomelandDataProxy.NewHomelandData.houseSeedData;
        }

        public HouseSeedData GetHlHouseSeedData(HlToolDes toolDes)
        {
            for (var i = 0; i < _newHomelandDataProxy.NewHomelandData.houseSeedData.Count; i++)
            {
                if (_newHomelandDataProxy.NewHomelandData.houseSeedData[i].toolDes.Equals(toolDes))
                {
                    return _newHomelandDataProxy.NewHomelandData.houseSeedData[i];
                }
            }

            return null;
        }

        public bool HlHasTowerPutSpriteGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.hasTowerPutSpriteGuide == 1;
        }

        public void HlCompleteTowerPutSpriteGuide()
        {
            _newHomelandDataProxy.NewHomelandData.hasTowerPutSpriteGuide = 1;
            _newHomelandDataProxy.Save();
        }

        /// <summary>
        /// Inverted flag: 0 means the first question is still pending, and completion writes 1.
        /// </summary>
        public bool HlTowerIsFirstQuestion()
        {
            return _newHomelandDataProxy.NewHomelandData.isFirstQuestion == 0;
        }

        public void HlCompleteTowerIsFirstQuestion()
        {
            _newHomelandDataProxy.NewHomelandData.isFirstQuestion = 1;
            _newHomelandDataProxy.Save();
        }

        public bool HLIsFirstGetForceRightTool()
        {
            return _newHomelandDataProxy.NewHomelandData.isFirstGetForceRightTool == 0;
        }

        public void HlCompleteFirstGetForceRightTool()
        {
            _newHomelandDataProxy.NewHomelandData.isFirstGetForceRightTool = 1;
            _newHomelandDataProxy.Save();
        }

        public bool HLIsFirstGetFlowerTool()
        {
            return _newHomelandDataProxy.NewHomelandData.isFirstGetFlowerTool == 0;
        }

        public void HlCompleteFirstGetFlowerTool()
        {
            _newHomelandDataProxy.NewHomelandData.isFirstGetFlowerTool = 1;
            _newHomelandDataProxy.Save();
        }

        public bool HlHasTowerForceRightGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.hasTowerForceRightGuide == 1;
        }

        public void HlCompleteTowerForceRightGuide()
        {
            _newHomelandDataProxy.NewHomelandData.hasTowerForceRightGuide = 1;
            _newHomelandDataProxy.Save();
        }

        /// <summary>
        /// The turntable guide counts as done once the turntable count is nonzero.
        /// </summary>
        public bool HlHasTowerTurntableGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.towerTurnTableCount != 0;
        }

        public int HlGetTurnTableCount()
        {
            return _newHomelandDataProxy.NewHomelandData.towerTurnTableCount;
        }

        /// <summary>
        /// Increments the count, saves, and returns the new value.
        /// </summary>
        public int HlAddTurnTableCount()
        {
            _newHomelandDataProxy.NewHomelandData.towerTurnTableCount++;
            _newHomelandDataProxy.Save();
            return _newHomelandDataProxy.NewHomelandData.towerTurnTableCount;
        }

        public void SaveHomelandData()
        {
            _newHomelandDataProxy.Save();
        }

        /// <summary>
        /// Normalises the stored data with CheckData, then returns a copy with new sprite lists.
        /// Changes to the result stay out of storage until HlSaveTowerData is called.
        /// </summary>
        public ChallengeTowerData HlGetTowerData()
        {
            var towerData = _newHomelandDataProxy.NewHomelandData.challengeTowerData;
            towerData.CheckData();
            return new ChallengeTowerData()
            {
                isFirstTowerGame = towerData.isFirstTowerGame,
                towerBossHp = towerData.towerBossHp,
                towerBossIndex = towerData.towerBossIndex,
                towerCompleteFloor = towerData.towerCompleteFloor,
                showSprites = new List<string>(towerData.showSprites),
                deadSprites = new List<string>(towerData.deadSprites)
            };
        }

        /// <summary>
        /// Stores the passed instance itself, replacing the stored object, and saves.
        /// </summary>
        public void HlSaveTowerData(ChallengeTowerData data)
        {
            _newHomelandDataProxy.NewHomelandData.challengeTowerData = data;
            _newHomelandDataProxy.Save();
        }

        public int HlGetForceRightCount()
        {
            return _newHomelandDataProxy.NewHomelandData.towerForceRightCount;
        }

        public int HlAddForceRightCount(int count)
        {
            _newHomelandDataProxy.NewHomelandData.towerForceRightCount += count;
            _newHomelandDataProxy.Save();
            return _newHomelandDataProxy.NewHomelandData.towerForceRightCount;
        }

        /// <summary>
        /// Subtracts the count, never going below 0, saves, and returns the remaining value.
        /// </summary>
        public int HlReduceForceRightCount(int count)
        {
            _newHomelandDataProxy.NewHomelandData.towerForceRightCount -= count;
            if (_newHomelandDataProxy.NewHomelandData.towerForceRightCount <= 0)
            {
                _newHomelandDataProxy.NewHomelandData.towerForceRightCount = 0;
            }

            _newHomelandDataProxy.Save();
            return _newHomelandDataProxy.NewHomelandData.towerForceRightCount;
        }

        /// <summary>
        /// Entries whose area is beyond 节点5 are removed from storage as a side effect. The valid
        /// ones are returned in a new list.
        /// </summary>
        public List<ParkBbqFoodData> HlGetBbqFoodDatas()
        {
            var foodDatas = new List<ParkBbqFoodData>();
            var invalidDatas = new List<ParkBbqFoodData>();
            for (var i = 0; i < _newHomelandDataProxy.NewHomelandData.parkBbqFoodDatas.Count; i++)
            {
                if (_newHomelandDataProxy.NewHomelandData.parkBbqFoodDatas[i].bbqAreaType > BbqAreaType.节点5)
                {
                    invalidDatas.Add(_newHomelandDataProxy.NewHomelandData.parkBbqFoodDatas[i]);
                }
                else
                {
                    foodDatas.Add(_newHomelandDataProxy.NewHomelandData.parkBbqFoodDatas[i]);
                }
            }

            if (invalidDatas.Count > 0)
            {
                HlRemoveBbqFoodDatas(invalidDatas);
            }

            return foodDatas;
        }

        public void HlAddBbqFoodDatas(ParkBbqFoodData data)
        {
            if (_newHomelandDataProxy.NewHomelandData.parkBbqFoodDatas.Contains(data))
            {
                Log.Error($"重复添加{data.bbqType}");
                return;
            }

            _newHomelandDataProxy.NewHomelandData.parkBbqFoodDatas.Add(data);
            _newHomelandDataProxy.Save();
        }

        public void HlRemoveBbqFoodDatas(ParkBbqFoodData data)
        {
            if (_newHomelandDataProxy.NewHomelandData.parkBbqFoodDatas.Contains(data))
            {
                _newHomelandDataProxy.NewHomelandData.parkBbqFoodDatas.Remove(data);
                _newHomelandDataProxy.Save();
                return;
            }

            Log.Error("HlRemoveBbqFoodDatas未找到目标data" + data.foodName);
        }

        /// <summary>
        /// Saves after each removal rather than once at the end, and logs an error for each entry
        /// that is not found.
        /// </summary>
        public void HlRemoveBbqFoodDatas(List<ParkBbqFoodData> datas)
        {
            for (var i = 0; i < datas.Count; i++)
            {
                if (_newHomelandDataProxy.NewHomelandData.parkBbqFoodDatas.Contains(datas[i]))
                {
                    Log.Info($"清除数据：{datas[i].bbqType}:{datas[i].bbqAreaType}:{datas[i].foodName}:");
                    _newHomelandDataProxy.NewHomelandData.parkBbqFoodDatas.Remove(datas[i]);
                    _newHomelandDataProxy.Save();
                }
                else
                {
                    Log.Error($"HlRemoveBbqFoodDatas未找到目标data{datas[i].bbqType}");
                }
            }
        }

        public bool HasFinishSuperMarketBuyGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.hasBuyGuide == 1;
        }

        public void CompleteSuperMarketBuyGuide()
        {
            _newHomelandDataProxy.NewHomelandData.hasBuyGuide = 1;
            _newHomelandDataProxy.Save();
        }

        public bool HasFinishSuperMarketSecondCheckoutGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.hasFinishSecondCheckOutGuide == 1;
        }

        public void CompleteSuperMarketSecondCheckoutGuide()
        {
            _newHomelandDataProxy.NewHomelandData.hasFinishSecondCheckOutGuide = 1;
            _newHomelandDataProxy.Save();
        }

        public bool HasFinishSuperMarketMissionGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.hasMissionGuide == 1;
        }

        public void CompleteSuperMarketMissionGuide()
        {
            _newHomelandDataProxy.NewHomelandData.hasMissionGuide = 1;
            _newHomelandDataProxy.Save();
        }

        public bool HLIsHasWardrobeFirstGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.isHasWardrobeFirstGuide == 1;
        }

        public void HlCompleteWardrobeFirstGuide()
        {
            _newHomelandDataProxy.NewHomelandData.isHasWardrobeFirstGuide = 1;
            _newHomelandDataProxy.Save();
        }

        public bool HLIsHasWardrobeFirstInGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.isHasWardrobeFirstInGuide == 1;
        }

        public void HlCompleteWardrobeFirstInGuide()
        {
            _newHomelandDataProxy.NewHomelandData.isHasWardrobeFirstInGuide = 1;
            _newHomelandDataProxy.Save();
        }

        /// <summary>
        /// Eight completions mark the set as finished; owned rewards are reconciled into the count
        /// first.
        /// </summary>
        public bool CheckIsFinishAllDragonBoatTool()
        {
            CheckDragonBoatFinishData();
            return _newHomelandDataProxy.NewHomelandData.dragonBoatData.finishCount >= 8;
        }

        public int GetDragonBoatFinishCount()
        {
            CheckDragonBoatFinishData();
            return _newHomelandDataProxy.NewHomelandData.dragonBoatData.finishCount;
        }

        /// <summary>
        /// Below 8 completions, this increments the count and grants a wardrobe reward on reaching
        /// 1, 4 or 8. Example: 3 to 4 unlocks 艾草花环. The only save here is the one AddUnlockToolData
        /// makes on the common data store.
        /// </summary>
        public int UpdateDragonBoatFinishCount()
        {
            if (!CheckIsFinishAllDragonBoatTool())
            {
                _newHomelandDataProxy.NewHomelandData.dragonBoatData.UpdateFinishCount();
                switch (_newHomelandDataProxy.NewHomelandData.dragonBoatData.finishCount)
                {
                    case 1:
                        AddUnlockToolData(HlToolDes.衣柜_帽子_帽子_端午限定_粽子帽子.ToString(), HlToolType.衣柜道具, true, true, false);
                        AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
                        break;
                    case 4:
                        AddUnlockToolData(HlToolDes.衣柜_帽子_帽子_端午限定_艾草花环.ToString(), HlToolType.衣柜道具, true, true, false);
                        AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
                        break;
                    case 8:
                        AddUnlockToolData(HlToolDes.衣柜_贴贴纸_贴纸_端午限定_龙舟贴贴纸.ToString(), HlToolType.衣柜道具, true, true, false);
                        AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
                        break;
                }
            }

            return _newHomelandDataProxy.NewHomelandData.dragonBoatData.finishCount;
        }

        /// <summary>
        /// Raises the count to match rewards already owned: 龙舟贴贴纸 to at least 8, 艾草花环 to 4, 粽子帽子 to
        /// 1. Checks run from highest to lowest, and nothing is saved here.
        /// </summary>
        private void CheckDragonBoatFinishData()
        {
            if (CheckToolIsUnLock(HlToolDes.衣柜_贴贴纸_贴纸_端午限定_龙舟贴贴纸, false) &&
                _newHomelandDataProxy.NewHomelandData.dragonBoatData.finishCount < 8)
            {
                Log.Info("已经解锁了_龙舟贴贴纸 完成次数少于等于1 默认设置成8", Color.red);
                _newHomelandDataProxy.NewHomelandData.dragonBoatData.finishCount = 8;
            }

            if (CheckToolIsUnLock(HlToolDes.衣柜_帽子_帽子_端午限定_艾草花环, false) &&
                _newHomelandDataProxy.NewHomelandData.dragonBoatData.finishCount < 4)
            {
                Log.Info("已经解锁了_艾草花环 完成次数少于等于1 默认设置成4", Color.red);
                _newHomelandDataProxy.NewHomelandData.dragonBoatData.finishCount = 4;
            }

            if (CheckToolIsUnLock(HlToolDes.衣柜_帽子_帽子_端午限定_粽子帽子, false) &&
                _newHomelandDataProxy.NewHomelandData.dragonBoatData.finishCount < 1)
            {
                Log.Info("已经解锁了_粽子帽子 完成次数少于等于1 默认设置成2", Color.red);
                _newHomelandDataProxy.NewHomelandData.dragonBoatData.finishCount = 1;
            }
        }

        /// <summary>
        /// Below 1 completion the next reward is 粽子帽子, below 4 it is 艾草花环, below 8 it is 龙舟贴贴纸, and
        /// after that 空位.
        /// </summary>
        public HlToolDes GetDragonBoatNextTool()
        {
            CheckDragonBoatFinishData();
            if (_newHomelandDataProxy.NewHomelandData.dragonBoatData.finishCount < 1)
            {
                return HlToolDes.衣柜_帽子_帽子_端午限定_粽子帽子;
            }

            if (_newHomelandDataProxy.NewHomelandData.dragonBoatData.finishCount < 4)
            {
                return HlToolDes.衣柜_帽子_帽子_端午限定_艾草花环;
            }

            if (_newHomelandDataProxy.NewHomelandData.dragonBoatData.finishCount < 8)
            {
                return HlToolDes.衣柜_贴贴纸_贴纸_端午限定_龙舟贴贴纸;
            }

            return HlToolDes.空位;
        }

        public void UpdateEnterDragonBoatCount()
        {
            _newHomelandDataProxy.NewHomelandData.dragonBoatData.UpdateEnterCount();
            _newHomelandDataProxy.Save();
        }

        public int GetEnterDragonBoatCount()
        {
            return _newHomelandDataProxy.NewHomelandData.dragonBoatData.enterCount;
        }

        public bool HasDragonBoatPaintGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.dragonBoatData.hasPaintGuide == 1;
        }

        /// <summary>
        /// Completes the paint guide only once; a repeated call does neither the write nor the
        /// save.
        /// </summary>
        public void CompleteDragonBoatPaintGuide()
        {
            if (_newHomelandDataProxy.NewHomelandData.dragonBoatData.hasPaintGuide == 0)
            {
                _newHomelandDataProxy.NewHomelandData.dragonBoatData.CompletePaintGuide();
                _newHomelandDataProxy.Save();
            }
        }

        public bool HasDragonBoatPutSpriteGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.dragonBoatData.hasPutSpriteGuide == 1;
        }

        public void CompleteDragonBoatPutSpriteGuide()
        {
            if (_newHomelandDataProxy.NewHomelandData.dragonBoatData.hasPutSpriteGuide == 0)
            {
                _newHomelandDataProxy.NewHomelandData.dragonBoatData.CompletePutSpriteGuide();
                _newHomelandDataProxy.Save();
            }
        }

        public bool HasDragDragonBoatGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.dragonBoatData.hasDragDragonBoatGuide == 1;
        }

        public void CompleteDragDragonBoatGuide()
        {
            if (_newHomelandDataProxy.NewHomelandData.dragonBoatData.hasDragDragonBoatGuide == 0)
            {
                _newHomelandDataProxy.NewHomelandData.dragonBoatData.CompleteDragDragonBoatGuide();
                _newHomelandDataProxy.Save();
            }
        }

        /// <summary>
        /// On first entry (time -1) or a new machine day, this stamps the current time, zeroes
        /// today's reward count and the next-tool panel flag, saves, and returns false.
        /// </summary>
        private bool CheckSwimmingGameIsToday()
        {
            if (_newHomelandDataProxy.NewHomelandData.swimmingGameData.enterTime == -1L ||
                !ChineseCharacterUtility.IsMachineToday(_newHomelandDataProxy.NewHomelandData.swimmingGameData.enterTime))
            {
                Log.Info("新的一天 重置当天获得道具次数和进入日期");
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.enterTime =
                    ChineseCharacterUtility.GetMachineCurrentLongTime();
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.getToolToday = 0;
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.hasShowNextToolPanel = 0;
                _newHomelandDataProxy.Save();
                return false;
            }

            Log.Info(
                $"是当天 直接继承当天获得道具次数 enterTime：{_newHomelandDataProxy.NewHomelandData.swimmingGameData.enterTime}" +
                $"  getToolToday:{_newHomelandDataProxy.NewHomelandData.swimmingGameData.getToolToday}" +
                $"  hasShowNextToolPanel:{_newHomelandDataProxy.NewHomelandData.swimmingGameData.hasShowNextToolPanel}");
            return true;
        }

        /// <summary>
        /// At most 3 reward tools per day; the day rollover is applied before the comparison.
        /// </summary>
        public bool CheckGetToolTodayIsMax()
        {
            CheckSwimmingGameIsToday();
            return _newHomelandDataProxy.NewHomelandData.swimmingGameData.getToolToday >= 3;
        }

        public int GetGetToolToday()
        {
            CheckSwimmingGameIsToday();
            return _newHomelandDataProxy.NewHomelandData.swimmingGameData.getToolToday;
        }

        private void UpdateGetToolToday()
        {
            _newHomelandDataProxy.NewHomelandData.swimmingGameData.getToolToday++;
            Log.Info($"更新当日获得道具数 此时数量为：{_newHomelandDataProxy.NewHomelandData.swimmingGameData.getToolToday}");
            _newHomelandDataProxy.Save();
        }

        public bool CheckIsFinishAllSwimmingGameTool()
        {
            CheckSwimmingGameFinishData();
            return _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount >= 46;
        }

        public int GetSwimmingGameFinishCount()
        {
            CheckSwimmingGameFinishData();
            return _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount;
        }

        /// <summary>
        /// Zeroes today's count without saving, then updates with isLatDay true, which bypasses the
        /// daily limit.
        /// </summary>
        public void CheatUpdateSwimmingGameFinishCount()
        {
            _newHomelandDataProxy.NewHomelandData.swimmingGameData.getToolToday = 0;
            UpdateSwimmingGameFinishCount(true);
        }

        /// <summary>
        /// Below 46 completions, and under today's limit or with isLatDay, this increments the
        /// count. Rewards come at 1, 4, 8, 12, 17, 22, 28, 34, 40 and 46, and only a reward uses up
        /// the daily limit. Example: 11 to 12 grants 蛋糕发夹.
        /// </summary>
        public int UpdateSwimmingGameFinishCount(bool isLatDay)
        {
            if (!CheckIsFinishAllSwimmingGameTool())
            {
                if (isLatDay || !CheckGetToolTodayIsMax())
                {
                    _newHomelandDataProxy.NewHomelandData.swimmingGameData.UpdateFinishCount();
                    var rewardTool = HlToolDes.空位;
                    switch (_newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount)
                    {
                        case 1:
                            rewardTool = HlToolDes.衣柜_帽子_头套_游泳比赛_彩色发套;
                            break;
                        case 4:
                            rewardTool = HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_恐龙贴纸;
                            break;
                        case 8:
                            rewardTool = HlToolDes.衣柜_帽子_头套_游泳比赛_奶茶头套;
                            break;
                        case 12:
                            rewardTool = HlToolDes.衣柜_帽子_发夹_游泳比赛_蛋糕发夹;
                            break;
                        case 17:
                            rewardTool = HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_花花贴纸;
                            break;
                        case 22:
                            rewardTool = HlToolDes.衣柜_帽子_帽子_游泳比赛_鸡腿帽子;
                            break;
                        case 28:
                            rewardTool = HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_小鸡贴纸;
                            break;
                        case 34:
                            rewardTool = HlToolDes.衣柜_帽子_发夹_游泳比赛_太阳发夹;
                            break;
                        case 40:
                            rewardTool = HlToolDes.衣柜_帽子_帽子_游泳比赛_小猪帽子;
                            break;
                        case 46:
                            rewardTool = HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_胡萝卜贴纸;
                            break;
                    }

                    if (rewardTool != HlToolDes.空位)
                    {
                        UpdateGetToolToday();
                        AddUnlockToolData(rewardTool.ToString(), HlToolType.衣柜道具, true, true, false);
                        AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
                    }
                }
            }

            return _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount;
        }

        /// <summary>
        /// Raises the completion count to the milestone of the highest reward already owned,
        /// checking from 46 down to 1. Nothing is saved here.
        /// </summary>
        private void CheckSwimmingGameFinishData()
        {
            if (CheckToolIsUnLock(HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_胡萝卜贴纸, false) &&
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount < 46)
            {
                Log.Info("已经解锁了衣柜_贴贴纸_贴纸_游泳比赛_胡萝卜贴纸 完成次数少于46 默认设置成46", Color.red);
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount = 46;
            }

            if (CheckToolIsUnLock(HlToolDes.衣柜_帽子_帽子_游泳比赛_小猪帽子, false) &&
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount < 40)
            {
                Log.Info("已经解锁了 衣柜_帽子_帽子_游泳比赛_小猪帽子 完成次数少于 40 默认设置成 40", Color.red);
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount = 40;
            }

            if (CheckToolIsUnLock(HlToolDes.衣柜_帽子_发夹_游泳比赛_太阳发夹, false) &&
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount < 34)
            {
                Log.Info("已经解锁了 衣柜_帽子_发夹_游泳比赛_太阳发夹 完成次数少于 34 默认设置成 34", Color.red);
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount = 34;
            }

            if (CheckToolIsUnLock(HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_小鸡贴纸, false) &&
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount < 28)
            {
                Log.Info("已经解锁了 衣柜_贴贴纸_贴纸_游泳比赛_小鸡贴纸 完成次数少于 28 默认设置成 28", Color.red);
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount = 28;
            }

            if (CheckToolIsUnLock(HlToolDes.衣柜_帽子_帽子_游泳比赛_鸡腿帽子, false) &&
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount < 22)
            {
                Log.Info("已经解锁了 衣柜_帽子_帽子_游泳比赛_鸡腿帽子 完成次数少于 22 默认设置成 22", Color.red);
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount = 22;
            }

            if (CheckToolIsUnLock(HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_花花贴纸, false) &&
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount < 17)
            {
                Log.Info("已经解锁了 衣柜_贴贴纸_贴纸_游泳比赛_花花贴纸 完成次数少于 17 默认设置成 17", Color.red);
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount = 17;
            }

            if (CheckToolIsUnLock(HlToolDes.衣柜_帽子_发夹_游泳比赛_蛋糕发夹, false) &&
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount < 12)
            {
                Log.Info("已经解锁了 衣柜_帽子_发夹_游泳比赛_蛋糕发夹 完成次数少于 12 默认设置成 12", Color.red);
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount = 12;
            }

            if (CheckToolIsUnLock(HlToolDes.衣柜_帽子_头套_游泳比赛_奶茶头套, false) &&
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount < 8)
            {
                Log.Info("已经解锁了 衣柜_帽子_头套_游泳比赛_奶茶头套 完成次数少于 8 默认设置成 8", Color.red);
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount = 8;
            }

            if (CheckToolIsUnLock(HlToolDes.衣柜_贴贴纸_贴纸_游泳比赛_恐龙贴纸, false) &&
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount < 4)
            {
                Log.Info("已经解锁了 衣柜_贴贴纸_贴纸_游泳比赛_恐龙贴纸 完成次数少于 4 默认设置成 4", Color.red);
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount = 4;
            }

            if (CheckToolIsUnLock(HlToolDes.衣柜_帽子_头套_游泳比赛_彩色发套, false) &&
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount < 1)
            {
                Log.Info("已经解锁了 衣柜_帽子_头套_游泳比赛_彩色发套 完成次数少于 1 默认设置成 1", Color.red);
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.finishCount = 1;
            }
        }

        public void UpdateEnterSwimmingGameCount()
        {
            _newHomelandDataProxy.NewHomelandData.swimmingGameData.UpdateEnterCount();
            _newHomelandDataProxy.Save();
        }

        public int GetEnterSwimmingGameCount()
        {
            return _newHomelandDataProxy.NewHomelandData.swimmingGameData.enterCount;
        }

        public bool HasSwimmingGamePutSpriteGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.swimmingGameData.hasPutSpriteGuide == 1;
        }

        public void CompleteSwimmingGamePutSpriteGuide()
        {
            if (_newHomelandDataProxy.NewHomelandData.swimmingGameData.hasPutSpriteGuide == 0)
            {
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.CompletePutSpriteGuide();
                _newHomelandDataProxy.Save();
            }
        }

        public bool HasDragSwimmingGameGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.swimmingGameData.hasDragGameGuide == 1;
        }

        public void CompleteDragSwimmingGameGuide()
        {
            if (_newHomelandDataProxy.NewHomelandData.swimmingGameData.hasDragGameGuide == 0)
            {
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.CompleteDragDragonBoatGuide();
                _newHomelandDataProxy.Save();
            }
        }

        public bool HasShowNextToolPanel()
        {
            return _newHomelandDataProxy.NewHomelandData.swimmingGameData.hasShowNextToolPanel == 1;
        }

        public void CompleteShowNextToolPanel()
        {
            if (_newHomelandDataProxy.NewHomelandData.swimmingGameData.hasShowNextToolPanel == 0)
            {
                _newHomelandDataProxy.NewHomelandData.swimmingGameData.CompleteHasShowNextToolPanel();
                _newHomelandDataProxy.Save();
            }
        }

        /// <summary>
        /// Resets every holiday record except the one given. The store is saved only if a reset
        /// reported a change.
        /// </summary>
        public void ResetHolidayData(HolidayType holidayType)
        {
            var changeCount = 0;
            if (holidayType != HolidayType.端午节)
            {
                changeCount += _newHomelandDataProxy.NewHomelandData.dragonBoatData.ResetData();
            }

            if (holidayType != HolidayType.游泳比赛)
            {
                changeCount += _newHomelandDataProxy.NewHomelandData.swimmingGameData.ResetData();
            }

            if (changeCount > 0)
            {
                _newHomelandDataProxy.Save();
            }
        }

        public bool HLHasBossDefenceGuide()
        {
            return _newHomelandDataProxy.NewHomelandData.hasBossDefenceGuide == 1;
        }

        public void HlCompleteBossDefenceGuide()
        {
            _newHomelandDataProxy.NewHomelandData.hasBossDefenceGuide = 1;
            _newHomelandDataProxy.Save();
        }

        #endregion

        #region 剧情地图相关

        /// <summary>
        /// 当前课程关卡实际Id
        /// </summary>
        public int CurrentCheckpointId { get; private set; }

        /// <summary>
        /// 当前地图Id
        /// </summary>
        public int CurrentMapID { get; private set; }

        /// <summary>
        /// 增加通过地图方式
        /// </summary>
        public MapForceEnterType MapEnterType { get; private set; }

        /// <summary>
        /// 当前人物模式pose页面课id
        /// </summary>
        public int CourseExerciseCheckpoint { get; private set; }

        /// <summary>
        /// 上次进入记录
        /// </summary>
        public StoryMapProxy.CheckpointData LastEnterCheckpoint { get; private set; }

        /// <summary>
        /// 是否显示家长中心混淆按钮
        /// </summary>
        public bool IsShowParentCenterInfix { get; private set; }

        /// <summary>
        /// 当前人物模式pose页面课id
        /// </summary>
        /// <param name="checkpoint"></param>
        public void SetCourseExerciseCheckpoint(int checkpoint)
        {
            CourseExerciseCheckpoint = checkpoint;
        }

        /// <summary>
        /// 获取最近一次地图id
        /// </summary>
        /// <returns></returns>
        public int GetLastMap(bool needRefresh = false)
        {
            // Starts from GetLastStoryMapID. After all lessons are finished, a cached map id above
            // 0 replaces it and restores the cached checkpoint. An id of 1 or less returns 1.
            var id = GetLastStoryMapID();
            var mapConfig = AppCore.Facade.GetProxy<StorageLocalBabyConfigProxy>("StorageLocalBabyConfigProxy");
            if (IsAllFinishLearn() && mapConfig != null)
            {
                var cacheMapId = mapConfig.GetCacheMapId();
                if (cacheMapId > 0)
                {
                    id = cacheMapId;
                    var checkpointData = mapConfig.GetCacheCheckpointData();
                    if (checkpointData != null)
                    {
                        SetLastEnterCheckpoint(checkpointData);
                    }
                }
            }

            if (id <= 1)
            {
                return 1;
            }

            //资源拆分需求进入关卡未下载提前返回到之前已下载的关卡
            if (needRefresh)
            {
                SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
                var names = segmentProxy.GetStoryMapSegment(id, false);
                SegmentDownloadProxy segmentDownloadProxy =
                    AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
                if (segmentDownloadProxy.CheckNeedUpdateSegmentAll(new List<string>(names), false))
                {
                    while (id != 1)
                    {
                        id--;
                        names = segmentProxy.GetStoryMapSegment(id, false);
                        if (!segmentDownloadProxy.CheckNeedUpdateSegmentAll(new List<string>(names), false))
                        {
                            break;
                        }
                    }
                }
            }

            return id;
        }

        public bool HomelandIsShowBenben()
        {
            // True while the latest story map is below ConfigProxy's displayBenBenMapId.
            return GetLastStoryMapID() < _configProxy.displayBenBenMapId;
        }

        /// <summary>
        /// 获取最近一次地图ID
        /// </summary>
        /// <returns></returns>
        public int GetLastStoryMapID()
        {
            // Example: if current lesson 10 converts to chapter 3 and map index 1 (mapId - 2) is
            // locked, the result is 2. The result is never below 1.
            var currentLessonId = _commonDataProxy.CurrentLessonId;
            //到课程最后则返回最后一个地图Id
            if (_configProxy.IsMaxLesson(currentLessonId))
            {
                return _configProxy.maxChapter;
            }

            //当前关卡是测试单元但是未完成则使用上一关
            if (!CheckIsFinishedBeforeTesting(currentLessonId))
            {
                currentLessonId--;
            }

            //判断当前关卡id是否是剧情解锁关卡且未解锁，删除本
            var mapId = _configProxy.ConvertToChapter(currentLessonId);
            if (mapId > 1)
            {
                if (_gameDataProxy.IsLockMap(mapId - 2))
                {
                    mapId--;
                }
            }

            if (mapId < 1)
            {
                mapId = 1;
            }

            return mapId;
        }


        /// <summary>
        /// 添加强制进入地图类型
        /// </summary>
        public void SetMapForceEnterType(MapForceEnterType type)
        {
            MapEnterType = type;
        }

        /// <summary>
        /// 记录上次关卡信息
        /// </summary>
        public void SetLastEnterCheckpoint(StoryMapProxy.CheckpointData data)
        {
            // The in-memory record is always updated. It is persisted to the local baby config
            // only after all lessons are finished and for non-null data, and GetLastMap reads it
            // back from there.
            LastEnterCheckpoint = data;
            if (!IsAllFinishLearn()) return;
            if (LastEnterCheckpoint == null) return;
            AppCore.Facade.GetProxy<StorageLocalBabyConfigProxy>("StorageLocalBabyConfigProxy")
                ?.SetCacheCheckpointData(data);
        }

        #endregion

        #region 地图判断

        /// <summary>
        /// 当前进入场景状态 最后进入场景状态
        /// </summary>
        public StoryMap.LastEnterSceneState lastEnterScene;

        public bool isNeedOpenAppReview;
        public int appReviewState;
        public bool isSendShowMember;
        public bool isUnlockMapEnter;
        public bool hasShowSpecialPush;
        /// <summary>
        /// The widget that currently holds the visible entry info. UpdateVisibleInfo removes its
        /// info before another widget registers.
        /// </summary>
        public StoryMapCheckpointWidget lastCheckpoint;

        /// <summary>
        /// 设置最后进入场景
        /// </summary>
        public void SetLastEnterScene(SceneState state, int point)
        {
            // A point of 0 or less is replaced by the current lesson id. The current lesson is
            // always passed as the third argument.
            lastEnterScene.SetEnterScene(state, point <= 0 ? _commonDataProxy.CurrentLessonId : point,
                _commonDataProxy.CurrentLessonId);
        }

        /// <summary>
        /// 是否显示新字学习引导
        /// </summary>
        /// <returns></returns>
        public bool IsGuideFirstCheckpoint()
        {
            //预装包不执行新字学习引导
            if (ChineseCharacterUtility.IsPreinstall())
            {
                // Preinstalled builds skip the first-lesson guide entirely.
                return false;
            }

            // Shown only while the current lesson is 1 and the first-checkpoint guide has not been
            // recorded.
            return _commonDataProxy.CurrentLessonId == 1 && !_guideDataProxy.HasGuideOnClickFirstCheckpoint;
        }

        /// <summary>
        /// 是否显示第二课引导课
        /// </summary>
        /// <returns></returns>
        public bool IsGuideSecondCheckpoint()
        {
            return _commonDataProxy.CurrentLessonId == 2 && !_guideDataProxy.HasGuideOnClickSecondCheckpoint;
        }

        /// <summary>
        /// 是否显示第三课引导课
        /// </summary>
        /// <returns></returns>
        public bool IsGuideThirdCheckpoint()
        {
            return _commonDataProxy.CurrentLessonId == 3 && !_guideDataProxy.HasGuideOnClickThirdCheckpoint;
        }

        /// <summary>
        /// 设置当前关卡
        /// </summary>
        /// <param name="mapId"></param>
        public MapState CheckMapState(int mapId)
        {
            // Records the map as current before computing its state, so CurrentMapID changes even
            // if the caller ignores the result.
            CurrentMapID = mapId;
            return GetMapLearnState(mapId);
        }

        /// <summary>
        /// Example: with map range 10 to 12 and lesson 10, the map is locked if the pre-test check
        /// fails or map index mapId - 2 is locked. At lesson 13 it is finished unless mapId - 1 is
        /// missing from unlockBenBenMap and the check fails or that map is locked.
        /// </summary>
        public MapState GetMapLearnState(int mapId)
        {
            if (IsAllFinishLearn())
            {
                return MapState.已完成;
            }

            var lessonId = _commonDataProxy.CurrentLessonId;
            var min = _configProxy.GetChapterMinCheckpoint(mapId);
            var max = _configProxy.GetChapterMaxCheckpoint(mapId);
            //未解锁
            if (lessonId < min || lessonId == min && (!CheckIsFinishedBeforeTesting(lessonId) ||
                                                      _gameDataProxy.IsLockMap(mapId - 2)))
            {
                return MapState.未解锁;
            }

            //进入本小节新字卡片      当前关卡数大于当前地图最大关卡数 且当前关卡为地图最大关卡数+1   课程进行到第某节本课,进入某节本
            if (lessonId > max)
            {
                if (lessonId == max + 1 &&
                    !_gameDataProxy.GameData.unlockBenBenMap.Contains(mapId - 1))
                {
                    if (!CheckIsFinishedBeforeTesting(lessonId) || _gameDataProxy.IsLockMap(mapId - 1))
                    {
                        return MapState.学习中;
                    }
                }

                return MapState.已完成;
            }

            //学习中
            //获取地图当前状态
            return MapState.学习中;
        }

        /// <summary>
        /// 设置当前课程Id
        /// </summary>
        /// <param name="mapId"></param>
        public void SetMapId(int mapId)
        {
            CurrentMapID = mapId;
        }

        /// <summary>
        /// 更新入口显示的数据信息 进入关卡数据控制按钮 单元测试引导故意给错入口信息
        /// </summary>
        public void UpdateVisibleInfo(StoryMapCheckpointWidget currentCheckpoint)
        {
            // Considered when the widget is unlocked, or when a non-VIP's membership has expired.
            // It takes the entry info for the current normal lesson, or for the test just before
            // an unfinished current lesson.
            if (!currentCheckpoint.IsLock() || !IsVip() && IsVipExpiry())
            {
                if ((currentCheckpoint.Data.lessonId == _commonDataProxy.CurrentLessonId &&
                     currentCheckpoint.Data.checkpointType == StoryMapProxy.CheckpointType.普通关卡) ||
                    ((_commonDataProxy.CurrentLessonId - 1) == currentCheckpoint.Data.lessonId &&
                     currentCheckpoint.Data.checkpointType == StoryMapProxy.CheckpointType.测试关卡 &&
                     !CheckIsFinishedBeforeTesting(_commonDataProxy.CurrentLessonId)))
                {
                    if (lastCheckpoint != null)
                    {
                        lastCheckpoint.RemoveVisible();
                    }

                    currentCheckpoint.RegisterVisibleFunc();
                    lastCheckpoint = currentCheckpoint;
                }
            }
        }

        #endregion

        #region 地图跳转方法

        /// <summary>
        /// 进入新字学习
        /// </summary>
        /// <param name="lesson"></param>
        public void EnterCharacterLearning(int lesson, string word, Action successfulCallback, Action failCallback)
        {
            // Stores the word under enterCharacter and closes the AR card state. It then loads the
            // premium scene when the checkpoint has a positive PremiumLessonID, otherwise the
            // standard scene, with the same segments and project in both cases.
            TempData.SetString(_stroageKeyProxy.enterCharacter, word, false);
            SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            AssetUtilityProxy assetUtilityProxy =
                AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            Log.Info("dev加载新字学习:", Color.green);
            ArCardCommonProxy arCardCommonProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>("ArCardCommonProxy");
            arCardCommonProxy?.ClearOpenState();
            StoryMapProxy storyMapProxy =
                AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy");
            storyMapProxy?.CheckIsLearningMap();

            if (_configProxy.GetCheckpointGame(lesson).PremiumLessonID > 0)
            {
                assetUtilityProxy.LoadScene($"{"characterlearningpremiummanager"}.seg/{"characterlearningpremiummanager"}.unity"
                                , segmentProxy.GetStoryMapCheckpointSegment(lesson, false, false), ProjectID.CharacterLearning,
                                successfulCallback,
                                failCallback);
                return;
            }
            assetUtilityProxy.LoadScene($"{"characterlearningmanager"}.seg/{"characterlearningmanager"}.unity"
                                        , segmentProxy.GetStoryMapCheckpointSegment(lesson, false, false), ProjectID.CharacterLearning,
                                        successfulCallback,
                                        failCallback);
        }

        /// <summary>
        /// 地图新字巩固
        /// </summary>
        /// <param name="lesson"></param>
        public void EnterExerciseLearning(int lesson, Action successfulCallback,
            Action failCallback)
        {
            // Returns without calling either callback when the lesson has no game type, but calls
            // failCallback when that type has no scene path.
            var type = _configProxy.GetCheckpointGameType(lesson);
            if (type == CheckpointGameType.None)
            {
                return;
            }

            Log.Info("dev加载新字巩固:" + type, Color.green);
            SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            AssetUtilityProxy assetUtilityProxy =
                AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            var scenePath = _configProxy.GetExerciseScenePath(type);
            if (string.IsNullOrEmpty(scenePath))
            {
                if (failCallback != null)
                {
                    failCallback();
                }

                return;
            }

            StoryMapProxy storyMapProxy =
                AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy");
            storyMapProxy?.CheckIsLearningMap();
            assetUtilityProxy.LoadScene(scenePath, segmentProxy.GetConsolidationSegment(lesson).ToArray(),
                ProjectID.Main,
                successfulCallback,
                failCallback);
        }

        /// <summary>
        /// 进入词句应用
        /// </summary>
        /// <param name="lesson"></param>
        public void EnterCharacterUsing(int lesson,Action successfulCallback, Action failCallback)
        {
            // Loads a fixed scene path with the lesson's checkpoint segments, marking the learning
            // map first.
            Log.Info("加载词句应用", Color.green);
            SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            AssetUtilityProxy assetUtilityProxy =
                AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            var scenePath = "characterusingmanager.seg/characterusingmanager.unity";

            StoryMapProxy storyMapProxy =
                AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy");
            storyMapProxy?.CheckIsLearningMap();
            assetUtilityProxy.LoadScene(scenePath
                                        , segmentProxy.GetStoryMapCheckpointSegment(lesson, false, false), ProjectID.CharacterLearning,
                                        successfulCallback,
                                        failCallback);
        }

        /// <summary>
        /// 进入学习前记录
        /// </summary>
        public void RecordBeforeEnterLearning(int lesson)
        {
            // Skipped for connecting courses. The last-entered record is replaced only if it is
            // not already this lesson's normal checkpoint; the chapter index is then stored and
            // the course scene recorded.
            if (isFromConnectCourse)
            {
                return;
            }
            
            SetCurrentCheckpointId(lesson);
            if (LastEnterCheckpoint == null || LastEnterCheckpoint.lessonId != lesson ||
                LastEnterCheckpoint.checkpointType !=
                StoryMapProxy.CheckpointType.普通关卡)
            {
                SetLastEnterCheckpoint(new StoryMapProxy.CheckpointData()
                {
                    checkpointType = StoryMapProxy.CheckpointType.普通关卡, lessonId = lesson
                });
            }

            var mapId = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy")
                .ConvertToChapter(lesson);
            TempData.SetInt(_stroageKeyProxy.currentMapIndex, mapId, false);
            SetLastEnterScene(SceneState.课程, lesson);
        }

        /// <summary>
        /// 进入单元测试
        /// </summary>
        /// <param name="lesson"></param>
        public void EnterUnitTest(int lesson, Action successfulCallback, Action failCallback)
        {
            // Unit testing starts before the scene loads. The checkpoint and last-entered record
            // update only in the success callback, so a failed load leaves them unchanged.
            SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            AssetUtilityProxy assetUtilityProxy =
                AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            UnitTestingCommonProxy unitTestingCommonProxy =
                AppCore.Facade.GetProxy<UnitTestingCommonProxy>("UnitTestingCommonProxy");
            unitTestingCommonProxy.StartUnitTestingFromMapPanel(_configProxy.GetUnitTestScene(lesson));
            StoryMapProxy storyMapProxy =
                AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy");
            storyMapProxy?.CheckIsLearningMap();
            assetUtilityProxy.LoadScene(_configProxy.GetUnitTestScenePath(lesson),
                segmentProxy.GetStoryMapTestingSegment(lesson, false),
                ProjectID.Main,
                () =>
                {
                    SetCurrentCheckpointId(lesson);
                    SetLastEnterCheckpoint(new StoryMapProxy.CheckpointData()
                    {
                        checkpointType = StoryMapProxy.CheckpointType.测试关卡, lessonId = lesson
                    });
                    successfulCallback?.Invoke();
                }, () => { failCallback?.Invoke(); });
        }

        #endregion
    }
}
