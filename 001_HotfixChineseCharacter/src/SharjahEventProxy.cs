/*
 * Builds analytics events and hands them to the app's protocol route
 * "analysis/sharjahRecordEvent". Each public Send method turns its arguments into an event name
 * plus a flat customMap of string values. Most send a hand-built JSON string appended after a "?";
 * SendEnterGame instead passes an anonymous object. Most events also carry a user label from
 * GetUserType, and some carry network or device labels. Enter and finish methods share private
 * fields: the enter call records first-visit flags and start times that the matching finish call
 * reads later, so the finish must come after its own enter. First-visit keys are kept in
 * AppCore.DataSave through IsFirstEnter.
 */
using System.Collections.Generic;
using Babybus.Evo.SubAppSys;
using Babybus.Uno;
using Hotfix.ChineseCharacter.AgeReading;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Registered with the facade under NAME. It looks up GameProxy and StorageBabyInfoProxy in
    /// OnRegistered and keeps them in fields, so every Send method that builds a user label or
    /// reads baby settings needs registration to have happened first; before that those fields are
    /// null.
    /// </summary>
    public class SharjahEventProxy : BaseProxy
    {
        /// <summary>
        /// Passed to the base constructor as this proxy's name.
        /// </summary>
        public const string NAME = "SharjahEventProxy";
        /// <summary>
        /// Each readonly string below is the eventName of one or more Send methods, written
        /// verbatim into the outgoing JSON, so editing a value changes the event name the receiver
        /// gets.
        /// </summary>
        public readonly string loginStartRequest = "login_start_request";
        public readonly string loginFinishRequest = "login_finish_request";
        public readonly string loginResult = "login_result";
        public readonly string loginChooseBaby = "login_choose_baby";
        public readonly string loginStateChange = "login_satate_change";
        public readonly string loginHeartEx = "login_heart_ex";
        public readonly string loginOffline = "login_offline";
        public readonly string loginNativeInfo = "login_native_info";
        public readonly string loginNativeLogout = "login_native_logout";
        public readonly string appPlay = "app_play";

        /// <summary>
        /// The next group covers app start: SendBeginOpeningAnimation, SendFinishOpeningAnimation,
        /// SendBeginHomePage and SendMapState.
        /// </summary>
        public readonly string beginOpeningAnimation = "begin_opening";
        public readonly string finishOpeningAnimation = "finish_opening";
        public readonly string beginHomePage = "begin_home";
        public readonly string mapState = "map_state";

        public readonly string permissionAppears = "permission_appears";
        public readonly string permissionResults = "permission_results";

        public readonly string mapPopAppears = "map_pop_appears";
        public readonly string mapPopResults = "map_pop_results";

        public readonly string shareShow = "share_show";
        public readonly string sharePlay = "share_play";
        public readonly string shareResult = "share_result";

        /// <summary>
        /// Level events. levelEnter is sent together with a moduleEnter event for the 关卡 module by
        /// SendEnterLevel.
        /// </summary>
        public readonly string levelClick = "level_click";
        public readonly string levelSchedule = "level_schedule";
        public readonly string levelEnter = "level_enter";
        public readonly string consolidateEnter = "consolidate_enter";
        public readonly string levelOver = "level_over";

        public readonly string chineseEnter = "chinese_enter";
        public readonly string chineseOver = "chinese_over";

        public readonly string commonEnter = "common_enter";
        public readonly string commonOver = "common_over";

        /// <summary>
        /// moduleEnter is shared by two paths: SendEnterModule for ordinary modules and
        /// SendEnterLevelNext for levels.
        /// </summary>
        public readonly string moduleMap = "module_map";
        public readonly string moduleEnter = "module_enter";
        public readonly string modulePlay = "module_play";

        public readonly string downloadInter = "download_inter";
        public readonly string downloadOver = "download_over";

        public readonly string update = "update";

        public readonly string chineseTable = "chinsestable";

        public readonly string skipChinese = "skipchinese";

        public readonly string spriteEnter = "spirit_enter";
        public readonly string spriteFinish = "spirit_finish";

        public readonly string towerFinish = "tower_finish";
        public readonly string towerQuestion = "tower_question";

        public readonly string taskSend = "task_send";
        public readonly string taskFinish = "task_finish";

        public readonly string hideTrigger = "hide_trigger";

        public readonly string gameTrigger = "game_trigger";
        public readonly string parkTrigger = "park_trigger";

        public readonly string festivalEnter = "festival_enter";
        public readonly string festivalFinish = "festival_finish";
        public readonly string festivalPropGet = "festival_prop_get";

        public readonly string defendGenerate = "defend_generate";
        public readonly string defendTrigger = "defend_trigger";
        public readonly string defendFinish = "defend_finish";

        public readonly string villainTrigger = "villain_trigger";
        public readonly string villainFinish = "villain_finish";

        public readonly string customerUse = "cs_use";

        //跟读选字
        public readonly string ageReadingClick = "agereading_click";
        public readonly string ageReadingPlay = "agereading_play";
        public readonly string ageReadingOver = "agereading_over";
        public readonly string ageReadingAge = "agereading_age";

        public readonly string writeChooseClick = "writechoose_click";
        public readonly string writeChooseEnter = "writechoose_enter";
        public readonly string writeChooseChoose = "writechoose_choose";

        public readonly string readErrors = "read_errors";
        public readonly string audioError = "audio_error";

        public readonly string reviewModuleEntry = "review_module_entry";
        public readonly string reviewEnter = "review_enter";
        public readonly string reviewLoss = "review_loss";

        public readonly string reviewIn = " review_in";

        public readonly string reviewFinish = " review_finish";
        public readonly string reviewInteractHit = "review_interact_hit";
        public readonly string progress = "progress";

        public readonly string chinesetableChineseEnter = "chinesetable_chinese_enter";
        public readonly string chinesetableChineseOver = "chinesetable_chinese_over";

        public readonly string stagereviewEnter = "stagereview_enter";
        public readonly string stagereviewOver = "stagereview_over";

        public readonly string expand = "expand";

        public readonly string refreshData = "refresh_data";
        public readonly string clickRefreshButton = "click_refresh_button";

        //访问量
        public readonly string sendLessonData = "send_lesson_data";

        public readonly string lockReadShow = "lockread_show";
        public readonly string lockReadUnlock = "lockread_unlock";

        public readonly string lockReadOpen = "lockread_open";

        public readonly string leftChineseShow = "leftchinese_show";
        public readonly string leftChineseClick = "leftchinese_click";

        public readonly string endingShow = "ending_show";
        public readonly string endingClick = "ending_click";

        //扫描卡片
        public readonly string arClick = "ar_click";

        public readonly string arEnter = "ar_enter";
        public readonly string arScan = "ar_scan";
        public readonly string arGameEnter = "ar_gameenter";
        public readonly string arGameOver = "ar_gameover";

        //弹窗加载时长
        public readonly string loadingtime = "loadingtime";

        public readonly string poploading = "pop_loading";
        public readonly string babyInfomation = "baby_information";

        public readonly string levelRestrictions = "level_restrictions";

        public readonly string storyEnter = "story_enter";

        public readonly string storyOver = "story_over";

        public readonly string nightPushEnter = "night_push_enter";

        public readonly string nightPushClick = "night_push_click";

        public readonly string examEnter = "exam_enter";

        public readonly string examOver = "exam_over";
        public readonly string mainreviewEnter = "Main_review_enter";
        public readonly string mainreviewOver = "Main_review_over";

        public readonly string schoollevelenter = "school_level_enter";
        public readonly string schoollevelover = "school_level_over";
        public readonly string schoolchineseenter = "school_chinese_enter";
        public readonly string schoolchineseover = "school_chinese_over";
        public readonly string schoolclick = "school_click";

        /// <summary>
        /// These two values are sent as the event name by SendShowMember and SendEnterMember, the
        /// same way the readable names above are used by their methods.
        /// </summary>
        public readonly string payShow = "X76A81133_14CC_AF28_EF62_CEAB334F7ABC";
        public readonly string payClick = "DE3C5CB03_2223_6703_D852_67AE73A8ECCC";

        /// <summary>
        /// Key in DataSave.StringValue holding the level type string (for example "课003") recorded
        /// when a level was entered for the first time. SendFinishLevel clears it when that level
        /// completes, and AddLearningDays counts days only while the entered level equals it.
        /// </summary>
        private readonly string _firstEnterTypeKey = "firstEnterTypeKey";
        /// <summary>
        /// Key in DataSave.StringValue holding the date string of the last day counted by
        /// AddLearningDays, so a date is counted at most once.
        /// </summary>
        private readonly string _firstEnterLearnTimeKey = "firstEnterLearnTimeKey";
        /// <summary>
        /// Key in DataSave.IntValue for the number of counted learning days, increased by
        /// AddLearningDays and read by GetEnterLearningDays.
        /// </summary>
        private readonly string _firstEnterLearnDays = "firstEnterLearnDays";
        private readonly string _firstEnterPlayTime = "firstEnterPlayTime";
        /// <summary>
        /// Key under which IsFirstEnter stores its FirstCollectData list of elements already seen.
        /// </summary>
        private readonly string _firstEnterKeyName = "FirstModuleHasEnterCollected";
        /// <summary>
        /// Keys used by GetFirstFinishTime and CheckFirstFinishData: a FirstCollectData list of
        /// completed elements, and a JSON string of accumulated whole seconds per element.
        /// </summary>
        private readonly string _firstFinishKeyName = "FirstModuleHasFinishCollected";
        private string _firstFinishTimeKeyName = "FirstModuleHasFinishTimeCollected";
        /// <summary>
        /// Set in OnRegistered; GetUserType, GetBabyCount and GetCurriculum read login, vip, baby
        /// and learn-speed state from it.
        /// </summary>
        private GameProxy _gameProxy;
        /// <summary>
        /// Set in OnRegistered; SendEnterGame reads the learning and island settings from it.
        /// </summary>
        private StorageBabyInfoProxy _babyInfoProxy;
        /// <summary>
        /// Written by SendBeginOpeningAnimation and read by SendFinishOpeningAnimation, so the
        /// finish event repeats the begin event's first-time label.
        /// </summary>
        private bool _isFistEnterStartVideo;

        /// <summary>
        /// Age-reading context captured by SendAgeReadClick and reused by the play and over events
        /// that follow. Until a click is sent, _from and _ageType hold their first enum members.
        /// </summary>
        private AgeReadFrom _from;
        private AgeReadingProxy.AgeType _ageType;
        /// <summary>
        /// "albumID-mediaID" of the last SendAgeReadPlay; SendAgeReadOver only reports an item that
        /// matches it.
        /// </summary>
        private string _curAgeReadPlay;

        /// <summary>
        /// First-visit flags set by the enter methods and read by the matching finish methods. Each
        /// flag reflects only the most recent enter call of its kind.
        /// </summary>
        private bool _isFirstEnterStory;
        private bool _isFirstEnterSchoolLevel;
        private bool _isFirstEnterSchoolChinese;
        private bool _isFirstEnterChinese;
        /// <summary>
        /// Start time subtracted by GetFirstFinishTime when it accumulates time per element.
        /// </summary>
        private float _chineseEnterTime;

        /// <summary>
        /// Set by SendLockReadShow and reused by the unlock and open events that follow it.
        /// </summary>
        private bool _isFirstShowLockRead;

        /// <summary>
        /// Level-entry state from SendEnterLevel: first-time flag, realtimeSinceStartup at entry,
        /// and the 复玩/非复玩 label that SendNormalFinishLevel repeats.
        /// </summary>
        private bool _isFirstEnterLevel;
        private float _levelEnterTime;
        private string _palyStatus;

        /// <summary>
        /// Module-entry state from SendEnterModule. _isFirstEnterModule is also overwritten by
        /// SendSchoolLevelEnter and SendSchoolLevelOver.
        /// </summary>
        private float _moduleEnterTime;
        private bool _isFirstEnterModule;
        private bool _isFirstEnterCommon;

        /// <summary>
        /// realtimeSinceStartup at the last SendSpriteEnter; SendSpriteFinish measures its duration
        /// from this value.
        /// </summary>
        private float _spriteModuleEnterTIme;

        /// <summary>
        /// Lazily loaded caches of saved first-visit and first-finish data. Each is null until
        /// IsFirstEnter or CheckFirstFinishData first needs it, then loaded from DataSave or
        /// created empty.
        /// </summary>
        private FirstCollectData _firstEnterCollected;

        private FirstCollectData _firstFinishCollected;
        private Dictionary<string, int> _firstFinishTimeCollected;


        public SharjahEventProxy() : base(NAME)
        {
        }

        /// <summary>
        /// Looks the two proxies up by their facade names; the string names have to match the names
        /// they were registered under.
        /// </summary>
        protected override void OnRegistered()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Object form: passes the anonymous object as the second argument of OpenProtocol rather
        /// than as query text. Only SendEnterGame uses it.
        /// </summary>
        private void SendSharjahEvent(object keyValueObject)
        {
            Request.OpenProtocol("analysis/sharjahRecordEvent", keyValueObject);
        }

        /// <summary>
        /// String form: the JSON is appended directly after "?" on the route, so every event built
        /// by GetSharjahJson or by hand goes out as the query part.
        /// </summary>
        private void SendSharjahEventJson(string json)
        {
            Request.OpenProtocol("analysis/sharjahRecordEvent?" + json);
        }

        /// <summary>
        /// Nothing is sent when IsPreinstall returns true; the same early return guards every login
        /// event, SendHideTrigger, SendProgress, the refresh events and SendSendLessonData. The
        /// default state is the manual-login label.
        /// </summary>
        public void SendLoginStartRequest(string path, string state = "手动登录")
        {
            if (ChineseCharacterUtility.IsPreinstall())
                return;
            SendSharjahEventJson(GetSharjahJson(loginStartRequest, "state", state, "path", path, "internet",
                GetInternetState()));
        }

        /// <summary>
        /// Manual and automatic login finishes share the loginFinishRequest event name; only the
        /// "manual" field tells them apart.
        /// </summary>
        public void SendLoginFinishRequest(string path, string state = "成功", string msg = "")
        {
            if (ChineseCharacterUtility.IsPreinstall())
                return;
            SendSharjahEventJson(GetSharjahJson(loginFinishRequest, "manual", "手动登录", "path", path, "state", state,
                "msg", msg));
        }

        /// <summary>
        /// Same event and fields as SendLoginFinishRequest, with the automatic-login label in
        /// "manual".
        /// </summary>
        public void SendAutoLoginFinishRequest(string path, string state = "成功", string msg = "")
        {
            if (ChineseCharacterUtility.IsPreinstall())
                return;
            SendSharjahEventJson(GetSharjahJson(loginFinishRequest, "manual", "自动登录", "path", path, "state", state,
                "msg", msg));
        }

        /// <summary>
        /// Login events below carry only the caller's strings; unlike most other events they add no
        /// user label.
        /// </summary>
        public void SendLoginResult(string result, string type, string state)
        {
            if (ChineseCharacterUtility.IsPreinstall())
                return;
            SendSharjahEventJson(GetSharjahJson(loginResult, "result", result, "type", type, "state", state));
        }

        public void SendLoginChooseBaby(string result)
        {
            if (ChineseCharacterUtility.IsPreinstall())
                return;
            SendSharjahEventJson(GetSharjahJson(loginChooseBaby, "result", result));
        }

        public void SendLoginStateChange(string type, string state)
        {
            if (ChineseCharacterUtility.IsPreinstall())
                return;
            SendSharjahEventJson(GetSharjahJson(loginStateChange, "type", type, "state", state));
        }

        public void SendLoginHeartError(string result)
        {
            if (ChineseCharacterUtility.IsPreinstall())
                return;
            SendSharjahEventJson(GetSharjahJson(loginHeartEx, "result", result));
        }

        public void SendLoginOffline(string state)
        {
            if (ChineseCharacterUtility.IsPreinstall())
                return;
            SendSharjahEventJson(GetSharjahJson(loginOffline, "state", state));
        }

        public void SendLoginNativeInfo(string state, string message)
        {
            if (ChineseCharacterUtility.IsPreinstall())
                return;
            SendSharjahEventJson(GetSharjahJson(loginNativeInfo, "state", state, "msg", message));
        }

        public void SendLoginNativeLogout(string state)
        {
            if (ChineseCharacterUtility.IsPreinstall())
                return;
            SendSharjahEventJson(GetSharjahJson(loginNativeLogout, "state", state));
        }

        /// <summary>
        /// Collects the current settings into one app_play event. The skip label maps
        /// LearningSkipState 1 to 仅首次, 2 to 不跳过 and any other value to 跳过. A HomelandDuration above
        /// zero becomes minutes text, for example 30 gives "30分钟"; zero or less gives 无限制. starday
        /// comes from GetEnterLearningDays, so it is at least 1.
        /// </summary>
        public void SendEnterGame(bool isFirst, string buildStr, string story)
        {
            var eventName = appPlay;
            var timeStr = "跳过";
            if (_babyInfoProxy.LearningSkipState == 1)
                timeStr = "仅首次";
            else if (_babyInfoProxy.LearningSkipState == 2)
                timeStr = "不跳过";

            var learningTimeStr = "无限制";
            if (_babyInfoProxy.HomelandDuration > 0)
                learningTimeStr = $"{_babyInfoProxy.HomelandDuration}分钟";

            // Looked up on every call; its HasRecordPermission result sets the mac field to 开 or
            // 关.
            var nativeProtocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            var customMap = new
            {
                enter = isFirst ? "首次" : "非首次",
                user = GetUserType(),
                internet = GetInternetState(),
                equipment = GetEquipment(),
                babynum = GetBabyCount(),
                curriculum = GetCurriculum(),
                build = buildStr,
                island = _babyInfoProxy.SpriteIslandState ? "开" : "关",
                homeland = _babyInfoProxy.HomelandEnterState == 1 ? "先学课" : "无限制",
                learningtime = learningTimeStr,
                writer = _babyInfoProxy.WriteStyle == (int)WritingType.General ? "箭头写" : "自己写",
                skip = timeStr,
                read = _babyInfoProxy.LearningHasRead ? "开" : "关",
                mac = nativeProtocolProxy.HasRecordPermission() ? "开" : "关",
                starday = GetEnterLearningDays(),
                storage = story
            };
            // The anonymous members take their names from the locals eventName and customMap,
            // which gives the same top-level keys as the JSON events; renaming either local
            // changes the key sent.
            var param = new
            {
                eventName,
                customMap
            };
            SendSharjahEvent(param);
        }

        /// <summary>
        /// Carries audio state strings only, with no user label.
        /// </summary>
        public void SendAudioErrors(string dspTime, string started, string state)
        {
            SendSharjahEventJson(GetSharjahJson(audioError, "dsp", dspTime, "started", started, "state", state));
        }

        public void SendBabyInfomation(string age, string sex, string babyNum)
        {
            SendSharjahEventJson(GetSharjahJson(babyInfomation, "age", age, "sex", sex, "babynum", babyNum, "user",
                GetUserType()));
        }

        /// <summary>
        /// Stores isFirst before sending so the later finish event can repeat the same label.
        /// </summary>
        public void SendBeginOpeningAnimation(bool isFirst)
        {
            _isFistEnterStartVideo = isFirst;
            var enterStr = isFirst ? "首次" : "非首次";
            SendSharjahEventJson(GetSharjahJson(beginOpeningAnimation, "enter", enterStr, "user",
                GetUserType()));
        }

        /// <summary>
        /// The progress field is the FinishInfo member name. If no begin event was sent first, the
        /// stored flag is false and the label is 非首次.
        /// </summary>
        public void SendFinishOpeningAnimation(FinishInfo finishInfo)
        {
            var enterStr = _isFistEnterStartVideo ? "首次" : "非首次";
            var resultStr = "{\"eventName\":\"" + finishOpeningAnimation +
                            "\",\"customMap\":{\"enter\":\"" + enterStr +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"progress\":\"" + finishInfo.ToString() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        public void SendBeginHomePage(bool isFirst)
        {
            var enterStr = isFirst ? "首次" : "非首次";
            var resultStr = "{\"eventName\":\"" + beginHomePage +
                            "\",\"customMap\":{\"enter\":\"" + enterStr +
                            "\",\"user\":\"" + GetUserType() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        public void SendMapState(string state)
        {
            SendSharjahEventJson(GetSharjahJson(mapState, "state", state));
        }

        /// <summary>
        /// Enum values are sent by member name through ToString, so the Chinese member names of
        /// PermissionType and WindowStyle are the reported text.
        /// </summary>
        public void SendPermissionAppears(PermissionType permission, WindowStyle window)
        {
            var resultStr = "{\"eventName\":\"" + permissionAppears +
                            "\",\"customMap\":{\"type\":\"" + permission.ToString() +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"style\":\"" + window.ToString() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// isCertain picks 确认 or 取消 for status, and isSuccess picks 成功 or 不成功 for result.
        /// </summary>
        public void SendPermissionResults(PermissionType permission, WindowStyle window, bool isCertain,
            bool isSuccess)
        {
            var certain = isCertain ? "确认" : "取消";
            var isSucc = isSuccess ? "成功" : "不成功";
            SendSharjahEventJson(GetSharjahJson(permissionResults, "type", permission.ToString(), "style",
                window.ToString(), "status", certain, "result", isSucc, "user", GetUserType()));
        }


        public void SendMapPopAppears(WindowType window)
        {
            var resultStr = "{\"eventName\":\"" + mapPopAppears +
                            "\",\"customMap\":{\"type\":\"" + window.ToString() +
                            "\",\"user\":\"" + GetUserType() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// The select field carries the WindowCloseType member name: 关闭, 跳转 or 登录.
        /// </summary>
        public void SendMapPopResults(WindowType window, WindowCloseType closeType)
        {
            var resultStr = "{\"eventName\":\"" + mapPopResults +
                            "\",\"customMap\":{\"type\":\"" + window.ToString() +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"select\":\"" + closeType.ToString() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// Show, click and result share the same module, user and reward fields; only the result
        /// event adds the ShareResultType name.
        /// </summary>
        public void SendShowShare(ShareType type, ShareRewardType rewardType)
        {
            var resultStr = "{\"eventName\":\"" + shareShow +
                            "\",\"customMap\":{\"module\":\"" + type.ToString() +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"reward\":\"" + rewardType.ToString() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        public void SendClickShare(ShareType type, ShareRewardType rewardType)
        {
            var resultStr = "{\"eventName\":\"" + sharePlay +
                            "\",\"customMap\":{\"module\":\"" + type.ToString() +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"reward\":\"" + rewardType.ToString() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        public void SendShareResult(ShareType type, ShareRewardType rewardType, ShareResultType resultType)
        {
            var resultStr = "{\"eventName\":\"" + shareResult +
                            "\",\"customMap\":{\"module\":\"" + type.ToString() +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"reward\":\"" + rewardType.ToString() +
                            "\",\"result\":\"" + resultType.ToString() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }


        /// <summary>
        /// The type field comes from GetLevelType, for example level 7 of 课程 gives "课007". It also
        /// carries the level's lock and download state and the network label.
        /// </summary>
        public void SendClickLevel(int level, LevelType type, bool isPlayAgain, LevelState state)
        {
            var againStr = isPlayAgain ? "复玩" : "非复玩";
            var resultStr = "{\"eventName\":\"" + levelClick +
                            "\",\"customMap\":{\"type\":\"" + GetLevelType(level, type) +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"state\":\"" + state.ToString() +
                            "\",\"status\":\"" + againStr +
                            "\",\"internet\":\"" + GetInternetState() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// Reports isFirst as given by the caller; unlike SendEnterLevel it does not consult or
        /// update the saved first-visit list.
        /// </summary>
        public void SendLevelSchedule(int level, LevelType type, bool isFirst, bool isPlayAgain)
        {
            var againStr = isPlayAgain ? "复玩" : "非复玩";
            var firstStr = isFirst ? "首次" : "非首次";
            var resultStr = "{\"eventName\":\"" + levelSchedule +
                            "\",\"customMap\":{\"type\":\"" + GetLevelType(level, type) +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"enter\":\"" + firstStr +
                            "\",\"status\":\"" + againStr +
                            "\",\"internet\":\"" + GetInternetState() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// Records the entry time and replay label for SendNormalFinishLevel, then asks
        /// IsFirstEnter, which also marks the level as seen, so it should run once per entry. On a
        /// first entry the level type is saved as the first-entered type, and AddLearningDays
        /// counts today only for that level. Example: first entry of course 3 gives "课003", the
        /// enter label 首次, the saved type "课003", and one more counted day if today is not the
        /// stored date. Two events go out: level_enter and a module_enter for 关卡.
        /// </summary>
        public void SendEnterLevel(int level, LevelType type, bool isPlayAgain)
        {
            _levelEnterTime = Time.realtimeSinceStartup;
            _palyStatus = isPlayAgain ? "复玩" : "非复玩";
            var typeStr = GetLevelType(level, type);
            var enterStr = "非首次";
            _isFirstEnterLevel = IsFirstEnter(typeStr);
            if (_isFirstEnterLevel)
            {
                enterStr = "首次";
                SetFirstEnterType(typeStr);
            }
            AddLearningDays(typeStr);

            var resultStr = "{\"eventName\":\"" + levelEnter +
                            "\",\"customMap\":{\"type\":\"" + typeStr +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"enter\":\"" + enterStr +
                            "\",\"status\":\"" + _palyStatus +
                            "\"}}";
            SendSharjahEventJson(resultStr);
            SendEnterLevelNext(enterStr);
        }

        /// <summary>
        /// Sends the module_enter for levels, because SendEnterModule returns early for 关卡. It
        /// reuses the level's first-time label and adds equipment and network labels, which
        /// SendEnterModule does not send.
        /// </summary>
        private void SendEnterLevelNext(string enterStr)
        {
            var resultStr = "{\"eventName\":\"" + moduleEnter +
                            "\",\"customMap\":{\"module\":\"" + ModuleType.关卡.ToString() +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"enter\":\"" + enterStr +
                            "\",\"equipment\":\"" + GetEquipment() +
                            "\",\"internet\":\"" + GetInternetState() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// Uses a key separate from the level's own entry key, for example "课003巩固进入", so
        /// consolidation first-ness is tracked apart from level entry. It leaves the shared level
        /// fields unchanged.
        /// </summary>
        public void SendConsolidateEnter(int level, bool isPlayAgain)
        {
            var typeStr = GetLevelType(level, LevelType.课程);
            var enterStr = IsFirstEnter(typeStr + "巩固进入") ? "首次" : "非首次";
            var againStr = isPlayAgain ? "复玩" : "非复玩";
            var resultStr = "{\"eventName\":\"" + consolidateEnter +
                            "\",\"customMap\":{\"type\":\"" + typeStr +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"enter\":\"" + enterStr +
                            "\",\"status\":\"" + againStr +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// Reads the first-time flag from the latest SendEnterLevel. When the finished level equals
        /// the saved first-entered type and the result is 完成, the saved type is cleared, which
        /// stops AddLearningDays from counting further days for it.
        /// </summary>
        public void SendFinishLevel(int checkpoint, LevelType type, FinishInfo info)
        {
            var typeStr = GetLevelType(checkpoint, type);
            var enterStr = _isFirstEnterLevel ? "首次" : "非首次";
            var firstEnterType = AppCore.DataSave.StringValue[_firstEnterTypeKey];
            if (typeStr.Equals(firstEnterType) && info == FinishInfo.完成)
                SetFirstEnterType("");
            SendNormalFinishLevel(typeStr, enterStr, info);
        }

        /// <summary>
        /// The status field repeats the _palyStatus set by the last SendEnterLevel, and progress is
        /// the FinishInfo member name.
        /// </summary>
        private void SendNormalFinishLevel(string typeStr, string enterStr, FinishInfo info)
        {
            var resultStr = "{\"eventName\":\"" + levelOver +
                            "\",\"customMap\":{\"type\":\"" + typeStr +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"enter\":\"" + enterStr +
                            "\",\"progress\":\"" + info +
                            "\",\"status\":\"" + _palyStatus +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// The first-visit key joins the character and step name, for example "人认字", so each step
        /// of each character is first only once. The course field always uses the 课程 format of
        /// GetLevelType.
        /// </summary>
        public void SendEnterCharacterLearning(string character, int checkPoint, bool isPlayAgain, LearningStep state)
        {
            _isFirstEnterChinese = IsFirstEnter($"{character}{state}");
            var result = _isFirstEnterChinese ? "首次" : "非首次";
            var playAgain = isPlayAgain ? "复玩" : "非复玩";
            var type = GetLevelType(checkPoint, LevelType.课程);
            var resultStr = "{\"eventName\":\"" + chineseEnter +
                            "\",\"customMap\":{\"chinese\":\"" + character +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"enter\":\"" + result +
                            "\",\"type\":\"" + state.ToString() +
                            "\",\"status\":\"" + playAgain +
                            "\",\"course\":\"" + type +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// The enter label comes from the most recent SendEnterCharacterLearning, whatever
        /// character it was for.
        /// </summary>
        public void SendFinishCharacterLearning(string character, int checkPoint, bool isPlayAgain, LearningStep state
            , FinishInfo finishInfo)
        {
            var result = _isFirstEnterChinese ? "首次" : "非首次";
            var playAgain = isPlayAgain ? "复玩" : "非复玩";
            var type = GetLevelType(checkPoint, LevelType.课程);
            var resultStr = "{\"eventName\":\"" + chineseOver +
                            "\",\"customMap\":{\"chinese\":\"" + character +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"enter\":\"" + result +
                            "\",\"type\":\"" + state.ToString() +
                            "\",\"status\":\"" + playAgain +
                            "\",\"course\":\"" + type +
                            "\",\"progress\":\"" + finishInfo.ToString() +
                            "\"}}";

            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// Same event name and fields as SendFinishCharacterLearning plus the ReadStatus member
        /// name in readStatus.
        /// </summary>
        public void SendFinishCharacterLearningReadStatus(string character, int checkPoint, bool isPlayAgain,
            LearningStep state
            , FinishInfo finishInfo, ReadStatus readStatus)
        {
            var result = _isFirstEnterChinese ? "首次" : "非首次";
            var playAgain = isPlayAgain ? "复玩" : "非复玩";
            var type = GetLevelType(checkPoint, LevelType.课程);
            var resultStr = "{\"eventName\":\"" + chineseOver +
                            "\",\"customMap\":{\"chinese\":\"" + character +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"enter\":\"" + result +
                            "\",\"type\":\"" + state.ToString() +
                            "\",\"status\":\"" + playAgain +
                            "\",\"course\":\"" + type +
                            "\",\"progress\":\"" + finishInfo.ToString() +
                            "\",\"readStatus\":\"" + readStatus.ToString() +
                            "\"}}";

            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// The first-visit key joins the module name and game name, for example a module name
        /// followed by the game name, so the same game under another module counts separately.
        /// </summary>
        public void SendEnterCommonGame(ModuleType type, string gameName)
        {
            _isFirstEnterCommon = IsFirstEnter($"{type}{gameName}");
            var enterStr = _isFirstEnterCommon ? "首次" : "非首次";
            var resultStr = "{\"eventName\":\"" + commonEnter +
                            "\",\"customMap\":{\"type\":\"" + type.ToString() +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"enter\":\"" + enterStr +
                            "\",\"name\":\"" + gameName +
                            "\"}}";

            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// Takes the first-time label from the latest SendEnterCommonGame.
        /// </summary>
        public void SendFinishCommonGame(ModuleType type, string gameName, FinishInfo info)
        {
            var enterStr = _isFirstEnterCommon ? "首次" : "非首次";
            var resultStr = "{\"eventName\":\"" + commonOver +
                            "\",\"customMap\":{\"type\":\"" + type.ToString() +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"enter\":\"" + enterStr +
                            "\",\"progress\":\"" + info.ToString() +
                            "\",\"name\":\"" + gameName +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        public void SendOnClickModule(ModuleType type, ClickState clickState)
        {
            var resultStr = "{\"eventName\":\"" + moduleMap +
                            "\",\"customMap\":{\"module\":\"" + type.ToString() +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"clicks\":\"" + clickState.ToString() +
                            "\",\"internet\":\"" + GetInternetState() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// Levels return early here because SendEnterLevel reports their module_enter itself. Other
        /// modules record the start time and the first-visit flag keyed by the module name.
        /// </summary>
        public void SendEnterModule(ModuleType type)
        {
            if (type == ModuleType.关卡)
                return;
            _moduleEnterTime = Time.realtimeSinceStartup;
            _isFirstEnterModule = IsFirstEnter(type.ToString());
            var enterStr = _isFirstEnterModule ? "首次" : "非首次";
            var resultStr = "{\"eventName\":\"" + moduleEnter +
                            "\",\"customMap\":{\"module\":\"" + type.ToString() +
                            "\",\"user\":\"" + GetUserType() +
                            "\",\"enter\":\"" + enterStr +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// Duration is whole seconds, truncated: entering at 100.2 and finishing at 163.9 gives 63.
        /// When it is above zero, createTime and playTime are added beside customMap; otherwise
        /// only time appears inside customMap. A finish within one second of entry gives 0. Without
        /// an earlier enter, the start time is its default of 0.
        /// </summary>
        public void SendFinishModule(ModuleType type)
        {
            if (type == ModuleType.关卡)
                return;
            var duration = (int)(Time.realtimeSinceStartup - _moduleEnterTime);
            var enterStr = _isFirstEnterModule ? "首次" : "非首次";

            if (duration > 0)
            {
                var time = ChineseCharacterUtility.GetCurrentDateTimeInt();
                var resultStr = "{\"eventName\":\"" + modulePlay +
                                "\",\"createTime\":\"" + time +
                                "\",\"playTime\":\"" + duration +
                                "\",\"customMap\":{\"module\":\"" + type.ToString() +
                                "\",\"user\":\"" + GetUserType() +
                                "\",\"enter\":\"" + enterStr +
                                "\",\"time\":\"" + duration +
                                "\"}}";
                SendSharjahEventJson(resultStr);
            }
            else
            {
                var resultStr = "{\"eventName\":\"" + modulePlay +
                                "\",\"customMap\":{\"module\":\"" + type.ToString() +
                                "\",\"user\":\"" + GetUserType() +
                                "\",\"enter\":\"" + enterStr +
                                "\",\"time\":\"" + duration +
                                "\"}}";
                SendSharjahEventJson(resultStr);
            }
        }

        /// <summary>
        /// Carries the download module, whether it was silent or manual, and network and device
        /// labels.
        /// </summary>
        public void SendStartDownload(DownloadModule module, DownloadTimingType timingType)
        {
            var resultStr = "{\"eventName\":\"" + downloadInter +
                            "\",\"customMap\":{\"module\":\"" + module.ToString() +
                            "\",\"type\":\"" + timingType.ToString() +
                            "\",\"internet\":\"" + GetInternetState() +
                            "\",\"equipment\":\"" + GetEquipment() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// useTime above zero adds createTime and useTime at the top level, like SendFinishModule.
        /// A null error is concatenated as empty text, so error_msg is "" when no error is given.
        /// </summary>
        public void SendFinishDownload(DownloadModule module, DownloadTimingType timingType, DownloadResult resultType,
            int useTime, string error = null)
        {
            if (useTime > 0)
            {
                var time = ChineseCharacterUtility.GetCurrentDateTimeInt();
                var resultStr = "{\"eventName\":\"" + downloadOver +
                                "\",\"createTime\":\"" + time +
                                "\",\"useTime\":\"" + useTime +
                                "\",\"customMap\":{\"module\":\"" + module.ToString() +
                                "\",\"type\":\"" + timingType.ToString() +
                                "\",\"internet\":\"" + GetInternetState() +
                                "\",\"equipment\":\"" + GetEquipment() +
                                "\",\"result\":\"" + resultType.ToString() +
                                "\",\"error_msg\":\"" + error +
                                "\",\"time\":\"" + useTime +
                                "\"}}";
                SendSharjahEventJson(resultStr);
            }
            else
            {
                var resultStr = "{\"eventName\":\"" + downloadOver +
                                "\",\"customMap\":{\"module\":\"" + module.ToString() +
                                "\",\"type\":\"" + timingType.ToString() +
                                "\",\"internet\":\"" + GetInternetState() +
                                "\",\"equipment\":\"" + GetEquipment() +
                                "\",\"result\":\"" + resultType.ToString() +
                                "\",\"error_msg\":\"" + error +
                                "\",\"time\":\"" + useTime +
                                "\"}}";
                SendSharjahEventJson(resultStr);
            }
        }

        /// <summary>
        /// Table and skip-selection events carry only the enum member name and the user label.
        /// </summary>
        public void SendChineseTable(ChineseTableModule module)
        {
            var resultStr = "{\"eventName\":\"" + chineseTable +
                            "\",\"customMap\":{\"select\":\"" + module.ToString() +
                            "\",\"user\":\"" + GetUserType() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        public void SendSkipChinese(SkipChineseSelectMethod selectMethod)
        {
            var resultStr = "{\"eventName\":\"" + skipChinese +
                            "\",\"customMap\":{\"select\":\"" + selectMethod.ToString() +
                            "\",\"user\":\"" + GetUserType() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// The source name is written into both from and source. name, tag and vip_type are fixed
        /// literals, and SendEnterMember builds the same fields under the click event name.
        /// </summary>
        public void SendShowMember(MemberSource source)
        {
            var resultStr = "{\"eventName\":\"" + payShow +
                            "\",\"customMap\":{\"from\":\"" + source.ToString() +
                            "\",\"name\":\"游戏层入口\"" +
                            ",\"source\":\"" + source.ToString() +
                            "\",\"tag\":\"付费内容\",\"vip_type\":\"VIP\"}}";
            SendSharjahEventJson(resultStr);
        }

        public void SendEnterMember(MemberSource source)
        {
            var resultStr = "{\"eventName\":\"" + payClick +
                            "\",\"customMap\":{\"from\":\"" + source.ToString() +
                            "\",\"name\":\"游戏层入口\"" +
                            ",\"source\":\"" + source.ToString() +
                            "\",\"tag\":\"付费内容\",\"vip_type\":\"VIP\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// Records the start time for SendSpriteFinish. The unlock field is 是 or 否.
        /// </summary>
        public void SendSpriteEnter(SpriteHomeModule module, SpriteHomeCondition condition, SpriteHomeEntrance entrance,
            bool isUnlock)
        {
            _spriteModuleEnterTIme = Time.realtimeSinceStartup;
            var unlockStr = isUnlock ? "是" : "否";
            var resultStr = "{\"eventName\":\"" + spriteEnter +
                            "\",\"customMap\":{\"module\":\"" + module.ToString() +
                            "\",\"state\":\"" + condition.ToString() +
                            "\",\"entrance\":\"" + entrance.ToString() +
                            "\",\"unlock\":\"" + unlockStr +
                            "\",\"user\":\"" + GetUserType() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// Measures from the last SendSpriteEnter whatever module that was, truncated to whole
        /// seconds. Without an earlier enter, the start time is 0.
        /// </summary>
        public void SendSpriteFinish(SpriteHomeModule module)
        {
            var duration = (int)(Time.realtimeSinceStartup - _spriteModuleEnterTIme);

            var resultStr = "{\"eventName\":\"" + spriteFinish +
                            "\",\"customMap\":{\"module\":\"" + module.ToString() +
                            "\",\"time\":\"" + duration +
                            "\",\"user\":\"" + GetUserType() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// In the interpolated strings "{{" and "}}" write literal braces. For example levelSum 5,
        /// bossIndex 2 and isDie true give
        /// {"eventName":"tower_finish","customMap":{"level":"5","boss":"2","state":"死亡",...}}.
        /// </summary>
        public void SendTowerFinish(int levelSum, int bossIndex, bool isDie)
        {
            var dieStr = isDie ? "死亡" : "退出";
            var resultStr = $"{{\"eventName\":\"{towerFinish}\",\"customMap\":{{" +
                            $"\"level\":\"{levelSum}\"" +
                            $",\"boss\":\"{bossIndex}\"" +
                            $",\"state\":\"{dieStr}\"" +
                            $",\"user\":\"{GetUserType()}\"}}}}";
            SendSharjahEventJson(resultStr);
        }

        public void SendTowerQuestion(string questionType, bool isRight)
        {
            var answerStr = isRight ? "是" : "否";
            var resultStr = "{\"eventName\":\"" + towerQuestion +
                            "\",\"customMap\":{\"type\":\"" + questionType +
                            "\",\"answer\":\"" + answerStr +
                            "\",\"user\":\"" + GetUserType() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// taskModule is concatenated directly, which calls ToString and writes its member name.
        /// </summary>
        public void SendTaskSend(SpriteHomeTaskModule taskModule, string taskType)
        {
            var resultStr = "{\"eventName\":\"" + taskSend +
                            "\",\"customMap\":{\"module\":\"" + taskModule +
                            "\",\"task\":\"" + taskType +
                            "\",\"user\":\"" + GetUserType() +
                            "\"}}";
            SendSharjahEventJson(resultStr);
        }

        public void SendTaskFinish(SpriteHomeTaskModule taskModule, string taskType)
        {
            SendSharjahEventJson(GetSharjahJson(taskFinish, "module", taskModule.ToString(), "task", taskType,
                "user", GetUserType()));
        }

        public void SendHideTrigger(string pointValue)
        {
            if (ChineseCharacterUtility.IsPreinstall())
                return;
            SendSharjahEventJson(GetSharjahJson(hideTrigger, "point", pointValue, "user", GetUserType()));
        }

        /// <summary>
        /// Game and park triggers share the same fields and differ only in the event name.
        /// </summary>
        public void SendGameTrigger(string toolName, bool isMission)
        {
            var missionStr = isMission ? "是" : "否";
            SendSharjahEventJson(GetSharjahJson(gameTrigger, "game", toolName, "mission", missionStr, "user",
                GetUserType()));
        }

        public void SendParkTrigger(string toolName, bool isMission)
        {
            var missionStr = isMission ? "是" : "否";
            SendSharjahEventJson(GetSharjahJson(parkTrigger, "game", toolName, "mission", missionStr, "user",
                GetUserType()));
        }

        public void SendFestivalEnter(string name, string entrance)
        {
            SendSharjahEventJson(GetSharjahJson(festivalEnter, "name", name, "entrance", entrance, "user",
                GetUserType()));
        }

        /// <summary>
        /// progress comes from isFinish (完成/未完成), and result comes from isSuccess (成功/失败).
        /// </summary>
        public void SendFestivalFinish(string name, bool isFinish, bool isSuccess)
        {
            var finishStr = isFinish ? "完成" : "未完成";
            var isSucc = isSuccess ? "成功" : "失败";
            SendSharjahEventJson(GetSharjahJson(festivalFinish, "name", name, "progress", finishStr,
                "result", isSucc, "user", GetUserType()));
        }

        /// <summary>
        /// number is sent as its decimal text, like every other value here.
        /// </summary>
        public void SendFestivalPropGet(string name, string propName, int number)
        {
            SendSharjahEventJson(GetSharjahJson(festivalPropGet, "name", name, "prop_name", propName,
                "number", number.ToString(), "user", GetUserType()));
        }


        public void SendDefendGenerate()
        {
            SendSharjahEventJson(GetSharjahJson(defendGenerate, "user", GetUserType()));
        }

        public void SendDefendTrigger()
        {
            SendSharjahEventJson(GetSharjahJson(defendTrigger, "user", GetUserType()));
        }

        public void SendDefendFinish(bool isSuccess)
        {
            var isSucc = isSuccess ? "是" : "否";
            SendSharjahEventJson(GetSharjahJson(defendFinish, "finish", isSucc, "user", GetUserType()));
        }

        /// <summary>
        /// The day number is sent as text along with the user label.
        /// </summary>
        public void SendVillainTrigger(int day)
        {
            SendSharjahEventJson(GetSharjahJson(villainTrigger, "day",
                day.ToString(), "user", GetUserType()));
        }

        public void SendVillainFinish(bool isFinish, bool isSuccess)
        {
            var finish = isFinish ? "是" : "否";
            var isSucc = isSuccess ? "成功" : "失败";
            SendSharjahEventJson(GetSharjahJson(villainFinish, "finish", finish, "result", isSucc,
                "user", GetUserType()));
        }

        public void SendNightPushEnter(string type)
        {
            SendSharjahEventJson(GetSharjahJson(nightPushEnter, "type", type,
                "user", GetUserType()));
        }

        public void SendNightPushClick(string select, string download)
        {
            SendSharjahEventJson(GetSharjahJson(nightPushClick, "select", select, "download", download, "user",
                GetUserType()));
        }

        /// <summary>
        /// Captures the entry source and the current age from AgeReadingCommonProxy. The play and
        /// over events for this item reuse both values instead of asking again.
        /// </summary>
        public void SendAgeReadClick(string albumID, string albumName, string mediaID, string singleName,
            AgeReadFrom from)
        {
            _from = from;
            var commonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
            _ageType = commonProxy.GetCurrentAge();
            SendSharjahEventJson(GetSharjahJson(ageReadingClick, "type", albumID, "albumName", albumName, "name",
                mediaID
                , "singleName", singleName, "from", from.ToString(), "age", _ageType.ToString(), "user",
                GetUserType()));
        }

        /// <summary>
        /// Remembers "albumID-mediaID", for example "12-345", for SendAgeReadOver. The fail key is
        /// added only when failMsg is non-empty, so a success event has one field fewer.
        /// </summary>
        public void SendAgeReadPlay(string albumID, string albumName, string mediaID, string singleName,
            string playState, string failMsg = "")
        {
            _curAgeReadPlay = albumID + "-" + mediaID;
            var resultStr = "";
            if (string.IsNullOrEmpty(failMsg))
            {
                resultStr = GetSharjahJson(ageReadingPlay, "type", albumID, "albumName", albumName, "name", mediaID
                    , "singleName", singleName, "from", _from.ToString(), "age", _ageType.ToString(), "result",
                    playState, "user", GetUserType());
            }
            else
            {
                resultStr = GetSharjahJson(ageReadingPlay, "type", albumID, "albumName", albumName, "name", mediaID
                    , "singleName", singleName, "from", _from.ToString(), "age", _ageType.ToString(), "result",
                    playState
                    , "fail", failMsg, "user", GetUserType());
            }

            SendSharjahEventJson(resultStr);
        }

        /// <summary>
        /// Drops the event unless it matches the item of the last SendAgeReadPlay, so an over
        /// without its own play is not reported.
        /// </summary>
        public void SendAgeReadOver(string albumID, string albumName, string mediaID, string singleName,
            string state)
        {
            var info = albumID + "-" + mediaID;
            if (_curAgeReadPlay != info)
                return;

            SendSharjahEventJson(GetSharjahJson(ageReadingOver, "type", albumID, "albumName", albumName, "name",
                mediaID
                , "singleName", singleName, "progress", state, "from", _from.ToString(), "age", _ageType.ToString(),
                "user", GetUserType()));
        }

        public void SendAgeReadAge(string age)
        {
            SendSharjahEventJson(GetSharjahJson(ageReadingAge, "age", age, "user", GetUserType()));
        }

        public void SendWriteChooseClick(string type)
        {
            SendSharjahEventJson(GetSharjahJson(writeChooseClick, "type", type, "user", GetUserType()));
        }

        public void SendWriteChooseEnter(string type)
        {
            SendSharjahEventJson(GetSharjahJson(writeChooseEnter, "type", type, "user", GetUserType()));
        }

        public void SendWriteChooseChoose(string type)
        {
            SendSharjahEventJson(GetSharjahJson(writeChooseChoose, "type", type, "user", GetUserType()));
        }

        /// <summary>
        /// Carries only the error type, with no user label.
        /// </summary>
        public void SendReadErrors(string type)
        {
            SendSharjahEventJson(GetSharjahJson(readErrors, "type", type));
        }

        public void SendSchoolClick(SchoolClickModule type)
        {
            SendSharjahEventJson(GetSharjahJson(schoolclick,
                "type", type.ToString(),
                "user", GetUserType()));
        }

        /// <summary>
        /// The type label pads the checkpoint to three digits and appends the module name, for
        /// example 3 gives "003" followed by the name. The "Enter" suffix keeps this key apart from
        /// the over key. The result overwrites _isFirstEnterModule, which SendFinishModule also
        /// reads.
        /// </summary>
        public void SendSchoolLevelEnter(int checkPoint, SchoolLevelModule levelModule)
        {
            var type = $"{checkPoint:000}{levelModule.ToString()}";
            _isFirstEnterModule = IsFirstEnter(type + "Enter");
            var enterStr = _isFirstEnterModule ? "首次" : "非首次";
            SendSharjahEventJson(GetSharjahJson(schoollevelenter, "type", type, "enter", enterStr,
                "user", GetUserType()));
        }

        /// <summary>
        /// Uses its own "Over" key, so the first completion is labelled 首次 independently of whether
        /// the entry was first.
        /// </summary>
        public void SendSchoolLevelOver(int checkPoint, SchoolLevelModule levelModule, FinishInfo finishInfo)
        {
            var type = $"{checkPoint:000}{levelModule.ToString()}";
            _isFirstEnterModule = IsFirstEnter(type + "Over");
            var enterStr = _isFirstEnterModule ? "首次" : "非首次";
            SendSharjahEventJson(GetSharjahJson(schoollevelover, "type", type, "enter", enterStr, "progress",
                finishInfo.ToString(), "user", GetUserType()));
        }

        /// <summary>
        /// The first-visit key uses the unpadded checkpoint, the module name, the character and a
        /// suffix, for example 3, 字, "人" gives "3字人识字课进入". The course label is padded, "003识字课".
        /// For the 字 module the type field carries the character; for the other modules it carries
        /// the module name.
        /// </summary>
        public void SendSchoolChineseEnter(int checkPoint, SchoolChineseModule moduleType, string character = "")
        {
            _isFirstEnterSchoolChinese =
                IsFirstEnter($"{checkPoint}{moduleType.ToString()}{character}识字课进入");
            var type = $"{checkPoint:000}识字课";
            var enterStr = _isFirstEnterSchoolChinese ? "首次" : "非首次";
            if (moduleType == SchoolChineseModule.字)
            {
                SendSharjahEventJson(GetSharjahJson(schoolchineseenter, "course", type, "enter", enterStr,
                    "type", character, "user", GetUserType()));
            }
            else
            {
                SendSharjahEventJson(GetSharjahJson(schoolchineseenter, "course", type, "enter", enterStr,
                    "type", moduleType.ToString(), "user", GetUserType()));
            }
        }

        /// <summary>
        /// Same key scheme as the enter method, with the completion suffix, so enter and over are
        /// each first once per checkpoint, module and character.
        /// </summary>
        public void SendSchoolChineseOver(int checkPoint, SchoolChineseModule moduleType, FinishInfo finishInfo,
            string character = "")
        {
            _isFirstEnterSchoolChinese =
                IsFirstEnter($"{checkPoint}{moduleType.ToString()}{character}识字课完成");
            var type = $"{checkPoint:000}识字课";
            var enterStr = _isFirstEnterSchoolChinese ? "首次" : "非首次";
            if (moduleType == SchoolChineseModule.字)
            {
                SendSharjahEventJson(GetSharjahJson(schoolchineseover, "course", type, "enter", enterStr,
                    "type", character, "progress", finishInfo.ToString(), "user", GetUserType()));
            }
            else
            {
                SendSharjahEventJson(GetSharjahJson(schoolchineseover, "course", type, "enter", enterStr,
                    "type", moduleType.ToString(), "progress", finishInfo.ToString(),
                    "user", GetUserType()));
            }
        }

        public void SendExamEnter(string type)
        {
            SendSharjahEventJson(GetSharjahJson(examEnter, "type", type, "user", GetUserType()));
        }

        public void SendExamOver(string type, string situation)
        {
            SendSharjahEventJson(GetSharjahJson(examOver, "type", type, "situation", situation, "user",
                GetUserType()));
        }

        /// <summary>
        /// Main-review events send the GetLevelType label and question type, with no user label.
        /// </summary>
        public void SendMainreviewEnter(int level, LevelType type, string questionType)
        {
            var typeStr = GetLevelType(level, type);
            SendSharjahEventJson(GetSharjahJson(mainreviewEnter, "type", typeStr, "question", questionType));
        }

        public void SendMainreviewOver(int level, LevelType type, bool istrue, string questionType)
        {
            var typeStr = GetLevelType(level, type);
            SendSharjahEventJson(GetSharjahJson(mainreviewOver, "type", typeStr, "istrue", istrue ? "是" : "否",
                "question", questionType));
        }

        /// <summary>
        /// Sends the ReviewEnter member name as the entry source.
        /// </summary>
        public void SendReviewModuleEntry(ReviewEnter enterType)
        {
            SendSharjahEventJson(GetSharjahJson(reviewModuleEntry, "enter", enterType.ToString(), "user",
                GetUserType()));
        }

        /// <summary>
        /// The first-visit key is the event name joined to the link name, for example
        /// "review_enter_选字", so each link has its own first entry.
        /// </summary>
        public void SendReviewEnter(AutoReivewLink link)
        {
            var type = $"{reviewEnter}_{link}";
            var enterStr = IsFirstEnter(type) ? "首次" : "非首次";
            SendSharjahEventJson(GetSharjahJson(reviewEnter, "link", link.ToString(), "state", enterStr, "user",
                GetUserType()));
        }

        public void SendReviewLoss(AutoReivewLink link, bool isFiinish)
        {
            var resultStr = isFiinish ? "完成" : "未完成";
            SendSharjahEventJson(GetSharjahJson(reviewLoss, "link", link.ToString(), "progress", resultStr, "user",
                GetUserType()));
        }

        /// <summary>
        /// The 练习库 member is reported as 专题练习; other entries are sent by member name.
        /// </summary>
        public void SendReviewIn(ReviewEnter enter, string gameName)
        {
            var moduleStr = enter == ReviewEnter.练习库 ? "专题练习" : enter.ToString();
            SendSharjahEventJson(GetSharjahJson(reviewIn, "module", moduleStr, "name", gameName, "user",
                GetUserType()));
        }

        /// <summary>
        /// The progress field is 完成 or 退出.
        /// </summary>
        public void SendReviewFinish(ReviewEnter enter, string gameName, bool isFiinish)
        {
            var moduleStr = enter == ReviewEnter.练习库 ? "专题练习" : enter.ToString();
            var finishStr = isFiinish ? "完成" : "退出";
            SendSharjahEventJson(GetSharjahJson(reviewFinish, "module", moduleStr, "name", gameName, "progress",
                finishStr, "user",
                GetUserType()));
        }

        /// <summary>
        /// A training game finished: its name and number, the review it belongs to, and the right
        /// and finished question counts.
        /// </summary>
        public void SendReviewInteractHit(string gameName, int idx, TrainingReviewType reviewType, int rightCount,
            int finishCount)
        {
            // All three numbers are converted to decimal text before being written into customMap.
            SendSharjahEventJson(GetSharjahJson(reviewInteractHit, "name", gameName, "index", idx.ToString(),
                "module", reviewType.ToString(), "right", rightCount.ToString(), "finish", finishCount.ToString(),
                "user", GetUserType()));
        }

        public void SendProgress(string selectStr)
        {
            if (ChineseCharacterUtility.IsPreinstall())
                return;
            SendSharjahEventJson(GetSharjahJson(progress, "select", selectStr, "user", GetUserType()));
        }

        public void SendChinesetableChineseEnter(StudyType select)
        {
            SendSharjahEventJson(GetSharjahJson(chinesetableChineseEnter, "select", select.ToString()
                , "user", GetUserType()));
        }

        /// <summary>
        /// A finishIndex of zero or less gives 未操作, exactly 2 gives 完成, and any other positive
        /// value gives 未完成. For example 1 and 3 both report 未完成.
        /// </summary>
        public void SendChinesetableChineseOver(StudyType select, int finishIndex)
        {
            var result = "未操作";
            if (finishIndex > 0)
            {
                result = finishIndex == 2 ? "完成" : "未完成";
            }

            SendSharjahEventJson(GetSharjahJson(chinesetableChineseOver, "select", select.ToString()
                , "progress", result, "user", GetUserType()));
        }

        public void SendExpand(string selectStr)
        {
            SendSharjahEventJson(GetSharjahJson(expand, "select", selectStr, "user", GetUserType()));
        }

        public void SendStageReviewEnter(string itemName)
        {
            SendSharjahEventJson(GetSharjahJson(stagereviewEnter, "name", itemName,
                "user", GetUserType()));
        }

        /// <summary>
        /// Progress is 完成 or 退出.
        /// </summary>
        public void SendStageReviewOver(string itemName, bool isFinish)
        {
            var result = isFinish ? "完成" : "退出";
            SendSharjahEventJson(GetSharjahJson(stagereviewOver, "name", itemName,
                "progress", result,
                "user", GetUserType()));
        }

        /// <summary>
        /// Carries only the module name.
        /// </summary>
        public void SendCustomerUse(string moduleName)
        {
            SendSharjahEventJson(GetSharjahJson(customerUse, "name", moduleName));
        }

        public void SendRefreshData(string refreshState)
        {
            if (ChineseCharacterUtility.IsPreinstall())
                return;
            SendSharjahEventJson(GetSharjahJson(refreshData, "refreshType", refreshState, "user", GetUserType()));
        }

        public void SendClickRefreshButton()
        {
            if (ChineseCharacterUtility.IsPreinstall())
                return;
            SendSharjahEventJson(GetSharjahJson(clickRefreshButton, "internet", GetInternetState()));
        }

        /// <summary>
        /// Each count is reduced to a bucket before sending: zero or less gives 0, 1 to 30 gives 1,
        /// 31 to 90 gives 2, above 90 gives 3. For example 45 lessons, 0 words and 120 tests send
        /// "2", "0" and "3".
        /// </summary>
        public void SendSendLessonData(int lessonCount, int wordCount, int testCount)
        {
            if (ChineseCharacterUtility.IsPreinstall())
                return;

            if (lessonCount <= 0)
                lessonCount = 0;
            else if (lessonCount <= 30)
                lessonCount = 1;
            else if (lessonCount <= 90)
                lessonCount = 2;
            else
                lessonCount = 3;

            if (wordCount <= 0)
                wordCount = 0;
            else if (wordCount <= 30)
                wordCount = 1;
            else if (wordCount <= 90)
                wordCount = 2;
            else
                wordCount = 3;

            if (testCount <= 0)
                testCount = 0;
            else if (testCount <= 30)
                testCount = 1;
            else if (testCount <= 90)
                testCount = 2;
            else
                testCount = 3;
            SendSharjahEventJson(GetSharjahJson(sendLessonData,
                "lesson", lessonCount.ToString(),
                "word", wordCount.ToString(),
                "test", testCount.ToString(), "user", GetUserType()));
        }

        /// <summary>
        /// The first-visit check runs only here. The unlock and open events reuse the stored flag,
        /// so they repeat the label of the last show.
        /// </summary>
        public void SendLockReadShow()
        {
            _isFirstShowLockRead = IsFirstEnter("isFirstShowLockRead");
            var enter = _isFirstShowLockRead ? "首次" : "非首次";
            SendSharjahEventJson(GetSharjahJson(lockReadShow, "enter", enter));
        }

        public void SendLockReadUnlock()
        {
            var enter = _isFirstShowLockRead ? "首次" : "非首次";
            SendSharjahEventJson(GetSharjahJson(lockReadUnlock, "enter", enter));
        }

        public void SendLockReadOpen(string openResult)
        {
            var enter = _isFirstShowLockRead ? "首次" : "非首次";
            SendSharjahEventJson(GetSharjahJson(lockReadOpen, "enter", enter, "result", openResult));
        }

        public void SendLeftChineseShow()
        {
            SendSharjahEventJson(GetSharjahJson(leftChineseShow, "user", GetUserType()));
        }

        public void SendLeftChineseClick(string from)
        {
            SendSharjahEventJson(GetSharjahJson(leftChineseClick, "from", from, "user", GetUserType()));
        }

        /// <summary>
        /// Ending events carry from and module only, with no user label.
        /// </summary>
        public void SendEndingShow(string from, string module)
        {
            SendSharjahEventJson(GetSharjahJson(endingShow, "from", from, "module", module));
        }

        public void SendEndingClick(string from, string module)
        {
            SendSharjahEventJson(GetSharjahJson(endingClick, "from", from, "module", module));
        }

        /// <summary>
        /// AR events mostly pass through caller strings; only the click event adds support and
        /// model.
        /// </summary>
        public void SendArClick(string support, string model)
        {
            SendSharjahEventJson(GetSharjahJson(arClick, "user", GetUserType(), "support", support, "model", model));
        }

        public void SendArEnter()
        {
            SendSharjahEventJson(GetSharjahJson(arEnter, "user", GetUserType()));
        }

        public void SendArScan(string module)
        {
            SendSharjahEventJson(GetSharjahJson(arScan, "module", module, "user", GetUserType()));
        }

        public void SendArGameEnter(string module)
        {
            SendSharjahEventJson(GetSharjahJson(arGameEnter, "module", module, "user", GetUserType()));
        }

        public void SendArGameOver(string module, string progressStr)
        {
            SendSharjahEventJson(GetSharjahJson(arGameOver, "module", module, "progress", progressStr, "user",
                GetUserType()));
        }

        /// <summary>
        /// The time is bucketed with inclusive upper bounds: 5 or less is 小于5, up to 10 is 5到10, up
        /// to 15 is 10到15, up to 20 is 15到20, and anything larger is 大于20. For example 12.3 gives
        /// 10到15.
        /// </summary>
        public void SendLoadingTime(string module, float time)
        {
            var timeStr = "大于20";
            if (time <= 5f)
                timeStr = "小于5";
            else if (time <= 10)
                timeStr = "5到10";
            else if (time <= 15)
                timeStr = "10到15";
            else if (time <= 20)
                timeStr = "15到20";
            SendSharjahEventJson(GetSharjahJson(loadingtime, "model", module, "time", timeStr,
                "equipment", GetEquipment()));
        }

        public void SendPopLoading(WindowType popUpType, string result)
        {
            SendSharjahEventJson(GetSharjahJson(poploading, "type", popUpType.ToString(), "result", result));
        }

        public void SendLevelRestrictions(string select)
        {
            SendSharjahEventJson(GetSharjahJson(levelRestrictions, "select", select));
        }

        /// <summary>
        /// The course label pads the lesson to three digits, for example 12 gives "课012". The
        /// first-visit key appends the learn type, and SendLearnStoryOver reuses the resulting
        /// flag.
        /// </summary>
        public void SendLearnStoryEnter(int lesson, string learnType)
        {
            var type = $"课{lesson:000}";
            _isFirstEnterStory = IsFirstEnter(type + learnType);
            var enterStr = _isFirstEnterStory ? "首次" : "非首次";
            SendSharjahEventJson(GetSharjahJson(storyEnter, "course", type, "type", learnType, "enter", enterStr,
                "user", GetUserType()));
        }

        /// <summary>
        /// Reuses the first-time flag of the latest SendLearnStoryEnter and sends the FinishInfo
        /// member name as progress.
        /// </summary>
        public void SendLearnStoryOver(int lesson, string learnType, FinishInfo info)
        {
            var type = $"课{lesson:000}";
            var enterStr = _isFirstEnterStory ? "首次" : "非首次";
            SendSharjahEventJson(GetSharjahJson(storyOver, "course", type, "type", learnType, "progress", info.ToString(),
                "enter", enterStr,
                "user", GetUserType()));
        }

        /// <summary>
        /// Evaluated on each event, so the label reflects the state at send time. Not logged in
        /// gives 游客. Logged in and vip gives 抖店vip or vip, depending on a further check on
        /// _gameProxy. An expired vip gives 过期vip, and any other logged-in user gives 非vip.
        /// </summary>
        private string GetUserType()
        {
            var userStr = "游客";
            if (_gameProxy.IsLoginAccount())
            {
                if (_gameProxy.IsVip())
                {
                    if (_gameProxy.IsDouyinVip())
                        userStr = "抖店vip";
                    else
                        userStr = "vip";
                }
                else if (_gameProxy.IsVipExpiry())
                    userStr = "过期vip";
                else
                    userStr = "非vip";
            }

            return userStr;
        }

        /// <summary>
        /// Local-area reachability is reported as wifi and carrier data as 流量; any other state
        /// counts as 无网络.
        /// </summary>
        private string GetInternetState()
        {
            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
                return "wifi";
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
                return "流量";
            return "无网络";
        }

        /// <summary>
        /// Only the High overall level reports 高; every other level reports 低.
        /// </summary>
        private string GetEquipment()
        {
            if (Sys.Perf.Overall != Sys.PerfLevel.High)
                return "低";
            return "高";
        }

        /// <summary>
        /// Defaults to 一宝 and returns it early when the baby info or its array is null. Two or more
        /// entries give 二宝, so three babies also report 二宝.
        /// </summary>
        private string GetBabyCount()
        {
            var babyNumStr = "一宝";
            if (_gameProxy.IsLoginBaby())
            {
                if (_gameProxy.BabyInfo == null)
                    return babyNumStr;
                if (_gameProxy.BabyInfo.babyInfos == null)
                    return babyNumStr;
                if (_gameProxy.BabyInfo.babyInfos.Length > 1)
                    babyNumStr = "二宝";
            }

            return babyNumStr;
        }

        /// <summary>
        /// Only the values 0, 6, 12 and 18 map to 0课, 1课, 2课 and 3课; any other value reports 无限制.
        /// </summary>
        private string GetCurriculum()
        {
            var speed = _gameProxy.GetLearnSpeed();
            switch (speed)
            {
                case 0: return "0课";
                case 6: return "1课";
                case 12: return "2课";
                case 18: return "3课";
            }

            return "无限制";
        }

        /// <summary>
        /// Courses and tests pad to three digits, and boss levels are not padded: level 7 gives
        /// "课007", "测试007" or "boss7". Levels above 999 print all their digits.
        /// </summary>
        private string GetLevelType(int level, LevelType type)
        {
            string typeStr;
            if (type == LevelType.课程)
                typeStr = $"课{level:000}";
            else if (type == LevelType.测试)
                typeStr = $"测试{level:000}";
            else
                typeStr = $"boss{level}";
            return typeStr;
        }

        /// <summary>
        /// Tests and marks in one step: the first call for an element adds it, saves the whole list
        /// and returns true; every later call returns false. Calling it twice for the same enter
        /// therefore reports the second call as not first. The list is loaded from DataSave on
        /// first use.
        /// </summary>
        private bool IsFirstEnter(string element)
        {
            if (_firstEnterCollected == null)
            {
                if (AppCore.DataSave.Has(_firstEnterKeyName))
                {
                    // The as cast yields null when the stored value is not a FirstCollectData, and
                    // then an empty list is used instead.
                    _firstEnterCollected = AppCore.DataSave.TValue(typeof(FirstCollectData))[_firstEnterKeyName] as
                        FirstCollectData;
                    if (_firstEnterCollected == null)
                        _firstEnterCollected = new FirstCollectData();
                }
                else
                {
                    _firstEnterCollected = new FirstCollectData();
                }
            }

            if (!_firstEnterCollected.Contains(element))
            {
                _firstEnterCollected.Add(element);
                AppCore.DataSave.TValue(typeof(FirstCollectData))[_firstEnterKeyName] = _firstEnterCollected;
                return true;
            }

            return false;
        }

        /// <summary>
        /// While an element has not been completed, adds the whole seconds since _chineseEnterTime
        /// to its running total. On 完成 it marks the element and returns the total; otherwise it
        /// returns 0. Both collections are saved after each update. Example: attempts of 40 and
        /// then 25 seconds, the second one 完成, return 65. Later calls for that element return 0.
        /// </summary>
        private int GetFirstFinishTime(string elementName, FinishInfo finishInfo)
        {
            int time = 0;
            CheckFirstFinishData();
            if (!_firstFinishCollected.Contains(elementName))
            {
                if (_firstFinishTimeCollected.ContainsKey(elementName))
                    _firstFinishTimeCollected[elementName] +=
                        (int)(Time.realtimeSinceStartup - _chineseEnterTime);
                else
                    _firstFinishTimeCollected.Add(elementName,
                        (int)(Time.realtimeSinceStartup - _chineseEnterTime));
                if (finishInfo == FinishInfo.完成)
                {
                    _firstFinishCollected.Add(elementName);
                    time = _firstFinishTimeCollected[elementName];
                }

                AppCore.DataSave.TValue(typeof(FirstCollectData))[_firstFinishKeyName] = _firstFinishCollected;
                AppCore.DataSave.StringValue[_firstFinishTimeKeyName] =
                    BBJson.Serialize(_firstFinishTimeCollected);
            }

            return time;
        }

        /// <summary>
        /// Loads both first-finish caches once, each falling back to an empty collection when
        /// nothing is stored or the stored value cannot be read as expected.
        /// </summary>
        private void CheckFirstFinishData()
        {
            if (_firstFinishCollected == null)
            {
                if (AppCore.DataSave.Has(_firstFinishKeyName))
                {
                    _firstFinishCollected = AppCore.DataSave.TValue(typeof(FirstCollectData))[_firstFinishKeyName] as
                        FirstCollectData;
                    if (_firstFinishCollected == null)
                        _firstFinishCollected = new FirstCollectData();
                }
                else
                {
                    _firstFinishCollected = new FirstCollectData();
                }
            }

            if (_firstFinishTimeCollected == null)
            {
                if (AppCore.DataSave.Has(_firstFinishTimeKeyName))
                {
                    // Created before parsing, so a stored string that does not parse to a
                    // dictionary leaves an empty map rather than null.
                    _firstFinishTimeCollected = new Dictionary<string, int>();
                    var dictionary = BBJson.Deserialize(AppCore.DataSave.StringValue[_firstFinishTimeKeyName])
                        .AsDictionary();
                    if (dictionary != null)
                        foreach (var item in dictionary)
                            _firstFinishTimeCollected.Add(item.Key, item.Value.AsInt());
                }
                else
                {
                    _firstFinishTimeCollected = new Dictionary<string, int>();
                }
            }
        }

        /// <summary>
        /// Passing "" clears the saved first-entered level type.
        /// </summary>
        private void SetFirstEnterType(string element)
        {
            AppCore.DataSave.StringValue[_firstEnterTypeKey] = element;
        }

        /// <summary>
        /// Counts at most one day per date, and only when the entered level equals the saved
        /// first-entered type. Example: the saved type is "课003", the stored date is yesterday, and
        /// 课003 is entered today, so the date is replaced and the counter goes from 4 to 5;
        /// entering again today changes nothing.
        /// </summary>
        private void AddLearningDays(string element)
        {
            if (AppCore.DataSave.StringValue[_firstEnterTypeKey] != element)
                return;
            var curTimeStr = ChineseCharacterUtility.GetCurrentDateString();
            if (curTimeStr.Equals(AppCore.DataSave.StringValue[this._firstEnterLearnTimeKey]))
                return;
            AppCore.DataSave.StringValue[this._firstEnterLearnTimeKey] = curTimeStr;
            int learnDay = AppCore.DataSave.IntValue[this._firstEnterLearnDays];
            ++learnDay;
            AppCore.DataSave.IntValue[this._firstEnterLearnDays] = learnDay;
        }

        /// <summary>
        /// A counter of 0 is reported as 1, so starday is never 0.
        /// </summary>
        private int GetEnterLearningDays()
        {
            int learnDay = AppCore.DataSave.IntValue[this._firstEnterLearnDays];
            if (learnDay == 0)
                learnDay = 1;
            return learnDay;
        }

        /// <summary>
        /// eventName发送的事件名称，比如：用户行为事件：“action”，自定义事件：由外部系统定义，只填写事件定义表中定义的事件名
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="key1"></param>
        /// <param name="value1"></param>
        /// <returns></returns>
        private string GetSharjahJson(string eventName, string key1, string value1)
        {
            // Every overload from one to nine key-value pairs yields the same shape, with keys in
            // argument order and all values quoted as strings. For example mapState with "state"
            // and "开" gives {"eventName":"map_state","customMap":{"state":"开"}}.
            var sr = "{\"eventName\":\"" + eventName +
                     "\",\"customMap\":{\"" + key1 + "\":\"" + value1 +
                     "\"}}";
            return sr;
        }

        private string GetSharjahJson(string eventName, string key1, string value1, string key2, string value2)
        {
            var sr = "{\"eventName\":\"" + eventName +
                     "\",\"customMap\":{\"" + key1 + "\":\"" + value1 + "\",\"" + key2 + "\":\"" + value2 +
                     "\"}}";
            return sr;
        }

        private string GetSharjahJson(string eventName, string key1, string value1, string key2, string value2,
            string key3, string value3)
        {
            var sr = "{\"eventName\":\"" + eventName +
                     "\",\"customMap\":{\"" + key1 + "\":\"" + value1 + "\",\"" + key2 + "\":\"" + value2 + "\",\"" +
                     key3 + "\":\"" + value3 +
                     "\"}}";
            return sr;
        }

        private string GetSharjahJson(string eventName, string key1, string value1, string key2, string value2,
            string key3, string value3, string key4, string value4)
        {
            var sr = "{\"eventName\":\"" + eventName +
                     "\",\"customMap\":{\"" + key1 + "\":\"" + value1 + "\",\"" + key2 + "\":\"" + value2 + "\",\"" +
                     key3 + "\":\"" + value3 + "\",\"" + key4 + "\":\"" + value4 +
                     "\"}}";
            return sr;
        }

        private string GetSharjahJson(string eventName, string key1, string value1, string key2, string value2,
            string key3, string value3, string key4, string value4, string key5, string value5)
        {
            var sr = "{\"eventName\":\"" + eventName +
                     "\",\"customMap\":{\"" + key1 + "\":\"" + value1 + "\",\"" + key2 + "\":\"" + value2 + "\",\"" +
                     key3 + "\":\"" + value3 + "\",\"" + key4 + "\":\"" + value4 + "\",\"" + key5 + "\":\"" +
                     value5 +
                     "\"}}";
            return sr;
        }

        private string GetSharjahJson(string eventName, string key1, string value1, string key2, string value2,
            string key3, string value3, string key4, string value4, string key5, string value5, string key6,
            string value6)
        {
            var sr = "{\"eventName\":\"" + eventName +
                     "\",\"customMap\":{\"" + key1 + "\":\"" + value1 + "\",\"" + key2 + "\":\"" + value2 + "\",\"" +
                     key3 + "\":\"" + value3 + "\",\"" + key4 + "\":\"" + value4 + "\",\"" + key5 + "\":\"" + value5 +
                     "\",\"" + key6 + "\":\"" + value6 +
                     "\"}}";
            return sr;
        }

        private string GetSharjahJson(string eventName, string key1, string value1, string key2, string value2,
            string key3, string value3, string key4, string value4, string key5, string value5, string key6,
            string value6, string key7, string value7)
        {
            var sr = "{\"eventName\":\"" + eventName +
                     "\",\"customMap\":{\"" + key1 + "\":\"" + value1 + "\",\"" + key2 + "\":\"" + value2 + "\",\"" +
                     key3 + "\":\"" + value3 + "\",\"" + key4 + "\":\"" + value4 + "\",\"" + key5 + "\":\"" + value5 +
                     "\",\"" + key6 + "\":\"" + value6 + "\",\"" + key7 + "\":\"" + value7 +
                     "\"}}";
            return sr;
        }

        private string GetSharjahJson(string eventName, string key1, string value1, string key2, string value2,
            string key3, string value3, string key4, string value4, string key5, string value5, string key6,
            string value6, string key7, string value7, string key8, string value8)
        {
            var sr = "{\"eventName\":\"" + eventName +
                     "\",\"customMap\":{\"" + key1 + "\":\"" + value1 + "\",\"" + key2 + "\":\"" + value2 + "\",\"" +
                     key3 + "\":\"" + value3 + "\",\"" + key4 + "\":\"" + value4 + "\",\"" + key5 + "\":\"" + value5 +
                     "\",\"" + key6 + "\":\"" + value6 + "\",\"" + key7 + "\":\"" + value7 + "\",\"" + key8 + "\":\"" +
                     value8 +
                     "\"}}";
            return sr;
        }

        private string GetSharjahJson(string eventName, string key1, string value1, string key2, string value2,
            string key3, string value3, string key4, string value4, string key5, string value5, string key6,
            string value6, string key7, string value7, string key8, string value8, string key9, string value9)
        {
            var sr = "{\"eventName\":\"" + eventName +
                     "\",\"customMap\":{\"" + key1 + "\":\"" + value1 + "\",\"" + key2 + "\":\"" + value2 + "\",\"" +
                     key3 + "\":\"" + value3 + "\",\"" + key4 + "\":\"" + value4 + "\",\"" + key5 + "\":\"" + value5 +
                     "\",\"" + key6 + "\":\"" + value6 + "\",\"" + key7 + "\":\"" + value7 + "\",\"" + key8 + "\":\"" +
                     value8 + "\",\"" + key9 + "\":\"" + value9 +
                     "\"}}";
            return sr;
        }


        /// <summary>
        /// Holds the list of element names stored by IsFirstEnter and GetFirstFinishTime. Add does
        /// not check for duplicates; both callers check Contains before adding.
        /// </summary>
        public class FirstCollectData
        {
            public List<string> _firstList;

            public FirstCollectData()
            {
                _firstList = new List<string>();
            }

            public bool Contains(string element)
            {
                return _firstList.Contains(element);
            }

            public void Add(string element)
            {
                _firstList.Add(element);
            }
        }

        /// <summary>
        /// Stored in _from by SendAgeReadClick and sent by member name. Its first member is what
        /// the play and over events send if no click came first.
        /// </summary>
        public enum AgeReadFrom
        {
            首页推荐,
            首页非推荐,
            二级列表,
            二级轮播,
            二级切换,
            更多,
            搜索,
            观看历史
        }

        /// <summary>
        /// Member names are used both as the link field and inside the review_enter first-visit
        /// key.
        /// </summary>
        public enum AutoReivewLink
        {
            选字,
            互动
        }

        public enum ChineseTableModule
        {
            跳字,
            专属练习,
            打印字卡,
            汉字,
            自选复习,
            错字练习
        }


        public enum ClickState
        {
            已下载,
            未下载,
            正在下载,
            需要下载,
            无需下载
        }

        public enum DownloadModule
        {
            课程,
            测试,
            boss,
            精灵岛,
            汉字复习,
            课外拓展,
            识字表,
            地图,
            首包缩减内容,
            分龄阅读,
            AR字卡,
            奖状,
            端午节,
            游泳比赛
        }

        public enum DownloadResult
        {
            成功,
            失败
        }

        public enum DownloadTimingType
        {
            静默下载,
            手动下载
        }

        /// <summary>
        /// 完成 is the value that clears the saved first-entered level in SendFinishLevel and that
        /// closes an element in GetFirstFinishTime. Other members are only reported by name.
        /// </summary>
        public enum FinishInfo
        {
            完成,
            跳过,
            退出,
            失败,
            异常3s,
            暂未播放视频或完结,
            手动跳过
        }


        public enum LearningStep
        {
            未开始,
            认字,
            学字,
            写字,
            读字,
            结束
        }

        public enum LevelState
        {
            已解锁已下载,
            已解锁未下载,
            未解锁
        }


        /// <summary>
        /// GetLevelType formats 课程 and 测试 with three-digit padding and treats any other member as
        /// boss.
        /// </summary>
        public enum LevelType
        {
            课程,
            测试,
            boss
        }

        /// <summary>
        /// 关卡 is skipped by SendEnterModule and SendFinishModule and is reported through
        /// SendEnterLevelNext instead.
        /// </summary>
        public enum ModuleType
        {
            学习阶段,
            商城,
            家长指南,
            家长中心,
            精灵岛,
            汉字复习,
            汉字动画,
            课外拓展,
            识字表,
            关卡,
            登录入口,
            学习设置推送,
            客服中心,
            欢迎界面线上公告,
            去学习弹窗,
            分龄阅读,
            学,
            读,
            写,
            巩固开礼物,
            巩固救精灵,
            测试,
            boss,
            旧字复习,
            AR字卡,
            活动幼小,
            端午节,
            游泳比赛
        }


        public enum PermissionType
        {
            存储权限,
            录音权限,
            其他,
            相机权限
        }

        public enum ReadStatus
        {
            不读,
            读对,
            读错
        }

        /// <summary>
        /// 练习库 is reported as 专题练习 by the review-in and review-finish events; the other members are
        /// sent by name.
        /// </summary>
        public enum ReviewEnter
        {
            阶段复习,
            自选复习,
            练习库,
            设置,
            学习限制,
            AR字卡
        }

        /// <summary>
        /// 字 makes the school Chinese events send the character in the type field; the other
        /// members send their own name.
        /// </summary>
        public enum SchoolChineseModule
        {
            字,
            新字巩固,
            写字专项
        }

        public enum SchoolClickModule
        {
            关卡未解锁,
            关卡明日课,
            关卡已学,
            关卡当前课,
            奖励,
            下载教案,
            关卡课程未下载,
            关卡下载完成即学习
        }


        /// <summary>
        /// 跳过选择方式
        /// </summary>
        public enum SkipChineseSelectMethod
        {
            未设置,
            设置
        }


        public enum SpriteHomeCondition
        {
            已解锁,
            可解锁,
            不可解锁
        }

        public enum SpriteHomeEntrance
        {
            任务进入,
            点击建筑,
            拖动精灵
        }

        public enum SpriteHomeModule
        {
            精灵之家,
            挑战塔,
            公园,
            超市,
            精灵图鉴
        }

        public enum SpriteHomeTaskModule
        {
            精灵之家,
            公园,
            超市,
            游乐场
        }

        public enum SpriteHomeTaskType
        {
            道具任务,
            标签任务,
            问号箱任务
        }

        public enum UpdateSelectMethod
        {
            点击,
            无操作
        }


        public enum WindowCloseType
        {
            关闭,
            跳转,
            登录
        }

        public enum WindowStyle
        {
            系统自带,
            产品设计
        }

        /// <summary>
        /// Sent by member name in map pop-up and pop-loading events.
        /// </summary>
        public enum WindowType
        {
            旧字复习,
            去学习弹窗,
            首冲付费弹窗,
            续费弹窗,
            新字连续跳过弹窗,
            首充小朋友付费弹窗,
            首充家长付费弹窗,
            跳字,
            打印字卡,
            字表,
            学习设置,
            二宝,
            离线缓存,
            分龄阅读,
            写字设置,
            AR字卡,
            推送,
            汉字复习_自选复习,
            汉字复习_专题练习,
            识字表_错字复习,
            识字表_自选复习,
            None,
        }
    }
}
