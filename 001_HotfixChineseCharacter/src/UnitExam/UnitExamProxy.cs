/*
 * Holds the state of one unit exam battle. It fixes the chapter from the last story map, builds
 * the ordered list of question types and the character for each question, answers option and term
 * requests for the current question, and turns each answer into heart changes, combo counts and
 * notifications. DrawInteractiveLogic must run before any per-question lookup: it fills
 * QuestionType and then calls InitWordData, which fills Characters for GetCurrentWord and the
 * option methods to read through _answerCount. In editor or debug builds, a TempData flag switches
 * to a test mode that rebuilds the exam as one question type over a whole unit.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.Table;
using XPI;
using static XPI.Res;
using static XPI.Sys;
using UnityEngine;
using Color = UnityEngine.Color;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.UnitExam
{
    /// <summary>
    /// 单元测验
    /// </summary>
    public class UnitExamProxy : BaseProxy
    {
        /// <summary>
        /// 名字
        /// </summary>
        public new const string NAME = "UnitExamProxy";

        /// <summary>
        /// 是否测试
        /// </summary>
        public bool IsTest { get; private set; }

        /// <summary>
        /// 敌人
        /// </summary>
        public Transform Enemy { get; private set; }

        /// <summary>
        /// 战士
        /// </summary>
        public Transform Soldier { get; private set; }


        /// <summary>
        /// 战士的血数量
        /// </summary>
        public int soldierHeartNum;

        /// <summary>
        /// 敌人的血数量
        /// </summary>
        public int enemyHeartNum;

        /// <summary>
        /// 是否笨笨
        /// </summary>
        public bool IsBenBen { get; private set; }

        /// <summary>
        /// 是第一次进入
        /// </summary>
        public bool isFirstEnter;

        /// <summary>
        /// 是否获得服装
        /// </summary>
        public bool isHasClothObtained;

        /// <summary>
        /// 当前服装id
        /// </summary>
        public string CurrentSuitId { get; private set; }

        /// <summary>
        /// 快获得的服装
        /// </summary>
        public string NextSuitId { get; private set; }

        /// <summary>
        /// 是否能点击
        /// </summary>
        public bool IsCanClick { get; set; }

        /// <summary>
        /// Index of the current question in QuestionType and Characters. DrawInteractiveLogic
        /// resets it to 0, and only a right answer in AddAnswerData advances it, so a wrong answer
        /// keeps the same question.
        /// </summary>
        private int _answerCount;

        private TableDataProxy _tableDataProxy;

        private ConfigProxy _configProxy;
        private GameProxy _gameProxy;

        private StorageCommonDataProxy _commonDataProxy;

        /// <summary>
        /// 是不是第一单元
        /// </summary>
        public bool IsHaveFreeMap { get; private set; }
        
        /// <summary>
        /// 主相机
        /// </summary>
        public Camera MainCam { get; private set; }

        /// <summary>
        /// 题目类型
        /// </summary>
        public List<UnitExamQuestionType> QuestionType { get; private set; }

        /// <summary>
        /// All words of the chapter's lessons, shuffled. It is the draw pile for filling question
        /// slots and the source of distractors. InitWordData keeps duplicate words here, while
        /// TestInitDate skips them.
        /// </summary>
        private List<string> _wordslist;

        /// <summary>
        /// 参与的字
        /// </summary>
        public List<string> Characters { get; private set; }

        /// <summary>
        /// 连续答对次数
        /// </summary>
        public int ConsecutiveRightCount { get; private set; }

        /// <summary>
        /// 答案结果
        /// </summary>
        public AnswerResultType[] AnswerResultTypes { get; private set; }

        /// <summary>
        /// Term picked by the last GetTerm call that found terms, read back through GetCurrentTerm.
        /// </summary>
        private string _currentTerm;

        /// <summary>
        /// Single-character question types. For non-free maps, DrawInteractiveLogic removes 看图识字,
        /// leaving two entries that it shuffles and reads at indexes 0 and 1.
        /// </summary>
        private List<UnitExamQuestionType> _wordLevel1;

        List<UnitExamQuestionType> _termsLevel1;

        List<UnitExamQuestionType> _termsLevel2;

        /// <summary>
        /// Number of questions and starting hearts per side, fixed at registration: 6 on the free
        /// map, 8 otherwise.
        /// </summary>
        private int _qutionCount;
        /// <summary>
        /// Chapter id taken from the last story map at registration. GetCurrentMapId returns it,
        /// and every chapter, boss and suit lookup goes through it.
        /// </summary>
        private int _mapID;

        public UnitExamProxy() : base(NAME)
        {
        }

        /// <summary>
        /// Caches the other proxies, builds the question-type pools and fixes the map, free-map
        /// flag and question count. DrawInteractiveLogic, InitBlood and InitBossDate read all of
        /// these later.
        /// </summary>
        protected override void OnRegistered()
        {
            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>(ConfigProxy.NAME);
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            _wordLevel1 = new List<UnitExamQuestionType>()
            {
                UnitExamQuestionType.看图识字,
                UnitExamQuestionType.听音辨字,
                UnitExamQuestionType.听音辫字判断,
            };
            _termsLevel1 = new List<UnitExamQuestionType>
            {
                UnitExamQuestionType.看图填词,
                UnitExamQuestionType.听音填词,
            };
            _termsLevel2 = new List<UnitExamQuestionType>
            {
                UnitExamQuestionType.看图选词,
                UnitExamQuestionType.听音选词,
            };
            isFirstEnter = true;
            _mapID = _gameProxy.GetLastStoryMapID();
            // Example: a last story map of 1 gives IsHaveFreeMap true and 6 questions, while map 5
            // gives false and 8 questions.
            IsHaveFreeMap = GetCurrentMapId() <= 1;
            _qutionCount = IsHaveFreeMap ? 6 : 8;
            if (Sys.Info.IsEditor || Sys.Info.IsDebugBuild)
            {
                // Test mode is only read in editor or debug builds, and OnRemoved clears the flag
                // again.
                IsTest = AppCore.TempData.GetBool("单元考作弊进入", false);
            }
        }

        /// <summary>
        /// 初始化洗牌
        /// </summary>
        private void InitWordData()
        {
            //获取当前章节字列表
            List<int> lessonList = GetLessonList();

            //底牌列表
            var picLst = new List<string>();


            //区分填词列表和选字列表
            var termLst = new List<string>();

            //洗牌字面列表
            _wordslist = new List<string>();
            // Ten empty slots, indexed like QuestionType. Only the first QuestionType.Count slots
            // (6 or 8) are filled below, and GetCurrentWord reads them through _answerCount.
            Characters = new List<string>()
            {
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null
            };


            //待插字集合
            var wordSet = new HashSet<string>();

            //进一步提取信息
            foreach (var lesson in lessonList)
            {
                //提取课程中的字
                var words = _tableDataProxy.GetLessonWords(lesson);

                //存入所有字中
                foreach (var word in words)
                {
                    // Every word is added, so a word taught in two lessons appears twice and is
                    // twice as likely to be drawn in the random fill.
                    _wordslist.Add(word);

                    //存入填字底牌
                    if (HasImage(lesson))
                        if (!picLst.Contains(word))
                            picLst.Add(word);

                    //存入选字底牌
                    if (_configProxy.GetLearnType(lesson) != Hotfix.ChineseCharacter.CharacterLearning.LearnStep.LearnType.拼图)
                        if (!termLst.Contains(word))
                            termLst.Add(word);
                }
            }


            //底牌打乱
            _wordslist.OutOfOrder();
            // Only the word list and the picture pile are shuffled, so 选词填句 slots take non-拼图
            // words in lesson order.
            picLst.OutOfOrder();


            #region 依序存入底牌到洗牌列表

            // First pass: slots of type 看图填词 or 看图选词 take the front of the shuffled picture pile,
            // and 选词填句 slots take the front of termLst. Each word taken is removed from its pile
            // and added to wordSet, so the second pass won't draw it again.
            for (int index = 0; index < QuestionType.Count; index++)
            {
                // When the picture pile is empty it is refilled with the whole shuffled word list.
                // This keeps picture questions supplied when few lessons have images, though a
                // refilled word may already sit in another slot.
                if (picLst.Count <= 0)
                {
                    picLst.AddRange(_wordslist);
                }

                //判断当前题型，看图填词,看图选词
                if (QuestionType[index] == UnitExamQuestionType.看图填词
                    || QuestionType[index] == UnitExamQuestionType.看图选词)
                {
                    //拿出第一张底牌
                    var word = picLst[0];

                    //存入洗牌列表
                    Characters[index] = word;

                    //存入哈希表
                    wordSet.Add(word);

                    //删除已经存入的字
                    picLst.Remove(word);
                }
                //判断当前题型，选字填词
                else if (QuestionType[index] == UnitExamQuestionType.选词填句)
                {
                    //拿出第一张底牌
                    var word = termLst[0];

                    //存入洗牌列表
                    Characters[index] = word;

                    //存入哈希表
                    wordSet.Add(word);

                    //删除已经存入的字
                    termLst.Remove(word);
                }
            }

            #endregion 依序存入底牌


            #region 补充剩下的洗牌列表

            // Second pass: every slot still null gets a random word from _wordslist that is not
            // yet in wordSet. 选字填句 slots also reject "地".
            for (int index = 0; index < QuestionType.Count; index++)
                if (Characters[index] == null)
                {
                    //记录随机次数
                    int count = 0;

                    //最大随机次数
                    int total = 100;

                    string rndWord;

                    //补齐数据循环
                    do
                    {
                        //判断计算次数
                        if (count >= total)
                        {
                            // After 100 draws without a usable word the method stops, leaving this
                            // slot and all later ones null.
                            Log.Info("实在没字了！");
                            return;
                        }

                        //随机生成字面
                        rndWord = _wordslist[Random.Range(0, _wordslist.Count)];

                        //记录随机次数
                        count++;
                    }
                    //上述字面是否重复，出现“地”
                    while (wordSet.Contains(rndWord) ||
                           QuestionType[index] == UnitExamQuestionType.选字填句 && rndWord == "地");

                    //存入洗牌列表
                    Characters[index] = rndWord;

                    //存入哈希表
                    wordSet.Add(rndWord);
                }

            #endregion 补充剩下的洗牌列表
        }

        /// <summary>
        /// 获得章节字
        /// </summary>
        /// <returns></returns>
        private List<int> GetLessonList()
        {
            // Builds the chapter's inclusive lesson range. For example, min 11 and max 15 gives
            // lessons 11 to 15, five in all; the list is empty if min exceeds max.
            var lessonList = new List<int>();
            var maxLesson = _configProxy.GetChapterMaxCheckpoint(GetCurrentMapId());
            var minLesson = _configProxy.GetChapterMinCheckpoint(GetCurrentMapId());
            for (int i = minLesson; i <= maxLesson; i++)
            {
                lessonList.Add(i);
            }

            return lessonList;
        }

        private bool HasImage(int lessonId)
        {
            // A lesson counts as having a picture only when it has a feedback prop and its learn
            // type is not 拼图. InitWordData uses this to choose words for the picture pile.
            return _gameProxy.IsLessonWithFeedbackProp(lessonId)
                   && _configProxy.GetLearnType(lessonId) !=
                   Hotfix.ChineseCharacter.CharacterLearning.LearnStep.LearnType.拼图;
        }

        /// <summary>
        /// 设计互动逻辑
        /// 根据章节制定逻辑
        /// </summary>
        public void DrawInteractiveLogic()
        {
            //初始化答案数量
            _answerCount = 0;

            // The chapter's first lesson picks the term question types through GetTermType1 and
            // GetTermType2: picture-based below lesson 60, listening-based from 60 on.
            var minLesson =
                _configProxy.GetChapterMinCheckpoint(GetCurrentMapId());

            // The free map uses a fixed six-question pattern alternating 听音辨字 and 看图识字, matching
            // the _qutionCount of 6.
            if (IsHaveFreeMap)
            {
                QuestionType = new List<UnitExamQuestionType>
                {
                    UnitExamQuestionType.听音辨字,
                    UnitExamQuestionType.看图识字,
                    UnitExamQuestionType.听音辨字,
                    UnitExamQuestionType.看图识字,
                    UnitExamQuestionType.听音辨字,
                    UnitExamQuestionType.看图识字,
                };
            }
            else
            {
                // With 看图识字 removed, the pool holds 听音辨字 and 听音辫字判断. The shuffle decides which one
                // fills positions 0 and 4 and which fills position 2.
                if (_wordLevel1.Contains(UnitExamQuestionType.看图识字))
                {
                    _wordLevel1.Remove(UnitExamQuestionType.看图识字);
                }

                _wordLevel1.OutOfOrder();
                QuestionType = new List<UnitExamQuestionType>();
                // Every non-free branch builds the same eight positions: _wordLevel1[0],
                // GetTermType1, _wordLevel1[1], GetTermType2, _wordLevel1[0], then GetTermType2
                // twice, and a final sentence question. Only chapters whose first lesson is above
                // 140 end with 选词填句 instead of 选字填句. Example: minLesson 101 gives 听音填词 at position
                // 1, 听音选词 at positions 3, 5 and 6, and 选字填句 last.
                if (minLesson <= 80)
                {
                    if (minLesson < 60)
                    {
                        QuestionType = new List<UnitExamQuestionType>
                        {
                            _wordLevel1[0],
                            GetTermType1(minLesson),
                            _wordLevel1[1],
                            GetTermType2(minLesson),
                            _wordLevel1[0],
                            GetTermType2(minLesson),
                            GetTermType2(minLesson),
                            UnitExamQuestionType.选字填句,
                        };
                    }
                    else
                    {
                        QuestionType = new List<UnitExamQuestionType>
                        {
                            _wordLevel1[0],
                            GetTermType1(minLesson),
                            _wordLevel1[1],
                            GetTermType2(minLesson),
                            _wordLevel1[0],
                            GetTermType2(minLesson),
                            GetTermType2(minLesson),
                            UnitExamQuestionType.选字填句,
                        };
                    }
                }
                else if (minLesson <= 140)
                {
                    QuestionType = new List<UnitExamQuestionType>
                    {
                        _wordLevel1[0],
                        GetTermType1(minLesson),
                        _wordLevel1[1],
                        GetTermType2(minLesson),
                        _wordLevel1[0],
                        GetTermType2(minLesson),
                        GetTermType2(minLesson),
                        UnitExamQuestionType.选字填句,
                    };
                }
                else
                {
                    QuestionType = new List<UnitExamQuestionType>
                    {
                        _wordLevel1[0],
                        GetTermType1(minLesson),
                        _wordLevel1[1],
                        GetTermType2(minLesson),
                        _wordLevel1[0],
                        GetTermType2(minLesson),
                        GetTermType2(minLesson),
                        UnitExamQuestionType.选词填句
                    };
                }
            }

            // InitWordData reads QuestionType, so it must run after the list above is built.
            InitWordData();

            if (IsTest)
            {
                // Test mode then discards the drawn exam and rebuilds QuestionType, Characters and
                // both heart counts.
                TestInitDate();
            }
        }


        /// <summary>
        /// 获得选字底牌
        /// </summary>
        /// <param name="word"></param>
        /// <param name="term"></param>
        /// <returns></returns>
        public async UniTask<Sprite> GetTermSprite(string word, string term)
        {
            // The bundle name comes from the first character's code as four hex digits,
            // lowercased. For example, a character with code 0x4E00 gives z_0x4e00_addition.
            var ab = string.Format("z_0x{0:X4}_addition", (int) word[0]).ToLower();
            // Loads that bundle's catalog first. A cancelled catalog load is swallowed, and the
            // sprite load is still attempted.
            await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME).LoadSegmentCatalog(ab,
                ProjectID.CharacterLearning).SuppressCancellationThrow();

            var load = (await AppCore.Res.LoadAsync<Sprite>($"{ab}.seg/normal/ui/{term}.png", Token)
                .AsUniTask(true)
                .SuppressCancellationThrow());
            var (isCanceled, result) = load;
            // A cancelled or unloaded result falls back to a blank 1x1 sprite centred on its
            // pivot, so a sprite is returned in every case.
            if (result != null && result.IsLoaded && !isCanceled)
            {
                return result.Result;
            }
            else
            {
                var texture2D = new Texture2D(1, 1);
                return Sprite.Create(texture2D, new Rect(0.0f, 0.0f, texture2D.width, texture2D.height),
                    new Vector2(0.5f, 0.5f));
            }
        }

        /// <summary>
        /// 获得填词类型1
        /// </summary>
        /// <param name="minLesson"></param>
        /// <returns></returns>
        private UnitExamQuestionType GetTermType1(int minLesson)
        {
            // For example, lesson 59 gives 看图填词 and lesson 60 gives 听音填词.
            return minLesson < 60 ? UnitExamQuestionType.看图填词 : UnitExamQuestionType.听音填词;
        }
        
        /// <summary>
        /// 获得填词类型2
        /// </summary>
        /// <param name="minLesson"></param>
        /// <returns></returns>
        private UnitExamQuestionType GetTermType2(int minLesson)
        {
            // Uses the same lesson 60 threshold as GetTermType1, so a chapter's fill and choose
            // questions are either both picture-based or both listening-based.
            return minLesson < 60 ? UnitExamQuestionType.看图选词 : UnitExamQuestionType.听音选词;
        }
        
        /// <summary>
        /// Picks an entry uniformly at random. A null or empty list yields 听音辨字.
        /// </summary>
        public UnitExamQuestionType GetRandomValueFromList(List<UnitExamQuestionType> list)
        {
            if (list == null || list.Count == 0)
            {
                return UnitExamQuestionType.听音辨字;
            }

            int randomIndex = UnityEngine.Random.Range(0, list.Count);
            return list[randomIndex];
        }

        /// <summary>
        /// 获得当前干扰项
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public string[] GetCurrentOptionWords(int length = 4)
        {
            // Slot 0 holds the correct word. Remaining slots are filled from _wordslist with words
            // whose pinyin differs from the answer's and from every earlier pick, so no two
            // options share a pinyin.
            var result = new string[length];
            var num = 1;
            result[0] = GetCurrentWord();
            List<string> answerList = new List<string> {_tableDataProxy.GetWordData(result[0]).Pinyin};
            for (int i = 0; i < _wordslist.Count; i++)
            {
                var str = _wordslist[i];
                var pinyin = _tableDataProxy.GetWordData(str).Pinyin;
                // Example with length 4: a listed word that shares the answer's pinyin is skipped,
                // and the next three words with new pinyin fill slots 1 to 3. If fewer such words
                // exist, the remaining slots stay null.
                if (!result[0].Equals(str) && !answerList.Contains(pinyin))
                {
                    answerList.Add(pinyin);
                    result[num] = str;
                    num++;
                    if (num >= length)
                    {
                        break;
                    }
                }
            }

            // Shuffled after filling, so the answer's slot is random and must be found by
            // comparing with GetCurrentWord.
            result.OutOfOrder();
            return result;
        }

        /// <summary>
        /// 获得当前干扰项
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public string[] GetCurrentOptionTerm(int length = 4, bool isSentences = false)
        {
            var answerList = new List<string>();
            var tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            int num = 1;
            // GetTerm picks the answer term and stores it for GetCurrentTerm. If the current word
            // has no terms, null is returned and no new term is stored.
            string term = GetTerm(tableDataProxy.GetWordData(GetCurrentWord()).Terms, isSentences);
            if (term == null)
            {
                return null;
            }

            answerList.Add(term);

            for (int i = 0; i < _wordslist.Count; i++)
            {
                var wordData = tableDataProxy.GetWordData(_wordslist[i]).Terms;
                if (wordData.Length == 0)
                {
                    continue;
                }

                // Each word in _wordslist offers one random term of at most two characters that
                // differs from the answer, until length options exist; words without terms are
                // skipped. The array can therefore be shorter than length.
                var str = wordData[Random.Range(0, wordData.Length)];
                if (!term.Equals(str) && str.Length <= 2)
                {
                    answerList.Add(str);
                    num++;
                    if (num >= length)
                    {
                        break;
                    }
                }
            }

            // Shuffled so the answer term's position is random.
            answerList.OutOfOrder();
            return answerList.ToArray();
        }

        public string GetCurrentTerm()
        {
            return _currentTerm;
        }


        /// <summary>
        /// 获得当前字词组词中的词
        /// </summary>
        /// <returns></returns>
        private string GetTerm(string[] terms, bool isSentences = false)
        {
            if (terms.Length <= 0)
            {
                return null;
            }

            if (isSentences)
            {
                // Sentence questions always use the first term, so the answer stays the same on
                // every call.
                _currentTerm = terms[0];
            }
            else
            {
                var termSet = new List<string>(terms);
                // Otherwise the term is picked at random from the first two entries, or is the
                // only entry.
                var term = (termSet.Count >= 2) ? termSet[Random.Range(0, 2)] : termSet[0];
                _currentTerm = term;
                if (IsTest)
                {
                    // The test override is one-based: 3 picks terms[2], 0 keeps the random pick,
                    // and an out-of-range value such as 5 with three terms falls back to terms[0].
                    var cheatTermNumber = AppCore.TempData.GetInt("单元考词组作弊", 0);
                    if (cheatTermNumber != 0)
                    {
                        var index = cheatTermNumber - 1;
                        if (index < 0 || index >= terms.Length)
                        {
                            index = 0;
                        }

                        _currentTerm = terms[index];
                    }
                }
            }


            return _currentTerm;
        }


        /// <summary>
        /// 获得当前章节的课程号
        /// </summary>
        /// <returns></returns>
        public int GetCurrentMapId()
        {
            return _mapID;
        }


        /// <summary>
        /// 根据索引获取当前汉字
        /// </summary>
        /// <returns></returns>
        public string GetCurrentWord(int index = -1)
        {
            // The default of -1 means the current question. Characters only exists after
            // DrawInteractiveLogic has run.
            if (index == -1)
            {
                index = _answerCount;
            }

            return Characters[index];
        }

        /// <summary>
        /// 获取当前题型
        /// </summary>
        /// <returns></returns>
        public int GetCurrentQuetion()
        {
            // Returns the current question index rather than a type; index QuestionType with it to
            // get the type.
            return _answerCount;
        }

        /// <summary>
        /// 根据汉字获得汉字数据
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public WordLibrary GetCurrentWordData(string word)
        {
            // Word data is only returned for words that are among this exam's characters; any
            // other word yields null.
            for (var i = 0; i < Characters.Count; i++)
            {
                if (Characters[i] == word)
                {
                    return _tableDataProxy.GetWordData(word);
                }
            }

            return null;
        }


        /// <summary>
        /// 添加回答数据
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool AddAnswerData(AnswerResultType type)
        {
            // A right answer moves to the next question and removes one enemy heart.
            if (type == AnswerResultType.答对)
            {
                //此时改变状态
                _answerCount++;

                //怪物减去生命值
                enemyHeartNum -= 1;

                //记录连续答题次数
                if (ConsecutiveRightCount >= 6)
                {
                    ConsecutiveRightCount = 0;
                }

                ConsecutiveRightCount += 1;

                // 暂时将其设置到方法中，方便测试
                if (Sys.Info.IsDebugBuild && combomsTest)
                {
                    SendNotification(UnitExamCmds.SHOW_COMBOS_PANEL, 6);
                    ConsecutiveRightCount = 6;
                    return true;
                }

                // 3 或者 6 个Combos， 则出动Combos动画。
                if (ConsecutiveRightCount == 3 || ConsecutiveRightCount == 6)
                {
                    SendNotification(UnitExamCmds.SHOW_COMBOS_PANEL, ConsecutiveRightCount);
                    return true;
                }

                SendNotification(UnitExamCmds.SOLDIER_ATTACK, ConsecutiveRightCount);
                return false;
            }

            // A wrong answer keeps the same question, resets the streak and removes one soldier
            // heart.
            ConsecutiveRightCount = 0;
            soldierHeartNum -= 1;
            SendNotification(UnitExamCmds.ENEMY_ATTACK);

            return false;
        }

        /// <summary>
        /// 判断boss的状态
        /// </summary>
        public void JudgeEnemy()
        {
            // Hearts are decremented without a floor, so the check uses <= rather than ==.
            if (enemyHeartNum <= 0)
            {
                SendNotification(UnitExamCmds.ENEMY_DIE);
            }
        }

        /// <summary>
        /// When set in a debug build, every right answer shows the six-combo panel.
        /// </summary>
        public bool combomsTest = false;

        /// <summary>
        /// 初始化语音
        /// </summary>
        public float FirstEnterVoice()
        {
            // IsBenBen is only set by InitBossDate, so before that call the second clip plays. The
            // clip length is returned to the caller.
            var length = Audio.Voice
                .Play(IsBenBen
                    ? "unitexam.seg/audio/voice/vboss01031.ogg"
                    : "unitexam.seg/audio/voice/vboss01032.ogg").Length;
            // Cleared so the intro voice counts as played.
            isFirstEnter = false;
            return length;
        }


        /// <summary>
        /// 初始化获得服装
        /// </summary>
        public void InitClothDate()
        {
            var lists = Hotfix.Table.Finder.All<RoleSuits>();
            CurrentSuitId = _commonDataProxy.GetRolesuitDate();
            // Defaults to the first suit, so NextSuitId is set even when no row matches the
            // current map.
            NextSuitId = lists[0].ID;
            isHasClothObtained = false;
            // Map ids beyond the number of suit rows skip the search. For example, map 12 with 10
            // rows marks no suit as obtainable.
            if (GetCurrentMapId() > lists.Count)
            {
                isHasClothObtained = false;
                return;
            }

            for (var index = 0; index < lists.Count; index++)
            {
                // The first row whose Mapid equals the current map decides the suit and marks it
                // as obtainable.
                if (lists[index].Mapid == GetCurrentMapId())
                {
                    isHasClothObtained = true;
                    NextSuitId = lists[index].ID;
                    break;
                }
            }
        }


        /// <summary>
        /// 添加服装数据
        /// </summary>
        public void AddClothDate()
        {
            Log.Info("添加获得的服装" + NextSuitId, Color.cyan);
            // Saves NextSuitId as it stands; this method does not check isHasClothObtained.
            _commonDataProxy.SetRolesuitDate(NextSuitId);
        }

        /// <summary>
        /// 获得场景摄像机
        /// </summary>
        /// <param name="cam"></param>
        public void SetMainCam(Camera cam)
        {
            MainCam = cam;
        }

        /// <summary>
        /// 进入即信息到boss的信息
        /// </summary>
        public void InitBossDate()
        {
            // Maps below 16 give IsBenBen true and later maps false. Debug builds can override
            // this from saved data.
            IsBenBen = GetCurrentMapId() < 16;

            if (Sys.Info.IsDebugBuild)
            {
                if (AppCore.DataSave.Has("boss是笨笨"))
                {
                    IsBenBen = AppCore.DataSave.BoolValue["boss是笨笨"];
                }
            }

            // Suit data is refreshed at the same time as the boss choice.
            InitClothDate();
        }

        /// <summary>
        /// 进行血量初始化
        /// </summary>
        public void InitBlood()
        {
            // Both sides start with one heart per question: 6 on the free map, 8 otherwise. Test
            // mode sets its own count in TestInitDate.
            soldierHeartNum = _qutionCount;
            enemyHeartNum = _qutionCount;
        }

        /// <summary>
        /// 设置敌人变换
        /// </summary>
        /// <param name="transform"></param>
        public void SetEnemyTransform(Transform transform)
        {
            Enemy = transform;
        }

        /// <summary>
        /// 设置玩家变换
        /// </summary>
        /// <param name="transform"></param>
        public void SetSoldierTransform(Transform transform)
        {
            Soldier = transform;
        }


        /// <summary>
        /// 测试初始化数据
        /// </summary>
        private void TestInitDate()
        {
            // The test type comes from TempData as an enum name, defaulting to 听音辨字. A name that
            // matches no member makes Enum.Parse throw.
            var type = (UnitExamQuestionType) System.Enum.Parse(typeof(UnitExamQuestionType),
                AppCore.TempData.GetString("单元考作弊题型", UnitExamQuestionType.听音辨字.ToString()));

            var unit = AppCore.TempData.GetInt("单元考单元号作弊", 0);
            var lessonList = new List<int>();

            // A unit number from 1 to 41 tests that unit only; 0 or any value out of range gathers
            // the lessons of units 1 to 41.
            if (unit < 1 || unit > 41)
            {
                //获取当前章节字列表
                for (var i = 1; i < 42; i++)
                {
                    var minLesson = _configProxy.GetChapterMinCheckpoint(i);
                    var maxLesson = _configProxy.GetChapterMaxCheckpoint(i);
                    for (int j = minLesson; j <= maxLesson; j++)
                    {
                        lessonList.Add(j);
                    }
                }
            }
            else
            {
                var minLesson = _configProxy.GetChapterMinCheckpoint(unit);
                var maxLesson = _configProxy.GetChapterMaxCheckpoint(unit);
                for (int j = minLesson; j <= maxLesson; j++)
                {
                    lessonList.Add(j);
                }
            }

            // Clears what InitWordData produced, then adds one question per eligible word, all of
            // the same type.
            QuestionType.Clear();
            _wordslist.Clear();
            Characters.Clear();
            //底牌列表
            var picLst = new List<string>();
            //区分填词列表和选字列表
            var termLst = new List<string>();

            foreach (var lesson in lessonList)
            {
                var words = _tableDataProxy.GetLessonWords(lesson);

                foreach (var word in words)
                {
                    // Duplicates are skipped here, unlike in InitWordData, so each word is tested
                    // once.
                    if (!_wordslist.Contains(word))
                        _wordslist.Add(word);
                    if (HasImage(lesson) && !picLst.Contains(word))
                    {
                        picLst.Add(word);
                        Log.Info("word=======" + word, Color.red);
                    }
                    if (_configProxy.GetLearnType(lesson) != CharacterLearning.LearnStep.LearnType.拼图 && !termLst.Contains(word))
                        termLst.Add(word);
                }
            }

            // The 选字填句 test drops "地" from the word list, matching the rule in InitWordData's
            // random fill.
            if (type == UnitExamQuestionType.选字填句 && _wordslist.Contains("地"))
            {
                _wordslist.Remove("地");
            }

            // Picture types use picture words, 选词填句 uses non-拼图 words, and every other type uses
            // all words.
            if (type == UnitExamQuestionType.看图填词 || type == UnitExamQuestionType.看图选词)
            {
                for (int i = 0; i < picLst.Count; i++)
                {
                    QuestionType.Add(type);
                    Characters.Add(picLst[i]);
                }
            }
            else if (type == UnitExamQuestionType.选词填句)
            {
                for (int i = 0; i < termLst.Count; i++)
                {
                    QuestionType.Add(type);
                    Characters.Add(termLst[i]);
                }
            }
            else
            {
                for (int i = 0; i < _wordslist.Count; i++)
                {
                    QuestionType.Add(type);
                    Characters.Add(_wordslist[i]);
                }
            }

            // Hearts equal the test length, so answering every question right empties the enemy's
            // hearts.
            soldierHeartNum = QuestionType.Count;
            enemyHeartNum = QuestionType.Count;
        }

        /// <summary>
        /// Clears the test-entry flag, so a later entry starts in normal mode unless the flag is
        /// set again.
        /// </summary>
        protected override void OnRemoved()
        {
            if (Sys.Info.IsEditor || Sys.Info.IsDebugBuild)
            {
                AppCore.TempData.SetBool("单元考作弊进入", false);
            }
        }
    }
}
