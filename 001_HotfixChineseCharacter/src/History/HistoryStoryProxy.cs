/*
 * Holds the state of one history story level: the checkpoint, how it was entered, the game type,
 * the table rows for the level, and the word to practise in each round. InitBaseInfo copies these
 * settings from HistoryCommonProxy, while InitBaseInfoOnCheat takes them as arguments. Both then
 * load the prefab row, derive the round count, and build LearingWords with one word per round.
 * During play, GetCurrentWord and GetItemWords read the word at CurrentRound, and FinishRount
 * advances it and notifies listeners. A dictionary caches audio clips keyed by a word or by a term
 * plus a word.
 */
using System.Collections.Generic;
using App.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;
using XPI;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 中华传统优秀文化故事闯关代理
    /// </summary>
    public class HistoryStoryProxy : BaseProxy
    {
        public const string NAME = "HistoryStoryProxy";


        public int Checkpoint { get; private set; }             //关卡数
        public EnterStoryCheckpointMethod EnterMethod { get; private set; }   //进入游戏的方式
        public string[] Words { get; private set; }             //传参事先选好的选词
        public AnswerQuestionType GameType { get; private set; }   //游戏类型
        public HistoryStoryData StoryData { get; private set; }    //闯关表数据
        public HistoryPrefabData PrefabData { get; private set; }    //预制体表数据
        public int RoundCount { get; private set; }                 //总共轮数
        public List<string> LearingWords { get; private set; }      //学习汉字的组合 根据方式可能和words不一样
        /// <summary>
        /// Index into LearingWords. SetLearingWords resets it to 0 and only FinishRount advances
        /// it.
        /// </summary>
        public int CurrentRound { get; private set; }               //当前轮数
        public string currentTerm;     //当前显示的的数词
        public bool isOpenLearningUI = false; //是否打开过汉字卡UI
        public bool isInThirdTimeWrong = false;   //是否3次出现错误
        public bool isLoadStayItemEffect = false;  //第三画时是否加载转圈特效
        public Transform currentTipbutton;
        private HistoryCommonProxy _commonProxy; //历史故事公共代理
        

        #region 内部参数

        private DrawWord _drawWord;
        public bool isLoadItem = true;    //第三笔特效加载完毕未删除前，不允许再次加载第三笔 防止判断错位
        public bool canPlayEnterVoice = true;  //这一局第一次 进入判定会 播放数词音效
        public bool isProblemVoice = true;  //这一局第一次 进入判定会 播放数词音效
        public bool isTV = false;

        #endregion

        public HistoryStoryProxy() : base(NAME)
        {
        }

        #region 生命周期

        protected override void OnRegistered()
        {
            isTV = ChineseCharacterUtility.IsTV();
            // Both InitBaseInfo variants depend on this lookup and on _drawWord, so the proxy must
            // be registered before a level is initialised.
            _commonProxy = AppCore.Facade.GetProxy<HistoryCommonProxy>("HistoryCommonProxy");
            _drawWord = new DrawWord();
        }

        protected override void OnRemoved()
        {
        }

        #endregion

        #region scene初始化初始化


        public void InitBaseInfo()
        {
            Checkpoint = _commonProxy.checkpoint;
            EnterMethod = _commonProxy.gameEnterType;
            Words = _commonProxy.words;
            GameType = _commonProxy.gameType;
            StoryData = _commonProxy.currentStoryData;
            // Order matters here: SetRount reads PrefabData for two of the enter methods, and
            // SetLearingWords reads RoundCount.
            InitPrefabData();
            SetRount();
            SetLearingWords();
        }



        //内部作弊调用
        public void InitBaseInfoOnCheat(int checkpoit, string[] words, EnterStoryCheckpointMethod enterMethod, AnswerQuestionType gameType)
        {
            Checkpoint = checkpoit;
            Words = words;
            EnterMethod = enterMethod;
            GameType = gameType;
            // In this variant the level row is looked up directly by checkpoint rather than taken
            // from HistoryCommonProxy.
            StoryData = Finder.Get<HistoryStoryData>(Checkpoint);
            InitPrefabData();
            SetRount();
            SetLearingWords();
        }

        #region 内部数据

        //初始化预制体表数据
        void InitPrefabData()
        {
            // The key is the checkpoint plus the game type's numeric value plus one. For example,
            // checkpoint 3 with a type whose value is 1 gives "3_2". isLoadStayItemEffect is only
            // ever set to true here, never cleared.
            PrefabData = Finder.Get<HistoryPrefabData>($"{Checkpoint}_{(int)GameType + 1}");
            //如果是 听音组词表  第三笔就先加载转圈
            if (GameType == AnswerQuestionType.听音组词)
                isLoadStayItemEffect = true;
        }

        //设置总轮数
        void SetRount()
        {
            // Any enter method not listed leaves RoundCount at its previous value.
            switch (EnterMethod)
            {
                //词话复习 和 进入先练表
                case EnterStoryCheckpointMethod.汉字复习:
                case EnterStoryCheckpointMethod.随堂练习:
                    RoundCount = Words.Length;
                    break;
                //识字表 和 课外拓展
                case EnterStoryCheckpointMethod.识字表:
                case EnterStoryCheckpointMethod.课外拓展:
                    RoundCount = PrefabData.RoundCound;
                    break;
            }
        }

        //设置玩游戏需要用到的待学习字集合
        void SetLearingWords()
        {
            CurrentRound = 0;
            LearingWords = new List<string>();
            // Any enter method not listed leaves LearingWords empty.
            switch (EnterMethod)
            {
                //词话复习 和 进入先练表
                case EnterStoryCheckpointMethod.汉字复习:
                case EnterStoryCheckpointMethod.随堂练习:
                    LearingWords.AddRange(Words);
                    break; //重置lernWords轮数 创建答案池

                case EnterStoryCheckpointMethod.识字表:
                    SetLearingWordsOnWordTable();
                    break;
                case EnterStoryCheckpointMethod.课外拓展:
                    SetLearingWordsOnHistory();
                    break;
            }
        }

        /// 复制Words
        /// 如果创建大于轮数，则截取
        /// 如果创建小于轮数，则允许重复
        void SetLearingWordsOnWordTable()
        {
            // Copies Words, then pads by cycling through Words from the start. Words A, B with
            // five rounds gives A, B, A, B, A.
            LearingWords.AddRange(Words);

            //如果小于轮数
            if (LearingWords.Count < RoundCount)
            {
                var temp = RoundCount - LearingWords.Count;
                int index = 0;
                for (int i = 0; i < temp; i++)
                {
                    //如果触及数组长度，重置
                    if (index >= Words.Length)
                    {
                        index = 0;
                    }

                    //添加
                    LearingWords.Add(Words[index]);
                    index++;
                }
            }
            else
            {
                // With at least as many words as rounds, this removes Count - RoundCount items
                // starting at index RoundCount - 1. Five words A to E with three rounds leave A,
                // B, E. Equal counts remove nothing.
                LearingWords.RemoveRange(RoundCount - 1, LearingWords.Count - RoundCount);
            }
        }

        //首先判定selectWord数量跟总轮数一样
        //如果小于  则扩充（可重复）
        //如果大于  则删除（不可重复）
        void SetLearingWordsOnHistory()
        {
            //先添加selectWord
            LearingWords.AddRange(Words);
            //如果数量小于 轮数则扩充（允许重复）
            if (LearingWords.Count < RoundCount)
            {
                //打乱类表里的单词
                LearingWords.OutOfOrder();
                //计算扩充的量
                var temp = RoundCount - LearingWords.Count;

                //使用缓冲列表  先从词库内部添加  然后打乱  这样出来是随机的 而且不会重复
                List<string> buffer = new List<string>();
                // Padding draws from a buffer that is refilled with all of Words and reordered
                // each time it empties. Each pass therefore uses every word once before any word
                // comes back.
                for (int i = 0; i < temp; i++)
                {
                    //当缓冲器没东西时
                    if (buffer.Count == 0)
                    {
                        buffer.AddRange(Words);
                        buffer.OutOfOrder(); //打乱缓冲器
                    }

                    //判断LearingWords里面最后一个 和 缓冲器  的第一个的是否一样（第一个和最后一个防止重复  词库希望间隔开）
                    if (buffer.Count != 1)
                    {
                        // If the buffer's head equals the last word added, the head is moved to
                        // the back so the same word does not follow itself. The check is skipped
                        // when only one item is left.
                        if (LearingWords[LearingWords.Count - 1] == buffer[0])
                        {
                            //将buffer[0]放到最后面
                            var hong = buffer[0];
                            buffer.RemoveAt(0);
                            buffer.Add(hong);
                        }
                    }


                    LearingWords.Add(buffer[0]);
                    //移除buffer已经添加过的坐标
                    buffer.RemoveAt(0);
                }
            }
            //如果数量大于 删除掉后面的单词
            else
            {
                // Trims the same way as the word-table case, then reorders the kept words.
                LearingWords.RemoveRange(RoundCount - 1, LearingWords.Count - RoundCount);
                LearingWords.OutOfOrder();
            }

            _commonProxy.PrintDebug("历史故事考题", LearingWords);
        }

        #endregion

        #endregion

        #region 选词

        /// <summary>
        /// 获得当前轮的选项字集合（乱序）
        /// </summary>
        /// <returns></returns>
        public List<string> GetItemWords()
        {
            // Asks DrawWord for four option words built around the current word. It indexes
            // LearingWords[CurrentRound] directly, so it must only be called while CurrentRound is
            // below LearingWords.Count.
            var buffer = _drawWord.GetSelectedWordsByLearned(LearingWords[CurrentRound], 4, true);

            //对列表进行乱序排列
            buffer.OutOfOrder();
            _commonProxy.PrintDebug("历史故事选项", buffer);
            return buffer;
        }

        /// <summary>
        /// 获取当前词
        /// </summary>
        /// <returns></returns>
        public string GetCurrentWord()
        {
            // Returns null before LearingWords is built and once every round has been finished.
            if (LearingWords != null && CurrentRound < LearingWords.Count)
            {
                return LearingWords[CurrentRound];
            }

            return null;
        }

        #endregion

        #region 游戏流程控制

        /// <summary>
        /// 错误数据统计(这个是 汉字故事游戏专用)
        /// </summary>
        /// <param name="right"></param>
        /// <param name="word"></param>
        public void RecordDataOnWrong(bool right, string word)
        {
            _commonProxy.RecordDataOnWrong(EnterMethod, right, word);
        }

        /// <summary>
        /// 完成一轮  发发送事件 + changeRount
        /// </summary>
        public void FinishRount(bool isRight)
        {
            // The increment happens before the notification, so listeners receive the number of
            // finished rounds (1 after the first round) together with whether the round was
            // answered right.
            CurrentRound++;
            SendNotification("historystorycmds_progress_up", CurrentRound, isRight);
        }

        #endregion

        #region clip管理

        /// <summary>
        /// 内部字典
        /// </summary>
        private Dictionary<string, AudioClip> _clipDic;

        /// <summary>
        /// 存储单个字读音
        /// </summary>
        /// <param name="word"></param>
        /// <param name="clip"></param>
        public void SetWordClip(string word, AudioClip clip)
        {
            if (_clipDic == null)
            {
                _clipDic = new Dictionary<string, AudioClip>();
            }

            // The first clip stored for a word is kept, and later calls with the same word are
            // ignored.
            if (!_clipDic.ContainsKey(word))
                _clipDic.Add(word, clip);
        }
        

        /// <summary>
        /// 获取当前词汇clip 如果没有返回空
        /// </summary>
        public AudioClip GetCurrentWordClip()
        {
            // GetCurrentWord returns null after the last round, and a Dictionary rejects a null
            // key, so this is meant for use only while a round is active.
            return GetWordClip(GetCurrentWord());
        }
        

        /// <summary>
        /// 获取当前数词clip 如果没有返回空
        /// </summary>
        public AudioClip GetCurrentTermClip()
        {
            // The key is the current term, then 的, then the current word: term T and word W give
            // "T的W". It must match the key used when the clip was stored with SetWordClip.
            return GetWordClip(currentTerm + "的" + GetCurrentWord());
        }

        /// <summary>
        /// 获得单词clip 如果没有返回空
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public AudioClip GetWordClip(string word)
        {
            // The dictionary is created lazily, so a lookup before any SetWordClip returns null
            // rather than failing.
            if (_clipDic == null)
            {
                _clipDic = new Dictionary<string, AudioClip>();
            }

            if (!_clipDic.ContainsKey(word))
            {
                return null;
            }

            return _clipDic[word];
        }

        public const string CLICK_CURVE = "click";

        /// <summary>
        /// 获得历史场景迷雾数据 scenePrefabName
        /// </summary>
        public HistorySceneFogData GetHistorySceneFogData(string scenePrefabName)
        {
            //直接转小写
            return Finder.Get<HistorySceneFogData>(scenePrefabName.ToLower());
        }

        #endregion
    }
}
