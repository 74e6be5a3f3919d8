/*
 * Loads the character data for the current lesson when the proxy is registered, then serves that
 * data to the character-usage game. OnRegistered reads the checkpoint id and builds
 * LessonCharacters (the whole lesson), Characters (the subset to show), word data, audio clips and
 * learn records, all indexed the same way. During play, callers load prefabs and audio, record
 * practice through AddExerciseCount, and raise successTimes. FinishDataSave then marks the
 * characters learned, sums the practice counts, saves the summary and sends the finish
 * notification. The audio loop in InitCharacterData keeps running after registration returns, so
 * an audio slot can still be null when it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public class CharacterUsingManagerProxy : BaseProxy
    {
        #region 公共属性

        public const string NAME = "CharacterUsingManagerProxy";

        /// <summary>
        /// 当前课程identityId
        /// </summary>
        public int CurLessonIndex { get; private set; }

        /// <summary>
        /// 当前课程的字列表
        /// </summary>
        public string[] LessonCharacters { get; private set; }


        /// <summary>
        /// 当前需要展示的字列表
        /// </summary>
        public string[] Characters { get; private set; }

        /// <summary>
        /// 课程中的字信息
        /// </summary>
        public CharacterLearning.CharacterLearnInfo[] LessonCharacterLearnInfos { get; private set; }

        /// <summary>
        /// 课程中的字音频
        /// </summary>
        public AudioClip[] LessonCharacterAudioClips { get; private set; }

        /// <summary>
        /// 是否是识字表进入
        /// </summary>
        public bool IsFromWordTable { get; set; }

        /// <summary>
        /// 课程中的字的数据
        /// </summary>
        public WordLibrary[] LessonCharacterDatas { get; private set; }

        /// <summary>
        /// 课程bgmkey
        /// </summary>
        public string BgmKey { get; private set; }

        /// <summary>
        /// Number of wins needed before IsCompletedGame returns true. With successTimes at 3 it
        /// returns false; at 4 or more it returns true.
        /// </summary>
        private readonly int _totalTimes = 4; // 胜利次数

        /// <summary>
        /// Raised by outside code after each win. It also serves as the index into the cached card
        /// lists, so those lists need more than successTimes entries when GetCardWord or
        /// GetCardData is called.
        /// </summary>
        public int successTimes; // 已经胜利的次数

        /// <summary>
        /// 是否已经完成游戏
        /// </summary>
        public int IsFinished { get; set; } //0： 未完成，1：完成

        #endregion

        #region 私有属性

        /// <summary>
        /// Set only when the checkpoint id read at registration is zero or negative. It switches
        /// InitCharacterData and InitCharacterInfo to their fixed-data paths.
        /// </summary>
        private bool _isTest;

        // 练习字的次数
        private int[] _characterExerciseCount;

        private CheckpointGameType _bossType; // 奖励类型

        /// <summary>
        /// Taken once in OnRegistered. The word, term and sentence audio getters use it.
        /// </summary>
        private ResourceUtilityProxy _resourceUtilityProxy; // 资源加载代理类

        /// <summary>
        /// Backs IsFirstGuideEd; each write through that property is saved at once.
        /// </summary>
        private StorageGuideDataProxy _storageGuideDataProxy; // 存储引导的代理类
        
        /// <summary>
        /// Set only by SetDataList and read at index successTimes by GetCardData.
        /// </summary>
        private List<string> _cardDataList; // 从甜甜圈进入的时候保存的结巴分词，用于词句运用场景

        /// <summary>
        /// Set only by SetDataList and read at index successTimes by GetCardWord.
        /// </summary>
        private List<string> _cardWordList; // 从甜甜圈进入的时候保存的结巴分词，用于词句运用场景

        #endregion

        /// <summary>
        /// Registers the proxy under NAME, which is the same string as the class name.
        /// </summary>
        public CharacterUsingManagerProxy() : base(NAME)
        {
        }

        /// <summary>
        /// Registration order matters: the checkpoint id must be read first, InitCharacterData must
        /// set LessonCharacters, and only then can InitCharacterInfo and the counter array use it.
        /// </summary>
        protected override void OnRegistered()
        {
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _storageGuideDataProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy");

            // Starting lesson id. InitCharacterData may replace it, either from the studied word
            // or with the test value.
            CurLessonIndex = gameProxy.CurrentCheckpointId;

            // 测试数据，如果识别不到课程，就开启测试数据
            _isTest = false;
            if (CurLessonIndex <= 0)
            {
                Log.Info($"---获取当前课程出错: {CurLessonIndex}, 重新设置为 1 , 并使用测试数据-------- ", UnityEngine.Color.red);
                // In test mode this value does not last, because the test branch of
                // InitCharacterData sets the index to 6 and uses two fixed characters.
                CurLessonIndex = 5;
                _isTest = true;
            }

            // 初始化字的数据
            InitCharacterData();

            // 初始化宝宝练习的字信息
            InitCharacterInfo();

            // 默认完成练习
            IsFinished = 1;

            // Safe to size here because InitCharacterData sets LessonCharacters before its first
            // await. Only the audio loading keeps running after this line.
            _characterExerciseCount = new int[LessonCharacters.Length];
            for (var i = 0; i < LessonCharacters.Length; i++)
            {
                _characterExerciseCount[i] = 0;
            }
            
            // 设置课程Bgm
            BgmKey = GetLessonBgmKey();
        }

        /// <summary>
        /// 获取课程的bgm的key
        /// </summary>
        public string GetLessonBgmKey()
        {
            // Returns the same path for every lesson; CurLessonIndex is not consulted.
            return "_segment/audio/defaultlearningbgm/bgmxz.ogg";
        }

        #region 数据处理

        /// <summary>
        /// 初始化字的数据
        /// </summary>
        private async void InitCharacterData()
        {
            // The real-data path. Everything from here to the first await runs synchronously
            // inside OnRegistered.
            if (!_isTest)
            {
                var tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
                var resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");

                var studyWord = AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy").studyWord;
                // A pending study word means the player came from the word table and practises
                // only that one character.
                IsFromWordTable = studyWord != null;

                if (IsFromWordTable)
                {
                    Log.Info("----从识字表进入---- " + studyWord);
                    Characters = new[] {studyWord};
                    // The lesson id is found from the word, so LessonCharacters still holds the
                    // whole lesson that contains it while Characters holds only the studied word.
                    CurLessonIndex = GetWordToLessonID(Characters[0]);
                    LessonCharacters = tableDataProxy.GetLessonWords(CurLessonIndex);
                }
                else
                {
                    // Characters drops the words that storage marks to skip, while
                    // LessonCharacters keeps them all. For lesson {A,B,C} with B skipped,
                    // Characters becomes {A,C} and every per-character array still has three
                    // slots. If every word is skipped, Characters is empty.
                    LessonCharacters = tableDataProxy.GetLessonWords(CurLessonIndex);
                    var sp = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
                    List<string> showList = new List<string>();
                    for (int i = 0; i < LessonCharacters.Length; i++)
                    {
                        if (sp.IsSkipWord(LessonCharacters[i]))
                            continue;
                        showList.Add(LessonCharacters[i]);
                    }
                    Characters = showList.ToArray();
                }

                // Data, audio and counters all follow LessonCharacters indices, not Characters
                // indices.
                LessonCharacterDatas = new WordLibrary[LessonCharacters.Length];

                LessonCharacterAudioClips = new AudioClip[LessonCharacters.Length];

                // 创建课程包含的字的数据和音频
                for (var i = 0; i < LessonCharacters.Length; i++)
                {
                    // 创建课程包含的字的数据
                    LessonCharacterDatas[i] = tableDataProxy.GetWordData(LessonCharacters[i]);

                    // Clips load one at a time in lesson order. A cancelled load is swallowed, so
                    // its slot stays null and the loop moves on to the next character.
                    await LoadCharacterAudioClips(resourceUtilityProxy, i, LessonCharacterDatas[i]).SuppressCancellationThrow();
                    
                    // Stops filling the arrays once the proxy is destroyed during an await.
                    if (Destroyed)
                    {
                        return;
                    }
                }

                tableDataProxy = null;
                resourceUtilityProxy = null;
            }
            else
            {
                // Test data: lesson 6, a gift reward type and the characters "大" and "小". Word
                // data, audio and learn info are not built on this path.
                CurLessonIndex = 6;
                _bossType = CheckpointGameType.开礼物5;
                LessonCharacters = new[] {"大", "小"};
            }
        }

        /// <summary>
        /// 初始化练习字信息
        /// </summary>
        private void InitCharacterInfo()
        {
            // Builds one learn record per lesson character from stored lesson word data.
            if (!_isTest)
            {
                // 获取任务和gameprotocol数据
                var stlp = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>("StorageLessonTaskDataProxy");
                var storageList = stlp.GetLessonWordData(CurLessonIndex);
                // When the lesson's new-word task is already finished, every character starts as
                // learned.
                bool isFinishWord = stlp.IsFinishLessonTaskType(CurLessonIndex, DailyTaskType.新字学习);
                // 初始化课程包含的字信息
                LessonCharacterLearnInfos = new CharacterLearning.CharacterLearnInfo[LessonCharacters.Length];
                for (var i = 0; i < LessonCharacterLearnInfos.Length; i++)
                {
                    var newLearnInfo = new CharacterLearning.CharacterLearnInfo();
                    newLearnInfo.character = LessonCharacters[i];
                    newLearnInfo.isHasFlower = false;
                    newLearnInfo.isLearned = isFinishWord;
                    // Looks for a stored record whose word equals the character exactly; the first
                    // match wins because of the break.
                    for (var j = 0; j < storageList.Count; j++)
                    {
                        if (storageList[j].word.Equals(newLearnInfo.character))
                        {
                            if (!isFinishWord )
                            {
                                // Runs only after the Equals check above, so Contains is true here
                                // and the character counts as learned.
                                newLearnInfo.isLearned = storageList[j].word.Contains(newLearnInfo.character);
                            }
                            // A stored flower count above zero keeps the flower. With no matching
                            // record the flag stays false.
                            newLearnInfo.isHasFlower = storageList[j].flower > 0;
                            break;
                        }
                    }
                    LessonCharacterLearnInfos[i] = newLearnInfo;
                }
            }
        }

        /// <summary>
        /// 获取字对应的gameProtocolId
        /// </summary>
        /// <param name="word">字</param>
        /// <returns>对应的gameProtocolId</returns>
        private int GetWordToLessonID(string word)
        {
            // 通过资源数据找到该字的所在的课程数据，并获取identityid,获取一课中的字数据
            WordLibrary wordLibrary = Finder.Get<WordLibrary>(word);
            //该字当前所在的课程编号
            return wordLibrary.GetLessonId(wordLibrary.Lesson);
        }
        
        /// <summary>
        /// 获取奖励类型是不是抽奖
        /// </summary>
        /// <returns>奖励类型是不是抽奖</returns>
        public bool GetBossType()
        {
            // The checkpoint config comes from the proxy registered as "CommonProxy" and is looked
            // up by the current lesson index.
            var checkpointGame = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").GetCheckpointGame(CurLessonIndex);
            return checkpointGame.IsGift();
        }
        
        /// <summary>
        /// 获取表语的分词
        /// </summary>
        /// <param name="sentence"></param>
        /// <returns></returns>
        public SentenceFragment GetSentenceFragment(string sentence)
        {
             // Looks up the sentence's fragment data by using the sentence itself as the key.
             return Finder.Get<SentenceFragment>(sentence);
        }

        /// <summary>
        /// 加载带字的思考框预制体
        /// </summary>
        public async UniTask<GameObject> LoadThinkBoxWithWordPrefab()
        {
            // Uses the proxy's Token, so the load can be cancelled with the proxy.
            var res = await AppCore.Res.LoadAsync<GameObject>("characterusingmanager.seg/prefab/prop/thinkbox.prefab", Token);
            // Returns null when the load failed or the proxy was destroyed while waiting, so
            // callers must check for null.
            if (res.IsLoaded && !Destroyed)
            {
                return res.Result;
            }

            return null;
        }

        /// <summary>
        /// 加载字卡预制体
        /// </summary>
        public async UniTask<GameObject> LoadCharacterCardPrefab()
        {
            // Same rules as the think-box loader: null on failure or after destruction.
            var res = await AppCore.Res.LoadAsync<GameObject>("characterusingmanager.seg/prefab/prop/charactercard.prefab", Token);
            if (res.IsLoaded && !Destroyed)
            {
                return res.Result;
            }

            return null;
        }

        /// <summary>
        /// 加载一课的数据和课程中出现的字的音频
        /// </summary>
        /// <param name="rp">资源加载代理类</param>
        /// <param name="index">课程中的字索引</param>
        /// <param name="cd">字的数据</param>
        /// <returns></returns>
        private async UniTask LoadCharacterAudioClips(ResourceUtilityProxy rp, int index, WordLibrary cd)
        {
                // 获取音频
                if (rp == null)
                {
                    // Needed when GetCharacterAudioClip starts a load without passing a proxy.
                    rp = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
                }

                var newAsset = await rp.LoadWordAudio(cd.WORD);
                // Leaves the slot empty if the proxy was destroyed while the clip loaded.
                if (Destroyed)
                    return;
                LessonCharacterAudioClips[index] = newAsset;
        }

        /// <summary>
        /// 加载进度问号的音频
        /// </summary>
        public AudioClip GetCharacterAudioClip(int index)
        {
            // A negative index returns null. There is no upper-bound check, so index must be below
            // LessonCharacters.Length.
            if (index < 0)
            {
                return null;
            }
            
            // A missing clip starts a background load that is not awaited, and null is returned
            // now. A later call returns the clip once the load has filled the slot.
            if (null == LessonCharacterAudioClips[index])
            {
                LoadCharacterAudioClips(null, index, LessonCharacterDatas[index]);
                return null;
            }
            
            return LessonCharacterAudioClips[index];
        }

        /// <summary>
        /// 加载字音频
        /// </summary>
        /// <param name="word">字</param>
        /// <returns>字音频</returns>
        public async UniTask<AudioClip> GetWordAudioClip(string word)
        {
            // A cancelled load returns the default clip, null, instead of throwing.
            var (status, clip) = await _resourceUtilityProxy.LoadWordAudio(word).SuppressCancellationThrow();
            return clip;
        }

        /// <summary>
        /// 加载词语音频
        /// </summary>
        /// <param name="word">字</param>
        /// <param name="term">词语</param>
        /// <returns>词语</returns>
        public async UniTask<AudioClip> GetTermAudioClip(string word, string term)
        {
            // Same cancellation handling as GetWordAudioClip; null comes back when the term audio
            // load is cancelled.
            var (status, clip) = await _resourceUtilityProxy.LoadWordTermAudio(word, term).SuppressCancellationThrow();
            return clip;
       }
        /// <summary>
        /// 加载表语音频
        /// </summary>
        /// <param name="word"></param>
        /// <param name="sentence"></param>
        /// <returns></returns>
        public async UniTask<AudioClip> GetSentenceAudioClip(string word, string sentence)
        {
             // Same cancellation handling; null comes back when the sentence audio load is
             // cancelled.
             var (status, clip) = await _resourceUtilityProxy.LoadWordSentenceAudio(word, sentence).SuppressCancellationThrow();
            return clip;
        }

        /// <summary>
        /// 加载一课的音频数据
        /// </summary>
        /// <param name="allClips">字的数据</param>
        /// <returns></returns>
        public async UniTask LoadAllAudioClip(string[] allClips)
        {
            // Loads the paths in batches of at most three and waits for each batch before starting
            // the next. Seven paths give batches of 3, 3 and 1 (i ends at 3, 6, then 7 and
            // breaks). An empty array loads nothing. The loaded results are not returned.
            var list = new List<UniTask<IRes<AudioClip>>>();
            for (int i = 0; i < allClips.Length;)
            {
                list.Clear();
                for (int j = 0; j < 3; j++)
                {
                    list.Add(AppCore.Res.LoadAsync<AudioClip>(allClips[i], Token).AsUniTask());
                    i++;
                    if (i >= allClips.Length)
                    {
                        break;
                    }
                }
                // Cancellation is swallowed, so a cancelled batch still lets the loop continue
                // unless the proxy is destroyed.
                await UniTask.WhenAll(list).SuppressCancellationThrow(); // 加载三个数据
                if (Destroyed)
                    break;
            }
        }

        
        /// <summary>
        /// 练习过的字的次数
        /// </summary>
        /// <param name="characters">练习的字列表</param>
        /// <param name="count">次数</param>
        public void AddExerciseCount(List<string> characters, int count = 1)
        {
            // Each list entry adds count to its character, so a duplicate in the list counts
            // twice. Characters that are not in the lesson are logged and skipped.
            for (var i = 0; i < characters.Count; i++)
            {
                // 获取索引
                var index = GetCharacterIndex(characters[i]);
                if (index == -1)
                {
                    Log.Info("本次学习的字中，找不到这个字" + characters[i], UnityEngine.Color.red);
                    continue;
                }

                _characterExerciseCount[index] += count;
            }
        }

        /// <summary>
        /// 获取字索引
        /// </summary>
        /// <param name="character">字</param>
        /// <returns></returns>
        private int GetCharacterIndex(string character)
        {
            // 获取索引
            for (var i = 0; i < LessonCharacters.Length; i++)
            {
                // Exact string match, returning the first matching index in LessonCharacters.
                if (LessonCharacters[i].Equals(character))
                {
                    return i;
                }
            }

            // -1 means the character is not in the current lesson.
            return -1;
        }

        /// <summary>
        /// 上传完成课程的数据信息
        /// </summary>
        public void FinishDataSave()
        {
            // Marks every lesson character learned and adds up all practice counts. A flower is
            // kept if it was already earned or added if the character was practised. Counts
            // [2,0,1] give exerciseSum 3 and flowers [true,false,true].
            var sdp = AppCore.Facade.GetProxy<StroageKeyProxy>("StroageKeyProxy");
            var exerciseSum = 0;
            var flowerList = new bool[LessonCharacters.Length];
            for (var i = 0; i < LessonCharacters.Length; i++)
            {
                LessonCharacterLearnInfos[i].isLearned = true;
                exerciseSum += _characterExerciseCount[i];
                flowerList[i] = _characterExerciseCount[i] != 0;
                LessonCharacterLearnInfos[i].isHasFlower =
                    LessonCharacterLearnInfos[i].isHasFlower ? true : flowerList[i];
            }

            // 通知奖励小汽车
            if (IsCompletedGame())
            {
                // The reward is given only once the win count has reached the target.
                var sdgp = AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
                sdgp.AddSpriteBall(1, true);
            }

            Log.Info($"词句运用数据========完成次数：{exerciseSum}======是否完成游戏：{IsCompletedGame()}", UnityEngine.Color.blue);
            
            // 保存当前练习信息
            sdp.CharacterUsingInfo.UpdateUserCharacterUsingInfo(CurLessonIndex, IsFinished, exerciseSum);
            // Persists the summary that the previous line updated.
            sdp.SaveCharacterUsingInfo();

            // 保存bi数据
            SendNotification("characterusingmanagercmds_finish_character_using", IsCompletedGame());
        }

        /// <summary>
        /// 保存一个字的数据
        /// </summary>
        /// <param name="index">字的index</param>
        private void SaveOneCharacterData(int index)
        {
            // Logs the character and its practice count, then saves it with a bonus of 1 if it was
            // practised and 0 otherwise.
            Log.Info($"保存字数据：{LessonCharacters[index]}======练习次数：{_characterExerciseCount[index]}",
                UnityEngine.Color.blue);
            // 练习过的流萤数量
            var bonusLw = _characterExerciseCount[index] == 0 ? 0 : 1;

            SaveCharacterData(CurLessonIndex, LessonCharacters[index], bonusLw, _characterExerciseCount[index], null,
                null);
        }

        /// <summary>
        /// 保存字的数据
        /// </summary>
        /// <param name="checkPoint">课程编号</param>
        /// <param name="character">字</param>
        /// <param name="flowerSum">流萤数量</param>
        /// <param name="exerciseCount">练习次数</param>
        /// <param name="successCallBack">完成成功的回调</param>
        /// <param name="failCallback">完成失败的回调</param>
        private void SaveCharacterData(int checkPoint, string character, int flowerSum, int exerciseCount,
            Action successCallBack, Action failCallback)
        {
            // 保存字的数据
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // Saves the word result through GameProxy first, then records the lesson play data.
            gameProxy.FinishWord(checkPoint, character, flowerSum, exerciseCount, successCallBack, failCallback);

            // 在课程进度页记录数据
            AddPlayData();
        }

        /// <summary>
        /// 添加本课的playdata数据
        /// </summary>
        private void AddPlayData()
        {
            // Builds the course record from the lesson's stored task data and from the characters
            // storage marks as learned.
            var data = new CoursePlayData();
            data.CourseNo = CurLessonIndex;
            data.CourseType = 1; //int: 课程、游戏类型
            var storageTaskData = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>("StorageLessonTaskDataProxy");
            // 获取token数据中的课程任务数据
            var taskData = storageTaskData.GetTaskData(CurLessonIndex, true);

            // The practice count is the total frequency from the stored task data, not this
            // proxy's counters.
            data.CourseLearnData.PractiseCount = taskData.GetTotalFreq();
            // Cleared before filling so the list holds only this lesson's learned words.
            data.CourseLearnData.WordCourseData.Clear();
            // 每一课进来后会设置最后一课，在这里读取的时候会发生误差
            for (var i = 0; i < LessonCharacters.Length; i++)
            {
                // Only characters that storage already reports as learned go into the record.
                var apd = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
                if (apd.IsLearnedWord(LessonCharacters[i]))
                {
                    var wordCourseInfo = new WordCourseInfo(LessonCharacters[i]);
                    data.CourseLearnData.WordCourseData.Add(wordCourseInfo);
                }
            }

            // 添加记录下来qtoken服务器中
            var playDataPro = AppCore.Facade.GetProxy<PlayDataProxy>("PlayDataProxy");
            // Passes the finished record to PlayDataProxy.
            playDataPro.AddPlayData(data, true);
        }

        /// <summary>
        /// 获得识字表中数据  
        /// </summary>
        /// <param name="index">下标</param>
        /// <returns></returns>
        public LessonWordData GetLessonWordData(int index)
        {
            // index follows LessonCharacters order.
            var lessonWordData = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>("StorageLessonTaskDataProxy")
                .GetWordData(LessonCharacters[index]);
            return lessonWordData;
        }

        #endregion

        /// <summary>
        /// 检查课程是否可以跳过
        /// </summary>
        /// <returns>游戏是否可以跳过</returns>
        public bool CheckIsCanSkip()
        {
            // On TV skipping is never allowed. Otherwise skip state 0 always allows it, and state
            // 1 allows it only for lessons before the stored current lesson: with a current lesson
            // of 8, lesson 5 can be skipped and lesson 8 cannot.
            if (!ChineseCharacterUtility.IsTV())
            {
                var stoageBabyInfo = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
                return stoageBabyInfo.LearningSkipState == 0 || (stoageBabyInfo.LearningSkipState == 1 && CurLessonIndex <
                    AppCore.Facade
                        .GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId);
            }

            return false;
        }

        /// <summary>
        /// 是否完成游戏
        /// </summary>
        public bool IsCompletedGame()
        {
            // Uses >=, so wins past the target still count as completed.
            return successTimes >= _totalTimes;
        }

        /// <summary>
        /// 是否首次进入
        /// </summary>
        public bool IsFirstGuideEd
        {
            get => _storageGuideDataProxy.IsCharacterUsingGuideEd;
            // Each assignment saves the guide storage immediately.
            set
            {
                _storageGuideDataProxy.IsCharacterUsingGuideEd = value;
                _storageGuideDataProxy.Save();
            }
        }

        /// <summary>
        /// 缓存识字表数据
        /// </summary>
        /// <param name="cardWords"></param>
        /// <param name="cardData"></param>
        public void SetDataList(List<string> cardWords, List<string> cardData)
        {
            // Stores the caller's list references, so later changes to those lists show up here.
            _cardWordList = cardWords;
            _cardDataList = cardData;
        }

        /// <summary>
        /// 获取缓存的游戏类型
        /// </summary>
        public string GetCardWord()
        {
            // Returns the entry for the current win count; it throws if SetDataList was not called
            // or the list is too short.
            return _cardWordList[successTimes];
        }

         /// <summary>
        /// 获取缓存的游戏类型
        /// </summary>
        public string GetCardData()
        {
            // Same indexing as GetCardWord, applied to the data list.
            return _cardDataList[successTimes];
        }

        /// <summary>
        /// 获取当前小节的MapId
        /// </summary>
        public string GetCurrentLessonMapId()
        {
            // Finds the checkpoint config by the current lesson index and returns its map id.
            var checkpointGame = Finder.Get<CheckpointGame>(CurLessonIndex);
            return checkpointGame.MapId;
        }

        /// <summary>
        /// Nothing is released when the proxy is removed.
        /// </summary>
        protected override void OnRemoved()
        {
            
        }
    }
}
