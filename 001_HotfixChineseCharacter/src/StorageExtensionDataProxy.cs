/*
 * Keeps a per-user extension save record in memory, loading it on first use from local storage or
 * creating and saving a fresh one, and writing it back only when the hash of its JSON differs from
 * the last saved hash. It tracks daily lesson results with a day rollover that moves today's
 * new-lesson record to yesterday, lesson scores, a unit lesson marker, a transition state and a
 * daily old-word review. The review runs in a set order: reading DailyOldWordData refreshes the
 * day's words and game type, DrawReviewWords picks up to eight words, EnterTraining starts the
 * game, and FinishOldWordReview or DeleteDailyOldWordData closes it for the day. The data classes
 * at the end are the serialized shape.
 */
using System;
using System.Collections.Generic;
using Babybus.Uno;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class StorageExtensionDataProxy : StorageDataBase
    {
        public new const string NAME = "StorageExtensionDataProxy";

        StorageCommonDataProxy _commonDataProxy;
        private StorageExtensionData _exData;
        /// <summary>
        /// Every read goes through CheckData, so the first access loads or creates the record and
        /// callers never get null here.
        /// </summary>
        public StorageExtensionData ExData { get { CheckData(); return _exData; } }

        /// <summary>
        /// Working set for one review session, filled by DrawReviewWords and emptied when the
        /// review is finished or closed; it is not part of the saved record.
        /// </summary>
        public System.Collections.Generic.List<string> reviewWords = new System.Collections.Generic.List<string>();

        /// <summary>
        /// The four game types the daily old-word review rotates through; DrawGameIndex draws from
        /// this list.
        /// </summary>
        readonly System.Collections.Generic.List<OldWordGameType> _gameTypes = new System.Collections.Generic.List<OldWordGameType>
        {
            OldWordGameType.跳沙地, OldWordGameType.救小滴答, OldWordGameType.爬梯踩怪, OldWordGameType.躲避小熊
        };

        /// <summary>
        /// Acts only while nothing is in memory: with no stored data it creates and saves a new
        /// record through Init, otherwise it loads the stored one.
        /// </summary>
        public override void CheckData()
        {
            if (_exData == null)
            {
                if (IsDataNull)
                {
                    Init();
                    return;
                }
                Load();
            }
        }

        #region 读取存档数据

        public override string SerializeString()
        {
            return BBJson.Serialize(_exData);
        }

        /// <summary>
        /// Hashing the JSON text lets Save detect changes without keeping a second copy of the
        /// data.
        /// </summary>
        public override int GetHashCode()
        {
            return SerializeString().GetHashCode();
        }

        /// <summary>
        /// A missing or mistyped stored value falls back to a new record, CheckData then fills null
        /// fields, and the hash is taken last so an immediate Save writes nothing.
        /// </summary>
        protected override void Load()
        {
            _exData = GetDataValue(typeof(StorageExtensionData), NAME) as StorageExtensionData ?? new StorageExtensionData();
            _exData.CheckData();
            localHash = GetHashCode();
        }

        /// <summary>
        /// Skips the write when the JSON hash matches the last saved one, so callers can call it
        /// freely; a real write also records the new hash, the current lesson from the common proxy
        /// and the change time.
        /// </summary>
        public override void Save()
        {
            CheckData();
            int newHash = GetHashCode();
            if (newHash == localHash)
            {
                return;
            }

            SetDataValue(typeof(StorageExtensionData), NAME, _exData);
            localHash = newHash;
            localCheckpoint = _commonDataProxy.CurrentLessonId;
            LocalChangeTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
        }
        #endregion

        public StorageExtensionDataProxy() : base(NAME)
        {
        }

        /// <summary>
        /// The common proxy fetched here is read by Save and by the daily old-word refresh, so
        /// neither can work before registration.
        /// </summary>
        protected override void OnRegistered()
        {
            base.OnRegistered();
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            SetStorageDataInfo(GameDataType.extensiondata);
        }

        public void Init()
        {
            InitDataSave(true);
        }

        /// <summary>
        /// With isSave true the new empty record goes straight to Save, which still skips the write
        /// if its hash matches the last saved hash.
        /// </summary>
        protected override void InitData(bool isSave)
        {
            _exData = new StorageExtensionData();
            if (isSave)
            {
                Save();
            }
        }

        protected override void ClearData()
        {
            _exData = null;
        }

        /// <summary>
        /// 从服务器获取的数据更新,只有启动时才会用到
        /// </summary>
        public void UpdateData(BabyGameDataResult.ServerGameDataStr dataResult)
        {
            // Null input or an empty data string leaves the current record untouched.
            if (dataResult == null || string.IsNullOrEmpty(dataResult.GameDataStr))
            {
                return;
            }

            // Unparsable or mistyped JSON yields a new empty record instead of null, and CheckData
            // repairs any missing fields.
            _exData = BBJson.Deserialize(dataResult.GameDataStr)?.To(typeof(StorageExtensionData)) as StorageExtensionData ??
                  new StorageExtensionData();
            _exData.CheckData();
            Save();
            // Set after Save so the server's change time replaces the local time Save just stored;
            // serverHash becomes 0 if HashValue is not a number, since TryParse writes 0 on
            // failure.
            LocalChangeTime = (int)serverChangeTime;
            int.TryParse(dataResult.HashValue, out serverHash);
        }

        #region 成绩记录

        /// <summary>
        /// 课程对应的评分
        /// </summary>
        public List<int> LessonAccuracys { get { return ExData.lessonAccuracys; } }

        /// <summary>
        /// 获取今日新字成绩
        /// </summary>
        public LearnedLesson TodayNewLearnedLessons(bool isSave)
        {
            // Running the day rollover first keeps yesterday's record from being returned as
            // today's.
            UpdateNewLearnedLessons(isSave);
            return ExData.tNewLessons;
        }

        /// <summary>
        /// 获取今日复习成绩
        /// </summary>
        public LearnedLesson TodayReviewLessons(bool isSave)
        {
            UpdateNewLearnedLessons(isSave);
            return ExData.tReviewLessons;
        }

        /// <summary>
        /// 获取今日复习数
        /// </summary>
        public int TodayReviewTimes(bool isSave)
        {
            UpdateNewLearnedLessons(isSave);
            return ExData.reviewTimes;
        }

        /// <summary>
        /// 复习次数+1
        /// </summary>
        public void AddReviewTimes()
        {
            Log.Info("复习次数加1+++++++++++++++++++++++");
            // Rolls the day over first so the increment lands on today's count and is not wiped by
            // a later rollover.
            UpdateNewLearnedLessons(false);
            ExData.reviewTimes += 1;
            Save();
        }

        /// <summary>
        /// 获取今日旧字复习成绩
        /// </summary>
        public int OldReviewTimes { get { return ExData.oldReviewTimes; } }

        /// <summary>
        /// 获取昨天的新字成绩
        /// </summary>
        public LearnedLesson YesterdayNewLearnedLessons(bool isSave)
        {
            UpdateNewLearnedLessons(isSave);
            return ExData.yNewLessons;
        }

        /// <summary>
        /// 如果日期不对,则清空,保留昨天的数据,仅有打开入口时才会更新
        /// </summary>
        public void UpdateNewLearnedLessons(bool isSave)
        {
            // Example: if today's new-lesson record is stamped with yesterday's date, it becomes
            // yesterday's record, today's new and review records restart empty with the current
            // time, the review count returns to 0 and zero entries leave lessonAccuracys. Any
            // other date leaves everything unchanged.
            StorageExtensionData extensionData = ExData;

            if (ChineseCharacterUtility.IsYesterday(extensionData.tNewLessons.time))
            {
                extensionData.yNewLessons = new LearnedLesson(extensionData.tNewLessons);
                extensionData.tNewLessons = new LearnedLesson {time = ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime())};
                extensionData.tReviewLessons = new LearnedLesson {time = ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime())};
                extensionData.reviewTimes = 0;
                
                // 清空课的成绩
                extensionData.lessonAccuracys.RemoveAll(x => x == 0);
                if (isSave)
                {
                    Save();
                }
            }
        }

        /// <summary>
        /// Ignores lesson ids of 0 or below. A first completion goes into today's new-lesson record
        /// and a later one into today's review record, each adding the id only once, and the id
        /// joins lessonAccuracys once. Nothing here calls Save, so the change stays in memory until
        /// a later Save.
        /// </summary>
        public void RecordLearnedLessonsOnFinish(int lesson, bool isFirst, bool isSave)
        {
            if (lesson <= 0)
            {
                return;
            }

            if (isFirst)
            {
                TodayNewLearnedLessons(false).UpdateLearnedCheckpoint(lesson);
            }
            else
            {
                TodayReviewLessons(false).UpdateLearnedCheckpoint(lesson);
            }

            if (!ExData.lessonAccuracys.Contains(lesson))
            {
                ExData.lessonAccuracys.Add(lesson);
            }
        }
        #endregion
        
        public int UnitLesson => ExData.unitLesson;
        
        /// <summary>
        /// The unit lesson only moves forward: with unitLesson 5, ids 3 or 5 change nothing, while
        /// 6 stores 6, sets the game proxy's isFirstFinishLearned and saves.
        /// </summary>
        public void SetUnitLesson(int checkPointId)
        {
            if (ExData.unitLesson >= checkPointId)
            {
                return;
            }
            
            if (ExData.unitLesson < checkPointId)
            {
                AppCore.Facade.GetProxy<GameProxy>("GameProxy").isFirstFinishLearned = true;
            }
            ExData.unitLesson = checkPointId;
            Save();
        }

        public int TransitionState => ExData.transitionState;
        
        /// <summary>
        /// A value equal to the stored one returns before any change or save.
        /// </summary>
        public void SetTransitionState(int state, bool isSave)
        {
            // 一致则不设置
            if (ExData.transitionState == state)
            {
                return;
            }

            ExData.transitionState = state;

            if (isSave)
            {
                Save();
            }
        }

        #region 旧字复习
        /// <summary>
        /// Reading this property runs the daily refresh with saving on, so a plain read can write
        /// storage and send the data notification.
        /// </summary>
        public OldReviewData DailyOldWordData
        {
            get
            {
                UpdataOldWordData(true);
                return ExData.oldLearnerdWordData;
            }
        }

        /// <summary>
        /// Runs at most once per day: a zero or not-today lastUpdateTime starts a new day. Words
        /// queued during the previous day replace the word list; with none queued, the old words
        /// carry over. The review stays closed when the current lesson is past the configured
        /// maximum (words are cleared), when the baby-info proxy reports LearningHasReview false,
        /// or when no words remain; otherwise a game type is drawn. Only this last path sends the
        /// notification.
        /// </summary>
        private void UpdataOldWordData(bool isSave)
        {
            if (ExData.oldLearnerdWordData == null)
            {
                ExData.oldLearnerdWordData = new OldReviewData();
            }

            OldReviewData data = ExData.oldLearnerdWordData;
            if (data.lastUpdateTime == 0 || !ChineseCharacterUtility.IsToday(data.lastUpdateTime))
            {
                data.lastUpdateTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
                data.isClose = false;

                if (data.newWords.Count > 0)
                {
                    data.words.Clear();
                    data.words.AddRange(data.newWords);
                    data.newWords.Clear();
                }

                UpdateNewLearnedLessons(false);
                
                // 如果当前关超过范围，则关闭
                if (_commonDataProxy.CurrentLessonId > AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").maxLesson)
                {
                    data.isClose = true;
                    data.words.Clear();
                    if (isSave)
                    {
                        Save();
                    }
                    return;
                }

                // 跳关了关闭
                if (!AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").LearningHasReview)
                {
                    data.isClose = true;
                    if (isSave)
                    {
                        Save();
                    }
                    return;
                }

                if (data.words.Count == 0)
                {
                    data.isClose = true;
                    if (isSave)
                    {
                        Save();
                    }
                    return;
                }

                if (!data.isClose)
                {
                    DrawGameIndex();
                }
                if (isSave)
                {
                    Save();
                    AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
                }
            }
        }

        /// <summary>
        /// Treats games as a history whose last entry is the current game type; entries below 跳沙地
        /// in enum order are dropped first.
        /// </summary>
        void DrawGameIndex()
        {
            List<OldWordGameType> indexs = ExData.oldLearnerdWordData.games;
            for (int i = indexs.Count - 1; i >= 0; --i)
            {
                if (indexs[i] < OldWordGameType.跳沙地)
                {
                    indexs.RemoveAt(i);
                }
            }
            
            // Example: history [A,B,C] leaves only D as a candidate, which is appended. Next time,
            // [A,B,C,D] has four entries, so the first three are removed leaving [D]; D is
            // excluded and one of A, B, C is picked at random. Each cycle uses every type once and
            // does not start with the type that ended the last one.
            List<OldWordGameType> oldGameTypes = new List<OldWordGameType>();
            oldGameTypes.AddRange(_gameTypes);
            
            // 顺序一致
            if (indexs.Count >= _gameTypes.Count)
            {
                if (indexs.Count > _gameTypes.Count - 1)
                {
                    indexs.RemoveRange(0, _gameTypes.Count - 1);
                }
                else
                {
                    indexs.Remove(OldWordGameType.打稻草人);
                }
            }
            
            // 去除已经走过的玩法
            for (int i = 0; i < indexs.Count; i++)
            {
                oldGameTypes.Remove(indexs[i]);
            }

            // When every type has been used, all four become candidates again.
            if (oldGameTypes.Count == 0)
            {
                oldGameTypes.AddRange(_gameTypes);
            }
            
            // 直接添加最后一个
            if (oldGameTypes.Count == 1)
            {
                indexs.Add(oldGameTypes[0]);
                return;
            }
            
            indexs.Add(oldGameTypes[UnityEngine.Random.Range(0, oldGameTypes.Count)]);
        }

        /// <summary>
        /// 抽取复习的字
        /// </summary>
        public void DrawReviewWords()
        {
            // Reads the words through DailyOldWordData, so the daily refresh runs first. After
            // shuffling, random removals cut the list to at most eight: 11 words lose 3, while 5
            // words keep all 5.
            reviewWords.Clear();
            reviewWords.AddRange(DailyOldWordData.words);
            ChineseCharacterUtility.OutOfOrder(reviewWords);

            while (reviewWords.Count > 8)
            {
                // 要超出的个数随机移除
                reviewWords.RemoveAt(UnityEngine.Random.Range(0, reviewWords.Count));
            }
        }

        /// <summary>
        /// 进入训练场
        /// </summary>
        public void EnterTraining()
        {
            // DrawReviewWords must run first; with an empty list this only logs an error and
            // starts nothing.
            if (reviewWords.Count == 0)
            {
                Log.Error("旧字复习没有要考的字啊");
                return;
            }
            // GetCurItemType may redraw and save the game type before the game starts with a copy
            // of the words.
            AppCore.Facade.GetProxy<OldWordReviewCommonProxy>("OldWordReviewCommonProxy")
                .EnterFromOldWordReview(GetCurItemType(), reviewWords.ToArray());
        }

        /// <summary>
        /// 旧字复习结束(1.开启次数不变更 2、可以重复开启直至进度条完)
        /// </summary>
        public void FinishOldWordReview()
        {
            // Closes today's review and stamps the current time, so the daily refresh will not
            // reopen it until the date changes; unlike DeleteDailyOldWordData it also counts a
            // completed review.
            OldReviewData data = DailyOldWordData;
            data.isClose = true;
            data.lastUpdateTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
            reviewWords.Clear();
            ExData.oldReviewTimes += 1;
            Save();
            SendNotification("nativeloginmanagercmds_check_send_game_data");
        }

        /// <summary>
        /// Closes an open review for the day without counting it; an already closed review is left
        /// as is and nothing is saved.
        /// </summary>
        public void DeleteDailyOldWordData()
        {
            OldReviewData data = DailyOldWordData;
            if (!data.isClose)
            {
                data.isClose = true;
                data.lastUpdateTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
                Log.Info(string.Format("xyz关闭旧字复习时间{0}", data.lastUpdateTime));
                reviewWords.Clear();
                Save();
                SendNotification("nativeloginmanagercmds_check_send_game_data");
            }
        }

        public void AddOldReviewWord(string word, bool isSave)
        {
            // Empty words and words already in the common proxy's learned list are ignored. Others
            // queue in newWords once each and become the review words at the next daily refresh.
            if (string.IsNullOrEmpty(word) || _commonDataProxy.LearnedWords.Contains(word))
            {
                return;
            }

            if (!DailyOldWordData.newWords.Contains(word))
            {
                DailyOldWordData.newWords.Add(word);
            }

            if (isSave)
            {
                Save();
            }
        }

        /// <summary>
        /// 最后一个玩法是要修改的状态
        /// </summary>
        public OldWordGameType GetCurItemType()
        {
            // With no history the first listed type is returned without drawing. When the last
            // entry is below 跳沙地 in enum order, a new type is drawn and saved before the last
            // entry is returned.
            OldReviewData data = DailyOldWordData;
            if (data.games == null || data.games.Count == 0)
            {
                return OldWordGameType.跳沙地;
            }
            
            if (data.games[data.games.Count - 1] < OldWordGameType.跳沙地)
            {
                DrawGameIndex();
                Save();
            }
            return data.games[data.games.Count - 1];
        }
        #endregion
    }

    #region 数据结构
    /// <summary>
    /// 扩展数据(较为清晰)
    /// </summary>
    public class StorageExtensionData
    {
        public LearnedLesson yNewLessons;
        public LearnedLesson tNewLessons;
        public LearnedLesson tReviewLessons;
        public int reviewTimes;
        public int oldReviewTimes;
        public List<int> lessonAccuracys;
        public OldReviewData oldLearnerdWordData;
        public int unitLesson;
        public int transitionState;

        /// <summary>
        /// Construction and CheckData both leave every list and nested record non-null; CheckData
        /// repairs a deserialized record with missing fields and keeps its present values.
        /// </summary>
        public StorageExtensionData()
        {
            InitData();
        }

        public void InitData()
        {
            yNewLessons = new LearnedLesson();
            tNewLessons = new LearnedLesson();
            tReviewLessons = new LearnedLesson();
            lessonAccuracys = new List<int>();
            oldLearnerdWordData = new OldReviewData();
            unitLesson = 0;
            transitionState = 0;
            reviewTimes = 0;
            oldReviewTimes = 0;
        }

        public void CheckData()
        {
            if (yNewLessons == null)
            {
                yNewLessons = new LearnedLesson();
            }
            if (tNewLessons == null)
            {
                tNewLessons = new LearnedLesson();
            }

            if (tReviewLessons == null)
            {
                tReviewLessons = new LearnedLesson();
            }

            if (lessonAccuracys == null)
            {
                lessonAccuracys = new List<int>();
            }

            if (oldLearnerdWordData == null)
            {
                oldLearnerdWordData = new OldReviewData();
            }
        }
    }

    /// <summary>
    /// 旧字复习数据
    /// </summary>
    public class OldReviewData
    {
        public long lastUpdateTime;
        public List<string> words;
        public List<string> newWords;
        public List<OldWordGameType> games;
        public bool isClose;

        /// <summary>
        /// A new record starts closed with lastUpdateTime 0, which the daily refresh treats as the
        /// start of a new day.
        /// </summary>
        public OldReviewData()
        {
            lastUpdateTime = 0;
            words = new List<string>();
            newWords = new List<string>();
            games = new List<OldWordGameType>();
            isClose = true;
        }
    }

    /// <summary>
    /// 存储数据结构
    /// </summary>
    public class LearnedLesson
    {
        public List<int> lessons;
        public int time;

        public LearnedLesson()
        {
            lessons = new List<int>();
        }
        /// <summary>
        /// The list is rebuilt, so later edits to the source's lessons do not show in this record.
        /// </summary>
        public LearnedLesson(LearnedLesson copyData)
        {
            // 潜拷贝
            lessons = new List<int>(copyData.lessons); 
            time = copyData.time;
        }
        
        /// <summary>
        /// Adds the lesson id only if it is not already present.
        /// </summary>
        public void UpdateLearnedCheckpoint(int lesson)
        {
            if(!lessons.Contains(lesson))
            {
                lessons.Add(lesson);
            }
        }
    }
    #endregion

}
