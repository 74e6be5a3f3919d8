/*
 * Stores local flags, counters and cached records in AppCore.DataSave, each under its own string
 * key. Simple values are read and written straight through on every call. Larger records (list,
 * dictionaries and info objects) are loaded lazily into a private field on first property read, or
 * created empty when no key exists. Callers change that cached instance and then call the matching
 * Save method, which writes it back. The display-quota checks keep a per-day counter, cleared when
 * the stored date differs from today, and a total counter, cleared when the configured limits
 * change; each successful check consumes one display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using XPI;
using System.IO;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 本地Key缓存数据
    /// </summary>
    public class StroageKeyProxy : BaseProxy
    {
        /// <summary>
        /// Name passed to the base constructor; proxies are looked up by such a NAME constant
        /// through Facade.GetProxy.
        /// </summary>
        public const string NAME = "StroageKeyProxy";
        public readonly string hasVideoPlayComplete = "has_video_play_complete";//视频片段是否播放过
        public readonly string lastChooseBabyID = "last_choose_baby_id";//上次选择的宝宝id
        public readonly string hasTipSkipWordView = "has_tip_skip_word_view";//是否展示过跳过文趣字详情页的Tip

        public readonly string lastShowRenewVipTime = "last_show_renew_vip_time";//上次显示续费会员时间戳 
        public readonly string hasSendEnterMap = "has_send_enter_map";//是否已经发送过了进入地图消息
        public readonly string offlineToLogin = "offline_to_login";//离线到登录界面
        public readonly string offlineLessonId = "offline_lesson_id";//离线lesson的ID
        public readonly string enterCharacter = "enter_character_word";

        /// <summary>
        /// 当前地图Index 
        /// </summary>
        public readonly string currentMapIndex = "current_map_index";

        /// <summary>
        /// Held in memory only and not written to DataSave, so every new instance starts at false.
        /// </summary>
        public bool hasEnterWelcome=false;

        /// <summary>
        /// 上次取消选中的不在提示
        /// </summary>
        public string LastCancelSelectNotTip
        {
            // No cache: each get and set goes directly to the store under the literal key.
            get => AppCore.DataSave.StringValue["LastCancelSelectNotTip"];
            set => AppCore.DataSave.StringValue["LastCancelSelectNotTip"] = value;
        }

        public StroageKeyProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Stays null until HasGuideStudyWindowBabys is first read; after that it holds the one
        /// shared list.
        /// </summary>
        List<string> _hasGuideStudyWindowBabys = null;

        /// <summary>
        /// 上次显示ASK弹窗的时间(每天只提示一次)
        /// </summary>
        public string LastShowTipFlowViewDate
        {
            get => AppCore.DataSave.StringValue["LastShowTipFlowViewDate"];
            set => AppCore.DataSave.StringValue["LastShowTipFlowViewDate"] = value;
        }

        /// <summary>
        /// Returns the same cached list on every call. Callers that add to it change the cache, but
        /// the change is only persisted when SetStudyWindowBaby writes the list back.
        /// </summary>
        public List<string> HasGuideStudyWindowBabys
        {
            get
            {
                if (_hasGuideStudyWindowBabys == null)
                {
                    if (AppCore.DataSave.Has("HasGuideStudyWindowBabys"))
                    {
                        _hasGuideStudyWindowBabys = AppCore.DataSave.TListValue<string>()["HasGuideStudyWindowBabys"] as List<string>;
                    }
                    else
                    {
                        _hasGuideStudyWindowBabys = new List<string>();
                    }
                }
                return _hasGuideStudyWindowBabys;
            }
        }

        /// <summary>
        /// Adds the id only if it is absent, so the list holds no duplicates. The whole list is
        /// written back even when nothing was added.
        /// </summary>
        public void SetStudyWindowBaby(string babyId)
        {
            List<string> ids = HasGuideStudyWindowBabys;
            if (!ids.Contains(babyId))
            {
                ids.Add(babyId);
            }
            AppCore.DataSave.TListValue<string>()["HasGuideStudyWindowBabys"] = ids;
        }

        /// <summary>
        /// 游客已学习天数，第一次使用游戏，默认为0天
        /// 如果已学习的字大于一个，第一次使用默认为1天。
        /// </summary>
        LeaenedDaysInfo _touristLearningDays = null;
        /// <summary>
        /// Loaded once and then cached. Day counts changed through GetDayCount only reach the store
        /// after SaveTourisLearningDays is called.
        /// </summary>
        public LeaenedDaysInfo TouristLearningDays
        {
            get
            {
                if (_touristLearningDays == null)
                {
                    if (AppCore.DataSave.Has("TouristLearningDays"))
                        _touristLearningDays = AppCore.DataSave.TValue(typeof(LeaenedDaysInfo))["TouristLearningDays"] as LeaenedDaysInfo;
                    else
                        _touristLearningDays = new LeaenedDaysInfo();
                }
                return _touristLearningDays;
            }
        }

        /// <summary>
        /// 存储天数
        /// isClear:游客切换到用户登录账号时候，传true，清除游客之前累计的在学习天数
        /// </summary>
        public void SaveTourisLearningDays(bool isClear=false)
        {
            // With isClear the cache is replaced by a fresh instance (Time 0, DayCount 0) before
            // the write, which drops the guest's accumulated days. Without it the cached instance
            // is written as it stands.
            if(isClear)
                _touristLearningDays = new LeaenedDaysInfo();
            AppCore.DataSave.TValue(typeof(LeaenedDaysInfo))["TouristLearningDays"] = _touristLearningDays;
        }

        /// <summary>
        /// 0间隔节点页面打开次数
        /// </summary>
        public bool GetSelfTrainTimes()
        {
            // True only while the stored count is below 1, i.e. until SaveSelfTrainTimes has run
            // once.
            return AppCore.DataSave.IntValue["selftrain_ts"] < 1;
        }

        /// <summary>
        /// 0间隔节点页面打开次数
        /// </summary>
        public void SaveSelfTrainTimes()
        {
            // Read-increment-write of the same key. Calling this repeatedly keeps counting, but
            // GetSelfTrainTimes only tests for below 1.
            int currentTimes = AppCore.DataSave.IntValue["selftrain_ts"] + 1;
            AppCore.DataSave.IntValue["selftrain_ts"] = currentTimes;
        }

        /// <summary>
        /// 0间隔节点页面打开次数
        /// </summary>
        public bool GetSelfTableTrainTimes()
        {
            // Same pattern as GetSelfTrainTimes, with its own key so the two counters never affect
            // each other.
            return AppCore.DataSave.IntValue["selftabletrain_ts"] < 1;
        }

        /// <summary>
        /// 0间隔节点页面打开次数
        /// </summary>
        public void SaveSelfTableTrainTimes()
        {
            int currentTimes = AppCore.DataSave.IntValue["selftabletrain_ts"] + 1;
            AppCore.DataSave.IntValue["selftabletrain_ts"] = currentTimes;
        }

        /// <summary>
        /// 获取是否校验家长成功，才打开市场
        /// 0未校验，1校验成功，2校验失败
        /// </summary>
        /// <returns></returns>
        public int GetVerifyForOpenMarket()
        {
            // Returns the raw stored int, with no check that it is one of the three documented
            // states.
            return AppCore.DataSave.IntValue["verify_open_market"];
        }

        /// <summary>
        /// 设置是否校验家长成功，才打开市场
        /// 0未校验，1校验成功，2校验失败
        /// </summary>
        /// <returns></returns>
        public void SetVerifyForOpenMarket(int value)
        {
            AppCore.DataSave.IntValue["verify_open_market"] = value;
        }

        /// <summary>
        /// 每个自然日最多弹(注:没有自然日上限时dailyNum=0)“dailyNum”次会员中心宣传入口
        /// 累计最多弹“totalNum”次会员中心宣传入口
        /// </summary>
        /// <returns></returns>
        public bool CheckMemberCenterValid(VipPublicizeConfig data)
        {
            // Keys are fixed, so there is one quota for the member-center entry. Example with
            // totalNum 5 and dailyNum 2: if the stored limits match and the counts are 3 total and
            // 2 today on the same date, the check fails. On the next date the daily count is reset
            // to 0, the call returns true, and the counts become 4 and 1.
            string totalPreKey = "member_center_co";
            string dailyPreKey = "member_center_dco";
            string currentShowTimesKey = "member_center_sco";
            string currentDayShowTimesKey = "member_center_dsco";
            string nowDateString = ChineseCharacterUtility.GetCurrentDateString();
            string lastPopDateKey = "member_center_date";
            int lastAllShow = AppCore.DataSave.IntValue[totalPreKey];
            int lastDayShow = AppCore.DataSave.IntValue[dailyPreKey];
            string lastPopDateString = AppCore.DataSave.StringValue[lastPopDateKey];
            // The daily counter is reset before it is read below, so the first call of a new day
            // sees 0.
            if (!nowDateString.Equals(lastPopDateString))
            {
                AppCore.DataSave.IntValue[currentDayShowTimesKey] = 0;
                AppCore.DataSave.StringValue[lastPopDateKey] = nowDateString;
            }
            int currentShowTimes = 0;
            int currentDayShowTimes = 0;
            // A change in either configured limit restarts both counters. The local counts stay 0,
            // so this call is counted as the first display under the new limits.
            if (lastAllShow != data.totalNum || lastDayShow != data.dailyNum)
            {
                AppCore.DataSave.IntValue[totalPreKey] = data.totalNum;
                AppCore.DataSave.IntValue[dailyPreKey] = data.dailyNum;
                AppCore.DataSave.IntValue[currentShowTimesKey] = 0;
                AppCore.DataSave.IntValue[currentDayShowTimesKey] = 0;
            }
            else
            {
                currentShowTimes = AppCore.DataSave.IntValue[currentShowTimesKey];
                currentDayShowTimes = AppCore.DataSave.IntValue[currentDayShowTimesKey];
            }
            // A dailyNum of 0 turns off the daily limit. A totalNum of 0 (or less) makes the check
            // fail every time.
            if (currentShowTimes >= data.totalNum || (data.dailyNum > 0 && currentDayShowTimes >= data.dailyNum))
            {
                return false;
            }
            // Only reached on success; this consumes one display from both the total and the daily
            // quota.
            AppCore.DataSave.IntValue[currentShowTimesKey] = currentShowTimes + 1;
            AppCore.DataSave.IntValue[currentDayShowTimesKey] = currentDayShowTimes + 1;
            return true;
        }

        public void SaveIsShowVipInfo(bool value)
        {
            AppCore.DataSave.BoolValue["isShowVipInfo"] = value;
        }

        public bool GetIsShowVipInfo()
        {
            return AppCore.DataSave.BoolValue["isShowVipInfo"];
        }

        /// <summary>
        /// 检查活动展示次数是否可以展示
        /// positionKey=专区对应的活动前缀
        /// id=活动ID
        /// allShowCount=活动在该位置总共展示次数
        /// dayShowCount=活动在该位置每天展示次数
        /// </summary>
        public bool CheckValidateActivity(ActivityPicConfig data)
        {
            // The "va" prefix gives this position quotas separate from the "ac" position for the
            // same config id.
            return CheckActivityValid("va", data.ConfigID.ToString(), data.PicData.ShowCountNum, data.PicData.DayShowCountNum);
        }

        public bool CheckAccountActivity(ActivityPicConfig data)
        {
            return CheckActivityValid("ac", data.ConfigID.ToString(), data.PicData.ShowCountNum, data.PicData.DayShowCountNum);
        }

        /// <summary>
        /// Builds keys from position and id; for example "va" and id "12" give "va_co_12",
        /// "va_dco_12", "va_sco_12" and "va_dsco_12". The flow matches CheckMemberCenterValid,
        /// except for the daily-limit test below.
        /// </summary>
        public bool CheckActivityValid(string positionKey, string id, int allShowCount, int dayShowCount)
        {
            string totalPreKey = positionKey + "_co_" + id;
            string dailyPreKey = positionKey + "_dco_" + id;
            string currentShowTimesKey = positionKey + "_sco_" + id;
            string currentDayShowTimesKey = positionKey + "_dsco_" + id;
            string nowDateString = ChineseCharacterUtility.GetCurrentDateString();
            // The date key does not include positionKey, so the "va" and "ac" positions share one
            // date for the same id. A new day seen by either one clears the daily counters of both.
            string lastPopDateKey = id + "_date";
            int lastAllShow = AppCore.DataSave.IntValue[totalPreKey];
            int lastDayShow = AppCore.DataSave.IntValue[dailyPreKey];
            string lastPopDateString = AppCore.DataSave.StringValue[lastPopDateKey];
            if (!nowDateString.Equals(lastPopDateString))
            {
                AppCore.DataSave.IntValue[currentDayShowTimesKey] = 0;
                AppCore.DataSave.IntValue["va_dsco_" + id] = 0;
                AppCore.DataSave.IntValue["ac_dsco_" + id] = 0;
                AppCore.DataSave.StringValue[lastPopDateKey] = nowDateString;
            }
            int currentShowTimes = 0;
            int currentDayShowTimes = 0;
            // Changing either limit for this position and id restarts that position's counters,
            // and this call counts as the first display.
            if (lastAllShow != allShowCount || lastDayShow != dayShowCount)
            {
                AppCore.DataSave.IntValue[totalPreKey] = allShowCount;
                AppCore.DataSave.IntValue[dailyPreKey] = dayShowCount;
                AppCore.DataSave.IntValue[currentShowTimesKey] = 0;
                AppCore.DataSave.IntValue[currentDayShowTimesKey] = 0;
            }
            else
            {
                currentShowTimes = AppCore.DataSave.IntValue[currentShowTimesKey];
                currentDayShowTimes = AppCore.DataSave.IntValue[currentDayShowTimesKey];
            }
            // Unlike CheckMemberCenterValid, a dayShowCount of 0 is not treated as unlimited: 0 >=
            // 0 holds, so the check fails every time.
            if (currentShowTimes >= allShowCount || currentDayShowTimes >= dayShowCount)
            {
                return false;
            }
            // A successful check consumes one display from this position's total and daily
            // counters.
            AppCore.DataSave.IntValue[currentShowTimesKey] = currentShowTimes + 1;
            AppCore.DataSave.IntValue[currentDayShowTimesKey] = currentDayShowTimes + 1;
            return true;
        }

        /// <summary>
        /// 保存跟读是否设置过教学进度计数
        /// 设置过，读设置,否则，累计读
        /// </summary>
        public void SaveHasSetRead()
        {
            // Only ever set to true. No method in this class sets it back to false.
            AppCore.DataSave.BoolValue["ac_set_read"] = true;
        }

        /// <summary>
        /// 获取跟读是否设置过教学进度计数
        /// 设置过，读设置,否则，累计读
        /// </summary>
        /// <returns></returns>
        public bool GetHasSetRead()
        {
            // Reports whether SaveHasSetRead has been called for the current store.
            return AppCore.DataSave.BoolValue["ac_set_read"];
        }

        /// <summary>
        /// 保存自然辩识是否设置过教学进度计数
        /// 设置过，读设置,否则，累计读
        /// </summary>
        public void SaveHasSetLearn()
        {
            // Same one-way flag as SaveHasSetRead, under a separate key.
            AppCore.DataSave.BoolValue["ac_set_learn"] = true;
        }

        /// <summary>
        /// 获取自然辩识是否设置过教学进度计数
        /// 设置过，读设置,否则，累计读
        /// </summary>
        /// <returns></returns>
        public bool GetHasSetLearn()
        {
            return AppCore.DataSave.BoolValue["ac_set_learn"];
        }

        /// <summary>
        /// One-way flag recording that the first microphone refusal has been handled. The camera
        /// pair below works the same way.
        /// </summary>
        public void SaveHasFirstRecordForbidden()
        {
            AppCore.DataSave.BoolValue["record_forbidden"] = true;
        }

        public bool GetHasFirstRecordForbidden()
        {
            return AppCore.DataSave.BoolValue["record_forbidden"];
        }

        public void SaveHasFirstCameraForbidden()
        {
            AppCore.DataSave.BoolValue["camera_forbidden"] = true;
        }

        public bool GetHasFirstCameraForbidden()
        {
            return AppCore.DataSave.BoolValue["camera_forbidden"];
        }

        /// <summary>
        /// The getter never returns null. It loads the stored dictionary if the key exists and
        /// otherwise uses a new empty one.
        /// </summary>
        public Dictionary<string, int> WordReadScore
        {
            get
            {
                if (_wordReadScore == null)
                {
                    if (AppCore.DataSave.Has(nameof(WordReadScore)))
                        _wordReadScore = AppCore.DataSave.TDictValue<int>()[nameof(WordReadScore)] as Dictionary<string, int>;
                    // Also covers a key that exists but holds null, as ClearWordReadScore leaves
                    // it, so a read after clearing gets an empty dictionary.
                    if (_wordReadScore == null)
                        _wordReadScore = new Dictionary<string, int>();
                }
                return _wordReadScore;
            }
        }
        Dictionary<string, int> _wordReadScore;

        /// <summary>
        /// -1 means "no score", both for a null or empty word and for a word with no entry. This
        /// keeps it distinct from a stored score of 0.
        /// </summary>
        public int GetWordReadScore(string word)
        {
            if (string.IsNullOrEmpty(word))
                return -1;
            if (!WordReadScore.ContainsKey(word))
                return -1;
            return WordReadScore[word];
        }

        /// <summary>
        /// Merges into the cache: existing words are overwritten, new ones are added, and null or
        /// empty keys are skipped. A null argument changes nothing, and the store is written once
        /// after the loop.
        /// </summary>
        public void SetWordReadScore(Dictionary<string, int> readingScore)
        {
            if (readingScore == null)
                return;
            Dictionary<string, int> cache = WordReadScore;
            foreach (KeyValuePair<string, int> keyValuePair in readingScore)
            {
                if (string.IsNullOrEmpty(keyValuePair.Key))
                    continue;
                if (cache.ContainsKey(keyValuePair.Key))
                {
                    cache[keyValuePair.Key] = keyValuePair.Value;
                }
                else
                {
                    cache.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }
            AppCore.DataSave.TDictValue<int>()[nameof(WordReadScore)] = cache;
        }

        /// <summary>
        /// Unlike the batch overload this does not check the word; a null word makes the Dictionary
        /// calls throw ArgumentNullException.
        /// </summary>
        public void SetWordReadScore(string word, int score)
        {
            Dictionary<string, int> cache = WordReadScore;
            if (cache.ContainsKey(word))
            {
                cache[word] = score;
            }
            else
            {
                cache.Add(word, score);
            }
            AppCore.DataSave.TDictValue<int>()[nameof(WordReadScore)] = cache;
        }

        /// <summary>
        /// Drops the cache so the next WordReadScore read goes back to the store, and stores null
        /// under the key.
        /// </summary>
        public void ClearWordReadScore()
        {
            if (_wordReadScore != null)
                _wordReadScore.Clear();
            _wordReadScore = null;
            AppCore.DataSave.TDictValue<int>()[nameof(WordReadScore)] = _wordReadScore;
        }

        /// <summary>
        /// Maps "&lt;word&gt;_true" to the path of a copied recording. The getter returns null if
        /// the stored value cannot be cast to this dictionary type.
        /// </summary>
        public Dictionary<string, string> WordBabyVoice
        {
            get
            {
                if (_wordBabyVoice == null)
                {
                    if (AppCore.DataSave.Has(nameof(WordBabyVoice)))
                    {
                        _wordBabyVoice = AppCore.DataSave.TDictValue<string>()[nameof(WordBabyVoice)] as Dictionary<string, string>;
                    }
                    else
                    {
                        _wordBabyVoice = new Dictionary<string, string>();
                    }
                }
                return _wordBabyVoice;
            }
        }
        Dictionary<string, string> _wordBabyVoice;

        /// <summary>
        /// Checks only that the entry exists and its path is not blank. It does not check that the
        /// file exists.
        /// </summary>
        public bool HasBabyVoiceClip(string word)
        {
            if (!WordBabyVoice.ContainsKey(word + "_true"))
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(WordBabyVoice[word + "_true"]))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null when HasBabyVoiceClip is false; otherwise WavUtility builds the clip from
        /// the stored path.
        /// </summary>
        public AudioClip GetBabyVoiceClip(string word)
        {
            if (!HasBabyVoiceClip(word))
            {
                return null;
            }
            return WavUtility.ToAudioClip(WordBabyVoice[word + "_true"]);
        }

        /// <summary>
        /// Replaces the word's recording. Any previous file is deleted (delete errors are only
        /// logged) and its entry blanked, then audioPath is copied to a new file. If audioPath does
        /// not exist nothing is copied, but the entry still names the new path.
        /// </summary>
        public void SetBabyVoiceClip(string word, string audioPath)
        {
            string key = word + "_true";
            if (WordBabyVoice.ContainsKey(key))
            {
                if (!string.IsNullOrWhiteSpace(WordBabyVoice[key]))
                {
                    try
                    {
                        if (File.Exists(WordBabyVoice[key]))
                        {
                            File.Delete(WordBabyVoice[key]);
                        }
                    }
                    catch
                    {
                        Log.Error("删除旧文件出错    " + key);
                    }

                    WordBabyVoice[key] = string.Empty;
                }
            }
            else
            {
                WordBabyVoice.Add(key, string.Empty);
            }
            // The file name comes from the current UTC time as yyMMdd-HHmmss-fff plus ".wav",
            // under a "recordings" folder in persistentDataPath.
            string file = string.Format("{0}/{1}/{2}.{3}", Application.persistentDataPath, "recordings", System.DateTime.UtcNow.ToString("yyMMdd-HHmmss-fff"), "wav");
            // Creates the recordings folder on first use so File.Copy has a target directory.
            if (!Directory.Exists(Path.GetDirectoryName(file)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
            }
            if (File.Exists(audioPath))
            {
                File.Copy(audioPath, file);
            }
            WordBabyVoice[key] = file;
            // The whole map is written back after every change.
            AppCore.DataSave.TDictValue<string>()[nameof(WordBabyVoice)] = WordBabyVoice;
        }

        /// <summary>
        /// The guard reads the property, which also fills _wordBabyVoice, and returns only when the
        /// loaded map is null. The loop then deletes every non-blank recording file, logging
        /// failures, and an empty map is persisted.
        /// </summary>
        public void ClearWordBabyVoice()
        {
            if (WordBabyVoice == null)
                return;
            foreach (var item in _wordBabyVoice)
            {
                if (!string.IsNullOrWhiteSpace(item.Value))
                {
                    try
                    {
                        if (File.Exists(item.Value))
                        {
                            File.Delete(item.Value);
                        }
                    }
                    catch
                    {
                        Log.Error("删除旧文件出错    " + item.Key);
                    }
                }
            }
            _wordBabyVoice.Clear();
            AppCore.DataSave.TDictValue<string>()[nameof(WordBabyVoice)] = _wordBabyVoice;
        }

        /// <summary>
        /// 当前宝宝今日已学习时长
        /// </summary>
        TodayLearnedTimeInfo _todayLearnedTime = null;
        /// <summary>
        /// Loaded once and cached. AddTime and GetTime change it in memory, and
        /// SaveTodayLearnedTime writes it back.
        /// </summary>
        public TodayLearnedTimeInfo TodayLearnedTime
        {
            get
            {
                if (_todayLearnedTime == null)
                {
                    if (AppCore.DataSave.Has("TodayLearnedTimeInfo"))
                    {
                        _todayLearnedTime = AppCore.DataSave.TValue(typeof(TodayLearnedTimeInfo))["TodayLearnedTimeInfo"] as TodayLearnedTimeInfo;
                    }
                    else
                    {
                        _todayLearnedTime = new TodayLearnedTimeInfo();
                    }
                }
                return _todayLearnedTime;
            }
        }

        /// <summary>
        /// 保存今日学习时长
        /// </summary>
        public void SaveTodayLearnedTime()
        {
            // Writes whatever is cached; if the property was never read this is still null.
            AppCore.DataSave.TValue(typeof(TodayLearnedTimeInfo))["TodayLearnedTimeInfo"] = _todayLearnedTime;
        }

        /// <summary>
        /// 当前宝宝学习的总天数
        /// </summary>
        public int UserLearningDays
        {
            // Pass-through to the store with no caching.
            get => AppCore.DataSave.IntValue["UserLearningDays"];
            set => AppCore.DataSave.IntValue["UserLearningDays"] = value;
        }

        #region 分享奖励
        /// <summary>
        /// 获取分享奖励领取记录
        /// </summary>
        ShareRewardGetData _shareRewardGetData = null;
        /// <summary>
        /// Lazily loaded like the other records; use it together with SaveShareRewardGetData to
        /// persist added rewards.
        /// </summary>
        public ShareRewardGetData ShareRewardGetData
        {
            get
            {
                if (_shareRewardGetData == null)
                {
                    if (AppCore.DataSave.Has("ShareRewardGetData"))
                    {
                        _shareRewardGetData = AppCore.DataSave.TValue(typeof(ShareRewardGetData))["ShareRewardGetData"] as ShareRewardGetData;
                    }
                    else
                    {
                        _shareRewardGetData = new ShareRewardGetData();
                    }

                }
                return _shareRewardGetData;
            }
        }

        /// <summary>
        /// 保存分享奖励领取记录
        /// </summary>
        public void SaveShareRewardGetData()
        {
            AppCore.DataSave.TValue(typeof(ShareRewardGetData))["ShareRewardGetData"] = _shareRewardGetData;
        }
        #endregion

        /// <summary>
        /// 用户文趣字使用记录
        /// </summary>
        CharacterUsingInfo _characterUsingInfo = null;
        /// <summary>
        /// Loaded on first read and written back only by SaveCharacterUsingInfo.
        /// </summary>
        public CharacterUsingInfo CharacterUsingInfo
        {
            get
            {
                if (_characterUsingInfo == null)
                {
                    if (AppCore.DataSave.Has("CharacterUsingInfo"))
                    {
                        _characterUsingInfo = AppCore.DataSave.TValue(typeof(CharacterUsingInfo))["CharacterUsingInfo"] as CharacterUsingInfo;
                    }
                    else
                    {
                        _characterUsingInfo = new CharacterUsingInfo();
                    }
                }
                return _characterUsingInfo;
            }
        }

        /// <summary>
        /// 保存用户文趣字使用记录
        /// </summary>
        public void SaveCharacterUsingInfo()
        {
            AppCore.DataSave.TValue(typeof(CharacterUsingInfo))["CharacterUsingInfo"] = _characterUsingInfo;
        }
    }

    /// <summary>
    /// 正式用户已学习天数
    /// 游客转用户时需要保存已学习天数（时间点要放在游客第一个字学习完成之后，否则，游客转正式用户后已学习时间从当天开始计算，而不是完成第一个字才开始计算）
    /// </summary>
    public class LeaenedDaysInfo
    {
        /// <summary>
        /// Private setters mean that, after construction, only GetDayCount changes these values.
        /// </summary>
        public int Time { get; private set; }//第一次开始学习，记录时间
        public int DayCount { get; private set; }//第一次开始学习时间>0并且学习的字数大于0，则返回1

        public LeaenedDaysInfo()
        {
            Time = 0;
            DayCount = 0;
        }

        /// <summary>
        /// 获取当前已学习总天数
        /// </summary>
        /// <param name="learnedWordCount"></param>
        /// <returns></returns>
        public int GetDayCount(int learnedWordCount)
        {
            //第一次使用
            if (Time == 0)
            {
                // First call: stamps the current date and counts day 1 only if at least one word
                // has been learned. A guest with no words stays at 0 but is still stamped.
                Time = ChineseCharacterUtility.GetCurrentDateTimeInt();

                //已经学习了一个以上的文趣字
                if (DayCount == 0 && learnedWordCount > 0)
                {
                    DayCount++;
                }
            }
            else
            {
                //昨天有学习
                if (ChineseCharacterUtility.IsYesterday(Time))//昨天有学习过任何内容
                {
                    // When the stamp is yesterday by IsYesterday, the day is restamped and
                    // counted. Example: stamped yesterday with DayCount 3, today's call returns 4
                    // and Time becomes today.
                    Time = ChineseCharacterUtility.GetCurrentDateTimeInt();
                    DayCount++;
                }
                else //非今天、非昨天
                {
                    //由于昨天数据可能被康康使用记录覆盖，到这里可能权重最高，则执行这里代码
                    //即游客昨天学习记录被康康1小时使用时间记录覆盖，导致累计天数重置为0.
                    //解决方法：DayCount==0 and learnedWordCount>0,则继续计算累计天数
                    if (DayCount == 0 && learnedWordCount > 0)
                    {
                        // This branch can only lift 0 to 1 and does not restamp Time; an existing
                        // non-zero count is returned unchanged.
                        DayCount++;
                    }
                }
            }
            return DayCount;
        }
    }

    /// <summary>
    /// 宝宝今日已学习时间Info,每天进行重置
    /// </summary>
    public class TodayLearnedTimeInfo
    {
        /// <summary>
        /// Day stamp from GetCurrentDateTimeInt for the data in userTime; 0 means no day has been
        /// stamped yet.
        /// </summary>
        public int updateTime = 0;//用于更新时间
        public List<UserTodayLearnedTime> userTime = null;

        public TodayLearnedTimeInfo()
        {
            updateTime = 0;
            userTime = new List<UserTodayLearnedTime>();
        }

        /// <summary>
        /// 获取key,为当前宝宝ID+type
        /// </summary>
        /// <returns></returns>
        string GetKey()
        {
            // The key follows the current baby from StorageBabyInfoProxy. For example, baby id 15
            // gives "15_learnedTime", so each baby has its own entry in the shared list.
            return AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME).BabyId + "_learnedTime";
        }

        /// <summary>
        /// 清除昨天数据
        /// </summary>
        void ClearYesterdayData()
        {
            // Recreates the list when stored data has none, so the Find calls that follow never
            // run on null.
            if (userTime == null)
                userTime = new List<UserTodayLearnedTime>();
            // Clears the list when the stored day is unset or any earlier day: IsYesterday is
            // true for every day before today.
            if (updateTime == 0 || ChineseCharacterUtility.IsYesterday(updateTime))
            {
                updateTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
                userTime.Clear();
            }
        }

        /// <summary>
        /// 增加时长
        /// </summary>
        public void AddTime(int min)
        {
            // The day check runs first so minutes are never added to a previous day's total.
            // Example: an entry of 10 today plus AddTime(5) gives 15. Persisting still needs
            // SaveTodayLearnedTime.
            ClearYesterdayData();
            UserTodayLearnedTime info = userTime.Find((x) => x.key == GetKey());
            if (info != null)
            {
                info.time += min;
            }
            else
            {
                info = new UserTodayLearnedTime();
                info.key = GetKey();
                info.time = min;
                userTime.Add(info);
            }
        }

        /// <summary>
        /// 获取当前已经学习时长
        /// </summary>
        public int GetTime()
        {
            // Runs the same day check, so on a new day this returns 0 even before anything is
            // added.
            ClearYesterdayData();
            UserTodayLearnedTime info = userTime.Find((x) => x.key == GetKey());
            if (info != null)
            {
                return info.time;
            }
            return 0;
        }

        /// <summary>
        /// 游客学习时长转给用户
        /// </summary>
        public void GuestTodayLearnedTimeToUser(int babyId)
        {
            // Moves the guest entry ("0_learnedTime") to the given baby by renaming its key, but
            // only when that baby has no entry today. Otherwise the guest entry is left as it is
            // and the times are not added together.
            ClearYesterdayData();
            UserTodayLearnedTime info = userTime.Find((x) => x.key == "0_learnedTime");
            if (info != null)
            {
                string key = babyId + "_learnedTime";
                if (userTime.Find((x) => x.key == key) == null)
                    info.key = key;
            }
        }
    }

    /// <summary>
    /// 每个宝宝学习时长记录
    /// </summary>
    public class UserTodayLearnedTime
    {
        /// <summary>
        /// Holds the GetKey value, e.g. "15_learnedTime"; time is the accumulated value passed to
        /// AddTime.
        /// </summary>
        public string key;//key=babyid + type
        public int time;
    }

    /// <summary>
    /// 分享奖励类Data
    /// </summary>
    public class ShareRewardGetData
    {
        public List<ShareRewardGetInfo> getInfos;
        public ShareRewardGetData()
        {
            getInfos = new List<ShareRewardGetInfo>();
        }

        /// <summary>
        /// Records are found by account plus "_shareReward". The first match decides, and an
        /// unknown account counts as not rewarded.
        /// </summary>
        public bool IsAccountGetReward(string account, ShareType type)
        {
            string _key = account + "_shareReward";
            for (int i = 0; i < getInfos.Count; i++)
            {
                if (getInfos[i].accountKey.Equals(_key))
                {
                    return getInfos[i].IsGetReward(type);
                }
            }
            return false;
        }

        /// <summary>
        /// The loop does not stop at a match, so the reward is added to every record with this key.
        /// A new record is created only when none exists.
        /// </summary>
        public void AddAccountReward(string account, ShareType type)
        {
            string _key = account + "_shareReward";
            bool hasEnsure = false;
            for (int i = 0; i < getInfos.Count; i++)
            {
                if (getInfos[i].accountKey.Equals(_key))
                {
                    hasEnsure = true;
                    getInfos[i].AddReward(type);
                }
            }
            if (!hasEnsure)
            {
                ShareRewardGetInfo getInfo = new ShareRewardGetInfo
                {
                    accountKey = _key
                };
                getInfo.AddReward(type);
                getInfos.Add(getInfo);
            }
        }
    }

    /// <summary>
    /// 分享奖励领取记录详情
    /// </summary>
    public class ShareRewardGetInfo
    {
        //账号唯一标识
        public string accountKey;

        public List<string> getRewardModules;
        public ShareRewardGetInfo()
        {
            getRewardModules = new List<string>();
        }

        /// <summary>
        /// ShareType.无 and ShareType.首充家长 both map to the string "首充付费", so they share one record.
        /// Other types are stored by enum name, so renaming an enum member changes which stored
        /// records match.
        /// </summary>
        public bool IsGetReward(ShareType type)
        {
            string typeString = type.ToString();
            if (type == ShareType.无 || type == ShareType.首充家长)
            {
                typeString = "首充付费";
            }
            return getRewardModules.Contains(typeString);
        }

        /// <summary>
        /// Uses the same mapping as IsGetReward and adds each module string at most once.
        /// </summary>
        public void AddReward(ShareType type)
        {
            string typeString = type.ToString();
            if (type == ShareType.无 || type == ShareType.首充家长)
            {
                typeString = "首充付费";
            }
            if (!getRewardModules.Contains(typeString))
                getRewardModules.Add(typeString);
        }
    }
}
