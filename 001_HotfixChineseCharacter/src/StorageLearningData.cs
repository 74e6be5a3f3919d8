/*
 * Keeps a child's learning progress and wrong-word pools for the Chinese character lessons, and
 * stores them as one JSON blob. StorageLearningDataProxy creates or loads a StorageLearningData on
 * first use. Every write goes through Save, which serializes the data and skips writing when the
 * hash of that text matches the last saved or loaded one. Wrong words are recorded per question
 * type into separate WrongWordData pools, and reading the listening, find-pinyin or combine pool
 * first folds the matching sprite pool into the story pool. CharacterUsingInfo separately tracks
 * per-lesson completion and frequency for the current baby, with CharacterUsingTaskInfo holding
 * one lesson's record.
 */
using System.Collections.Generic;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Holds lesson records for every baby in one dictionary; each method works only on the current
    /// baby's list and creates that list on first use, so other babies' records stay untouched.
    /// </summary>
    public class CharacterUsingInfo
    {
        /// <summary>
        /// Maps a key from GetKey to that baby's lesson records; both update and lookup stop at the
        /// first entry whose lesson matches, so a lesson is meant to appear once per list.
        /// </summary>
        public Dictionary<string, List<CharacterUsingTaskInfo>> userCharacterUsingInfoDic;

        public CharacterUsingInfo()
        {
            userCharacterUsingInfoDic = new Dictionary<string, List<CharacterUsingTaskInfo>>();
        }

        /// <summary>
        /// Builds the per-baby key from the BabyId of the proxy registered as
        /// "StorageBabyInfoProxy"; for example BabyId 42 gives "42_CharacterUsing".
        /// </summary>
        private string GetKey()
        {
            var babyId = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").BabyId.ToString();
            return babyId + "_CharacterUsing";
        }
        
        /// <summary>
        /// 更新用户课程学习记录
        /// </summary>
        /// <param name="lesson"></param>
        /// <param name="isFinished"></param>
        /// <param name="freq"></param>
        public void UpdateUserCharacterUsingInfo(int lesson, int isFinished, int freq)
        {
            // Merges one lesson result into the current baby's list: completion only moves from
            // unfinished to finished, and frequency only grows. Example: a stored lesson 3 with
            // isFinished 0 and freq 2, updated with (3, 1, 5), becomes isFinished 1 and freq 5; a
            // later call with (3, 0, 1) leaves it at 1 and 5.
            string key = GetKey();
            if (userCharacterUsingInfoDic.ContainsKey(key))
            {
                //存在记录、已学过该课程
                bool isExistLearnedLesson = false;
                
                for (int i = 0; i < userCharacterUsingInfoDic[key].Count; i++)
                {
                    if (userCharacterUsingInfoDic[key][i].lesson.Equals(lesson))
                    {
                        isExistLearnedLesson = true;
                        
                        //更新课程学习的记录
                        if (isFinished == 1 && userCharacterUsingInfoDic[key][i].isFinished != isFinished)
                        {
                            userCharacterUsingInfoDic[key][i].isFinished = isFinished;
                        }
                        // Keeps the larger frequency; an equal or smaller freq leaves the loop
                        // without writing anything.
                        if (userCharacterUsingInfoDic[key][i].freq >= freq)
                        {
                            break;
                        }
                        // 更新频率
                        userCharacterUsingInfoDic[key][i].freq = freq;
                        break;
                    }
                }
                
                //没有能对应上的课程记录
                if (!isExistLearnedLesson)
                {
                    // The lesson is not in the list yet, so it is appended with the given values
                    // unchanged, even a 0 frequency.
                    var task = new CharacterUsingTaskInfo(lesson, isFinished, freq);
                    userCharacterUsingInfoDic[key].Add(task);
                }
            }
            else
            {
                //增加
                var task = new CharacterUsingTaskInfo(lesson, isFinished, freq);
                // This is the baby's first record, so its list is created with this lesson as the
                // only entry.
                AddUserLessonCharacterUsingInfo(task, key);
            }
        }

        /// <summary>
        /// 新增课程学习记录
        /// </summary>
        /// <param name="taskInfo"></param>
        /// <param name="key"></param>
        private void AddUserLessonCharacterUsingInfo(CharacterUsingTaskInfo taskInfo, string key)
        {
            // Dictionary.Add throws if the key already exists, so this is reached only after
            // ContainsKey has returned false for the key.
            userCharacterUsingInfoDic.Add(key, new List<CharacterUsingTaskInfo>());
            userCharacterUsingInfoDic[key].Add(taskInfo);
        }
        
        /// <summary>
        /// 获取用户课程学习情况
        /// </summary>
        /// <param name="lesson"></param>
        /// <returns></returns>
        public CharacterUsingTaskInfo GetCharacterUsingTaskInfo(int lesson)
        {
            // Returns the stored record itself, not a copy, so changing its fields changes the
            // kept data. A lesson with no record gets one created with isFinished 0 and freq 0,
            // which is added to the list, so a lookup also writes.
            string key = GetKey();
            CharacterUsingTaskInfo characterUsingTaskInfo = null;
            
            if (userCharacterUsingInfoDic.ContainsKey(key))
            {
                //存在记录、已学过该课程
                for (int i = 0; i < userCharacterUsingInfoDic[key].Count; i++)
                {
                    if (userCharacterUsingInfoDic[key][i].lesson.Equals(lesson))
                    {
                        characterUsingTaskInfo = userCharacterUsingInfoDic[key][i];
                        break;
                    }
                }

                if (characterUsingTaskInfo == null)
                {
                    characterUsingTaskInfo = new CharacterUsingTaskInfo(lesson, 0, 0);
                    userCharacterUsingInfoDic[key].Add(characterUsingTaskInfo);
                }
            }
            else
            {
                characterUsingTaskInfo = new CharacterUsingTaskInfo(lesson, 0, 0);
                AddUserLessonCharacterUsingInfo(characterUsingTaskInfo, key);
            }

            return characterUsingTaskInfo;
        }
    }

    /// <summary>
    /// One lesson record. UpdateUserCharacterUsingInfo treats isFinished 1 as finished, and through
    /// that method freq never decreases.
    /// </summary>
    public class CharacterUsingTaskInfo
    {
        public int lesson;
        public int isFinished;
        public int freq;

        /// <summary>
        /// Leaves lesson, isFinished and freq at 0.
        /// </summary>
        public CharacterUsingTaskInfo()
        {
            
        }

        public CharacterUsingTaskInfo(int lessonID, int isFinish, int num)
        {
            lesson = lessonID;
            isFinished = isFinish;
            freq = num;
        }
    }
    
    /// <summary>
    /// 本地学习数据保存，本地保存的本地数据
    /// </summary>
    public class StorageLearningDataProxy : StorageDataBase
    {
        /// <summary>
        /// Used both as the proxy name passed to the base and as the storage key for GetDataValue
        /// and SetDataValue.
        /// </summary>
        public new const string NAME = "StorageLearningDataProxy";
        
        /// <summary>
        /// Assigned in OnRegistered. Save reads CurrentLessonId from it, so saving needs
        /// registration to have happened first.
        /// </summary>
        StorageCommonDataProxy _commonDataProxy;
        
        /// <summary>
        /// 学习数据
        /// </summary>
        StorageLearningData _learningData;
        
        
        /// <summary>
        /// Runs CheckData on every access, so the first read creates or loads the data instead of
        /// returning the null field.
        /// </summary>
        public StorageLearningData LearningData
        {
            get
            {
                CheckData();
                return _learningData;
            }
        }

        /// <summary>
        /// With nothing stored (IsDataNull), it builds fresh data and saves it through Init;
        /// otherwise it reads the stored blob. Once _learningData is set, this does nothing until
        /// ClearData nulls it.
        /// </summary>
        public override void CheckData()
        {
            if (_learningData == null)
            {
                if (IsDataNull)
                {
                    Init();
                }
                else
                {
                    Load();
                }
            }
        }

        public override string SerializeString()
        {
            // The JSON text that GetHashCode hashes to detect changes between saves.
            return BBJson.Serialize(_learningData);
        }

        /// <summary>
        /// Equal JSON gives equal hashes, which is what lets Save skip data that has not changed.
        /// </summary>
        public override int GetHashCode()
        {
            return SerializeString().GetHashCode();
        }

        protected override void Load()
        {
            // A missing or wrongly typed stored value falls back to fresh data, and CheckData then
            // fills any null member.
            _learningData = GetDataValue(typeof(StorageLearningData), NAME) as StorageLearningData ?? new StorageLearningData();
            _learningData.CheckData();
            // Recording the hash of the state just loaded makes the next Save do nothing unless
            // something has changed since.
            localHash = GetHashCode();
        }

        public override void Save()
        {
            CheckData();
            var hashCode = GetHashCode();
            // If nothing changed since the last load or save, nothing is written and the
            // checkpoint and change time keep their old values.
            if (hashCode == localHash) return;
            SetDataValue(typeof(StorageLearningData), NAME, _learningData);
            localHash = hashCode;
            // Stamps the save with the current lesson id and time; this happens only when the data
            // actually changed.
            localCheckpoint = _commonDataProxy.CurrentLessonId;
            LocalChangeTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
        }

        public StorageLearningDataProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            base.OnRegistered();
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            SetStorageDataInfo(GameDataType.learningdata);
        }

        /// <summary>
        /// 初始化学习数据
        /// </summary>
        public void Init()
        {
            InitDataSave(true);
        }

        protected override void InitData(bool isSave)
        {
            // Replaces any existing learning data with a blank StorageLearningData; with isSave
            // true the blank state is written at once.
            _learningData = new StorageLearningData();
            if (isSave) Save();
        }

        protected override void ClearData()
        {
            // Dropping the reference makes the next LearningData access or CheckData reload or
            // recreate the data.
            _learningData = null;
        }

        /// <summary>
        /// 更新学习数据
        /// </summary>
        public void UpdateData(BabyGameDataResult.ServerGameDataStr dataResult)
        {
            // Local data is loaded first, so localHash holds the local state and Save later writes
            // the server copy only if it differs. Null or empty server data returns early and
            // leaves the local copy as it is.
            CheckData();
            if (dataResult == null || string.IsNullOrEmpty(dataResult.GameDataStr)) return;
            var json = BBJson.Deserialize(dataResult.GameDataStr);
            // Unparsable or wrongly typed JSON yields fresh empty data instead of failing, and
            // CheckData fills any member missing from the server copy.
            _learningData = json?.To(typeof(StorageLearningData)) as StorageLearningData ?? new StorageLearningData();
            _learningData.CheckData();
            Save();
            // Overwrites the time that Save just stamped, so the local change time equals
            // serverChangeTime rather than the current time.
            LocalChangeTime = (int)serverChangeTime;
            // A HashValue that is not an integer leaves serverHash at 0, since TryParse sets its
            // out value to 0 on failure.
            int.TryParse(dataResult.HashValue, out serverHash);
        }

        /// <summary>
        /// 获取故事模式听音辨字错误字
        /// </summary>
        public WrongWordData ListeningWrongWords
        {
            // Each read folds the sprite listening words into the story pool and empties the
            // sprite pool, so the getter changes data; that change is stored only by a later Save.
            get
            {
                MergeWrongWordData(LearningData.storyListeningWrongWords, LearningData.spriteListeningWrongWords);
                return LearningData.storyListeningWrongWords;
            }
        }
        
        /// <summary>
        /// 获取故事模式看图识字错误字
        /// </summary>
        public WrongWordData FindPinyinWrongWords
        {
            // Same merge-then-return as ListeningWrongWords, applied to the find-pinyin pools.
            get
            {
                MergeWrongWordData(LearningData.storyFindPinyinWrongWords, LearningData.spriteFindPinyinWrongWords);
                return LearningData.storyFindPinyinWrongWords;
            }
        }
        
        /// <summary>
        /// 获取故事模式听音组词错误字
        /// </summary>
        public WrongWordData CombineWordsWrongWords
        {
            // Same merge-then-return as ListeningWrongWords, applied to the combine-words pools.
            get
            {
                MergeWrongWordData(LearningData.storyCombineWordsWrongWords, LearningData.spriteCombineWordsWrongWords);
                return LearningData.storyCombineWordsWrongWords;
            }
        }
        
        /// <summary>
        /// 获取故事模式选字填句错误字
        /// </summary>
        public WrongWordData SentenceWrongWords => LearningData.sentenceWrongWords;
        /// <summary>
        /// 获取训练模式的阅读分解(诗词)错误字
        /// </summary>
        public WrongWordData ReadingWrongWords => LearningData.readingWrongWords;
        /// <summary>
        /// 获取训练模式的识字写字(诗词)错误字
        /// </summary>
        public WrongWordData WritingWrongWords => LearningData.writingWrongWords;

        /// <summary>
        /// 是否存在错词
        /// </summary>
        public bool HasWrongWord
        {
            // Checks the raw pools, sprite ones included, without merging, so words still waiting
            // in a sprite pool count. It returns on the first non-empty pool.
            get
            {
                if (LearningData.storyListeningWrongWords.wrongWords.Count > 0)
                    return true;

                if (LearningData.spriteListeningWrongWords.wrongWords.Count > 0)
                    return true;

                if (LearningData.storyFindPinyinWrongWords.wrongWords.Count > 0)
                    return true;

                if (LearningData.spriteFindPinyinWrongWords.wrongWords.Count > 0)
                    return true;

                if (LearningData.storyCombineWordsWrongWords.wrongWords.Count > 0)
                    return true;

                if (LearningData.spriteCombineWordsWrongWords.wrongWords.Count > 0)
                    return true;

                if (LearningData.readingWrongWords.wrongWords.Count > 0)
                    return true;

                if (LearningData.sentenceWrongWords.wrongWords.Count > 0)
                    return true;

                if (LearningData.writingWrongWords.wrongWords.Count > 0)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// 故事模式和精灵的错词池，进行合并(精灵的数据体补偿，修改前的错词体无法进行合并)
        /// </summary>
        /// <param name="data1"></param>
        /// <param name="data2"></param>
        private void MergeWrongWordData(WrongWordData data1, WrongWordData data2)
        {
            // Appends each data2 word whose text is not already in data1, keeping data1's order
            // and entries, then empties data2. Example: data1 [大, 小] and data2 [小, 山] give data1
            // [大, 小, 山] and an empty data2, and data1's 小 keeps its own count.
            if (data1 == null || data2 == null) return;
            // An empty or null sprite pool leaves both pools untouched.
            if (data2.wrongWords == null || data2.wrongWords.Count == 0) return;

            if (data1.wrongWords == null)
            {
                data1.wrongWords = new List<WordCountData>();
            }

            // Indexes story words by their text, so each sprite word is checked with one lookup.
            var dict = new Dictionary<string, int>();
            for (int i = 0; i < data1.wrongWords.Count; i++)
            {
                // 先将故事模式错词做加入字典中，便于比对合并
                dict.Add(data1.wrongWords[i].word, i);
            }
            
            for (int i = 0; i < data2.wrongWords.Count; i++)
            {
                if (!dict.ContainsKey(data2.wrongWords[i].word))
                {
                    // 如果对应字典中没有该错词，进行添加
                    data1.wrongWords.Add(data2.wrongWords[i]);
                }
            }
            
            //合并后清空，后续以前面混合体为主数据
            data2.wrongWords.Clear();
        }

        /// <summary>
        /// 移除用户已掌握的单词，所有模式组中移除对应字词
        /// </summary>
        public bool RemoveWordInAllWrongWord(string word, bool isSave)
        {
            // Each line calls RemoveAWord, so every pool is tried even after an earlier hit, and
            // the result is true if any pool dropped the word. Going through the merging getters
            // first empties the three sprite pools into the story pools, so words held there are
            // removed too.
            bool isRemove = false;
            isRemove = ListeningWrongWords.RemoveAWord(word) ? true : isRemove;
            isRemove = FindPinyinWrongWords.RemoveAWord(word) ? true : isRemove;
            isRemove = CombineWordsWrongWords.RemoveAWord(word) ? true : isRemove;
            isRemove = ReadingWrongWords.RemoveAWord(word) ? true : isRemove;
            isRemove = SentenceWrongWords.RemoveAWord(word) ? true : isRemove;
            isRemove = WritingWrongWords.RemoveAWord(word) ? true : isRemove;

            // With isSave true this saves even when nothing was removed; Save itself skips writing
            // when the JSON is unchanged.
            if (isSave)
            {
                Save();
            }

            return isRemove;
        }

        /// <summary>
        /// 故事模式：存储错词根据题型
        /// </summary>
        public void SetStoryWrongWord(AnswerQuestionType type, string word)
        {
            // A word is recorded only when IsLearnedWord accepts it.
            if (!_commonDataProxy.IsLearnedWord(word))  return;//过滤对应预置以创词
            bool isMod = false;
            // Question types not listed here record nothing. A word already present in the chosen
            // pool also leaves isMod false, so no save happens.
            switch (type)
            {
                case AnswerQuestionType.听音辨字:
                case AnswerQuestionType.听音辫字判断:
                    isMod = ListeningWrongWords.AddWrongWord(word) ? true : isMod;
                    break;
                case AnswerQuestionType.看图识字:
                case AnswerQuestionType.象形字:
                case AnswerQuestionType.看图填词:
                case AnswerQuestionType.看图选词:
                    isMod = FindPinyinWrongWords.AddWrongWord(word) ? true : isMod;
                    break;
                case AnswerQuestionType.听音组词:
                case AnswerQuestionType.听音填词:
                case AnswerQuestionType.听音选词:
                    isMod = CombineWordsWrongWords.AddWrongWord(word) ? true : isMod;
                    break;
                case AnswerQuestionType.选字填句:
                case AnswerQuestionType.选词填句:
                    isMod = SentenceWrongWords.AddWrongWord(word) ? true : isMod;
                    break;
            }

            if (isMod)
            {
                Save();
            }
        }

        /// <summary>
        /// 课本单词摸底体让用户存错词
        /// </summary>
        /// <param name="word"></param>
        public void SetCourseWrongWord(string word)
        {
            if (!_commonDataProxy.IsLearnedWord(word)) return;//过滤对应预置以创词
            // Course results go to the listening pool, and a save happens only when the word was
            // new there.
            if (ListeningWrongWords.AddWrongWord(word))
            {
                Save();
            }
        }
        
        /// <summary>
        /// 训练模式
        /// </summary>
        public void SetTrainWrongWord(PlayType type, string word)
        {
            if (!_commonDataProxy.IsLearnedWord(word)) return;//过滤对应预置以创词
            bool isMod = false;
            // Each listed PlayType maps to one pool, and WordStone shares the sentence pool with
            // the story-mode sentence questions. Any other PlayType records nothing and does not
            // save.
            switch (type)
            {
                case PlayType.Listen:
                    isMod = ListeningWrongWords.AddWrongWord(word) ? true : isMod;
                    break;
                case PlayType.Look:
                    isMod = FindPinyinWrongWords.AddWrongWord(word) ? true : isMod;
                    break;
                case PlayType.Read:
                    isMod = ReadingWrongWords.AddWrongWord(word) ? true : isMod;
                    break;
                case PlayType.Write:
                    isMod = WritingWrongWords.AddWrongWord(word) ? true : isMod;
                    break;
                case PlayType.WordGroup:
                    isMod = CombineWordsWrongWords.AddWrongWord(word) ? true : isMod;
                    break;
                case PlayType.WordStone:
                    isMod = SentenceWrongWords.AddWrongWord(word) ? true : isMod;
                    break;
            }

            if (isMod)
            {
                Save();
            }
        }

        /// <summary>
        /// 获取错词库内的所有单词
        /// </summary>
        /// <returns></returns>
        public List<string> GetAllWrongWord()
        {
            // Collects words from the pools in the order listening, find-pinyin, combine, reading,
            // writing, sentence, with each word once; the getters merge the sprite pools first.
            List<string> temp = new List<string>();
            AddWrongWord(ListeningWrongWords, ref temp);
            AddWrongWord(FindPinyinWrongWords, ref temp);
            AddWrongWord(CombineWordsWrongWords, ref temp);
            AddWrongWord(ReadingWrongWords, ref temp);
            AddWrongWord(WritingWrongWords, ref temp);
            AddWrongWord(SentenceWrongWords, ref temp);
            return temp;
        }
        
        /// <summary>
        /// 获取目标词，在错词内存储的词
        /// </summary>
        public List<string> GetRangeWrongWord(List<string> targetList)
        {
            // Keeps the targetList entries found in any wrong-word pool, in targetList order; a
            // word repeated in targetList appears repeated in the result.
            List<string> temp = new List<string>();
            // List.Contains is a linear scan, so the cost grows with the number of wrong words
            // times the length of targetList.
            var wrongWords = GetAllWrongWord();
            for (int i = 0; i < targetList.Count; i++)
            {
                if (wrongWords.Contains(targetList[i]))
                {
                    temp.Add(targetList[i]);
                }
            }
            return temp;
        }

        private void AddWrongWord(WrongWordData data, ref List<string> words)
        {
            // Null or empty pools add nothing, and the Contains check keeps each word once across
            // all pools.
            if (data == null || data.wrongWords == null || data.wrongWords.Count == 0) return;
            for (int i = 0; i < data.wrongWords.Count; i++)
            {
                if (!words.Contains(data.wrongWords[i].word))
                {
                    words.Add(data.wrongWords[i].word);
                }
            }
        }
        
        /// <summary>
        /// 更新新的已学习关卡，因为只有新模式才会用今日/昨日新的已学关卡
        /// </summary>
        /// <param name="isSave"></param>
        public void UpdateNewLearnedCheckpoints(bool isSave)
        {
            // Rolls the new-mode day over. When today's record is stamped yesterday, it becomes
            // yesterday's record and today restarts empty with the current time. The copy gets its
            // own list holding the same Checkpoint objects. When IsYesterday returns false,
            // nothing changes and nothing is saved.
            StorageLearningData learning = LearningData;
            if (ChineseCharacterUtility.IsYesterday(learning.todayNewLearnedCheckpoints.time))
            {
                learning.yesterdayNewLearnedCheckpoints = new LearnedCheckpoints(learning.todayNewLearnedCheckpoints);
                learning.todayNewLearnedCheckpoints = new LearnedCheckpoints();
                learning.todayNewLearnedCheckpoints.time =
                    ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime());
                if (isSave) Save();
            }
        }
    }

    /// <summary>
    /// 本地学习数据
    /// </summary>
    public class StorageLearningData
    {
        /// <summary>
        /// 每日任务数据
        /// </summary>
        public DailyTaskData dailyTaskNewData;
        /// <summary>
        /// 昨日已学习关卡
        /// </summary>
        public LearnedCheckpoints yesterdayLearnedCheckpoints;
        /// <summary>
        /// 今日已学习关卡
        /// </summary>
        public LearnedCheckpoints todayLearnedCheckpoints;
        /// <summary>
        /// 复习旧词次数
        /// </summary>
        public int reviewOldTrainingIndex;
        /// <summary>
        /// 新模式昨日新学的词
        /// </summary>
        public LearnedCheckpoints yesterdayNewLearnedCheckpoints;
        /// <summary>
        /// 新模式今日新学的词
        /// </summary>
        public LearnedCheckpoints todayNewLearnedCheckpoints;
        /// <summary>
        /// 关卡正确率，仅作排序使用（不包括新关卡）
        /// </summary>
        public List<CheckpointAccuracyData> checkpointAccuracys;
        /// <summary>
        /// 每日复习数据
        /// </summary>
        public OldWordData dailyOldWordData;
        /// <summary>
        /// 故事模式对应错词库
        /// </summary>
        public WrongWordData storyListeningWrongWords;
        /// <summary>
        /// The find-pinyin and combine story pools. The proxy getters fold the matching sprite pool
        /// into each before returning it.
        /// </summary>
        public WrongWordData storyFindPinyinWrongWords;
        public WrongWordData storyCombineWordsWrongWords;
        /// <summary>
        /// 精灵对应错词库
        /// 前期存储这部分错词，后续会根据逻辑混到故事模式对应的错词库内，作为一份错词存储
        /// </summary>
        public WrongWordData spriteListeningWrongWords;
        public WrongWordData spriteFindPinyinWrongWords;
        public WrongWordData spriteCombineWordsWrongWords;
        /// <summary>
        /// 训练模式对应错词
        /// </summary>
        public WrongWordData readingWrongWords;
        public WrongWordData writingWrongWords;

        /// <summary>
        /// 选词填句专用错词
        /// </summary>
        public WrongWordData sentenceWrongWords;

        /// <summary>
        /// Building through InitData gives every member a non-null value, so a newly constructed
        /// instance needs no CheckData.
        /// </summary>
        public StorageLearningData() 
        {
            InitData();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            // Resets every member to empty, which discards any progress already held in this
            // instance.
            yesterdayLearnedCheckpoints = new LearnedCheckpoints();
            todayLearnedCheckpoints = new LearnedCheckpoints();
            yesterdayNewLearnedCheckpoints = new LearnedCheckpoints();
            todayNewLearnedCheckpoints = new LearnedCheckpoints();
            storyListeningWrongWords = new WrongWordData();
            storyFindPinyinWrongWords = new WrongWordData();
            storyCombineWordsWrongWords = new WrongWordData();
            spriteListeningWrongWords = new WrongWordData();
            spriteFindPinyinWrongWords = new WrongWordData();
            spriteCombineWordsWrongWords = new WrongWordData();
            readingWrongWords = new WrongWordData();
            writingWrongWords = new WrongWordData();
            sentenceWrongWords = new WrongWordData();
            checkpointAccuracys = new List<CheckpointAccuracyData>();
            //复习旧词重置为0
            reviewOldTrainingIndex = 0;
            //数据初始化后从旧词开始
            dailyOldWordData = new OldWordData();
            //初始化任务数据
            dailyTaskNewData = new DailyTaskData();
        }
        
        /// <summary>
        /// 检查数据是否存在，如果不存在进行构建
        /// </summary>
        public void CheckData()
        {
            // Repairs data read from storage or the server by creating any null member. Apart from
            // the index bound below, it changes only members that are null.
            if (yesterdayLearnedCheckpoints == null)
            {
                yesterdayLearnedCheckpoints = new LearnedCheckpoints();
            }
            
            if (todayLearnedCheckpoints == null)
            {
                todayLearnedCheckpoints = new LearnedCheckpoints();
            }
            
            if (yesterdayNewLearnedCheckpoints == null)
            {
                yesterdayNewLearnedCheckpoints = new LearnedCheckpoints();
            }
            
            if (todayNewLearnedCheckpoints == null)
            {
                todayNewLearnedCheckpoints = new LearnedCheckpoints();
            }
            
            if (storyListeningWrongWords == null)
            {
                storyListeningWrongWords = new WrongWordData();
            }

            if (storyFindPinyinWrongWords == null)
            {
                storyFindPinyinWrongWords = new WrongWordData();
            }

            if (storyCombineWordsWrongWords == null)
            {
                storyCombineWordsWrongWords = new WrongWordData();
            }

            if (spriteListeningWrongWords == null)
            {
                spriteListeningWrongWords = new WrongWordData();
            }

            if (spriteFindPinyinWrongWords == null)
            {
                spriteFindPinyinWrongWords = new WrongWordData();
            }

            if (spriteCombineWordsWrongWords == null)
            {
                spriteCombineWordsWrongWords = new WrongWordData();
            }
            
            if (readingWrongWords == null)
            {
                readingWrongWords = new WrongWordData();
            }
            
            if (writingWrongWords == null)
            {
                writingWrongWords = new WrongWordData();
            }

            if (sentenceWrongWords == null)
            {
                sentenceWrongWords = new WrongWordData();
            }
            
            if (checkpointAccuracys == null)
            {
                checkpointAccuracys = new List<CheckpointAccuracyData>();
            }
            
            if (dailyOldWordData == null)
            {
                dailyOldWordData = new OldWordData();
            }

            if (dailyTaskNewData == null)
            {
                dailyTaskNewData = new DailyTaskData();
            }

            // Keeps reviewOldTrainingIndex at most 5: a stored 6 or more wraps to 0, while values
            // of 5 or less, negatives included, are kept.
            if (reviewOldTrainingIndex > 5)
            {
                reviewOldTrainingIndex = 0;
            }
        }

    }

    /// <summary>
    /// A day's learned checkpoints plus that day's stamp in time, which UpdateNewLearnedCheckpoints
    /// checks with IsYesterday.
    /// </summary>
    public class LearnedCheckpoints
    {
        public List<Checkpoint> checkpoints;
        public int time;

        public LearnedCheckpoints()
        {
            checkpoints = new List<Checkpoint>();
        }

        public LearnedCheckpoints(LearnedCheckpoints copyData)
        {
            // Builds a new list over the same Checkpoint objects. Adding or removing entries in
            // one record leaves the other alone, but edits to a shared Checkpoint show in both.
            checkpoints = new List<Checkpoint>(copyData.checkpoints);
            time = copyData.time;
        }

        /// <summary>
        /// 因为涉及到数据兼容的问题每次都会进行加载，所以会产生我数据被置为默认值的问题，造成错误的存储覆盖
        /// </summary>
        /// <param name="checkpointID"></param>
        public void UpdateLearnedCheckpoint(int checkpointID)
        {
            // Adds checkpointID marked as finished in the new mode unless such an entry already
            // exists. An entry with the same ID but isFinishInNewModel false does not count, so a
            // second entry with the flag true is appended beside it. Repeated calls with the same
            // ID add nothing more.
            Checkpoint tempCheckpoint = null;
            for (int i = 0; i < checkpoints.Count; i++)
            {
                if (checkpoints[i].checkpointID == checkpointID && checkpoints[i].isFinishInNewModel)
                {
                    tempCheckpoint = checkpoints[i];
                    break;
                }
            }

            if (tempCheckpoint == null)
            {
                tempCheckpoint = new Checkpoint();
                tempCheckpoint.checkpointID = checkpointID;
                tempCheckpoint.isFinishInNewModel = true;
                checkpoints.Add(tempCheckpoint);
            }
        }
    }

    public class Checkpoint
    {
        /// <summary>
        /// 关卡ID
        /// </summary>
        public int checkpointID;
        /// <summary>
        /// 是否新模式已学完
        /// </summary>
        public bool isFinishInNewModel;
        public Checkpoint()
        {
            // A new Checkpoint starts at ID 1, not 0, and unfinished; UpdateLearnedCheckpoint
            // overwrites both fields.
            checkpointID = 1;
            isFinishInNewModel = false;
        }
    }
    
    /// <summary>
    /// 错词数据
    /// </summary>
    public class WrongWordData
    {
        /// <summary>
        /// When filled only through AddWrongWord, each word appears at most once.
        /// </summary>
        public List<WordCountData> wrongWords;
        public WrongWordData()
        {
            wrongWords = new List<WordCountData>();
        }

        /// <summary>
        /// 移除该字
        /// </summary>
        /// <param name="word"></param>
        public bool RemoveAWord(string word)
        {
            // Removes only the first entry with matching text and reports whether one was found.
            if (wrongWords == null || wrongWords.Count == 0) return false;

            for (int i = 0; i < wrongWords.Count; i++)
            {
                if (wrongWords[i].word == word)
                {
                    wrongWords.RemoveAt(i);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 添加错词
        /// </summary>
        public bool AddWrongWord(string word)
        {
            // A linear duplicate check: a word already present returns false and its entry is left
            // as it is. New entries start with count 0, since nothing here sets count.
            for (int i = 0; i < wrongWords.Count; i++)
            {
                if (wrongWords[i].word == word)
                    return false;
            }
            
            //新词
            wrongWords.Add(new WordCountData
            {
                word = word
            });
            
            return true;
        }
    }
    
    
    public class WordCountData
    {
        public string word;
        public int count;
    }
    
    /// <summary>
    /// 关卡正确率
    /// </summary>
    public class CheckpointAccuracyData
    {
        /// <summary>
        /// 关卡ID
        /// </summary>
        public int checkpointID;
        /// <summary>
        /// 是否新模式
        /// </summary>
        public bool isNewModel;
    }

    /// <summary>
    /// 每日旧词复习数据
    /// </summary>
    public class OldWordData
    {
        /// <summary>
        /// 最近更新时间
        /// </summary>
        public long lastUpdateTime;
        /// <summary>
        /// 选择的复习旧词关卡
        /// </summary>
        public int checkpoint;
        /// <summary>
        /// 是否已关闭开关
        /// </summary>
        public bool isClose;

        public OldWordData()
        {
            // A fresh OldWordData starts with the switch closed (isClose true), checkpoint 0 and
            // update time 0.
            lastUpdateTime = 0;
            checkpoint = 0;
            isClose = true;
        }
    }
    
    /// <summary>
    /// 每日新词任务数据
    /// </summary>
    public class DailyTaskData
    {
        /// <summary>
        /// 最近更新时间
        /// </summary>
        public long lastUpdateTime;
        /// <summary>
        /// 每日作业重制关卡
        /// </summary>
        public int taskCheckpointId;
    }
}
