/*
 * Holds the state of a word-table exercise session and drives it through training scenes. Words
 * are drawn into exclusiveExerciseWords, either from a grade's wrong words or by the system mix,
 * and item types into exclusiveExerciseItemType. WordTableBeginExercise then enters the first item
 * type's scene, and WordTableFinishExercise moves on to the next until all are played.
 * GetCurrentExamWord hands out words from a working copy of the drawn list. CountAnswer tallies
 * answers per play type in itemDatas, but only in 练习 mode. The draw methods must run before
 * WordTableBeginExercise, because it copies the words and reads the item types as they stand.
 */
using System;
using System.Collections.Generic;
using App.Main;
using UnityEngine;
using XPI;
using Random = UnityEngine.Random;
using Hotfix.ChineseCharacter.Table;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Sprite and text colour for a word in each of four states: learned, unlearned, wrong and
    /// skipped.
    /// </summary>
    public class WordStyle
    {
        public Sprite learnedSprite;
        public Sprite unlearnedSprite;
        public Sprite wrongSprite;
        public Sprite skipSprite;


        public Color32 unlearnedWordColor; 
        public Color32 wrongWordColor;
        public Color32 learnedWordColor; 
        public Color32 skipWordColor; 
    }

    /// <summary>
    /// Saved state of one word-table item: its id, its index in the full list, an active flag and a
    /// position. ResetData clears the list of these.
    /// </summary>
    public class WordItemSaveState
    {
        public int id;
        public  int indexInAll;
        public  bool isActive;
        public  Vector3 pos;
  
    }

    public class WordTableCommonProxy : BaseProxy
    {
        public const string NAME = "WordTableCommonProxy";
  
        public bool isBackFromSpite;
        public List<WordItemSaveState> tableItemSaveState = new List<WordItemSaveState>();
        public string studyWord;
        
        /// <summary>
        /// 练习题型
        /// </summary>
        public List<PlayType> exclusiveExerciseQuestionTypes = new List<PlayType>();

        /// <summary>
        /// 练习题目的字
        /// </summary>
        public List<string> exclusiveExerciseWords = new List<string>();

        public List<string> downloadWordList;

        
        /// <summary>
        /// 练习的题目类型
        /// </summary>
        public List<TrainingItemType> exclusiveExerciseItemType = new List<TrainingItemType>();

        /// <summary>
        /// Built by CreateExerciseData with one entry per question type. CountAnswer indexes it
        /// with currentExerciseIndex.
        /// </summary>
        public List<ExerciseItemData> itemDatas = new List<ExerciseItemData>();

        public GradeType currentGradeType;

        public WordType currentTableWordType;

        public Vector3 curLibraryScrollPos;

        /// <summary>
        /// Position in exclusiveExerciseItemType of the item being played. WordTableBeginExercise
        /// sets it to 0 and WordTableFinishExercise advances it.
        /// </summary>
        public int currentExerciseIndex;

        /// <summary>
        /// 开始识字表的时候随机的一个乱序的字库
        /// </summary>
        readonly List<string> _currentExerciseWords = new List<string>();

        /// <summary>
        /// Words answered wrong this session, without duplicates. RecordWrongWord fills it, and it
        /// is cleared when a session begins or resets.
        /// </summary>
        readonly List<string> _currentExerciseWrongWords = new List<string>();

        /// <summary>
        /// Per grade, the words DrawWrongRevieWords treats as already drawn, so later draws avoid
        /// them until too few others remain.
        /// </summary>
        public Dictionary<GradeType, List<string>> wrongReviewWords = new Dictionary<GradeType, List<string>>();

        public WordTableCommonProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Returns the session to defaults: 全部 word type, GradeType.None, index 0 and empty lists.
        /// wrongReviewWords survives unless isClearAll is true, so the avoid-repeats memory can
        /// outlast a session.
        /// </summary>
        public void ResetData(bool isClearAll) 
        {
            isBackFromSpite = false;
            studyWord = null;
            currentTableWordType = WordType.全部;
            tableItemSaveState.Clear();
            curLibraryScrollPos = Vector3.zero;
            currentGradeType = GradeType.None;
            exclusiveExerciseItemType.Clear();
            exclusiveExerciseQuestionTypes.Clear();
            exclusiveExerciseWords.Clear();
            _currentExerciseWords.Clear();
            _currentExerciseWrongWords.Clear();
            itemDatas.Clear();
            currentExerciseIndex = 0;
            if (isClearAll)
            {
                wrongReviewWords.Clear();
            }
        }
        
        
        
   
        
        /// <summary>
        /// 创建练习的数据
        /// </summary>
        public void CreateExerciseData()
        {
            // Rebuilt from scratch so that entry i holds the counts for question type i.
            itemDatas.Clear();
            currentExerciseIndex = 0;
            for (int i = 0; i < exclusiveExerciseQuestionTypes.Count; i++)
            {
                ExerciseItemData exerciseData = new ExerciseItemData();
                exerciseData.playType = exclusiveExerciseQuestionTypes[i];
                itemDatas.Add(exerciseData);
            }
        }

        /// <summary>
        /// 开始识字表练习
        /// </summary>
        public void WordTableBeginExercise(TrainingReviewType trainingReviewType, Action failCallback = null)
        {
            //如果是练习，则生成数据
            if (trainingReviewType == TrainingReviewType.练习)
            {
                // Only 练习 sessions get fresh counters. CountAnswer ignores every other review type
                // anyway.
                CreateExerciseData();
            }

            currentExerciseIndex = 0;
            
            
            TrainingProxy trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME);
            
            // The scene's question count is the number of drawn words; for example, 10 words gives
            // 10 questions.
            trainingProxy.questionCount = exclusiveExerciseWords.Count;
            trainingProxy.continueLikesNum = 0;
            _currentExerciseWords.Clear();
            _currentExerciseWrongWords.Clear();
            // The working pool starts as a full copy of the drawn words, and GetCurrentExamWord
            // removes words from it.
            _currentExerciseWords.AddRange(exclusiveExerciseWords);
            
            //超出限制返回
            if (currentExerciseIndex >= exclusiveExerciseItemType.Count)
            {
                // No item types were drawn, so the session is reset and failCallback runs instead
                // of entering a scene.
                ResetData(false);
                failCallback?.Invoke();
                return;
            }
            
            // Enters the first item type. If entering fails, ResetData(false) clears the drawn
            // words and types, so they must be drawn again before any retry.
            trainingProxy.EnterTrainScene(exclusiveExerciseItemType[currentExerciseIndex],
                trainingReviewType,null,
                () =>
            {
                ResetData(false);
                failCallback?.Invoke();
            }
            );
     
        }
        
        
        /// <summary>
        /// Leaves the exercise: drops the per-type counters, has TrainingProxy reset its review
        /// type, and loads the word table scene.
        /// </summary>
        public void BackToWordTable()
        {
            itemDatas.Clear();
            TrainingProxy trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME);
            trainingProxy.ReSetReviewType();
            EnterWordTableScene();
        }
        
        public void EnterWordTableScene()
        {
            AssetUtilityProxy assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME);
            SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            // Loads the fixed word-table scene with the segments SegmentProxy lists for it, and
            // passes no callbacks.
            assetUtilityProxy.LoadScene("wordtable.seg/wordtable.unity", segmentProxy.GetWordTableSegment().ToArray(),
                ProjectID.Main);
        }
        
                                                                               
        /// <summary>
        /// Counts only in 练习 mode, and expects itemDatas to hold an entry at currentExerciseIndex.
        /// Each call adds one to totalSum; a wrong answer also adds one to wrongSum and appends the
        /// word unless the string already contains it. For example, wrong answers on 山, 山 and 水
        /// give wrongSum 3 and wrongWords "山水".
        /// </summary>
        public void CountAnswer(TrainingReviewType trainingReviewType, bool isRight, WordLibrary word = null)
        {
            if (trainingReviewType != TrainingReviewType.练习)
            {
                return;
            }
            itemDatas[currentExerciseIndex].totalSum += 1;
            if (!isRight)
            {
                itemDatas[currentExerciseIndex].wrongSum += 1;
                if (word != null && !itemDatas[currentExerciseIndex].wrongWords.Contains(word.WORD))
                {
                    itemDatas[currentExerciseIndex].wrongWords += word.WORD;
                }
            }
        }

        /// <summary>
        /// 完成识字表的一个玩法
        /// 返回是否练习完了
        /// </summary>
        public bool WordTableFinishExercise()
        {
            // The index advances first. Once it reaches the number of item types the session is
            // finished and no scene is entered.
            currentExerciseIndex++;

            if (currentExerciseIndex >= exclusiveExerciseItemType.Count)
            {
                return true;
            }

            // Each later item type gets the full word list again and a like streak reset to 0.
            _currentExerciseWords.Clear();
            _currentExerciseWords.AddRange(exclusiveExerciseWords);
            TrainingProxy trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME);
            trainingProxy.questionCount = exclusiveExerciseWords.Count;
            trainingProxy.continueLikesNum = 0;
            // Later item types always enter with 识字表 as the review type, whatever type the session
            // began with. BackToWordTable goes in the slot where WordTableBeginExercise passes its
            // failure handler.
            trainingProxy.EnterTrainScene(exclusiveExerciseItemType[currentExerciseIndex],
                TrainingReviewType.识字表,
                null,
                BackToWordTable);
            return false;
        }
        
        

        /// <summary>
        /// 记录错过的字
        /// </summary>
        /// <param name="word"></param>
        public void RecordWrongWord(string word)
        {
            // Keeps the wrong-word list free of duplicates.
            if (!_currentExerciseWrongWords.Contains(word))
            {
                _currentExerciseWrongWords.Add(word);
            }
        }

        /// <summary>
        /// 在错别字库中取n个
        /// </summary>
        /// <param name="wrongWords">错别字库</param>
        /// <param name="count"></param>
        public void DrawWrongRevieWords(GradeType grade, List<string> wrongWords, int count)
        {
            // Appends to exclusiveExerciseWords without clearing it first. A null or empty source
            // list only logs an error and adds nothing.
            if (wrongWords == null || wrongWords.Count == 0)
            {
                Log.Error("没有错别字");
                return;
            }

            //如果错别字总数量小于等于需要的数量，则把全部错别字都添加进来
            if (wrongWords.Count <= count)
            {
                exclusiveExerciseWords.AddRange(wrongWords);
                ChineseCharacterUtility.OutOfOrder(exclusiveExerciseWords);
                //如果还是不够，则直接复用已经抽取的字来补足
                if (exclusiveExerciseWords.Count < count)
                {
                    ReuseExerciseWords(count);
                }

                //清除已经抽取过的题目
                if (wrongReviewWords.ContainsKey(grade))
                {
                    wrongReviewWords[grade].Clear();
                }
            }
            else
            {
                // Long source list: words already recorded for this grade are removed from a copy,
                // so repeats are avoided.
                List<string> wrongWordList = new List<string>();
                wrongWordList.AddRange(wrongWords);
                //如果已经抽取过，则在里面移除，尽量不重复
                if (wrongReviewWords.ContainsKey(grade))
                {
                    wrongWordList.RemoveAll(x => wrongReviewWords[grade].Contains(x));
                }

                // 如果移除已抽取后的数量小于等于 则清空数据
                if (wrongWordList.Count <= count)
                {
                    wrongWordList.Clear();
                    wrongWordList.AddRange(wrongWords);
                    if (wrongReviewWords.ContainsKey(grade))
                    {
                        wrongReviewWords[grade].Clear();
                    }
                }

                // The candidate list holds more than count words here, so after shuffling the
                // first count are taken as a random pick.
                ChineseCharacterUtility.OutOfOrder(wrongWordList);
                //随机抽取
                for (int i = 0; i < count; i++)
                {
                    exclusiveExerciseWords.Add(wrongWordList[i]);
                }
            }

            string msg = "abc要考的字:";
            for (int i = 0; i < exclusiveExerciseWords.Count; i++)
            {
                msg += " " + exclusiveExerciseWords[i];
            }
            Log.Info(msg, Color.green);
        }

        /// <summary>
        /// Replaces exclusiveExerciseWords with count words, taken in priority order from these
        /// sources. First come all stored wrong words, then words from recent lessons, then other
        /// learned words, then lessons 1 and 2, then repeats. If the wrong words alone exceed
        /// count, a random count of them is kept.
        /// </summary>
        public void DrawSystemWord(int count)
        {
            exclusiveExerciseWords.Clear();

            StorageLearningDataProxy storageMangementProxy = AppCore.Facade.GetProxy<StorageLearningDataProxy>(StorageLearningDataProxy.NAME);
            TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            StorageCommonDataProxy storageCommonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            
              //添加错题
            exclusiveExerciseWords.AddRange(storageMangementProxy.GetAllWrongWord());
            if (exclusiveExerciseWords.Count < count)
            {
                var storageExtensionDataProxy = AppCore.Facade.GetProxy<StorageExtensionDataProxy>(StorageExtensionDataProxy.NAME);
                var accuracys = storageExtensionDataProxy.LessonAccuracys;
                // Zero entries are dropped. Each remaining value is passed to GetLessonWords as a
                // lesson.
                accuracys.RemoveAll(x => x == 0);
                
                var words = new List<string>();
                var learnedWords = new List<string>();

                learnedWords.AddRange(storageCommonDataProxy.LearnedWords);
                if (accuracys.Count > 0)
                {
                    var finishLesson = 0;
                    // Walks back from the end and stops after three entries, so words holds the
                    // words of at most the last three lessons.
                    for (int i = accuracys.Count - 1; i >= 0; i--)
                    {
                        words.AddRange(tableDataProxy.GetLessonWords(accuracys[i]));
                        finishLesson++;
                        if (finishLesson >= 3)
                        {
                            break;
                        }
                    }
                    
                    // About 60% of the remaining gap, rounded up, comes from these lessons. For
                    // example, count 10 with 4 wrong words gives ceil(6 × 0.6) = 4.
                    var needCount = Mathf.CeilToInt((count - exclusiveExerciseWords.Count) * 0.6f);
                    ChineseCharacterUtility.OutOfOrder(words);
                    for (int i = 0; i < words.Count; i++)
                    {
                        // Only words that are in LearnedWords and not yet in the list count toward
                        // needCount.
                        if (!exclusiveExerciseWords.Contains(words[i]) && learnedWords.Contains(words[i]))
                        {
                            exclusiveExerciseWords.Add(words[i]);
                            needCount--;
                        }
                        // Stops once the share is met or the list is full. needCount starts at
                        // least at 1 here because the list is short.
                        if (needCount == 0 || exclusiveExerciseWords.Count == count)
                        {
                            break;
                        }
                    }
                }
                
                if (exclusiveExerciseWords.Count < count)
                {
                    // With more than three lessons, the recent-lesson words are excluded from this
                    // fill, so other learned words are used. With three or fewer, they stay
                    // eligible.
                    if (accuracys.Count > 3)
                    {
                        learnedWords.RemoveAll(x => words.Contains(x));
                    }
                    if (learnedWords.Count > 0)
                    {
                        FillExerciseWords(learnedWords, count);
                    }
                }
                if (exclusiveExerciseWords.Count < count)
                {
                    // Last source: lessons 1 and 2 from the table, which replace the recent-lesson
                    // words in the same list.
                    words.Clear();
                    words.AddRange(tableDataProxy.GetLessonWords(1));
                    words.AddRange(tableDataProxy.GetLessonWords(2));
                    FillExerciseWords(words, count);
                }
                ChineseCharacterUtility.OutOfOrder(exclusiveExerciseWords);
                // If every source ran out, words are repeated from the front of the shuffled list
                // until count is reached.
                ReuseExerciseWords(count);
            }
            else if(exclusiveExerciseWords.Count > count)
            {
                // Too many wrong words: after shuffling, entries are dropped from the front until
                // exactly count remain, leaving a random subset.
                ChineseCharacterUtility.OutOfOrder(exclusiveExerciseWords);
                while (exclusiveExerciseWords.Count > count)
                {
                    exclusiveExerciseWords.RemoveAt(0);
                }
            }

            string msg = "abc要考的字:";
            for (int i = 0; i < exclusiveExerciseWords.Count; i++)
            {
                msg += " " + exclusiveExerciseWords[i];
            }
            Log.Info(msg, Color.green);
        }

        /// <summary>
        /// 系统抽取题目类型
        /// </summary>
        /// <param name="count"></param>
        public void DrawSystemQuestionType(int count)
        {
            exclusiveExerciseQuestionTypes.Clear();
            exclusiveExerciseQuestionTypes.Add(PlayType.Listen);
            exclusiveExerciseQuestionTypes.Add(PlayType.WordGroup);
            // Random.Range with int bounds excludes 2, so RemoveAt gets 0 or 1 and exactly one of
            // Listen and WordGroup remains.
            exclusiveExerciseQuestionTypes.RemoveAt(Random.Range(0, 2));

            exclusiveExerciseItemType.Clear();
            // The remaining play type and count are passed to TrainingProxy to get the candidate
            // item types.
            exclusiveExerciseItemType.AddRange(AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME).GetTrainingItemByPlayTypeAndCount(exclusiveExerciseQuestionTypes[0], count));

            // Keeps one random item type; the shuffle and RemoveRange leave exactly one, so the
            // body runs at most once. An empty candidate list leaves no item type, which
            // WordTableBeginExercise treats as failure.
            while (exclusiveExerciseItemType.Count > 1)
            {
                ChineseCharacterUtility.OutOfOrder(exclusiveExerciseItemType);
                exclusiveExerciseItemType.RemoveRange(1, exclusiveExerciseItemType.Count - 1);
            }
        }

        /// <summary>
        /// 自适应题型
        /// </summary>
        public void DrawSelfQuestionType()
        {
            // For each chosen play type, one random candidate that fits the current word count is
            // added. Play types without candidates add nothing, so this list can end up shorter
            // than exclusiveExerciseQuestionTypes. The words must be drawn first, since their
            // count is passed along.
            exclusiveExerciseItemType.Clear();

            TrainingProxy trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME);

            for (int i = 0; i < exclusiveExerciseQuestionTypes.Count; i++)
            {
                var trainList = trainingProxy.GetTrainingItemByPlayTypeAndCount(exclusiveExerciseQuestionTypes[i], exclusiveExerciseWords.Count);
                if (trainList.Count > 1)
                {
                    ChineseCharacterUtility.OutOfOrder(trainList);
                }
                if (trainList.Count > 0)
                {
                    exclusiveExerciseItemType.Add(trainList[0]);
                }
            }
        }

        /// <summary>
        /// 通过传入的栏目随机填满练习物量
        /// </summary>
        /// <param name="words"></param>
        /// <param name="exerciseWordsSum"></param>
        private void FillExerciseWords(List<string> words, int exerciseWordsSum)
        {
            // Shuffles the caller's list in place. It then appends words not yet present until
            // exerciseWordsSum is reached or the list runs out.
            ChineseCharacterUtility.OutOfOrder(words);
            for (int i = 0; i < words.Count; i++)
            {
                if (!exclusiveExerciseWords.Contains(words[i]))
                {
                    exclusiveExerciseWords.Add(words[i]);
                }
                if(exclusiveExerciseWords.Count == exerciseWordsSum)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 重复利用题字
        /// </summary>
        private void ReuseExerciseWords(int exerciseWordsSum)
        {
            // Pads the list to exerciseWordsSum by copying from its front; if the gap is larger
            // than the list, it appends the whole list and recurses. For example, 3 words toward
            // 8: the gap of 5 exceeds 3, so all 3 are appended to make 6, then the gap of 2
            // appends the first 2 to reach 8. An empty list is left as is.
            int reuseCount = exerciseWordsSum - exclusiveExerciseWords.Count;
            if (reuseCount <= 0 || exclusiveExerciseWords.Count == 0)
            {
                return;
            }
            if(reuseCount <= exclusiveExerciseWords.Count)
            {
                exclusiveExerciseWords.AddRange(exclusiveExerciseWords.GetRange(0, reuseCount));
            }
            else
            {
                exclusiveExerciseWords.AddRange(exclusiveExerciseWords.GetRange(0, exclusiveExerciseWords.Count));
                ReuseExerciseWords(exerciseWordsSum);
            }
        }
        
        /// <summary>
        /// 获取练习字
        /// </summary>
        public string GetCurrentExamWord(TrainingReviewType trainingReviewType)
        {
            // Refills the pool once it empties, so the drawn words cycle for as long as questions
            // are asked.
            if (_currentExerciseWords.Count == 0)
            {
                _currentExerciseWords.AddRange(exclusiveExerciseWords);
            }
            string exerciseWord = _currentExerciseWords[0];

            // In 练习 mode a random word is picked and one copy is removed; otherwise words come in
            // list order from the front. For example, pool [A, B] in another mode returns A, then
            // B, then refills.
            if (trainingReviewType == TrainingReviewType.练习)
            {
                if (_currentExerciseWords.Count > 0)
                {
                    exerciseWord = _currentExerciseWords[Random.Range(0, _currentExerciseWords.Count)];
                    _currentExerciseWords.Remove(exerciseWord);
                }
            }
            else
            {
                _currentExerciseWords.RemoveAt(0);
            }
            return exerciseWord;
        }
    }
    
    
    /// <summary>
    /// Answer counts for one play type in a 练习 session. wrongWords is a single string with the
    /// wrong words joined together.
    /// </summary>
    public class ExerciseItemData
    {
        /// <summary>
        /// 玩法类型
        /// </summary>
        public PlayType playType;
        /// <summary>
        /// 错误字
        /// </summary>
        public string wrongWords = string.Empty;
        /// <summary>
        /// 错误字的数量
        /// </summary>
        public int wrongSum;
        /// <summary>
        /// 总数
        /// </summary>
        public int totalSum;
    }
}
