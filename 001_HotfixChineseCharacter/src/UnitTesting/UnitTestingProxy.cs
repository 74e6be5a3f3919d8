/*
 * Runs one unit-test session of character questions. On registration it reads the entrance type,
 * lesson and candidate characters from other proxies, then builds three parallel arrays of
 * TestCount entries: question types, expected words and results. _answerCount is the shared
 * cursor: GetCurrentWord, GetCurrentUnitTestType and the option builders read the slot it points
 * at, and AddAnswerData records that slot before moving it on. Wrong answers are kept locally and,
 * depending on entrance type, also go to learning storage and to the play data that
 * CompleteGameAndPostData posts. Session and per-question events go to SharjahEventProxy, and the
 * scene name resolved in SharjahEnter is reused when finishing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.LearnStep;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// Registered under NAME and set up in OnRegistered, so all question data exists once
    /// registration completes. Callers then drive it one question at a time through the
    /// _answerCount cursor.
    /// </summary>
    public class UnitTestingProxy : BaseProxy
    {
        public new const string NAME = "UnitTestingProxy";    
        /// <summary>
        /// Word rows for the characters under test. For the 大地图 entrance they are rebuilt from
        /// Characters by FixNullCharacter; for other entrances they come from
        /// UnitTestingCommonProxy. GetCurrentWordData searches them, and CheckIsHaveSamePinyin
        /// reads them.
        /// </summary>
        private WordLibrary[] _characterDatas;
        /// <summary>
        /// Words answered wrong in this session, with no duplicates. RemoveWrongWord uses it to
        /// decide which expected words may leave stored wrong-word lists.
        /// </summary>
        public List<string> _answerWrongWords;
        /// <summary>
        /// Index of the current question in RightWords, AnswerQuestionTypes and AnswerResultTypes.
        /// It only ever grows, through AddAnswerCount.
        /// </summary>
        private int _answerCount;
        private bool _isAR;
        private DrawWord _drawWord;

        private string _sceneName;
        private SharjahEventProxy _sharjahEventProxy;
        private ConfigProxy _configProxy;
        private StorageLearningDataProxy _storageLearningDataProxy;
        /// <summary>
        /// Word pool used only by the 阶段复习 branch of GetCurrentOptionWords; GetCurrentOptionWords
        /// shuffles it in place on each call.
        /// </summary>
        private string[] _stageWord;
        private int _isFirstAnswerRight; //0无1第一次答对2第一次答错
        private AnswerQuestionType _currentQuest;
        private TableDataProxy _tableProxy;
        /// <summary>
        /// Filled lazily by GetErrorOpitionWordsFromConnectCourse the first time it is null or
        /// empty, then reused.
        /// </summary>
        private List<string> _courseAllString;//本课程包内所有字
        /// <summary>
        /// Play record filled during the session through AnswerRight and AnswerWrong, then
        /// completed and handed to PlayDataProxy in CompleteGameAndPostData.
        /// </summary>
        private CoursePlayData _serveData;
        private int _streakOfCorrectAnswers;
        
        public UnitTestingProxy() : base(NAME)
        {
        }
        
        protected override void OnRegistered()
        {
            // All question data is built here, so callers must not read the arrays before the
            // proxy is registered.
            Init();
        }

        protected override void OnRemoved()
        {
        }
        
        public int TestCount { get; private set; }
        public EntranceType EntranceType { get; set; }
        public int CurrentLessonId { get; private set; }
        public string[] Characters { get; private set; }
        public AnswerQuestionType[] AnswerQuestionTypes { get; private set; }
        public string[] RightWords { get; private set; }
        public AnswerResultType[] AnswerResultTypes { get; private set; }
        public ProgressBarWidget ProgressBar { get; private set; }
        public bool IsUnitTestingFinished
        {
            // Reads and writes go straight through to StorageGameDataProxy; this proxy keeps no
            // copy of the flag.
            get => AppCore.Facade.GetProxy<StorageGameDataProxy>(StorageGameDataProxy.NAME).IsUnitTestingFinished;
            set => AppCore.Facade.GetProxy<StorageGameDataProxy>(StorageGameDataProxy.NAME).IsUnitTestingFinished =
                value;
        }
        public Transform UnitTestUiTf { get; private set; }
        
        public int MinCheckpoint { get; private set; }
        
        public bool IsInAnswerPanel { get; set; }

        public bool IsProgressMiddle { get; set; }
        public bool IsIceCreamMechine { get; set; }

        public bool IsUnderSeaFishing { get; set; }

        private void Init()
        {
            _drawWord = new DrawWord();
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _storageLearningDataProxy = AppCore.Facade.GetProxy<StorageLearningDataProxy>(StorageLearningDataProxy.NAME);
            _tableProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            
            
            InitWordData();
            
            // Must follow InitWordData, because that is where EntranceType is first assigned from
            // UnitTestingCommonProxy.
            _isAR = EntranceType.Equals(EntranceType.AR字卡);
        }
        public void SharjahEnter()
        {
            // _sceneName must be set before the events below, and SharjahFinish later reuses the
            // same value, so SharjahEnter has to run first.
            GetSceneName();
            switch (EntranceType)
            {
                case EntranceType.训练大厅:
                    _sharjahEventProxy.SendReviewIn(SharjahEventProxy.ReviewEnter.练习库, _sceneName);
                    break;
                case EntranceType.学习限制:
                    _sharjahEventProxy.SendReviewIn(SharjahEventProxy.ReviewEnter.学习限制, _sceneName);
                    break;
                case EntranceType.阶段复习:
                    _sharjahEventProxy.SendStageReviewEnter( _sceneName);
                    _sharjahEventProxy.SendReviewIn(SharjahEventProxy.ReviewEnter.阶段复习, _sceneName);
                    break;
                case EntranceType.大地图:
                    // Passes the stored finished flag as it stands before this run, because
                    // SharjahFinish sets it only on a normal finish.
                    _sharjahEventProxy.SendEnterLevel(CurrentLessonId, SharjahEventProxy.LevelType.测试,IsUnitTestingFinished);
                    _sharjahEventProxy.SendEnterCommonGame(SharjahEventProxy.ModuleType.测试,_sceneName);
                    break;
                case EntranceType.精灵岛推送:
                    break;
            }
            // Sent for every entrance type, including 精灵岛推送, which sends nothing in the switch.
            SendNotification("appcmd_send_active_scene",ActiveSceneType.测试);
        }

        /// <summary>
        /// isClickBack means the user left early; each review event therefore gets !isClickBack as
        /// its completion flag.
        /// </summary>
        public void SharjahFinish(bool isClickBack)
        {
            switch (EntranceType)
            {
                case EntranceType.训练大厅:
                    _sharjahEventProxy.SendReviewFinish(SharjahEventProxy.ReviewEnter.练习库, _sceneName,!isClickBack);
                    break;
                case EntranceType.学习限制:
                    _sharjahEventProxy.SendReviewFinish(SharjahEventProxy.ReviewEnter.学习限制, _sceneName,!isClickBack);
                    break;
                case EntranceType.阶段复习:
                    _sharjahEventProxy.SendStageReviewOver( _sceneName,!isClickBack);
                    _sharjahEventProxy.SendReviewFinish(SharjahEventProxy.ReviewEnter.阶段复习, _sceneName,!isClickBack);
                    break;
                case EntranceType.大地图:
                    // For 大地图, a normal finish reports 完成 and marks the unit test finished in
                    // storage before the events are sent; a back-click reports 退出 and leaves the
                    // flag unchanged.
                    var info = SharjahEventProxy.FinishInfo.完成;
                    if (isClickBack)
                    {
                        info = SharjahEventProxy.FinishInfo.退出;
                    }
                    else
                    {
                        IsUnitTestingFinished = true;
                    }

                    _sharjahEventProxy.SendFinishLevel(CurrentLessonId, SharjahEventProxy.LevelType.测试,info);
                    _sharjahEventProxy.SendFinishCommonGame(SharjahEventProxy.ModuleType.测试, _sceneName, info);
                    break;
            }
        }
        public bool CheckIsAREnter()
        {
            return _isAR;
        }
        
        /// <summary>
        /// Maps the current scene type from UnitTestingCommonProxy to the name string used in the
        /// events. Scene types that match no listed case, including any new ones, fall into the
        /// default name.
        /// </summary>
        private void GetSceneName()
        {
            var type = AppCore.Facade.GetProxy<UnitTestingCommonProxy>(UnitTestingCommonProxy.NAME).CurrentSceneType;
            switch (type)
            {
                case SceneType.MagicPotion_ocean:
                case SceneType.MagicPotion_grass:
                case SceneType.MagicPotion_dessert:
                    _sceneName = "射精灵";
                    break;
                case SceneType.FindRabbit_toy:
                case SceneType.FindRabbit_dessert:
                case SceneType.FindRabbit_park:
                    _sceneName = "找兔子";
                    break;
                case SceneType.CatchGoblin:
                    _sceneName = "打地鼠";
                    break;
                case SceneType.CatchFish:
                    _sceneName = "钓鱼";
                    break;
                case SceneType.IceCreamMechine:
                    _sceneName = "冰淇淋机";
                    break;
                case SceneType.DrivingCar_small:
                case SceneType.DrivingCar_firework:
                case SceneType.DrivingCar_dessert:
                    _sceneName = "极速飞车";
                    break;
                case SceneType.UnderSeaFish:
                    _sceneName = "海底抓鱼";
                    break;
                default:
                    _sceneName = "烤串";
                    break;
            }
        }

        /// <summary>
        /// Call this before the cursor moves: GetCurrentWord reads the slot at _answerCount. Pass
        /// isAutoAddCount false to record a result and move the cursor later through
        /// AddAnswerCount.
        /// </summary>
        public void AddAnswerData(AnswerResultType type, bool isAutoAddCount = true)
        {
            var word = GetCurrentWord();
            // A correct answer updates first-try state and play data only for 大地图. Any other
            // result counts as wrong and goes through AddWrongWord.
            if (type == AnswerResultType.答对)
            {
                if (EntranceType == EntranceType.大地图)
                {
                    SetQuestionAnswerState(true);
                    _serveData.TestLearnData.AnswerRight(word);
                }
            }
            else
            {
                AddWrongWord(word);
            }
            UnitTestMainReviewOver(_currentQuest);

            // Only the first result for a slot is kept. A retry on the same question with
            // isAutoAddCount false cannot overwrite an earlier 答错.
            if (AnswerResultTypes[_answerCount].Equals(AnswerResultType.未答))
            {
                AnswerResultTypes[_answerCount] = type;
            }
            if (isAutoAddCount)
            {
                AddAnswerCount();
            }
        }

        public void AddAnswerCount()
        {
            _answerCount += 1;
        }
        
        /// <summary>
        /// For each expected word that was never answered wrong here, asks storage to drop it from
        /// all wrong-word lists. Save is called once, and only if at least one removal reported a
        /// change.
        /// </summary>
        public void RemoveWrongWord()
        {

            bool isUpdate = false;
            for (int i = 0; i < RightWords.Length; i++)
            {
                
                if(!_answerWrongWords.Contains(RightWords[i])&& _storageLearningDataProxy.RemoveWordInAllWrongWord(RightWords[i], false))
                {
                    isUpdate = true;
                };
            }

            if (isUpdate)
            {
                _storageLearningDataProxy.Save();
            }
        }

        /// <summary>
        /// The local list is always updated. With isNeedAddData false the word is not written to
        /// storage or play data, which is how AutoAddWrongWord uses it.
        /// </summary>
        public void AddWrongWord(string word,bool isNeedAddData=true)
        {
            if (!_answerWrongWords.Contains(word))
            {
                _answerWrongWords.Add(word);
            }

            if (!isNeedAddData) return;
            switch (EntranceType)
            {
                case EntranceType.大地图:
                    _storageLearningDataProxy.SetCourseWrongWord(word);
                    // For 大地图 the word goes both to the course wrong-word store and to the posted
                    // play data.
                    _serveData.TestLearnData.AnswerWrong(word);

                    break;
                case EntranceType.训练大厅:
                case EntranceType.阶段复习:
                case EntranceType.学习限制:
                    // The story wrong-word entry is keyed by the question type at the current
                    // cursor, so this must be called before the cursor advances.
                    _storageLearningDataProxy.SetStoryWrongWord(GetCurrentUnitTestType(),word);
                    break;
                case EntranceType.幼小衔接:
                    //不做处理
                    break;
            }
        }

        /// <summary>
        /// Marks every question from the cursor onward as wrong in the local list only. Example:
        /// with 6 words and _answerCount 4, indices 4 and 5 are added.
        /// </summary>
        public void AutoAddWrongWord()
        {
            for (int i = 0; i < RightWords.Length; i++)
            {
                if (i>= _answerCount)
                {
                    AddWrongWord(RightWords[i],false);
                }
            }
        }

        /// <summary>
        /// Counts slots whose recorded result is 答对. Unanswered and wrong slots both count as not
        /// right.
        /// </summary>
        public int GetRightCount()
        {
            var count = 0;
            for (int i = 0; i < AnswerResultTypes.Length; i++)
            {
                if (AnswerResultTypes[i] == AnswerResultType.答对)
                {
                    count++;
                }

            }
            return count;
        }

        public void SetUnitTestUiTf(Transform unitTestUiTf)
        {
            UnitTestUiTf = unitTestUiTf;
        }
        public void SetProgressBarWidget(ProgressBarWidget progressBar)
        {
            ProgressBar = progressBar;
        }

        /// <summary>
        /// -1 means the current cursor. Past the end this returns AnswerQuestionType.NULL instead
        /// of throwing, so callers can detect the end of the test.
        /// </summary>
        public AnswerQuestionType GetCurrentQuestionTypes(int index = -1)
        {
            if (index == -1)
            {
                index = _answerCount;
            }

            if (index >= AnswerQuestionTypes.Length)
            {
                return AnswerQuestionType.NULL;
            }
            return AnswerQuestionTypes[index];
        }

        /// <summary>
        /// Returns length words that include the current word, in random order; the branch chosen
        /// depends on EntranceType. The AR字卡 entrance returns null and gets no options.
        /// </summary>
        public string[] GetCurrentOptionWords(int length = 4)
        {
            string[] optionWords;
            switch (EntranceType)
            {
                case EntranceType.阶段复习:
                    var tableProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
                    optionWords = new string[length];
                    // Slot 0 holds the current word, so filling starts at 1. The pinyin list keeps
                    // every option's pinyin distinct, so no distractor sounds like the answer.
                    var filledCount = 1;
                    var currentWord = optionWords[0] = GetCurrentWord();
                    List<string> pinyins = new List<string>();
                    pinyins.Add(tableProxy.GetWordData(currentWord).Pinyin);
                    _stageWord.OutOfOrder();
                    for (int i = 0; i < _stageWord.Length; i++)
                    {
                        string word = _stageWord[i];
                        var wordPinyin = tableProxy.GetWordData(word).Pinyin;
                        if (!currentWord.Equals(word) && !pinyins.Contains(wordPinyin))
                        {
                            pinyins.Add(wordPinyin);
                            optionWords[filledCount] = word;
                            filledCount++;
                            // If _stageWord has too few distinct pinyins, the remaining slots stay
                            // null.
                            if (filledCount >= length)
                            {
                                break;
                            }
                        }
                    }
                    break;
                case EntranceType.幼小衔接:
                    // isNeedRemoveRight false keeps the right answer among the returned words.
                    optionWords = GetErrorOpitionWordsFromConnectCourse(GetCurrentWord(), Characters.ToList(),length,false);
                    break;
                case EntranceType.训练大厅:
                case EntranceType.学习限制:
                case EntranceType.精灵岛推送:
                    optionWords = _drawWord.GetSelectedWordsByLearned(GetCurrentWord(), length, true).ToArray();
                    break;
                case EntranceType.AR字卡:
                    return null;
                case EntranceType.大地图:
                default:
                    optionWords = _drawWord.GetSelectedWordsBy5Recent(GetCurrentWord(), length, true).ToArray();
                    break;
            }
            
            // Shuffles the final array in place so the answer's position varies between calls.
            optionWords.OutOfOrder();
            return optionWords;
        }

        /// <summary>
        /// 随机产生幼小衔接的候选项
        /// </summary>
        /// <param name="rightWord"></param>
        /// <param name="learnWords"></param>
        /// <param name="length"></param>
        /// <param name="isNeedRemoveRight"></param>
        /// <returns></returns>
        public string[] GetErrorOpitionWordsFromConnectCourse(string rightWord,List<string> learnWords, int length = 4,bool isNeedRemoveRight=true)
        {
            // Except removes every word in learnWords and also drops duplicates, because it works
            // as a set difference. The learned words are therefore never used as distractors.
            if (_courseAllString == null || _courseAllString.Count == 0)
            {
                _courseAllString = Finder.Get<ConnectingCoursesData>(21).Word.ToList();//防止异常情况
            }
            
            //筛选用户没有获取的字符
            var candidates = _courseAllString.Except(learnWords).ToList();
            //打乱候选项
            ArrayExtension.Shuffle(candidates);
    
            // 取指定长度的候选项
            var selectedWords = candidates.Take(length).ToList();
            
            // 确保正确答案在选项中
            selectedWords[0] = rightWord; 
    
            //再取打乱选项
            ArrayExtension.Shuffle(selectedWords);
    
            // Example with length 4: four candidates are taken, the first is replaced by
            // rightWord, and the list is shuffled. That gives one answer and three distractors, or
            // three distractors alone once the answer is removed.
            if (isNeedRemoveRight)
            {
                // 去掉正确答案，只保留错误选项
                selectedWords.Remove(rightWord);
            }

            return selectedWords.ToArray();
        }
        
        /// <summary>
        /// Builds a two-choice question: the current word plus the first word in the pool whose
        /// text and pinyin both differ from it, then shuffled. If no word qualifies, the result
        /// holds only the current word.
        /// </summary>
        public string[] GetTwoOptions()
        {
            List<string> result = new List<string>();

            // The 训练大厅 entrance draws from the last three lessons' words; other entrances use this
            // session's expected words.
            var words = (EntranceType == EntranceType.训练大厅)
                ? GetSelectedWordsBy3Recent().ToArray()
                : RightWords;
            result.Add(GetCurrentWord());

            List<string> filter = new List<string>();
            filter.Add(_tableProxy.GetWordData(GetCurrentWord()).Pinyin);
            for (int i = 0; i < words.Length; i++)
            {
                if (words[i] != GetCurrentWord()&& !filter.Contains(_tableProxy.GetWordData(words[i]).Pinyin))
                {
                    result.Add(words[i]);
                    break;
                }
            }

            result.Shuffle();
            return result.ToArray();
        }

        /// <summary>
        /// Collects words from lessons CurrentLessonId, CurrentLessonId-1 and CurrentLessonId-2, in
        /// that order. Duplicates are kept.
        /// </summary>
        private List<string> GetSelectedWordsBy3Recent()
        {
            List<string> words = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                words.AddRange(_tableProxy.GetLessonWords(CurrentLessonId-i));
            }
            return words;
        }

        /// <summary>
        /// 参数不传递 默认读取当前的进行中的个数
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetCurrentWord(int index = -1)
        {
            if (index == -1)
            {
                index = _answerCount;
            }
            // Has no bounds check, so an explicit index or the cursor must be below TestCount.
            return RightWords[index];
        }

        /// <summary>
        /// Same cursor rule as GetCurrentWord. Unlike GetCurrentQuestionTypes it does not return
        /// NULL past the end.
        /// </summary>
        public AnswerQuestionType GetCurrentUnitTestType(int index = -1)
        {
            if (index == -1)
            {
                index = _answerCount;   
            }
            return AnswerQuestionTypes[index];
        }

        /// <summary>
        /// Linear search of _characterDatas by exact word. Returns null when the word is not among
        /// the tested characters.
        /// </summary>
        public WordLibrary GetCurrentWordData(string word)
        {
            for (int i = 0; i < _characterDatas.Length; i++)
            {
                var characterData = _characterDatas[i];
                if (characterData.WORD == word)
                {
                    return characterData;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as the overload above, keyed by the word at the current cursor.
        /// </summary>
        public WordLibrary GetCurrentWordData()
        {
            var word = GetCurrentWord();
            for (int i = 0; i < _characterDatas.Length; i++)
            {
                var characterData = _characterDatas[i];
                if (characterData.WORD == word)
                {
                    return characterData;
                }
            }
            return null;
        }

        /// <summary>
        /// Resets session state, then picks TestCount and the character pool by entrance type. 阶段复习
        /// and 幼小衔接 use 8 questions; others use 6, except 大地图, which can rise to 8.
        /// </summary>
        private void InitWordData()
        {
            _serveData = new CoursePlayData();
            _answerWrongWords = new List<string>();
            var UnitTestingCommonProxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.UnitTestingCommonProxy>(Hotfix.ChineseCharacter.UnitTestingCommonProxy.NAME);
            EntranceType = UnitTestingCommonProxy.CurrentEnterType;
            var tableProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            CurrentLessonId = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CurrentCheckpointId;
            // A non-positive checkpoint falls back to 3, so the three lookups CurrentLessonId - i
            // for i = 0, 1, 2 reach lessons 3, 2 and 1.
            if (CurrentLessonId<= 0)
            {
                CurrentLessonId = 3;
            }
            var characters = new List<string>();
            TestCount = 6;
            switch (EntranceType)
            {
                case EntranceType.阶段复习:
                    TestCount = 8;
                    // 阶段复习 does not fill the local characters list, and it is the only branch that
                    // sets _stageWord and MinCheckpoint.
                    _characterDatas = UnitTestingCommonProxy.SelectCharacterDatas;
                    Characters = new string[_characterDatas.Length];
                    _stageWord = UnitTestingCommonProxy.StageWord;
                    for (int i = 0; i < _characterDatas.Length; i++)
                    {
                        var word = _characterDatas[i].WORD;
                        Characters[i] = word;
                    }

                    MinCheckpoint = UnitTestingCommonProxy.MinCheckpoint;
                    break;
                case EntranceType.学习限制:
                    TestCount = 6;
                    _characterDatas = UnitTestingCommonProxy.SelectCharacterDatas;
                    Characters = new string[_characterDatas.Length];
                    for (int i = 0; i < _characterDatas.Length; i++)
                    {
                        Characters[i] = _characterDatas[i].WORD;
                    }
                    characters.AddRange(Characters);
                    break;
                case EntranceType.幼小衔接:
                    TestCount = 8;
                    _characterDatas = UnitTestingCommonProxy.SelectCharacterDatas;
                    Characters = new string[_characterDatas.Length];
                    for (int i = 0; i < _characterDatas.Length; i++)
                    {
                        Characters[i] = _characterDatas[i].WORD;
                    }
                    characters.AddRange(Characters);
                    break;
                case EntranceType.训练大厅:
                case EntranceType.AR字卡:
                case EntranceType.精灵岛推送:
                    _characterDatas = UnitTestingCommonProxy.SelectCharacterDatas;
                    Characters = new string[_characterDatas.Length];
                    for (int i = 0; i < _characterDatas.Length; i++)
                    {
                        Characters[i] = _characterDatas[i].WORD;
                    }

                    characters.AddRange(Characters);
                    break;
                case EntranceType.大地图:
                default:
                    for (int i = 0; i < 3; i++)
                    {
                        characters.AddRange(tableProxy.GetLessonWords(CurrentLessonId - i));
                    }

                    // Example: three lessons giving 3 + 3 + 2 words yields 8 characters, so
                    // TestCount becomes 8; with 7 or fewer it stays 6.
                    if (characters.Count>=8)
                    {
                        TestCount = 8;
                    }

                    Characters = characters.ToArray();
                    // Rebuilds _characterDatas from table data so it matches the characters
                    // gathered from the lessons.
                    FixNullCharacter();
                    break;
            }

            InitQuestionInfo();
        }

        /// <summary>
        /// True only when the lesson has feedback props and its learn type is not 拼图;
        /// CheckQuestions requires this before keeping a 看图填词 question.
        /// </summary>
        private bool HasImage(int lessonId)
        {
            var type = _configProxy.GetLearnType(lessonId);
            return AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).IsLessonWithFeedbackProp(lessonId) &&
                   type != LearnType.拼图;
        }

        /// <summary>
        /// The order matters: CheckQuestions reads both RightWords and AnswerQuestionTypes, so both
        /// must be built first.
        /// </summary>
        private void InitQuestionInfo()
        {
            GetUnitTestTypes(TestCount);
            GetRightWords(TestCount);
            CheckQuestions();
        }

        private void FixNullCharacter()
        {
            var tableProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            _characterDatas = new WordLibrary[Characters.Length];
            for (int i = 0; i < _characterDatas.Length; i++)
            {
                _characterDatas[i] = tableProxy.GetWordData(Characters[i]);
            }
        }

        /// <summary>
        /// Repeats Characters until there are at least length words, then keeps the first length.
        /// Example: 3 characters and length 6 give two passes, each shuffled first for the
        /// shuffling entrances.
        /// </summary>
        private void GetRightWords(int length)
        {
            if (Characters.Length==0)
            {
                // An empty pool falls back to the package's words from ConfigProxy;
                // _characterDatas is rebuilt to match.
                Characters = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").GetWordsInPackage();
                FixNullCharacter();
            }
            var characterList = new List<string>();
            
            while (characterList.Count < length)
            {
                switch (EntranceType)
                {
                    case EntranceType.大地图:
                    case EntranceType.AR字卡:
                    case EntranceType.精灵岛推送:
                    case EntranceType.幼小衔接:
                        // Shuffles Characters in place before each pass, so these entrances get a
                        // random order; the others keep the given order.
                        Characters.OutOfOrder();
                        break;
                }
                characterList.AddRange(Characters);
            }

            RightWords = new string[length];
            for (int i = 0; i < length; i++)
            {
                RightWords[i] = characterList[i];
            }
        }

        /// <summary>
        /// Every result starts as 未答, which is the state AddAnswerData checks before it records a
        /// result.
        /// </summary>
        private void GetUnitTestTypes(int length)
        {
            AnswerResultTypes = new AnswerResultType[length];
            for (int i = 0; i < length; i++)
            {
                AnswerResultTypes[i] = AnswerResultType.未答;
            }

            AnswerQuestionType[] typeArray;
            switch (EntranceType)
            {
                case EntranceType.阶段复习:
                    // Two coin flips each swap a pair of types. For example firstPairOrder 1 makes
                    // slots 0 and 4 看图填词 and slot 2 听音辨字, so the pattern of the 8 questions varies
                    // while the final slot stays 选字填句.
                    var firstPairOrder = Random.Range(0, 2);
                    var secondPairOrder = Random.Range(0, 2);
                    typeArray = new AnswerQuestionType[]{
                        firstPairOrder ==0?AnswerQuestionType.听音辨字:AnswerQuestionType.看图填词,
                        secondPairOrder ==0?AnswerQuestionType.听音填词:AnswerQuestionType.听音辫字判断,
                        firstPairOrder ==0?AnswerQuestionType.看图填词:AnswerQuestionType.听音辨字,
                        secondPairOrder ==0?AnswerQuestionType.听音辫字判断:AnswerQuestionType.听音填词,
                        firstPairOrder ==0?AnswerQuestionType.听音辨字:AnswerQuestionType.看图填词,
                        secondPairOrder ==0?AnswerQuestionType.听音填词:AnswerQuestionType.听音辫字判断,
                        secondPairOrder ==0?AnswerQuestionType.听音辫字判断:AnswerQuestionType.听音填词,
                        AnswerQuestionType.选字填句};
                    break;
                case EntranceType.AR字卡:
                    //字卡单元测试没有看图填字
                    if (CheckIsHaveSamePinyin())
                    {
                        // When two characters share a pinyin, 听音辨字 is left out. With exactly two
                        // characters a third entry is added, so the cycle still has three items.
                        if (Characters.Length == 2)
                        {
                            typeArray = new AnswerQuestionType[]
                            {
                                AnswerQuestionType.听音组词, AnswerQuestionType.看图识字, AnswerQuestionType.看图识字
                            };
                        }
                        else
                        {
                            typeArray = new AnswerQuestionType[]
                                {AnswerQuestionType.听音组词, AnswerQuestionType.看图识字,};
                        }
                    }
                    else
                    {
                        typeArray = new AnswerQuestionType[]
                        {
                            AnswerQuestionType.听音辨字, AnswerQuestionType.听音组词, AnswerQuestionType.看图识字
                        };
                    }

                    break;
                case EntranceType.精灵岛推送:
                default:
                    typeArray = new AnswerQuestionType[]
                    {
                        AnswerQuestionType.听音辨字, AnswerQuestionType.看图识字, AnswerQuestionType.听音组词
                    };
                    // The default order is shuffled once and then repeated, so the question types
                    // rotate in a fixed random cycle.
                    typeArray.OutOfOrder();
                    break;
            }
            var types = new List<AnswerQuestionType>();
            // Repeats typeArray until it covers length. Example: 3 types and length 8 give 9
            // entries, of which the first 8 are used.
            while (types.Count < length)
            {
                types.AddRange(typeArray);
            }

            AnswerQuestionTypes = new AnswerQuestionType[length];
            for (int i = 0; i < length; i++)
            {
                AnswerQuestionTypes[i] = types[i];
            }

            // For 大地图 and 幼小衔接 the cycled types are replaced by a fixed sequence, 8 long or 6 long
            // when TestCount is 6.
            if (EntranceType == EntranceType.大地图
                || EntranceType == EntranceType.幼小衔接)
            {
                var allTypes = new List<AnswerQuestionType>()
                {
                    AnswerQuestionType.听音辨字, 
                    AnswerQuestionType.看图填词, 
                    AnswerQuestionType.听音辫字判断,
                    AnswerQuestionType.听音填词, 
                    AnswerQuestionType.听音辨字, 
                    AnswerQuestionType.看图填词, 
                    AnswerQuestionType.听音填词, 
                    AnswerQuestionType.看图填词
                };

                if (TestCount == 6)
                {
                    allTypes = new List<AnswerQuestionType>()
                    {
                        AnswerQuestionType.听音辨字, 
                        AnswerQuestionType.看图填词, 
                        AnswerQuestionType.听音辫字判断,
                        AnswerQuestionType.听音填词, 
                        AnswerQuestionType.看图填词, 
                        AnswerQuestionType.听音填词
                    };
                }

                // For lessons within the free checkpoint range, every 听音辫字判断 becomes 听音辨字.
                if (CurrentLessonId <= AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).GetFreeMaxCheckpointNum())
                {
                    for (int i = 0; i < allTypes.Count; i++)
                    {
                        if (allTypes[i] == AnswerQuestionType.听音辫字判断)
                        {
                            allTypes[i] = AnswerQuestionType.听音辨字;
                        }
                    }
                }
                // The loop bound comes from testTypes.Count, and each slot is copied from allTypes
                // at the same index.
                var testTypes = allTypes.SubArray(0,TestCount);
                for (int i = 0; i < testTypes.Count; i++)
                {
                    AnswerQuestionTypes[i] = allTypes[i];
                }
            }
        }

        /// <summary>
        /// 有图的关卡才可以进行看图填字测试
        /// </summary>
        private void CheckQuestions()
        {
            // Only the three entrances whose type lists can contain 看图填词 are checked; the others
            // return at once.
            if (EntranceType != EntranceType.大地图 
                && EntranceType != EntranceType.幼小衔接
                && EntranceType != EntranceType.阶段复习)
            {
                return;
            }
            for (int i = 0; i < RightWords.Length; i++)
            {
                {
                    var lessonId = GetWordToLessonID(RightWords[i]);
                    // A 看图填词 question on a word whose lesson has no image becomes 听音填词. Other
                    // question types are left as they are.
                    if (!HasImage(lessonId) && AnswerQuestionTypes[i] == AnswerQuestionType.看图填词)
                    {
                        AnswerQuestionTypes[i] = AnswerQuestionType.听音填词;
                    }
                }
            }
        }
        
        private int GetWordToLessonID(string word)
        {
            WordLibrary data = Finder.Get<WordLibrary>(word);
            // Looks the word up through Finder and converts its Lesson field to a lesson id with
            // the row's own GetLessonId.
            return data.GetLessonId(data.Lesson);
        }

        /// <summary>
        /// Fills in course number, type, chapter and timestamp on _serveData and adds it to
        /// PlayDataProxy. Answers already recorded through AnswerRight and AnswerWrong stay in the
        /// record.
        /// </summary>
        public void CompleteGameAndPostData(bool isClickReturnButton=false)
        {
            _serveData.CourseNo = CurrentLessonId;
            _serveData.CourseType = 2;
            // On an early return, every question from the cursor to the end is logged as wrong in
            // the play data.
            if (isClickReturnButton)
            {
                for (int i =_answerCount; i < AnswerResultTypes.Length; i++)
                {
                    _serveData.TestLearnData.AnswerWrong(RightWords[i]);
                }
            }
            
            _serveData.Chapter = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").OldConvertCheckpointToChapter(_serveData.CourseNo);
            _serveData.LearnTimestamp =
                ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime());
            AppCore.Facade.GetProxy<PlayDataProxy>(PlayDataProxy.NAME).AddPlayData(_serveData, true);
        }

        /// <summary>
        /// Returns the length of the first clip on the animator's controller whose name matches
        /// exactly, or 0 when none matches.
        /// </summary>
        public float GetAnimatorLength(Animator animator, string name)
        {
            float length = 0;
            for (int i = 0; i < animator.runtimeAnimatorController.animationClips.Length; i++)
            {
                var clip = animator.runtimeAnimatorController.animationClips[i];
                if (clip.name.Equals(name))
                {
                    length = clip.length;
                    break;
                }
            }
            return length;
        }

        /// <summary>
        /// GetComponentsInChildren includes go itself. The flag is passed as includeInactive, so
        /// true also relabels inactive descendants.
        /// </summary>
        public void ChangeLayer(GameObject go, int layer, bool isIncludeActive = false)
        {
            var transforms = go.GetComponentsInChildren<Transform>(isIncludeActive);
            foreach (var tf in transforms)
            {
                tf.gameObject.layer = layer;
            }
        }

        /// <summary>
        /// Returns true on the first pinyin seen twice among the tested characters;
        /// GetUnitTestTypes uses it to leave out the 听音辨字 question for AR cards.
        /// </summary>
        private bool CheckIsHaveSamePinyin()
        {
            List<string> charPinyins = new List<string>();
            for (int i = 0; i < _characterDatas.Length; i++)
            {

                var pinyin = _characterDatas[i].Pinyin;
                if (!charPinyins.Contains(pinyin))
                {
                    charPinyins.Add(pinyin);

                }
                else
                {
                     return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// 记录当前连续答对次数
        /// </summary>
        public int StreakOfCorrectAnswers
        {
            get => _streakOfCorrectAnswers;
            set => _streakOfCorrectAnswers = value;
        }

        /// <summary>
        /// 去除获得幼儿 错题本提示音 术语定位
        /// 内部获取大厅资源 
        /// </summary>
        /// <param name="word"></param>
        /// <param name="term"></param>
        /// <returns></returns>
        public async UniTask<Sprite> GetTermSprite(string word, string term)
        {
            // The segment name is the first character's UTF-16 code as four hex digits,
            // lowercased. Example: code 0x4E00 gives "z_0x4e00_addition".
            var lesson = string.Format("z_0x{0:X4}_addition", (int)word[0]).ToLower();
            // Uses the proxy's own Token. Cancellation of the catalog load is suppressed, so the
            // code continues to the sprite load.
            await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME).LoadSegmentCatalog(lesson, ProjectID.CharacterLearning).SuppressCancellationThrow();
            var (isCanceled, result) = await AppCore.Res.LoadAsync<Sprite>($"{lesson}.seg/normal/ui/{term}.png", Token).AsUniTask<IRes<Sprite>>().SuppressCancellationThrow();
                
            // A failed, cancelled or missing load falls back to a new 1×1 texture sprite with a
            // centred pivot, so callers always get a sprite.
            if (result != null && result.IsLoaded && !isCanceled)
            {
                return result.Result;
            }
        
            
            var tex = new Texture2D(1, 1);
            return Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
        
        /// <summary>
        /// 去除获得幼儿 错题本提示音 术语定位
        /// 外部获取大厅资源 
        /// </summary>
        /// <param name="word"></param>
        /// <param name="term"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async UniTask<Sprite> GetTermSprite(string word, string term, CancellationToken token)
        {
            var lesson = string.Format("z_0x{0:X4}_addition", (int) word[0]).ToLower();
            // Unlike the overload above, cancellation of the catalog load is not suppressed here,
            // so it reaches the caller.
            await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME).LoadSegmentCatalog(lesson, ProjectID.CharacterLearning,token);
            var (isCanceled, result) = await AppCore.Res.LoadAsync<Sprite>(lesson + ".seg/normal/ui/"+term+".png",token).AsUniTask<IRes<Sprite>>().SuppressCancellationThrow();
                
            // Same fallback as the overload above: a 1×1 texture sprite is returned when the load
            // fails or is cancelled.
            if (result != null && result.IsLoaded && !isCanceled)
            {
                return result.Result;
            }
        
            
            var tex = new Texture2D(1, 1);
            return Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }

        public string GetCurrentWordPinYin(string word)
        {
            return AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME).GetWordData(word).Pinyin;
        }

        public string[] GetTermPinyins(string word, string term)
        {
            return AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME).GetTermPinyins(word, term);
        }

        /// <summary>
        /// Colour (hex RGB, without '#') and font index of the pinyin written into a term in
        /// place of the tested character; the unit tests use the orange of their other question
        /// cards (LookAndFillButton, LoadTermVoiceInfoCmd).
        /// </summary>
        public (string, int) GetFontColor()
        {
            return ("FB9532", 0);
        }
        
        /// <summary>
        /// Starts first-try tracking for one question and reports it. Only the 大地图 entrance does
        /// anything here.
        /// </summary>
        public void UnitTestMainReviewEnter(AnswerQuestionType answerQuestionType)
        {
            if (EntranceType != EntranceType.大地图)
            {
                return;
            }
            // Resets the first-try state so that SetQuestionAnswerState records the first attempt
            // of this question.
            _isFirstAnswerRight = 0;
            _sharjahEventProxy.SendMainreviewEnter(CurrentLessonId, SharjahEventProxy.LevelType.测试,answerQuestionType.ToString());
        }
        
        public void UnitTestMainReviewOver(AnswerQuestionType answerQuestionType)
        {
            if (EntranceType != EntranceType.大地图)
            {
                return;
            }
            // Reports whether the first attempt was right (_isFirstAnswerRight 1); a wrong first
            // attempt and no attempt both report false. AddAnswerData calls this.
            _sharjahEventProxy.SendMainreviewOver(CurrentLessonId, SharjahEventProxy.LevelType.测试,_isFirstAnswerRight==1,answerQuestionType.ToString());
        }

        /// <summary>
        /// Only the first call after UnitTestMainReviewEnter takes effect; later retries cannot
        /// change the recorded first attempt.
        /// </summary>
        public void SetQuestionAnswerState(bool right)
        {
            if (_isFirstAnswerRight == 0)
            {
                if (right)
                {
                    _isFirstAnswerRight = 1;
                }
                else
                {
                    _isFirstAnswerRight = 2;
                }
            }
        }

        /// <summary>
        /// AddAnswerData passes the stored question type to UnitTestMainReviewOver, so set it when
        /// a question is shown.
        /// </summary>
        public void SetCurrentQuest(AnswerQuestionType quest)
        {
            _currentQuest = quest;
        }

        public AnswerQuestionType GetCurrentQuest()
        {
            return _currentQuest;
        }
    }
}
