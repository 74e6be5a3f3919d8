/*
 * Runs one old-word review session of six questions, entered either from the normal review
 * entrance or from AR word cards. On registration it reads the selected words, the game type and
 * the entrance from OldWordReviewCommonProxy. It then builds a question type and a word for each
 * slot, in an order where each step reads what the step before it produced. During play, callers
 * read the current type and word by CompleteCount, report wrong answers, advance the count and
 * check for the end, and the settlement step turns the results into flowers and a settlement
 * window. It also keeps a streak of correct answers, loads word audio for AR play and converts
 * positions between the main camera and the UI camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using XPI;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    /// <summary>
    /// Session state for one review run: parallel per-slot arrays of question type, answer word and
    /// result, all indexed by CompleteCount, plus a per-distinct-word result kept in the settlement
    /// data.
    /// </summary>
    public class OldWordReviewProxy : BaseProxy
    {
        public const string NAME = "OldWordReviewProxy";

        public OldWordReviewProxy() : base(NAME)
        {
        }

        /// <summary>
        /// Starts as 旧字复习 but Init overwrites it with the entrance stored in
        /// OldWordReviewCommonProxy.
        /// </summary>
        private EntranceType entranceType = EntranceType.旧字复习;
        public EntranceType EntranceType => entranceType;
        private CancellationTokenSource _tokenSource;

        /// <summary>
        /// These three arrays are parallel and all hold QuestionCount entries once Init finishes:
        /// slot i has a type, a word and a right-or-wrong flag.
        /// </summary>
        private AnswerQuestionType[] _answerQuestionTypes;
        private string[] _rightWords;
        /// <summary>
        /// Holds the words handed over by OldWordReviewCommonProxy; the AR branch of GetRightWords
        /// cycles through it, and CheckIsHaveSamePinyin and GetUnitWords read it.
        /// </summary>
        private string[] _selectWords;
        private bool[] _isAnswerRight;
        private SharjahEventProxy _sharjahEventProxy;
        private StorageGuideDataProxy _storageGuideDataProxy;
        private Download.SegmentDownloadProxy _assetProxy;
        private TableDataProxy _tableDataProxy;

        protected override void OnRegistered()
        {
            // Init is not awaited, so registration returns as soon as Init reaches its first real
            // await inside FilterQuestion.
            Init();
        }

        private CancellationToken Token => default;

        /// <summary>
        /// Call order matters. QuestionCount must be set before GetRightWords, whose AR branch
        /// stops at that count. GetRightWords fills the pictographic and image word lists that
        /// SetAnswerQuestionTypes reads. InitWordData sizes the words from those types. SetAnswer
        /// and InitSettlementData then size their arrays from the words. For non-AR entry,
        /// SetAnswer, InitSettlementData and the audio load run only after every awaited catalog
        /// check in FilterQuestion has finished, so the result arrays are still null until then.
        /// </summary>
        private async UniTaskVoid Init()
        {
            this._drawWord = new DrawWord();
            OldWordReviewCommonProxy commonProxy =
                AppCore.Facade.GetProxy<OldWordReviewCommonProxy>("OldWordReviewCommonProxy");
            _gameType = commonProxy.GameType;
            entranceType = commonProxy.EntranceType;
            // Cached once, because most branches below and in the play methods switch between AR
            // and normal behaviour on this flag.
            _isAR = EntranceType.Equals(EntranceType.AR字卡);
            this._storageGuideDataProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy");
            this._sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            this._tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            this._assetProxy = AppCore.Facade.GetProxy<Download.SegmentDownloadProxy>("SegmentDownloadProxy");
            // Fixed at six; every per-slot array and the settlement sum use this value.
            QuestionCount = 6;
            SceneEnter();
            GetRightWords();
            SetAnswerQuestionTypes();
            // For AR entry GetRightWords has already filled _rightWords, so the word assignment
            // and image filtering are skipped.
            if (EntranceType != EntranceType.AR字卡)
            {
                InitWordData();
                await FilterQuestion();
            }

            SetAnswer();
            InitSettlementData();
            LoadWordAudioClip();
            // Resets the streak of correct answers that TipsImageSwitch counts.
            AnswerRightCount = 0;
        }

        protected override void OnRemoved()
        {
            // Cancelled only when it exists and is not already cancelled, then disposed; the
            // pending like-celebration tween is killed so its callback cannot send a notification
            // after removal.
            if (_tokenSource != null && !_tokenSource.IsCancellationRequested)
            {
                _tokenSource.Cancel();
            }

            this._tokenSource?.Dispose();
            this._delayTween?.Kill();
        }

        //总的题目数；
        public int QuestionCount { get; private set; }

        //完成的数目
        public int CompleteCount { get; private set; }

        public int AnswerRightCount { get; private set; }

        private Tween _delayTween;

        private OldWordGameType _gameType;


        //是否开启过引导;
        public bool IsOldWordReviewTreadMonsterEd
        {
            get => this._storageGuideDataProxy.IsOldWordReviewTreadMonsterEd;
            set => this._storageGuideDataProxy.IsOldWordReviewTreadMonsterEd = value;
        }

        //是否开启过引导;
        public bool IsOldWordReviewAvoidBearsEd
        {
            get => this._storageGuideDataProxy.IsOldWordReviewAvoidBearsEd;
            set => this._storageGuideDataProxy.IsOldWordReviewAvoidBearsEd = value;
        }

        private SettlementData _settlementData;
        /// <summary>
        /// Must be set through SetCamera before the settlement photo or any of the position
        /// conversions run, since they use it.
        /// </summary>
        private Camera _mainCamera;

        public bool CheckIsAREnter()
        {
            return _isAR;
        }


        /// <summary>
        /// Question types were already built from the game type during Init, so changing it here
        /// does not rebuild them; it only affects later event names and guide flags.
        /// </summary>
        public void SetGameType(OldWordGameType type)
        {
            this._gameType = type;
        }

        public void SetCamera(Camera camera)
        {
            this._mainCamera = camera;
        }

        /// <summary>
        /// Every entrance sends the common enter event with the game type name; only AR entry also
        /// sends the review-entry event.
        /// </summary>
        private void SceneEnter()
        {
            _sharjahEventProxy.SendEnterCommonGame(SharjahEventProxy.ModuleType.旧字复习, _gameType.ToString());
            switch (EntranceType)
            {
                case EntranceType.AR字卡:
                    _sharjahEventProxy.SendReviewModuleEntry(SharjahEventProxy.ReviewEnter.AR字卡);
                    break;
                default:
                    return;
            }
        }

        //游戏结束存储数据
        public void Save()
        {
            this._storageGuideDataProxy.Save();
        }

        /// <summary>
        /// Reports the session as left early (退出); ShowSettlementOnOldReview reports 完成 instead.
        /// </summary>
        public void SceneExit()
        {
            _sharjahEventProxy.SendFinishCommonGame(SharjahEventProxy.ModuleType.旧字复习, _gameType.ToString(),
                SharjahEventProxy.FinishInfo.退出);
        }

        /// <summary>
        /// Collapses the slot words into distinct words in first-seen order, each starting as
        /// right. For example, slot words a, b, a, c, b, a give words a, b, c, three true flags and
        /// a sum of 6. The id counter equals the number of distinct words and sizes isRights.
        /// </summary>
        private void InitSettlementData()
        {
            List<string> list = new List<string>();
            int id = 0;
            foreach (var word in _rightWords)
            {
                if (!list.Contains(word))
                {
                    list.Add(word);
                    id++;
                }
            }

            _settlementData = new SettlementData
            {
                words = list.ToArray(),
                sum = QuestionCount
            };
            // 大地图 and every other non-AR entrance share the 旧字复习 share type.
            switch (EntranceType)
            {
                case EntranceType.AR字卡:
                    _settlementData.shareType = ShareType.AR字卡;
                    break;
                case EntranceType.大地图:
                    _settlementData.shareType = ShareType.旧字复习;
                    break;
                default:
                    _settlementData.shareType = ShareType.旧字复习;
                    break;
            }

            bool[] isRights = new bool[id];
            for (int i = 0; i < id; i++)
            {
                isRights[i] = true;
            }

            _settlementData.isRights = isRights;
        }

        /// <summary>
        /// Builds the final settlement, awards flowers and opens the settlement window; async void,
        /// so callers cannot await it.
        /// </summary>
        public async void ShowSettlementOnOldReview()
        {
            var settId = _settlementData;
            int rightCount = 0;
            foreach (bool right in _isAnswerRight)
            {
                if (right)
                {
                    rightCount++;
                }
            }


            // AR sessions always count every question as right; normal sessions count the true
            // flags, so two wrong answers out of six give 4.
            settId.rightCount = _isAR ? QuestionCount : rightCount;
            //AR字卡回答正确从服务器计算需要的答对题目数目，这里无论答对打错都传true;
            if (_isAR)
            {
                for (int i = 0; i < _settlementData.isRights.Length; i++)
                {
                    _settlementData.isRights[i] = true;
                }
            }

            var storageGameData = AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
            // The balance is read before AddSpriteBall, so oriFlowers holds the count before this
            // session's reward.
            settId.oriFlowers = storageGameData.SpriteBall;
            settId.flowerSum =
                AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy")
                    .GetFlowers(settId.rightCount, settId.sum);
            if (settId.flowerSum > 0)
            {
                storageGameData.AddSpriteBall(settId.flowerSum,true);
            }

            // Only the normal 旧字复习 entrance marks the review as finished in extension storage.
            if (EntranceType == EntranceType.旧字复习)
            {
                //保存完成旧字复习状态；
                AppCore.Facade.GetProxy<StorageExtensionDataProxy>("StorageExtensionDataProxy")
                    .FinishOldWordReview();
            }


            _sharjahEventProxy.SendFinishCommonGame(SharjahEventProxy.ModuleType.旧字复习, _gameType.ToString(),
                SharjahEventProxy.FinishInfo.完成);
            // All sound, music and voice channels are stopped before the settlement opens.
            Audio.Sound.StopAll();
            Audio.Bgm.StopAll();
            Audio.Voice.StopAll();

            if (_isAR)
            {
                AppCore.UI.Close(Main.UIs.WndQuestionPanelAR);
            }

            // The waiting UI is shown while the scene photo is taken and the settlement window
            // loads; a cancelled show is swallowed, so the waiting UI is still closed and the main
            // camera is still disabled.
            SendNotification("appcmd_open_waiting_ui");
            Sprite photo = ChineseCharacterUtility.TakeScenePhoto(_mainCamera, "旧字复习");
            await AppCore.UI.ShowAsync(Main.UIs.WndAllSettlement, new object[] { settId, photo }).SuppressCancellationThrow();
            SendNotification("appcmd_close_waiting_ui");
            _mainCamera.enabled = false;
        }

        /// <summary>
        /// Every slot starts as right; CurrentWordAnswerError flips the slot at CompleteCount to
        /// false.
        /// </summary>
        private void SetAnswer()
        {
            int count = _rightWords.Length;
            _isAnswerRight = new bool[count];
            for (int i = 0; i < count; i++)
            {
                _isAnswerRight[i] = true; //可能没有指定的类型不每次都会动态添加可答对的数目；
            }
        }

        /// <summary>
        /// For AR entry the answer words come straight from the selected words; for normal entry
        /// this only sorts the selected words into the pictographic and image lists that the type
        /// and word steps use.
        /// </summary>
        private void GetRightWords()
        {
            if (EntranceType == EntranceType.AR字卡)
            {
                _selectWords = AppCore.Facade.GetProxy<OldWordReviewCommonProxy>("OldWordReviewCommonProxy").SelectWords;
                //打乱_selectWords;
                var smallIndexes = _selectWords;
                smallIndexes.OutOfOrder();
                List<string> list = new List<string>();
                int count = 0;
                // Cycles through the selected words, repeating from the start until QuestionCount
                // words are taken. For example, four words w1 to w4 give w1, w2, w3, w4, w1, w2.
                while (true)
                {
                    foreach (var word in smallIndexes)
                    {
                        list.Add(word);

                        count++;

                        if (count >= QuestionCount)
                        {
                            this._rightWords = list.ToArray();

                            return;
                        }
                    }
                }
            }

            _selectWords = AppCore.Facade.GetProxy<OldWordReviewCommonProxy>("OldWordReviewCommonProxy").SelectWords;
            //打乱_selectWords;
            _selectWords.OutOfOrder();
            //暂时要求这里必须为6个,，不够的再填充；目前给出一种方案，如果字数不够则直接随便拿字丰富题目数量
            _wordsWithImagesList = new List<string>();
            _xiangxingWordList = new List<string>();
            for (var index = 0; index < _selectWords.Length; index++)
            {
                // A word is added at most once to each list, even if it appears more than once
                // among the selected words.
                if (_tableDataProxy.GetisXiangXing(_selectWords[index]) && !_xiangxingWordList.Contains(_selectWords[index]))
                {
                    _xiangxingWordList.Add(_selectWords[index]);
                }

                // Image eligibility is judged by the word's lesson id, through HasImage.
                int id = _tableDataProxy.GetLessonId(_selectWords[index]);
                if (HasImage(id) && !_wordsWithImagesList.Contains(_selectWords[index]))
                {
                    _wordsWithImagesList.Add(_selectWords[index]);
                }
            }
        }

        /// <summary>
        /// A lesson counts as having an image only if GameProxy reports a feedback prop for it and
        /// its learn type is not 拼图.
        /// </summary>
        private bool HasImage(int lessonId)
        {
            ConfigProxy config = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            var hasImage = AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsLessonWithFeedbackProp(lessonId);
            return hasImage && config.GetLearnType(lessonId) != CharacterLearning.LearnStep.LearnType.拼图;
        }

        /// <summary>
        /// Builds a base pattern of types, repeats it until there are at least QuestionCount
        /// entries and keeps the first QuestionCount. A two-type AR base becomes A, B, A, B, A, B,
        /// and a three-type base is taken twice.
        /// </summary>
        private void SetAnswerQuestionTypes()
        {
            AnswerQuestionType[] baseType;
            if (EntranceType == EntranceType.AR字卡)
            {
                // When two selected words share a pinyin, AR sessions drop 听音辨字; with exactly two
                // words the pattern holds one 听音组词 and two 看图识字.
                if (CheckIsHaveSamePinyin())
                {
                    if (_selectWords.Length == 2)
                    {
                        baseType = new[]
                        {
                            AnswerQuestionType.听音组词, AnswerQuestionType.看图识字, AnswerQuestionType.看图识字
                        };
                    }
                    else
                    {
                        baseType = new[] { AnswerQuestionType.听音组词, AnswerQuestionType.看图识字 };
                    }
                }
                else
                {
                    baseType = new[]
                    {
                        AnswerQuestionType.听音辨字, AnswerQuestionType.听音组词, AnswerQuestionType.看图识字
                    };
                }
            }
            else
            {
                // The listening pool starts with three types in random order; 象形字 is removed when
                // no selected word is pictographic, leaving two.
                var oldWordTypes = new List<AnswerQuestionType>()
                {
                    AnswerQuestionType.象形字, AnswerQuestionType.听音辫字判断, AnswerQuestionType.听音辨字
                };
                oldWordTypes.OutOfOrder();
                if (_xiangxingWordList.Count < 1)
                {
                    oldWordTypes.Remove(AnswerQuestionType.象形字);
                }

                // The image pool starts with two types; 看图填词 is removed when no selected word has
                // an image, leaving only 听音填词.
                var wordWithImage = new List<AnswerQuestionType>()
                    { AnswerQuestionType.看图填词, AnswerQuestionType.听音填词 };
                wordWithImage.OutOfOrder();
                if (_wordsWithImagesList.Count < 1)
                {
                    wordWithImage.Remove(AnswerQuestionType.看图填词);
                }

                // Slots alternate between the two pools as 0, 2, 4 from the listening pool and 1,
                // 3, 5 from the image pool. The 爬梯踩怪 game fixes slots 0 and 2 to 听音辨字 and 听音辫字判断.
                // When a pool is short, slot 3 reuses image entry 0 and slot 4 draws at random;
                // slot 5 always draws at random. Random.Range with int bounds excludes the upper
                // bound, so each draw is a valid index.
                baseType = new[]
                {
                    this._gameType == OldWordGameType.爬梯踩怪
                        ? AnswerQuestionType.听音辨字
                        : oldWordTypes[0],
                    wordWithImage[0],
                    this._gameType == OldWordGameType.爬梯踩怪
                        ? AnswerQuestionType.听音辫字判断
                        : oldWordTypes[1],
                    wordWithImage.Count > 1 ? wordWithImage[1] : wordWithImage[0],
                    oldWordTypes.Count > 2 ? oldWordTypes[2] : oldWordTypes[Random.Range(0, oldWordTypes.Count)],
                    wordWithImage[Random.Range(0, wordWithImage.Count)]
                };
            }

            List<AnswerQuestionType> tmpAnswerQuestionTypeList = new List<AnswerQuestionType>();
            // The non-AR base already has six entries, so this loop adds it only once there.
            while (tmpAnswerQuestionTypeList.Count < QuestionCount)
            {
                tmpAnswerQuestionTypeList.AddRange(baseType);
            }

            //暂时要求这里必须为6个,，不够的再填充
            _answerQuestionTypes = new AnswerQuestionType[QuestionCount];
            for (int i = 0; i < QuestionCount; i++)
            {
                _answerQuestionTypes[i] = tmpAnswerQuestionTypeList[i];
            }
        }

        //由于已经不再从配置加载来规定字卡数量，因此过滤掉尾部多余的题型，（主要过滤象形字和看图填词两种图片要求强的题型）
        private async UniTask FilterQuestion()
        {
            // Each image-based slot falls back to its listening equivalent in three cases. The
            // slot index has no question word at the same position. That word's asset segment
            // still needs downloading. Or its catalog fails to load or is cancelled.
            for (int i = 0; i < _answerQuestionTypes.Length; i++)
            {
                if (_answerQuestionTypes[i] == AnswerQuestionType.看图填词 ||
                    _answerQuestionTypes[i] == AnswerQuestionType.看图选词)
                {
                    // The lambda reads i when it is invoked, and every call below runs before the
                    // loop moves on, so it always rewrites the slot being checked: 看图填词 becomes
                    // 听音填词 and 看图选词 becomes 听音组词.
                    System.Action callBack =
                        () => _answerQuestionTypes[i] = _answerQuestionTypes[i] == AnswerQuestionType.看图填词
                            ? AnswerQuestionType.听音填词
                            : AnswerQuestionType.听音组词;
                    if (i >= _rightWords.Length)
                    {
                        callBack?.Invoke();
                        continue;
                    }

                    string word = _rightWords[i];

                    // The segment name is built from the first character's UTF-16 code as four
                    // uppercase hex digits and then lowercased; a character with code 0x4E00 gives
                    // z_0x4e00_addition.
                    var wordPath = $"z_0x{(int)(word[0]):X4}_addition".ToLower();
                    if (_assetProxy.CheckNeedUpdateSegment(wordPath, false))
                    {
                        callBack?.Invoke();
                        continue;
                    }

                    var segmentProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
                    // Catalogs are loaded one slot at a time; a slot whose catalog loads keeps its
                    // image type.
                    var (isCanceled, catalogIsSucceed) = await segmentProxy
                        .LoadSegmentCatalog(wordPath, ProjectID.CharacterLearning).SuppressCancellationThrow();
                    //如果为失败却判定为有资源
                    if (!catalogIsSucceed || isCanceled)
                    {
                        Log.Info("被判定有资源片段但是加载不到catlog");
                        callBack?.Invoke();
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Assigns a word to each slot after the types are known. 象形字 and 看图填词 slots take a word
        /// from their matching list, preferring the selected word at the same index so that word
        /// gets practised, and remove it so no word serves two such slots. Other slots take the
        /// selected word at their index. Slots still empty afterwards are filled at random.
        /// </summary>
        private void InitWordData()
        {
            this._selectWords = AppCore.Facade
                .GetProxy<OldWordReviewCommonProxy>("OldWordReviewCommonProxy").SelectWords;
            //打乱_selectWords，以此为必须选择的字，防止题型不够会补充更多的字;
            var indexTemp = _selectWords;
            indexTemp.OutOfOrder();
            var tmpRightDic = new List<string>();
            //暂时要求这里必须为6个,
            _rightWords = new string[_answerQuestionTypes.Length];
            for (int i = 0; i < _answerQuestionTypes.Length; i++)
            {
                if (_answerQuestionTypes[i] == AnswerQuestionType.象形字)
                {
                    if (_xiangxingWordList.Count > 0)
                    {
                        string tmpWord = _xiangxingWordList[0];
                        if (i < indexTemp.Length && _xiangxingWordList.Contains(indexTemp[i]))
                        {
                            tmpWord = indexTemp[i]; //这样做是为了优先出设定的字，以保证能够学到;
                        }

                        this._rightWords[i] = tmpWord;
                        tmpRightDic.Add(tmpWord);
                        _xiangxingWordList.Remove(tmpWord);
                    }
                    else
                    {
                        // The pictographic list ran out, so the slot switches to a listening type
                        // and its word is filled in the random pass.
                        _answerQuestionTypes[i] = AnswerQuestionType.听音辨字;
                    }
                }
                else if (_answerQuestionTypes[i] == AnswerQuestionType.看图填词)
                {
                    if (_wordsWithImagesList.Count > 0)
                    {
                        string tmpWord = _wordsWithImagesList[0];
                        if (i < indexTemp.Length && _wordsWithImagesList.Contains(indexTemp[i]))
                        {
                            tmpWord = indexTemp[i]; //这样做是为了优先出设定的字，以保证能够学到;
                        }

                        this._rightWords[i] = tmpWord;
                        tmpRightDic.Add(tmpWord);
                        _wordsWithImagesList.Remove(tmpWord);
                    }
                    else
                    {
                        // With one image word and 看图填词 drawn for slots 1 and 5, slot 1 uses that
                        // word and slot 5 falls back to 听音填词.
                        _answerQuestionTypes[i] = AnswerQuestionType.听音填词;
                    }
                }
                else
                {
                    // Slots past the end of the selected words stay null here; with four selected
                    // words, slots 4 and 5 are left for the random pass.
                    if (i < indexTemp.Length)
                    {
                        string tmpWord = indexTemp[i];
                        this._rightWords[i] = tmpWord;
                        tmpRightDic.Add(tmpWord);
                    }
                }
            }

            for (int i = 0; i < _answerQuestionTypes.Length; i++)
            {
                if (_rightWords[i] == null)
                {
                    // Draws random selected words until one not yet used appears. After 100 failed
                    // draws the used list is cleared, so a repeat is allowed, as when all four of
                    // four selected words are already in use.
                    int index = 0, max = 100;
                    string newWord;
                    do
                    {
                        if (index >= max)
                        {
                            Log.Info("实在没字了！");
                            tmpRightDic.Clear();
                            index = 0;
                        }

                        newWord = indexTemp[Random.Range(0, indexTemp.Length)];
                        index++;
                    } while (tmpRightDic.Contains(newWord));

                    this._rightWords[i] = newWord;
                    tmpRightDic.Add(newWord);
                }
            }
        }

        /// <summary>
        /// Returns true as soon as a second word with an already-seen pinyin is found, so the order
        /// of the selected words does not change the result.
        /// </summary>
        private bool CheckIsHaveSamePinyin()
        {
            List<string> list = new List<string>();
            TableDataProxy tableProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            for (int i = 0; i < _selectWords.Length; i++)
            {
                string py = tableProxy.GetWordData(_selectWords[i]).Pinyin;
                if (!list.Contains(py))
                {
                    list.Add(py);
                }
                else
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// The default of -1 means the current slot; any other value is used directly as a slot
        /// index.
        /// </summary>
        public AnswerQuestionType GetCurrentQuestionType(int index = -1)
        {
            if (index == -1)
            {
                index = CompleteCount;
            }

            return _answerQuestionTypes[index];
        }

        //获取选择当前选择词需要启动的游戏流程类型（目前影响主要是制作指引界面的时候）
        public OldWordGameType GetGameType()
        {
            return _gameType;
        }

        /// <summary>
        /// Only the two game types with stored guide flags can report guided; any other type always
        /// reports false.
        /// </summary>
        public bool CheckIsGuided()
        {
            return _gameType switch
            {
                OldWordGameType.爬梯踩怪 => IsOldWordReviewTreadMonsterEd,
                OldWordGameType.躲避小熊 => IsOldWordReviewAvoidBearsEd,
                _ => false
            };
        }

        /// <summary>
        /// Other game types set nothing.
        /// </summary>
        public void SetIsGuided()
        {
            switch (_gameType)
            {
                case OldWordGameType.爬梯踩怪:
                    IsOldWordReviewTreadMonsterEd = true;
                    break;
                case OldWordGameType.躲避小熊:
                    IsOldWordReviewAvoidBearsEd = true;
                    break;
            }
        }

        /// <summary>
        /// Valid only while CheckFinish is false, since CompleteCount indexes the
        /// QuestionCount-long word array.
        /// </summary>
        public string GetCurrentWord()
        {
            return _rightWords[CompleteCount];
        }

        //按照题目需要返回正确答案/错误选项列表
        public Table.WordLibrary GetCurrentWordData()
        {
            return AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy")
                .GetWordData(_rightWords[CompleteCount]);
        }


        /// <summary>
        /// DrawWord supplies candidates around the current word; unless containsWord is true, the
        /// first occurrence of the current word is removed before the list is reordered.
        /// </summary>
        public List<string> GetRandomErrorWords(int length = 4, bool containsWord = false)
        {
            string current = GetCurrentWord();
            List<string> words = this._drawWord.GetSelectedWordsBy5Recent(current, length);
            if (!containsWord)
            {
                words.Remove(current);
            }


            words.OutOfOrder();
            return words;
        }

        /// <summary>
        /// Candidates come from DrawWord with a fixed count of 4, then FillWordListByDownload fills
        /// words2 toward length.
        /// </summary>
        public List<string> GetRandomWord(int length = 4, bool containsWord = true)
        {
            //获取一个随机的字
            string current = this.GetCurrentWord();
            List<string> words1 = this._drawWord.GetSelectedWordsBy5Recent(current, 4);
            List<string> words2 = new List<string>();
            _drawWord.FillWordListByDownload(length, words1, ref words2);
            //暂定，当没字可选的时候，拿常见的两个字替代；
            if (words2.Count < length)
            {
                if (!words2.Contains("人"))
                {
                    words2.Add("人");
                }

                if (!words2.Contains("手"))
                {
                    words2.Add("手");
                }
            }


            words2.OutOfOrder();
            return words2;
        }

        /// <summary>
        /// A wrong answer clears the correct-answer streak and marks both the distinct word in the
        /// settlement and the current slot as wrong. Normal sessions also record the word as a
        /// wrong listening word in learning storage.
        /// </summary>
        public void CurrentWordAnswerError()
        {
            AnswerRightCount = 0;
            string current = GetCurrentWord();
            var words = _settlementData.words;
            for (int i = 0; i < words.Length; i++)
            {
                if (current.Equals(words[i]))
                {
                    _settlementData.isRights[i] = false;
                    break;
                }
            }

            _isAnswerRight[CompleteCount] = false;
            if (!_isAR)
            {
                var dataProxy = AppCore.Facade.GetProxy<StorageLearningDataProxy>("StorageLearningDataProxy");
                dataProxy.SetTrainWrongWord(PlayType.Listen, GetCurrentWord());
            }
        }


        public void AddCompleteCount()
        {
            this.CompleteCount++;
        }

        /// <summary>
        /// True once every slot has been answered; after that, the current word and type must not
        /// be read.
        /// </summary>
        public bool CheckFinish()
        {
            return this.CompleteCount >= this.QuestionCount;
        }

        //发送物体的Tips开关
        public void TipsImageSwitch(bool enable, float delaytime = 0.1f)
        {
            if (!enable)
            {
                if (AnswerRightCount >= 6)
                {
                    AnswerRightCount = 0;
                }

                AnswerRightCount++;
                if (ShowContinueLike())
                {
                    //延迟0.1s,播放音效;
                    SendNotification("oldWordreviewcmds_stop_title_voice");
                    _delayTween = DOVirtual.DelayedCall(delaytime, () =>
                    {
                        SendNotification("settlementcmds_show_continuous_likes", this.AnswerRightCount);
                    }, true);
                }
            }


            if (enable)
            {
                // Only 听音辨字 questions send the switch with the enable flag and the current word;
                // every other case sends it without arguments.
                if (GetCurrentQuestionType().Equals(AnswerQuestionType.听音辨字))
                {
                    AppCore.Facade.SendNotification("opengiftcommoncmds_tips_image_button_switch", enable,
                        _rightWords[CompleteCount]);
                    return;
                }
            }

            AppCore.Facade.SendNotification("opengiftcommoncmds_tips_image_button_switch");
        }

        /// <summary>
        /// The celebration fires at the streak values 3 and 6.
        /// </summary>
        public bool ShowContinueLike()
        {
            if (AnswerRightCount == 3 || AnswerRightCount == 6)
            {
                return true;
            }

            return false;
        }

        private Dictionary<string, AudioClip> _wordClipsDict;
        public List<string> wordsOptionList;
        private List<string> _wordsWithImagesList;

        /// <summary>
        /// Returns null for a word whose clip has not loaded yet or failed to load.
        /// </summary>
        public AudioClip GetWordClip(string word)
        {
            if (_wordClipsDict.TryGetValue(word, out AudioClip clip))
            {
                return clip;
            }

            return null;
        }

        public void PlayCurrentWordClip()
        {
            // AR sessions play the clip directly on the voice channel under the clip's name;
            // normal sessions ask the game scene to play the title voice.
            Log.Info("播放题目", Color.red);
            if (this._isAR)
            {
                // A word whose audio failed or is still loading has no entry, so nothing plays.
                AudioClip clip = GetWordClip(this._rightWords[CompleteCount]);
                if (clip != null)
                {
                    Audio.Voice.Play(clip.name, clip);
                }
            }
            else
            {
                SendNotification("oldWordreviewcmds_play_title_voice");
            }
        }

        /// <summary>
        /// In AR mode the playing voice is found by the clip's name, so nothing is stopped if the
        /// clip was never loaded.
        /// </summary>
        public void StopCurrentWordClip()
        {
            if (this._isAR)
            {
                AudioClip clip = GetWordClip(this._rightWords[CompleteCount]);
                XPI.Aud.IAudioPlaybackInfo audio = clip != null ? Audio.Voice.GetInfo(clip.name) : null;
                audio?.Stop();
            }
            else
            {
                SendNotification("oldWordreviewcmds_stop_title_voice");
            }
        }

        //加载音频
        private async void LoadWordAudioClip()
        {
            var ddi = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            this._wordClipsDict = new Dictionary<string, AudioClip>();
            foreach (var word in _rightWords)
            {
                if (_wordClipsDict.ContainsKey(word))
                {
                    continue;
                }

                var audio = await ddi.LoadWordAudio(word).SuppressCancellationThrow();
                if (Destroyed)
                {
                    break;
                }

                if (audio.Item2 != null)
                {
                    _wordClipsDict.Add(word, audio.Item2);
                }
            }
        }

        /// <summary>
        /// Returns a new list, so callers can change it without touching the selected words.
        /// </summary>
        public List<string> GetUnitWords()
        {
            return _selectWords.ToList();
        }

        // 将世界坐标转换为UI坐标
        public Vector3 WordToUIPosition(Vector3 wordPos)
        {
            wordPos = this._mainCamera.WorldToScreenPoint(wordPos);
            wordPos.z = 1;
            return AppCore.UI.UICamera.ScreenToWorldPoint(wordPos);
        }

        // 将UI坐标转换为世界坐标
        public Vector3 UIToWordPosition(Vector3 objPos, Vector3 uiPos)
        {
            Vector2 targetScreenPos = RectTransformUtility.WorldToScreenPoint(AppCore.UI.UICamera, uiPos);
            float distance = Vector3.Distance(AppCore.UI.UICamera.transform.position, objPos);
            Vector3 worldPos = AppCore.UI.UICamera.ScreenToWorldPoint(new Vector3(targetScreenPos.x, targetScreenPos.y, distance));
            return worldPos;
        }


        // 将UI上一点的位置转换为待移动物体的世界坐标
        public Vector3 ScreenPos2WorldPos(Vector3 objPos, Vector3 targetPos)
        {
            Vector3 worldPos = new Vector3();
            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(AppCore.UI.UICamera, targetPos);
            Plane plane = new Plane(Vector3.forward, objPos);
            Ray ray = this._mainCamera.ScreenPointToRay(screenPos);
            plane.Raycast(ray, out float enter);
            worldPos = ray.GetPoint(enter);
            return worldPos;
        }
        /// <summary>
        /// Set once in Init from the entrance type.
        /// </summary>
        private bool _isAR;
        /// <summary>
        /// Filled in GetRightWords; InitWordData removes each word it assigns to a 象形字 slot.
        /// </summary>
        private List<string> _xiangxingWordList;
        private DrawWord _drawWord;
    }
}
