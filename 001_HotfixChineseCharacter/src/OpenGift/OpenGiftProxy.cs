/*
 * Keeps the state of one open-gift checkpoint. On registration it fetches the proxies it needs and
 * picks the lesson words and game type. It then draws the reward item and builds two parallel
 * arrays, one of question words and one of question types, which callers read through
 * GetCurrentWord and GetCurrentQuestionType. _currentCount indexes both arrays; AddCurrentCount
 * advances it until CheckFinish reports the target. LoadWordAudioClip must finish before the audio
 * and term lookups run, because it creates the dictionaries they read. The class also supplies
 * distractor words and term sprites, and it sends analytics events through OpenGiftSharjah, gated
 * by a three-state first-answer flag.
 */
using App.Main;
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Hotfix.Table;
using System.Linq;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.CharacterLearning.LearnStep;

namespace Hotfix.ChineseCharacter.OpenGift
{
    /// <summary>
    /// All setup happens in OnRegistered, so none of the lesson, question or gift members hold
    /// values until the facade has registered this proxy.
    /// </summary>
    public class OpenGiftProxy : BaseProxy
    {
        /// <summary>
        /// Hides the base NAME; the same string goes to the base constructor, and other code uses
        /// it as the key with GetProxy.
        /// </summary>
        public new const string NAME = "OpenGiftProxy";
        /// <summary>
        /// Set in Init from GameProxy; CheckIsFreeLesson treats any lesson ID at or below it as
        /// free.
        /// </summary>
        public int FreeMaxLesson { get; private set; }
        /// <summary>
        /// Set by GetGiftType or TestSetPropType. It falls back to 小红花 when the draw fails, has no
        /// item string or has no loadable icon.
        /// </summary>
        public GiftToolType giftType;
        public bool IsProgressRightTop { get; set; } = false;
        /// <summary>
        /// Keeps the default of 5 only on the test path, where it is copied into the draw's
        /// flowerSum. Otherwise GetGiftType overwrites it with the draw's flowerSum.
        /// </summary>
        public int flowerNum = 5;
        public Sprite toolSprite;
        private int _lessonID;
        private bool _isTest; //开礼物关卡是不是全新关卡
        public bool isSendData;//是否重复发送数据
        public bool isSkipGame;
        public bool isAllRight;
        private string[] _lessonWords;
        private string[] _questionWords;
        /// <summary>
        /// The three dictionaries below, together with _wordTermClipsDict, are created only in
        /// LoadWordAudioClip, so they stay null until that method has run.
        /// </summary>
        private Dictionary<string, AudioClip> _wordClipsDictionary;
        private Dictionary<string, AudioClip> _termCombineClipsDictionary;
        private Dictionary<string, Texture> _wordTextureDictionary;
        /// <summary>
        /// Maps each lesson word to the one term chosen for it during loading; GetTerm and
        /// GetTermCombineAudioClip read it back.
        /// </summary>
        private Dictionary<string, string> _wordTermClipsDict;
        private GiftDraw _giftDraw;
        private DrawWord _drawWord;

        /// <summary>
        /// 目标题数
        /// </summary>
        private int _targetCount;
        /// <summary>
        /// 当前题数
        /// </summary>
        private int _currentCount;
        /// <summary>
        /// 关卡游戏类型
        /// </summary>
        private CheckpointGameType _gameType;
        /// <summary>
        /// 每道题的题型
        /// </summary>
        private AnswerQuestionType[] _answerQuestionTypes;
        /// <summary>
        /// These four proxies are fetched in OnRegistered before Init runs, because Init and the
        /// question builders read them.
        /// </summary>
        private TableDataProxy _tableDataProxy;
        private ConfigProxy _configProxy;
        private ResourceUtilityProxy _resourceUtility;
        private GameProxy _gameProxy;
        //开礼物埋点
        private int _isFirstAnswerRight = 0;
        /// <summary>
        /// Set by SetCurrentQuest; OpenGiftAnswerData sends it with the analytics event when an
        /// answer is a forced pass.
        /// </summary>
        private AnswerQuestionType _currentQuest;
        private OpenGiftSharjah _openGiftSharjah;
        /// <summary>
        /// Lazily filled pool of connected-course words for distractors;
        /// GetErrorOpitionWordsFromConnectCourse refills it while it is null or empty.
        /// </summary>
        private List<string> _courseAllString;
        private int _streakOfCorrectAnswers;
        public OpenGiftProxy() : base(NAME) { }
        /// <summary>
        /// Fetches the collaborating proxies first, because Init needs them. OpenGiftSharjah
        /// receives the isFromConnectCourse value as it stands at registration.
        /// </summary>
        protected override void OnRegistered()
        {
           _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            // Fetched under the "CommonProxy" key rather than a NAME constant; GetOpenGiftTypes
            // fetches it again under the same key.
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _openGiftSharjah = new OpenGiftSharjah(this, _gameProxy.isFromConnectCourse);
            Init();
        }

        protected override void OnRemoved()
        {

        }

        /// <summary>
        /// Picks the word source by lesson ID: a non-positive ID means test mode, and otherwise the
        /// words come from the config tables or from the connected course. It then draws the gift
        /// and builds the questions, with 开礼物4 on its own fixed path.
        /// </summary>
        private void Init()
        {
            FreeMaxLesson = _gameProxy.GetFreeMaxCheckpointNum();
            _drawWord = new DrawWord();
            /*开礼物对错结果*/
            isAllRight = true;

            //获取玩家当前关卡
            _lessonID = _gameProxy.CurrentCheckpointId;
            
            // Test path: four fixed words and lesson 1, with the game type parsed from the first
            // child's name of a scene object found by name. Enum.Parse throws if that name is not
            // a CheckpointGameType member.
            if (_lessonID <= 0)
            {
                _isTest = true;
                _lessonWords = new string[] { "人", "手", "三", "四" };
                _lessonID = 1;
                _gameType = (CheckpointGameType)Enum.Parse(typeof(CheckpointGameType), GameObject.Find("开礼物类型标记").transform.GetChild(0).name);
            }
            else if (!_gameProxy.isFromConnectCourse)
            {
                _gameType = _configProxy.GetCheckpointGameType(_lessonID);
                _lessonWords = _tableDataProxy.GetLessonWords(_lessonID);
            }
            else
            {
                _gameType = _gameProxy.GetCcourseGameType();
                _lessonWords = _gameProxy.CcourseWords();
            }
            // GetGiftType is async void, so Init continues before the icon load finishes.
            // giftType, toolSprite and flowerNum can therefore still change after Init returns.
            GetGiftType();
            if (_gameType == CheckpointGameType.开礼物4)
            {
                InitQuestionInfo();
            }
            else
            {
                GetOpenGiftTypes();
            }
        }

        /// <summary>
        /// Only acts for 开礼物4. It fills 8 slots by cycling through the lesson words and marks every
        /// type 其他; with words A, B and C the order is A, B, C, A, B, C, A, B.
        /// </summary>
        public void InitQuestionInfo()
        {
            var lessonWords = _lessonWords;
            if (_gameType == CheckpointGameType.开礼物4)
            {
                _targetCount = 8;
                _questionWords = new string[_targetCount];
                _answerQuestionTypes = new AnswerQuestionType[_targetCount];

                int startIndex = 0;
                int lessonWordsCount = lessonWords.Length;
                for (int i = 0; i < _questionWords.Length; i++)
                {
                    _questionWords[i] = lessonWords[startIndex];
                    _answerQuestionTypes[i] = AnswerQuestionType.其他;
                    // Wraps back to the first word once the last one has been used, so any
                    // non-empty word list fills all 8 slots.
                    startIndex = startIndex + 1 >= lessonWordsCount ? 0 : startIndex + 1;
                }
            }
        }
        /// <summary>
        /// 关卡找的后4个字是否有重复拼音
        /// </summary>
        /// <returns></returns>
        private bool CheckIsHaveSamePinyin()
        {
            // Returns true as soon as a pinyin turns up a second time, and false when all lesson
            // words have distinct pinyin. HandleTVSpecialCases uses it as a gate.
            WordLibrary[] wordLibrary = _tableDataProxy.GetWordsData(_lessonWords);

            List<string> pinyinList = new List<string>();
            for (int i = 0; i < wordLibrary.Length; i++)
            {
                string pinyin = wordLibrary[i].Pinyin;
                if (!pinyinList.Contains(pinyin))
                {
                    pinyinList.Add(pinyin);
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 开礼物获取道具
        /// </summary>
        public async void GetGiftType()
        {
            // A new GiftDraw is created on each call, replacing any earlier draw that GetPropName,
            // GetPropId and SaveData would otherwise read.
            _giftDraw = new GiftDraw();
            if (_isTest)
            {
                TestSetPropType();
            }
            else
            {
                // When the draw reports failure, the reward becomes 3 flowers regardless of what
                // currentGiftType held.
                bool isDrawSuccess = _giftDraw.BeginDrawGift(_lessonID);
                giftType = _giftDraw.currentGiftType;
                if (!isDrawSuccess)
                {
                    //小红花
                    giftType = GiftToolType.小红花;
                    _giftDraw.flowerSum = 3;
                }
                else
                {
                    if (!string.IsNullOrEmpty(_giftDraw.currentGiftStr))
                    {
                        // SuppressCancellationThrow yields a (cancelled, result) tuple, and Item2
                        // is the sprite; a cancelled load gives a null sprite, which leads to the
                        // flower fallback below.
                        toolSprite = (await _resourceUtility.LoadOpenGiftUseToolIcon(_giftDraw.currentGiftStr)
                                                           .SuppressCancellationThrow()).Item2;
                        // Returns when the proxy was destroyed during the await; flowerNum then
                        // keeps its earlier value.
                        if (Destroyed) return;
                        if (toolSprite == null)
                        {
                            XPI.Log.Info("抽到的道具图片不存在,替换成3朵小红花", Color.red);
                            {
                                giftType = GiftToolType.小红花;
                                _giftDraw.flowerSum = 3;
                            }
                        }
                    }
                    else
                    {
                        //小红花
                        giftType = GiftToolType.小红花;
                        _giftDraw.flowerSum = 3;
                    }
                }
                // Reached on every non-test branch after any fallback, so flowerNum matches the
                // flowerSum the draw will be saved with.
                flowerNum = _giftDraw.flowerSum;
            }

        }

        /// <summary>
        /// 测试关卡领取道具
        /// </summary>
        public async void TestSetPropType()
        {
            // Uses a fixed item ID for the test lesson. It writes the ID back into _giftDraw and
            // marks the draw as done, so GetPropName, GetPropId and SaveData behave as if a real
            // draw had happened.
            string currentGiftStr = "洗澡区_家具_浴缸";
            toolSprite = (await _resourceUtility.LoadOpenGiftUseToolIcon(currentGiftStr)
                                               .SuppressCancellationThrow()).Item2;
            if (Destroyed) return;
            giftType = GiftToolType.精灵之家道具;

            _giftDraw.currentGiftStr = currentGiftStr;
            _giftDraw.currentGiftType = giftType;
            // Copies flowerNum, which is 5 unless a caller changed it, into the draw.
            _giftDraw.flowerSum = flowerNum;
            _giftDraw.SetHasDraw(true);
        }

        public string GetPropName()
        {
            return _giftDraw.GetPropName();
        }

        public string GetPropId()
        {
            return _giftDraw.currentGiftStr;
        }

        public void SaveData()
        {
            // Passes the current draw and flowerNum to GameProxy; the draw must already exist,
            // which GetGiftType guarantees once Init has run.
            _gameProxy.GiftGameCheckpointFinish(_giftDraw, flowerNum, null);
        }

        /// <summary>
        /// 更新红花数量
        /// </summary>
        public void SaveFlowerData()
        {
            var storageGameProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>(StorageGameDataProxy.NAME);
            // Adds flowerNum through AddSpriteBall on the storage proxy, separately from SaveData.
            storageGameProxy.AddSpriteBall(flowerNum);

        }

        public int GetLessonID()
        {
            return _lessonID;
        }

        public CheckpointGameType GetGameType()
        {
            return _gameType;
        }

        /// <summary>
        /// 返回当前题目次数
        /// </summary>
        /// <returns></returns>
        public int GetCurrentCount()
        {
            return _currentCount;
        }

        /// <summary>
        /// 题目完成个数+1
        /// </summary>
        public void AddCurrentCount()
        {
            // Clamps at _targetCount: with a target of 8, a count of 8 stays 8.
            // GetCurrentQuestionType handles that end value by returning the last type.
            _currentCount++;
            //数组下标溢出问题
            _currentCount = _currentCount > _targetCount ? _targetCount : _currentCount;
        }

        /// <summary>
        /// 返回开礼物题目次数
        /// </summary>
        /// <returns></returns>
        public int GetTargetCount()
        {
            return _targetCount;
        }

        public bool CheckFinish()
        {
            // Reports finished once the count reaches _targetCount, which the question builders
            // set per game type, for example 8, 6 or 4.
            return _currentCount >= _targetCount;
        }
        public string GetCurrentWord(int index = -1)
        {
            // -1 selects the question at the current count; any other index is read directly from
            // _questionWords.
            if (index == -1) index = _currentCount;
            return _questionWords[index];
        }

        /// <summary>
        /// 是否解锁了道具（关卡游戏完成了）
        /// </summary>
        /// <returns></returns>
        public bool IsComplete()
        {
            // Reads this lesson's configured game type string, parses it to the enum and asks
            // storage whether that type has been completed. The local giftType hides the field of
            // the same name.
            var storageGameDataProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>(StorageGameDataProxy.NAME);
            CheckpointConfigData _configData = _configProxy.GetCheckpointGame(GetLessonID());
            CheckpointGameType giftType = (CheckpointGameType)Enum.Parse(typeof(CheckpointGameType),
                                                                         _configData.GameType);
            return storageGameDataProxy.CheckIsCompleteGameType(giftType);
        }

        /// <summary>
        /// 异步加载当前关卡所有与生字相关的音频资源
        /// </summary>
        public async UniTask LoadWordAudioClip()
        {
            // Recreates all three dictionaries on each call, then loads sequentially per lesson
            // word: one word clip for each distinct word, then one combined clip for a randomly
            // chosen term.
            _wordClipsDictionary = new Dictionary<string, AudioClip>();
            _termCombineClipsDictionary = new Dictionary<string, AudioClip>();
            _wordTermClipsDict = new Dictionary<string, string>();

            string[] lessonWords = GetLessonWords();
            var resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);

            // 加载生字音频
            for (int i = 0; i < lessonWords.Length; i++)
            {
                string word = lessonWords[i];
                if (!_wordClipsDictionary.ContainsKey(word))
                {
                    var wordAudio = (await resourceUtility.LoadWordAudio(word).SuppressCancellationThrow()).Item2;
                    // Stops early if the proxy is destroyed mid-load, leaving the dictionaries
                    // partly filled; lookups for missing words return null.
                    if (Destroyed) return;
                    _wordClipsDictionary.Add(word, wordAudio);
                }

                var term = GetRandomTerm(word);
                // TryAdd keeps the first term chosen for a word, so if the word repeats, its later
                // random term is only used for the combined key.
                _wordTermClipsDict.TryAdd(word, term);
                // The combined key is the term, then "的", then the word; GetTermCombineAudioClip
                // rebuilds the same key from the stored term.
                string termCombine = term + "的" + word;
                if (!_termCombineClipsDictionary.ContainsKey(termCombine))
                {
                    var termCombineAudio = (await resourceUtility.LoadWordCombineTermAudio(word, term).SuppressCancellationThrow()).Item2;
                    if (Destroyed) return;
                    _termCombineClipsDictionary.Add(termCombine, termCombineAudio);
                }
            }
        }

        public AudioClip GetWordAudioClip(string word)
        {
            // Returns null for words that were not loaded, which makes PlayWordAudio silently do
            // nothing.
            if (_wordClipsDictionary.TryGetValue(word, out AudioClip clip))
            {
                return clip;
            }
            return null;
        }

        public AudioClip GetTermCombineAudioClip(string word)
        {
            // Rebuilds the key with the term stored for the word, so it only matches entries that
            // LoadWordAudioClip created for that word.
            string term = GetTerm(word);
            if (_termCombineClipsDictionary.TryGetValue(term + "的" + word, out AudioClip clip))
            {
                return clip;
            }
            return null;
        }

        public void PlayWordAudio(string word)
        {
            var wordClip = GetWordAudioClip(word);
            if (wordClip == null)
            {
                return;
            }
            // Uses the clip's name as the play key and passes the clip itself.
            Audio.Voice.Play(wordClip.name, wordClip);
        }

        public void PlayTermCombineAudio(string word)
        {
            var clip = GetTermCombineAudioClip(word);
            if (clip == null)
            {
                return;
            }
            Audio.Voice.Play(clip.name, clip);
        }

        /// <summary>
        /// 开礼物主界面中图片按钮的声音
        /// </summary>
        public void TipsImageSwitch(bool enable, string word= null)
        {
            // Sends the notification with true and the word only when enabling during a 看图填词
            // question. Every other call sends it with no body.
            if (enable && GetCurrentQuestionType() == AnswerQuestionType.看图填词)
            {
                AppCore.Facade.SendNotification("opengiftcommoncmds_tips_image_button_switch", true, word);
                return;
            }
            AppCore.Facade.SendNotification("opengiftcommoncmds_tips_image_button_switch");
        }

        /// <summary>
        /// 得到Animaor中动画的长度
        /// </summary>
        /// <param name="clipName"></param>
        /// <param name="animator"></param>
        /// <returns></returns>
        public float GetClipLengthByName(string clipName, Animator animator)
        {
            if (animator == null || clipName == null)
                return 0;
            // Matches by substring and the first match wins, so "run" would also match a clip
            // named "run_fast". Returns 0 for null input or no match.
            AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
            for (int i = 0; i < clips.Length; i++)
            {
                if (clips[i].name.Contains(clipName))
                {
                    return clips[i].length;
                }
            }
            return 0;
        }

        /// <summary>
        /// Collects the parent position first when isContainParent is set, then the direct children
        /// in sibling order. Deeper descendants are not included.
        /// </summary>
        public List<Vector3> GetChildrenVectors(Transform tf, bool isLocalPos = false, bool isContainParent = false)
        {
            List<Vector3> vectors = new List<Vector3>();
            if (isContainParent)
            {
                if (isLocalPos)
                {
                    vectors.Add(tf.localPosition);
                }
                else 
                { 
                    vectors.Add(tf.position);
                }
            }
            if (tf.childCount > 0)
            {
                for (int i = 0; i < tf.childCount; i++)
                {
                    if (isLocalPos)
                    {
                        vectors.Add(tf.GetChild(i).localPosition);
                    }
                    else
                    {
                        vectors.Add(tf.GetChild(i).position);
                    }
                }
            }
            return vectors;
        }

        /// <summary>
        /// Shuffles the given array in place and returns it; because of params, separate arguments
        /// are packed into a new array first.
        /// </summary>
        public T[] OutOfOrder<T>(params T[] list)
        {
            if (list == null)
            {
                return list;
            }
            for (int i = 0; i < list.Length; i++)
            {
                // Random.Range with int bounds excludes the maximum, so index i swaps with a
                // position from 0 to i. For length 3 the ranges are {0}, {0,1} and {0,1,2}.
                int randomIndex = UnityEngine.Random.Range(0, i + 1);
                T temp = list[i];
                list[i] = list[randomIndex];
                list[randomIndex] = temp;
            }
            return list;
        }

        /// <summary>
        /// A plain read/write counter; nothing in this class changes it.
        /// </summary>
        public int StreakOfCorrectAnswers { get => _streakOfCorrectAnswers; set => _streakOfCorrectAnswers = value; }

        /// <summary>
        /// 获取开礼物道具
        /// </summary>
        private void GetOpenGiftTypes()
        {
            // The steps below run in a fixed order, and each later step may replace _targetCount,
            // _questionWords and _answerQuestionTypes. The last step that applies therefore wins,
            // and CheckQuestions runs last to downgrade types whose assets are missing.
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");

            ListExtension.OutOfOrder(_lessonWords);
            InitializeQuestionWords();
            HandleSpecialGameTypes();
            HandleFreeLessonCases();
            HandleTVSpecialCases();
            CheckQuestions();
        }

        private void InitializeQuestionWords()
        {
            // Each lesson word is asked twice in a row: words A and B give A, A, B, B and a target
            // of 4.
            int questionCount = _lessonWords.Length * 2;
            _targetCount = questionCount;
            _questionWords = new string[questionCount];

            for (int i = 0; i < _lessonWords.Length; i++)
            {
                _questionWords[i * 2] = _lessonWords[i];
                _questionWords[i * 2 + 1] = _lessonWords[i];
            }

            InitializeQuestionTypes();
        }

        private void InitializeQuestionTypes()
        {
            // This eight-entry pattern is cut short for fewer questions; four questions get 象形字,
            // 看图填词, 听音辨字 and 听音填词. With more than eight questions, the extra entries keep the
            // enum's default value.
            AnswerQuestionType[] types = {
                AnswerQuestionType.象形字,
                AnswerQuestionType.看图填词,
                AnswerQuestionType.听音辨字,
                AnswerQuestionType.听音填词,
                AnswerQuestionType.象形字,
                AnswerQuestionType.看图填词,
                AnswerQuestionType.听音辨字,
                AnswerQuestionType.听音填词
            };

            _answerQuestionTypes = new AnswerQuestionType[_targetCount];

            for (int i = 0; i < _targetCount && i < types.Length; i++)
            {
                _answerQuestionTypes[i] = types[i];
            }
        }

        /// <summary>
        /// Only 开礼物6 passes IsGiftBoxGameType. It sets 6 questions spread over the words; with 3
        /// words the order is A, A, B, B, C, C. Word counts outside 2 to 4 keep the earlier
        /// _questionWords.
        /// </summary>
        private void HandleSpecialGameTypes()
        {
            if (!IsGiftBoxGameType()) return;

            _targetCount = 6;
            switch (_lessonWords.Length)
            {
                case 2:
                    _questionWords = new[] { _lessonWords[0], _lessonWords[0], _lessonWords[0], _lessonWords[1], _lessonWords[1], _lessonWords[1] };
                    break;
                case 3:
                    _questionWords = new[] { _lessonWords[0], _lessonWords[0], _lessonWords[1], _lessonWords[1], _lessonWords[2], _lessonWords[2] };
                    break;
                case 4:
                    _questionWords = new[] { _lessonWords[0], _lessonWords[0], _lessonWords[1], _lessonWords[1], _lessonWords[2], _lessonWords[3] };
                    break;
            }

            // Reapplies the type pattern with the new target of 6, replacing the types set for the
            // doubled list.
            InitializeQuestionTypes();
        }

        private void HandleFreeLessonCases()
        {
            // Applies only to free lessons that did not come from the connected course.
            if (!CheckIsFreeLesson() || _gameProxy.isFromConnectCourse) return;

            if (_gameType == CheckpointGameType.开礼物3)
            {
                HandleGift3Case();
            }
            else if (_gameType == CheckpointGameType.开礼物9)
            {
                HandleGift9Case();
            }
        }

        /// <summary>
        /// 4 questions, all 看图识字; with 3 words the order is A, A, B, C, and with 2 words it is A,
        /// A, B, B.
        /// </summary>
        private void HandleGift3Case()
        {
            _targetCount = 4;
            int lessonWordsCount = _lessonWords.Length;
            switch (lessonWordsCount)
            {
                case 2:
                    _questionWords = new string[] { _lessonWords[0], _lessonWords[0], _lessonWords[1], _lessonWords[1] };
                    break;
                case 3:
                    _questionWords = new string[] { _lessonWords[0], _lessonWords[0], _lessonWords[1], _lessonWords[2] };
                    break;
                case 4:
                    _questionWords = new string[] { _lessonWords[0], _lessonWords[1], _lessonWords[2], _lessonWords[3] };
                    break;
            }

            _answerQuestionTypes = new AnswerQuestionType[_targetCount];
            for (int i = 0; i < _targetCount; i++)
            {
                _answerQuestionTypes[i] = AnswerQuestionType.看图识字;
            }
        }

        /// <summary>
        /// 4 questions, all 听音辨字; with 3 words the first word is repeated at the end, giving A, B,
        /// C, A.
        /// </summary>
        private void HandleGift9Case()
        {
            _targetCount = 4;
            int lessonWordsCount = _lessonWords.Length;
            switch (lessonWordsCount)
            {
                case 2:
                    _questionWords = new string[] { _lessonWords[0], _lessonWords[0], _lessonWords[1], _lessonWords[1] };
                    break;
                case 3:
                    _questionWords = new string[] { _lessonWords[0], _lessonWords[1], _lessonWords[2], _lessonWords[0] };
                    break;
                case 4:
                    _questionWords = new string[] { _lessonWords[0], _lessonWords[1], _lessonWords[2], _lessonWords[3] };
                    break;
            }

            _answerQuestionTypes = new AnswerQuestionType[_targetCount];
            for (int i = 0; i < _targetCount; i++)
            {
                _answerQuestionTypes[i] = AnswerQuestionType.听音辨字;
            }
        }

        private void HandleTVSpecialCases()
        {
            // Applies only on TV and only when at least two lesson words share a pinyin. It runs
            // after the free-lesson step, so it can override that step.
            if (!ChineseCharacterUtility.IsTV() || !CheckIsHaveSamePinyin()) return;

            if (_gameType == CheckpointGameType.开礼物6)
            {
                HandleTVGift6Case();
            }
            else if (_gameType == CheckpointGameType.开礼物5)
            {
                HandleTVGift5Case();
            }
        }

        /// <summary>
        /// 6 questions, all 听音组词, with the same word spread as HandleSpecialGameTypes.
        /// </summary>
        private void HandleTVGift6Case()
        {
            _targetCount = 6;
            int lessonWordsCount = _lessonWords.Length;
            switch (lessonWordsCount)
            {
                case 2:
                    _questionWords = new string[] { _lessonWords[0], _lessonWords[0], _lessonWords[0], _lessonWords[1], _lessonWords[1], _lessonWords[1] };
                    break;
                case 3:
                    _questionWords = new string[] { _lessonWords[0], _lessonWords[0], _lessonWords[1], _lessonWords[1], _lessonWords[2], _lessonWords[2] };
                    break;
                case 4:
                    _questionWords = new string[] { _lessonWords[0], _lessonWords[0], _lessonWords[1], _lessonWords[1], _lessonWords[2], _lessonWords[3] };
                    break;
            }

            _answerQuestionTypes = new AnswerQuestionType[_targetCount];
            for (int i = 0; i < _targetCount; i++)
            {
                _answerQuestionTypes[i] = AnswerQuestionType.听音组词;
            }
        }

        /// <summary>
        /// 4 questions, all 听音组词, with the same word spread as HandleGift3Case.
        /// </summary>
        private void HandleTVGift5Case()
        {
            _targetCount = 4;
            int lessonWordsCount = _lessonWords.Length;
            switch (lessonWordsCount)
            {
                case 2:
                    _questionWords = new string[] { _lessonWords[0], _lessonWords[0], _lessonWords[1], _lessonWords[1] };
                    break;
                case 3:
                    _questionWords = new string[] { _lessonWords[0], _lessonWords[0], _lessonWords[1], _lessonWords[2] };
                    break;
                case 4:
                    _questionWords = new string[] { _lessonWords[0], _lessonWords[1], _lessonWords[2], _lessonWords[3] };
                    break;
            }

            _answerQuestionTypes = new AnswerQuestionType[_targetCount];
            for (int i = 0; i < _targetCount; i++)
            {
                _answerQuestionTypes[i] = AnswerQuestionType.听音组词;
            }
        }

        private bool IsGiftBoxGameType()
        {
            return _gameType == CheckpointGameType.开礼物6;
        }

        /// <summary>
        /// First pass: a 看图填词 question whose word's lesson lacks a picture becomes 听音填词. Second
        /// pass: a 象形字 question on a word that is not a pictogram becomes 听音辨字. Both passes index
        /// _answerQuestionTypes by the position in _questionWords.
        /// </summary>
        private void CheckQuestions()
        {
            for (int i = 0; i < _questionWords.Length; i++)
            {
                var lessonId = GetWordToLessonID(_questionWords[i]);
                if (!HasImage(lessonId) && _answerQuestionTypes[i] == AnswerQuestionType.看图填词)
                {
                    XPI.Log.Warning(_questionWords[i] + "字不存在看图填词图片,题型替换为听音填词");
                    _answerQuestionTypes[i] = AnswerQuestionType.听音填词;
                }
            }
            for (int i = 0; i < _questionWords.Length; i++)
            {
                if (_answerQuestionTypes[i] == AnswerQuestionType.象形字 && !IsPictogram(_questionWords[i]))
                {
                    XPI.Log.Warning(_questionWords[i] + "字不存在象形字图片,题型替换为听音辨字");
                    _answerQuestionTypes[i] = AnswerQuestionType.听音辨字;
                }
            }
        }

        /// <summary>
        /// 获取字所在的lesonID
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        private int GetWordToLessonID(string word)
        {
            // Looks up the word's library row by the word itself and returns the lesson the word
            // belongs to; HasImage then judges that lesson, not the current one.
            WordLibrary wordLibrary = Finder.Get<WordLibrary>(word);
            return wordLibrary.Lesson;
        }

        /// <summary>
        /// 判断生字是否有看图填词图片
        /// </summary>
        /// <param name="lessonId"></param>
        /// <returns></returns>
        private bool HasImage(int lessonId)
        {
            // True only when GameProxy reports a feedback prop for the lesson and the lesson's
            // learn type is not 拼图.
            var type = _configProxy.GetLearnType(lessonId);
            return AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).IsLessonWithFeedbackProp(lessonId)
                && type != LearnType.拼图;
        }

        /// <summary>
        /// 判断生字是有有象行字图片
        /// </summary>
        /// <param name="lessonId"></param>
        /// <returns></returns>
        private bool IsPictogram(string word)
        {
            return _tableDataProxy.GetisXiangXing(word);
        }

        public async UniTask<Sprite> GetTermSprite(string word, string term)
        {
            // Builds the folder name from the first character's code as four uppercase hex digits,
            // then lowercases it; for example U+4EBA becomes "z_0x4eba_addition".
            var fontRoot = string.Format("z_0x{0:X4}_addition", (int)word[0]).ToLower();

            // 加载词资源目录
            await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                             .LoadSegmentCatalog(fontRoot, ProjectID.CharacterLearning).SuppressCancellationThrow();

            // The catalog load above has to finish first so that this segment path can be
            // resolved.
            var (isCanceled, res) = await AppCore.Res.LoadAsync<Sprite>($"{fontRoot}.seg/normal/ui/{term}.png", Token).AsUniTask().SuppressCancellationThrow();
            if (!isCanceled && res != null && res.IsLoaded)
            {
                return res.Result;
            }
            else
            {
                // On cancellation or a failed load, it returns a sprite on a new 1x1 texture with
                // a centred pivot instead of null.
                Texture2D newTexture = new Texture2D(1, 1);
                Sprite newSprite = Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height), new Vector2(0.5f, 0.5f));
                return newSprite;
            }
        }

        public string GetCurrentWordPinYin(string word)
        {
            var data = _tableDataProxy.GetWordData(word);
            return data.Pinyin;
        }


        private string GetRandomTerm(string word)
        {
            // Picks randomly between the first two terms, or takes the only one. Accessing
            // terms[0] throws when the word has no terms.
            var terms = GetWordData(word).Terms;
            //乱序
            string[] listTerms;
            if (terms.Length >= 2)
            {
                listTerms = new string[] { terms[0], terms[1] };
                ListExtension.OutOfOrder(listTerms);
            }
            else
            {
                listTerms = new string[] { terms[0] };
            }
            string term = listTerms[0];
            //判断获取的随机组词是否超过2个字，如果超过就使用第二个
            if (term.Length > 2)
            {
                ListExtension.OutOfOrder(listTerms);
                for (int i = 0; i < listTerms.Length; i++)
                {
                    term = listTerms[i];
                    if (term.Length <= 2)
                    {
                        break;
                    }
                }
            }
            return term;
        }

        public string GetTerm(string word)
        {
            // Returns the term stored by LoadWordAudioClip, or null when the word was not loaded.
            if (_wordTermClipsDict.TryGetValue(word, out string name))
            {
                return name;
            }
            return null;
        }

        public string[] GetTermPinyins(string word, string term)
        {
           return _tableDataProxy.GetTermPinyins(word, term);
        }

        public WordLibrary GetWordData(string word)
        {
            return _tableDataProxy.GetWordData(word);
        }

        public List<string> GetErrorOptionWords(string rightWord, int length = 4, bool isNeedRemoveRight = true)
        {
            // Connected-course lessons take distractors from the course word pool, excluding this
            // lesson's words; other lessons use the DrawWord selection.
            if (_gameProxy.isFromConnectCourse)
            {
                return GetErrorOpitionWordsFromConnectCourse(rightWord, _lessonWords.ToList(), length,
                                                             isNeedRemoveRight);
            }
            List<string> wordList = _drawWord.GetSelectedWordsBy5Recent(rightWord, length, true);
            // With the default length of 4, removing the right word usually leaves 3 distractors.
            if (isNeedRemoveRight) wordList.Remove(rightWord);
            return wordList;
        }
    
        /// <summary>
        /// 获取联网课程干扰项
        /// </summary>
        /// <param name="rightWord"></param>
        /// <param name="length"></param>
        /// <param name="isNeedRemoveRight"></param>
        /// <returns></returns>
        public List<string> GetErrorOpitionWordsFromConnectCourse(string rightWord, List<string> learnWords, int length = 4, bool isNeedRemoveRight = true)
        {
            if (_courseAllString == null || _courseAllString.Count == 0)
            {
                // Cached after the first fill, so later calls reuse the same pool of the course
                // data row keyed 21.
                _courseAllString = Finder.Get<ConnectingCoursesData>(21).Word.ToList();
            }
            //除去已经学过的字
            List<string> allWordList =  _courseAllString.Except(learnWords).ToList();
            //打乱
            allWordList.Shuffle();
            List<string> wordList = allWordList.Take(length).ToList();
            // Overwrites the first taken word with the answer. When rightWord is in learnWords, it
            // was excluded above and so appears only at this slot.
            wordList[0] = rightWord;
            //再打乱一次然后去除自身
            wordList.Shuffle();
            // Removes the answer only after the second shuffle; with length 4 the result holds the
            // three remaining words.
            if (isNeedRemoveRight) wordList.Remove(rightWord);
            return wordList;
        }

        
        public string[] GetLessonWords()
        {
            return _lessonWords;
        }

        public string[] GetQuestionWords()
        {
            return _questionWords;
        }

        public AnswerQuestionType GetCurrentQuestionType()
        {
            // Once the count moves past the last index, for example after the final
            // AddCurrentCount, it keeps returning the last type; ^1 indexes from the end.
            if (_currentCount > _answerQuestionTypes.Length - 1)
            {
                return _answerQuestionTypes[^1];
            }
            return _answerQuestionTypes[_currentCount];
        }

        public bool CheckIsFreeLesson()
        {
            // The test lesson, which is set to 1, counts as free whenever FreeMaxLesson is at
            // least 1.
            return _lessonID <= FreeMaxLesson;
        }

        //开礼物埋点
        //////////////////////////////////////////////////////////

        /// <summary>
        /// 开礼物埋点 开礼物主界面进入
        /// </summary>
        /// <param name="answerQuestionType"></param>
        public void OpenGiftMainReviewEnter(AnswerQuestionType answerQuestionType)
        {
            //查看是否是第一次答题 是 发送开礼物主界面进入埋点
            if (_isFirstAnswerRight != 0) return;
                // Sends the enter event only while no answer has been recorded for the current
                // question, so it is not repeated after the first attempt.
                _openGiftSharjah.SendMainreviewEnter(_lessonID, answerQuestionType);
        }

        /// <summary>
        /// 开礼物答题埋点 发送埋点后清除本题第一次答题状态
        /// </summary>
        /// <param name="answerQuestionType"></param>
        public void OpenGiftMainReviewOver(AnswerQuestionType answerQuestionType)
        {
            // Reports true only when state 1 was recorded; both a wrong first answer (2) and no
            // answer (0) report false. It then resets the state so the next question starts fresh.
            _openGiftSharjah.SendMainreviewOver(_lessonID, _isFirstAnswerRight == 1, answerQuestionType);
            _isFirstAnswerRight = 0;
        }

        /// <summary>
        /// 设置开礼物本题是否首次答对
        /// </summary>
        /// <param name="right"></param>
        public void SetQuestionAnswerState(bool right)
        {
            // Records only the first answer of each question; later answers leave the state alone
            // until OpenGiftMainReviewOver resets it.
            if (_isFirstAnswerRight == 0)
            {
                if (right)
                    _isFirstAnswerRight = 1;
                else
                    _isFirstAnswerRight = 2;
            }
        }

        public void SetCurrentQuest(AnswerQuestionType quest)
        {
            _currentQuest = quest;
        }

        public AnswerQuestionType GetCurrentQuest()
        {
          return  _currentQuest ;
        }

        /// <summary>
        /// 答题结果处理
        /// </summary>
        /// <param name="type"></param>
        public void OpenGiftAnswerData(AnswerResultType type)
        {
            // Records the first-answer state. A forced pass also sends the over event right away,
            // using the question type last given to SetCurrentQuest.
            SetQuestionAnswerState(type == AnswerResultType.答对);
            if (type == AnswerResultType.强制通过)//如果是强制通过发送本次埋点
                OpenGiftMainReviewOver(_currentQuest);
        }
    }
}
