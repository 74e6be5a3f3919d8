/*
 * Holds and advances the state of one character-learning session. On registration it reads the
 * lesson, builds the ordered learning steps from the child's settings, and picks the characters: a
 * test set, a single word-table character, the connect-course words, or the lesson words. It then
 * starts loading their audio and chooses the starting character. MoveOnLearning, MoveOnState and
 * CheckNextState move CurrentState through the opening animation, each step of each character, and
 * finally 结束. Every change is announced by notifications. Per-step exercise counts are set on
 * entering a step and cleared by SkipStep. They decide the flower, the saved exercise count and
 * whether everything was skipped. Progress is saved to the connect-course or lesson storage
 * proxies.
 */
using App.Common;
using App.Main;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using System.Collections.Generic;

using UnityEngine;
using static XPI.Res;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 识字学习界面 -- 代理
    /// </summary>
    public class CharacterLearningProxy : BaseProxy
    {
        /// <summary>
        /// Registration key passed to AppCore.Facade.GetProxy to find this proxy.
        /// </summary>
        public const string NAME = "CharacterLearningProxy";

        /// <summary>
        /// 学习步骤
        /// </summary>
        public LearningState[] LearningSteps { get; private set; }

        /// <summary>
        /// Starts at 初始 and changes only through SetState. MoveOnState switches on it to pick the
        /// next state, and MoveOnLearning compares it with the step list.
        /// </summary>
        public LearningState CurrentState { get; private set; }

        /// <summary>
        /// Set synchronously by InitCharacterData before its first await, so the code that runs
        /// right after that call in OnRegistered can already index it.
        /// </summary>
        public string[] Characters { get; private set; }

        /// <summary>
        /// Shared index into Characters, CharacterDatas, CharacterAudioInfos and
        /// CharacterLearnInfos. It becomes -1 after the last character, and the getters below treat
        /// -1 as no current character.
        /// </summary>
        public int CurCharacterIndex { get; private set; }

        /// <summary>
        /// Written only through SetIsInSettlement.
        /// </summary>
        public bool IsInSettlement { get; private set; }
        /// <summary>
        /// True from the call to SetLearnCharacterIndex until its deferred switch has run.
        /// </summary>
        public bool IsSwitching { get; private set; }
        /// <summary>
        /// 是否是测试学习
        /// </summary>
        public bool IsTestLearning { get; private set; }

        /// <summary>
        /// 是否需要展示奖励
        /// </summary>
        public bool IsNeedShowReward { get; private set; }
        /// <summary>
        /// 当前课程
        /// </summary>
        public int CurLessonIndex { get; private set; }

        /// <summary>
        /// Chosen once in OnRegistered by GetLessonBgmKey.
        /// </summary>
        public string BgmKey { get; private set; }
        /// <summary>
        /// When true and the session is past 初始, MoveOnLearning returns without advancing.
        /// </summary>
        public bool IsStopLearning { get; set; }

        /// <summary>
        /// 是否锁住读环节
        /// </summary>
        public bool IsLockRead { get; private set; }

        /// <summary>
        /// 是否来自识字表进来
        /// </summary>
        public bool IsFromWordTable { get; private set; }

        /// <summary>
        /// 是否保存数据
        /// </summary>
        public bool IsSave { get; set; }

        /// <summary>
        /// 识字信息
        /// </summary>
        public CharacterLearnInfo[] CharacterLearnInfos { get; private set; }

        /// <summary>
        /// 汉字音频信息
        /// </summary>
        public CharacterAudioInfo[] CharacterAudioInfos { get; private set; }
        /// <summary>
        /// 汉字数据
        /// </summary>
        public Table.WordLibrary[] CharacterDatas { get; private set; }

        /// <summary>
        /// Position of the current step in LearningSteps. CheckNextState, SetLearnCharacterIndex
        /// and UpdateLearningBarState keep it in step with CurrentState.
        /// </summary>
        private int _curStepIndex;
        /// <summary>
        /// Cached LearningSteps.Length. It must be refreshed whenever InitLearnSteps rebuilds the
        /// array, as UpdateLearningBarState does, or the last-step checks read the wrong slot.
        /// </summary>
        private int _stepLength;
        /// <summary>
        /// Exercise count per step, indexed by casting a LearningState to int, so every step value
        /// must fall in 0..3 for this four-slot array. Entering a step writes 3 for 学 and 1 for the
        /// others, and SkipStep writes 0.
        /// </summary>
        private int[] _stepExerciceCount;

        /// <summary>
        /// Looked up from the facade on every access rather than cached.
        /// </summary>
        public GameProxy GameProxy => AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);

        /// <summary>
        /// Registers under NAME so other code can fetch this proxy by that key.
        /// </summary>
        public CharacterLearningProxy() : base(NAME)
        {
        }

        /// <summary>
        /// Call order matters here. Steps are built first. InitCharacterData fills Characters and
        /// sets IsFromWordTable before its first await. InitCharacterInfo then sizes its array to
        /// Characters, and InitLessonInfo reads IsFromWordTable.
        /// </summary>
        protected override void OnRegistered()
        {
            // Selects the step order used by InitLearnSteps, MoveOnLearning, CheckNextState and
            // UpdateLearningBarState.
            _isStepOrderPlanB = AppCore.Facade.GetProxy<ComUtilityPorxy>(ComUtilityPorxy.NAME).IsLearningStepConfigB;
            IsSave = true;//默认需要保存
            CurrentState = LearningState.初始;//初始
            var skp = AppCore.Facade.GetProxy<StroageKeyProxy>(StroageKeyProxy.NAME);

            //当前课程索引
            CurLessonIndex = this.GameProxy.CurrentCheckpointId;
            // A checkpoint id of 0 or below switches to test mode. For example, id 0 becomes
            // lesson 1 with the test characters and no stored progress lookups.
            IsTestLearning = false;
            if (CurLessonIndex <= 0)
            {
                Log.Info(string.Format("---获取当前课程出错: {0}, 重新设置为 1 , 并使用测试数据-------- ", CurLessonIndex));
                CurLessonIndex = 1;
                IsTestLearning = true;

            }
            // The lock flag comes from GameProxy.CheckNeedLockRead and decides whether 读 is kept
            // in the list while locked.
            InitLearnSteps(GameProxy.CheckNeedLockRead());
            // Async void, so it returns to this method at its first await and the audio loads
            // continue in the background while registration goes on.
            InitCharacterData(IsTestLearning);
            // Relies on Characters already being set by the call above.
            InitCharacterInfo(IsTestLearning);

            //初始化课程信息
            InitLessonInfo();

            //小游戏中进来的话 CurCharacterIndex会在初始化游戏状态是调整到正确下标值
            //连连看 默认就是0
            if (GameProxy.isFromConnectCourse)
            {
                // For the connect course, start at the first character whose stored word info is
                // not finished. If every one is finished, the index stays at its default of 0.
                var storageProxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(StorageCCoursesDataProxy.NAME);
                for (int i = 0; i < Characters.Length; i++)
                {
                    if (!storageProxy.GetWordInfo(Characters[i]).IsFinish())
                    {
                        CurCharacterIndex = i;
                        break;
                    }
                }
                if (CurCharacterIndex >= Characters.Length)
                {
                    CurCharacterIndex = 0;
                }
            }
            else
            {
                //来自生字表的汉字
                var enterCharacter = XPI.TempData.GetString(skp.enterCharacter);
                //学习索引数据
                for (int i = 0; i < Characters.Length; i++)
                {
                    // Otherwise start at the character stored under the enter-character key. If
                    // none matches, CurCharacterIndex keeps its default of 0.
                    if (Characters[i].Equals(enterCharacter))
                    {
                        CurCharacterIndex = i;
                        break;
                    }
                }
            }

            _stepLength = LearningSteps.Length;
            _stepExerciceCount = new int[4];
            _curStepIndex = 0;
            // Only the first step is primed here, and with 1 even when it is 学. Later steps get
            // their counts as CheckNextState enters them.
            _stepExerciceCount[(int)LearningSteps[_curStepIndex]] = 1;

            // Runs after CurLessonIndex is final, including the test-mode reset to 1.
            BgmKey = GetLessonBgmKey();

            IsSwitching = false;
            // Starting value for lastClickedTime, taken at registration.
            lastClickedTime = Time.realtimeSinceStartup;
        }
        /// <summary>
        /// 是否显示跳过观看视频段
        /// </summary>
        /// <returns></returns>
        public bool CheckIsSkipVideoEd()
        {
            // Both video-skip methods only forward to the LearnStepProxy registered on the facade.
            var proxy = AppCore.Facade.GetProxy<LearnStep.LearnStepProxy>(LearnStep.LearnStepProxy.NAME);
            return proxy.CheckIsSkipVideoEd();
        }
        /// <summary>
        /// 关闭跳过看视频段
        /// </summary>
        public void CloseSkipVideo()
        {
            var proxy = AppCore.Facade.GetProxy<LearnStep.LearnStepProxy>(LearnStep.LearnStepProxy.NAME);
            proxy.CloseSkipVideo();
        }
        public Texture curTex;
        public Texture nextTex;
        /// <summary>
        /// Public click timestamps. This class sets only lastClickedTime, at registration.
        /// </summary>
        public float lastClickedTime;

        public float currentClickedTime;


        /// <summary>
        /// 更新当前课程奖励数据
        /// </summary>
        private void InitLessonInfo()
        {
            // IsNeedShowReward stays false for test sessions, word-table sessions and the connect
            // course. The word-table return relies on IsFromWordTable having been set by
            // InitCharacterData.
            if (IsTestLearning)
            {
                return;
            }
            if (IsFromWordTable)
            {
                return;
            }
            if (this.GameProxy.isFromConnectCourse)
            {
                return;
            }
            var isGift = GameProxy.IsDisplay(GameProxy.Config.GetCheckpointGame(CurLessonIndex));
            var ltd = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME);
            var lessonTask = ltd.GetTaskData(CurLessonIndex);
            // The reward is shown when the checkpoint game is displayed or the lesson task is
            // still unfinished. For example, a finished lesson whose game is not displayed shows
            // no reward.
            IsNeedShowReward = isGift || !lessonTask.IsFinish();
        }

        /// <summary>
        /// 初始化学习步骤配置数据
        /// </summary>
        private void InitLearnSteps(bool isNeedLockRead)
        {
            IsLockRead = isNeedLockRead;
            var storageBabyInfo = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            // Steps are counted first so the array is sized exactly. The count starts from four
            // (认, 学, 写, 读). 认 is dropped when recognition is off or the connect course is active,
            // 写 when writing is off, and 读 when reading is off and not locked. 学 is never dropped,
            // so at least one step always remains.
            int count = 4;
            if (!storageBabyInfo.LearningHasRecognize || GameProxy.isFromConnectCourse)
            {
                count -= 1; //去掉认环节
            }
            if (!storageBabyInfo.LearningHasWrite)
            {
                count -= 1; //去掉写环节
            }

            // A locked 读 stays in the list even when reading is off, so it can be unlocked later.
            if (!IsLockRead && !storageBabyInfo.LearningHasRead)
            {
                count -= 1; //去掉读环节
            }

            LearningSteps = new LearningState[count];

            // The next optional step goes to slot 1 + index. index is 1 when 认 and 学 fill slots 0
            // and 1, and 0 when 学 alone fills slot 0.
            int index = 1;
            if (storageBabyInfo.LearningHasRecognize && !GameProxy.isFromConnectCourse)
            {
                LearningSteps[0] = LearningState.认;
                LearningSteps[1] = LearningState.学;
            }
            else
            {
                LearningSteps[0] = LearningState.学;
                index = 0;
            }
            Log.Warning($"初始设置步骤：{count}====是否有读环节：{storageBabyInfo.LearningHasRead}===是否锁住读环节：{IsLockRead}===是否有写环节：{storageBabyInfo.LearningHasWrite}");
            // Plan B puts 读 before 写. With all four steps the array is 认, 学, 读, 写 here, and 认, 学,
            // 写, 读 in the default order.
            if (_isStepOrderPlanB)
            {
                if (storageBabyInfo.LearningHasRead || IsLockRead)
                {
                    // index is bumped so 写, if present, lands in the following slot.
                    LearningSteps[1 + index] = LearningState.读;
                    index += 1;
                }
                if (storageBabyInfo.LearningHasWrite)
                {
                    LearningSteps[1 + index] = LearningState.写;
                }
            }
            else
            {
                // Default order places 写 then 读. For example, with recognition off and both extras
                // on, the slots are 学, 写, 读.
                if (storageBabyInfo.LearningHasWrite)
                {
                    LearningSteps[1 + index] = LearningState.写;
                    index += 1;
                }

                if (storageBabyInfo.LearningHasRead || IsLockRead)
                {
                    LearningSteps[1 + index] = LearningState.读;
                }
            }

            //老的学习步骤 认学写读，方案B的学习步骤为 认学读写
        }

        /// <summary>
        /// Read once in OnRegistered from ComUtilityPorxy.
        /// </summary>
        private bool _isStepOrderPlanB;

        /// <summary>
        /// 刷新学习列表的状态
        /// </summary>
        public void UpdateLearningBarState()
        {

            // Rebuilds the steps with the current lock flag, then re-syncs the cached length and
            // the step index with CurrentState.
            InitLearnSteps(IsLockRead);
            _stepLength = this.LearningSteps.Length;

            if (IsLockRead)
            {
                //解锁读环节
                for (int i = 0; i < LearningSteps.Length; i++)
                {
                    if (LearningSteps[i] == LearningState.读)
                    {
                        // Sent only when 读 is locked and present in the rebuilt list.
                        SendNotification("characterlearningcmds_unlock_step", LearningState.读);
                        break;
                    }
                }
            }

            //发送隐藏完成条目
            if (CurrentState >= LearningState.认 && CurrentState <= LearningState.读)
            {
                // If the current step survived the rebuild, its index is found again and its count
                // re-primed: 3 for 学, 1 for the others. Outside the 认..读 state range nothing is
                // relocated.
                bool isContain = false;
                for (int i = 0; i < LearningSteps.Length; i++)
                {
                    if (CurrentState == LearningSteps[i])
                    {
                        _curStepIndex = i;

                        if (CurrentState == LearningState.学)
                        {
                            _stepExerciceCount[(int)CurrentState] = 3;
                        }
                        else
                        {
                            _stepExerciceCount[(int)CurrentState] = 1;
                        }
                        isContain = true;
                        break;
                    }
                }

                // If the current step was filtered out, an index is chosen from the length and the
                // order, then a forced skip is sent. For example, in the default order with steps
                // 认, 学, 读 while in the removed 写, the index becomes 1. In plan B the same case
                // gives 2. Lengths other than 2 or 3 leave the index unchanged.
                if (!isContain)
                {
                    //不包含 更新为下一步
                    //最后移动到的步骤可能过滤掉了，跳到下一步
                    //如果在后三步的情况，第三步已经结束过，则更新到第四步
                    //如果在第三步的情况，第三步已结束，则更新为第四步
                    if (_stepLength == 2)
                    {
                        _curStepIndex = 1;
                    }
                    else if (_stepLength == 3)
                    {
                        //方案2实现
                        if (this._isStepOrderPlanB)
                        {
                            if (CurrentState == LearningState.写)
                            {
                                _curStepIndex = 2;
                            }
                            else
                            {
                                _curStepIndex = 1;
                            }
                        }
                        else
                        {
                            if (CurrentState == LearningState.写)
                            {
                                _curStepIndex = 1;
                            }
                            else
                            {
                                _curStepIndex = 2;
                            }
                        }

                    }
                    SendNotification("characterlearningcmds_skip_learning", "force");
                }
            }

           // Sent in every case, with CurrentState as payload.
           AppCore.Facade.SendNotification("characterlearningcmds_reset_step_progress_bar", CurrentState);
        }

        /// <summary>
        /// 获取最后一个学习状态步骤
        /// </summary>
        /// <returns></returns>
        public LearningState GetLastLearningStateStep()
        {
            // Returns 初始 when the steps are not built or the list is empty.
            if (LearningSteps != null && LearningSteps.Length > 0)
            {
                return LearningSteps[LearningSteps.Length - 1];
            }
            return LearningState.初始;
        }


        /// <summary>
        /// 通过配置判断能否跳过
        /// </summary>
        /// <returns></returns>
        public bool CheckIsCanSkip()
        {
            // When ChineseCharacterUtility.IsTV() is true, skipping is never allowed.
            if (ChineseCharacterUtility.IsTV())
            {
                return false;
            }

            var storageBabyInfo = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            if (this.GameProxy.isFromConnectCourse)
            {
                Log.Info(string.Format("=幼小跳过键显示========={0}=={1}=",storageBabyInfo.LearningSkipState , this.GameProxy.RepeatPlay()), Color.yellow);
                // LearningSkipState 0 always allows skipping, and 1 allows it only on a repeat
                // play. Any other value disallows it.
                return storageBabyInfo.LearningSkipState ==0 || (storageBabyInfo.LearningSkipState == 1 && this.GameProxy.RepeatPlay());
            }
            else
            {
                Log.Info(string.Format("=新字跳过键显示========={0}===CurLessonIndex:{1}==={2}", storageBabyInfo.LearningSkipState,CurLessonIndex,AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).CurrentLessonId),Color.yellow);
                // In a normal lesson, state 1 allows skipping only for a lesson before the stored
                // current lesson. For example, lesson 3 can be skipped while the current lesson id
                // is 5.
                return storageBabyInfo.LearningSkipState == 0 || (storageBabyInfo.LearningSkipState == 1 && CurLessonIndex < AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).CurrentLessonId);
            }
        }

        /// <summary>
        /// Fills Characters, CharacterDatas and CharacterAudioInfos, then loads audio one character
        /// at a time. Each await is followed by a Destroyed check, so once the proxy is torn down
        /// the loop stops and the remaining entries stay null.
        /// </summary>
        private async void InitCharacterData(bool isTest)
        {
            if (isTest)
            {
                // 用于测试学习的汉字
                var go = GameObject.Find("Cheat");
                // Test characters come from the child names of a scene object named Cheat, one
                // character per child. Without that object, or when it has no children, the three
                // fixed characters are used.
                if (null == go)
                {
                    Characters = new string[]
                    {
                        "鱼", "口", "日",
                    };
                }
                else
                {
                    if (go.transform.childCount <= 0)
                    {
                        Characters = new string[]
                        {
                            "鱼", "口", "日",
                        };
                    }
                    else
                    {
                        Characters = new string[go.transform.childCount];

                        for (int i = 0; i < Characters.Length; i++)
                        {
                            // name[0] takes the first UTF-16 char, so each child name must be
                            // non-empty.
                            Characters[i] = go.transform.GetChild(i).name[0].ToString();
                        }
                    }
                }
                CharacterAudioInfos = new CharacterAudioInfo[Characters.Length];

                var tableProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
                var rp = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);
                //读取音频 和 数据
                CharacterDatas = new Table.WordLibrary[Characters.Length];

                for (int i = 0; i < Characters.Length; i++)
                {
                    CharacterDatas[i] = tableProxy.GetWordData(Characters[i]);
                    // Cancellation is suppressed so a cancelled load does not throw out of this
                    // async void method.
                    await LoadCharacterAudioClips(rp, i, CharacterDatas[i]).SuppressCancellationThrow();
                    if (Destroyed)
                    {
                        break;
                    }
                }
                tableProxy = null;
                rp = null;
                return;
            }


            var tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            var resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);

            var word = AppCore.Facade.GetProxy<WordTableCommonProxy>(WordTableCommonProxy.NAME).studyWord;
            // A non-null studyWord from the word table makes this a one-character session.
            IsFromWordTable = word != null;
            if (IsFromWordTable)
            {
                Log.Info("----从识字表进入---- " + word);
                Characters = new string[] { word };
            }
            else
            {
                //来自幼小衔接
                if (GameProxy.isFromConnectCourse)
                {
                    // Connect-course characters come straight from GameProxy.CcourseWords.
                    FromConnectCourse();
                }
                else
                {
                    //当前课程汉字
                    var lessonWords = tableDataProxy.GetLessonWords(CurLessonIndex);
                    var commonData = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
                    // Collects the lesson words for which IsSkipWord returns false. The other
                    // words are left out of the session.
                    var skipWord = new List<string>();
                    for (int i = 0; i < lessonWords.Length; i++)
                    {
                        if (!commonData.IsSkipWord(lessonWords[i]))
                        {
                            skipWord.Add(lessonWords[i]);
                        }
                    }
                    Characters = skipWord.ToArray();
                }
            }
            // Both arrays match Characters in length, so one index addresses a character's data,
            // audio and learn info.
            CharacterDatas = new Table.WordLibrary[Characters.Length];
            CharacterAudioInfos = new CharacterAudioInfo[Characters.Length];
            for (int i = 0; i < CharacterDatas.Length; i++)
            {
                CharacterDatas[i] = tableDataProxy.GetWordData(Characters[i]);
                await LoadCharacterAudioClips(resourceUtilityProxy, i, CharacterDatas[i]).SuppressCancellationThrow();
                if (Destroyed)
                {
                    break;
                }
            }
            tableDataProxy = null;
            resourceUtilityProxy = null;
        }

        public void FromConnectCourse()
        {
            Characters = this.GameProxy.CcourseWords();
        }

        public string GetCurrentCharacter()
        {
            // -1 marks the end of the lesson, set by CheckNextState.
            if (CurCharacterIndex < 0)
            {
                return null;
            }
            return Characters[CurCharacterIndex];
        }
        public string[] GetReuseCharacters()
        {
            var tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            // Hands the whole session list to the table proxy.
            return tableDataProxy.GetReuseWords(Characters);
        }

        /// <summary>
        /// 加载汉字相关的音频数据
        /// </summary>
        /// <param name="rp"></param>
        /// <param name="index"></param>
        /// <param name="cd"></param>
        /// <returns></returns>
        private async UniTask LoadCharacterAudioClips(ResourceUtilityProxy rp, int index, Table.WordLibrary cd)
        {
            // The lazy getters below pass null, so the proxy is looked up from the facade.
            if (null == rp)
            {
                rp = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);
            }
            // The three clips load in sequence, using only the first term and the first sentence,
            // so both lists need at least one entry. Nothing is stored if the proxy is destroyed
            // between loads.
            var characterClip = await rp.LoadWordAudio(cd.WORD);
            if (Destroyed)
                return;

            var wordGroupClip = await rp.LoadWordTermAudio(cd.WORD, cd.Terms[0]);
            if (Destroyed)
                return;

            var sentenceClip = await rp.LoadWordSentenceAudio(cd.WORD, cd.Sentences[0]);
            if (Destroyed)
                return;

            // A null clip leaves its field at its default, which the getters treat as not loaded.
            var info = new CharacterAudioInfo();
            if (null != characterClip)
            {
                info.characterClip = characterClip;
            }

            if (null != wordGroupClip)
            {
                info.wordGroupClip = wordGroupClip;
            }

            if (null != sentenceClip)
            {
                info.sentenceClip = sentenceClip;
            }

            // Written only after all three loads, so a getter sees either no entry or a complete
            // one.
            CharacterAudioInfos[index] = info;
        }

        /// <summary>
        /// 初始化汉字学习信息
        /// </summary>
        private void InitCharacterInfo(bool isTest)
        {
            // In test mode every character counts as learned and flowered.
            if (isTest)
            {
                // 假定全学习并拥有花朵
                CharacterLearnInfos = new CharacterLearnInfo[Characters.Length];
                for (int i = 0; i < CharacterLearnInfos.Length; i++)
                {
                    CharacterLearnInfo info = new CharacterLearnInfo();
                    info.character = Characters[i];
                    info.isLearned = true;
                    info.isHasFlower = true;
                    CharacterLearnInfos[i] = info;
                }
                return;
            }

            if (GameProxy.isFromConnectCourse)
            {
                //汉字数量
                CharacterLearnInfos = new CharacterLearnInfo[Characters.Length];
                // Connect-course progress comes from the stored word info. Finished means learned,
                // and a flower count above 0 means flowered.
                var proxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(StorageCCoursesDataProxy.NAME);
                for (int i = 0; i < CharacterLearnInfos.Length; i++)
                {
                    var wordInfo = proxy.GetWordInfo(Characters[i]);
                    var info = new CharacterLearnInfo();
                    info.character = Characters[i];
                    info.isLearned = wordInfo.IsFinish();
                    info.isHasFlower = wordInfo.flower > 0;
                    CharacterLearnInfos[i] = info;
                }
            }
            else
            {
                //宝宝课程数据
                var lessonTaskData = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME);

                var lessonWordDatas = lessonTaskData.GetLessonWordData(CurLessonIndex);
                //汉字数量
                CharacterLearnInfos = new CharacterLearnInfo[Characters.Length];

                // If the lesson's new-character task is finished, every character starts as
                // learned. Otherwise a matching stored word entry marks the character learned. In
                // both cases the flower comes from a matching entry, and a character without one
                // has no flower.
                bool isAllLearned = lessonTaskData.IsFinishLessonTaskType(CurLessonIndex, DailyTaskType.新字学习);

                for (int i = 0; i < CharacterLearnInfos.Length; i++)
                {
                    CharacterLearnInfo info = new CharacterLearnInfo();
                    info.character = Characters[i];
                    info.isHasFlower = false;
                    info.isLearned = isAllLearned;
                    for (int j = 0; j < lessonWordDatas.Count; j++)
                    {
                        if (lessonWordDatas[j].word.Equals(info.character))
                        {
                            if (!isAllLearned)
                            {
                                info.isLearned = lessonWordDatas[j].word.Contains(info.character);
                            }
                            info.isHasFlower = lessonWordDatas[j].flower > 0;
                            break;
                        }
                    }
                    CharacterLearnInfos[i] = info;
                }
            }
        }

        /// <summary>
        /// 检查是否是第一个没有学习过的汉字
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool CheckIsTheFirstUnlearndCharacter(int index)
        {//当前课程未掌握的汉字
            // Finds the first unlearned character and checks whether it sits at index. If all are
            // learned, any index passes. For example, with learned flags true, false, false, index
            // 1 gives true and index 2 gives false.
            for (int i = 0; i < CharacterLearnInfos.Length; i++)
            {
                if (!CharacterLearnInfos[i].isLearned)
                {
                    return i == index;
                }
            }
            return true;
        }

        public Table.WordLibrary GetCharacterData(int index)
        {
            return CharacterDatas[index];
        }
        /// <summary>
        /// 获取当前学习的汉字数据
        /// </summary>
        /// <returns></returns>
        public Table.WordLibrary GetCurrentCharacterData()
        {
            if (CurCharacterIndex < 0)
            {
                return null;
            }
            // Returns null after the lesson has ended (index -1).
            return CharacterDatas[CurCharacterIndex];
        }
        /// <summary>
        /// 获取汉字字形资源路径
        /// </summary>
        /// <returns></returns>
        public string GetCharacterTexPath(int index)
        {
            Table.WordLibrary wd = GetCharacterData(index);
            // D3 pads the lesson number to three digits. For example, lesson 7 and 口 give
            // lesson007.seg/texture/口_字形.png.
            return string.Format("lesson{0:D3}.seg/texture/{1}_字形.png", wd.Lesson, wd.WORD);
        }
        /// <summary>
        /// 获取当前学习的汉字音频
        /// </summary>
        /// <returns></returns>
        public AudioClip GetCurCharacterAudioClip()
        {
            if (CurCharacterIndex < 0)
            {
                return null;
            }

            // A missing clip starts a reload without awaiting it and returns null this time. A
            // later call returns the clip once the load has stored it. The getters below follow
            // the same pattern.
            if (CharacterAudioInfos[CurCharacterIndex] == null || null == CharacterAudioInfos[CurCharacterIndex].characterClip)
            {
                LoadCharacterAudioClips(null, CurCharacterIndex, CharacterDatas[CurCharacterIndex]).SuppressCancellationThrow();
                return null;
            }
            return CharacterAudioInfos[CurCharacterIndex].characterClip;
        }

        /// <summary>
        /// 获取对应索引的汉字音频
        /// </summary>
        /// <returns></returns>
        public AudioClip GetCharacterAudioClip(int index)
        {
            // Only negative indexes are guarded, so any other index must lie within
            // CharacterAudioInfos.
            if (index < 0)
            {
                return null;
            }

            if (CharacterAudioInfos[index] == null || null == CharacterAudioInfos[index].characterClip)
            {
                LoadCharacterAudioClips(null, index, CharacterDatas[index]).SuppressCancellationThrow();
                return null;
            }
            return CharacterAudioInfos[index].characterClip;
        }
        /// <summary>
        /// 获取当前学习的汉字词组音频
        /// </summary>
        /// <returns></returns>
        public AudioClip GetCurCharacterWordGroupAudioClip()
        {
            if (CurCharacterIndex < 0)
            {
                return null;
            }

            if (CharacterAudioInfos[CurCharacterIndex] == null || null == CharacterAudioInfos[CurCharacterIndex].wordGroupClip)
            {
                LoadCharacterAudioClips(null, CurCharacterIndex, CharacterDatas[CurCharacterIndex]).SuppressCancellationThrow();
                return null;
            }
            return CharacterAudioInfos[CurCharacterIndex].wordGroupClip;
        }
        /// <summary>
        /// 获取当前学习的汉字句子音频
        /// </summary>
        /// <returns></returns>
        public AudioClip GetCurCharacterSentenceAudioClip()
        {
            if (CurCharacterIndex < 0)
            {
                return null;
            }

            if (CharacterAudioInfos[CurCharacterIndex] == null || null == CharacterAudioInfos[CurCharacterIndex].sentenceClip)
            {
                LoadCharacterAudioClips(null, CurCharacterIndex, CharacterDatas[CurCharacterIndex]).SuppressCancellationThrow();
                return null;
            }
            return CharacterAudioInfos[CurCharacterIndex].sentenceClip;
        }

        public bool CheckIsFirstLearnStep(LearningState step)
        {
            // InitLearnSteps always keeps 学, so slot 0 exists once registration has run.
            return LearningSteps[0] == step;
        }

        public bool CheckIsLearned(int index)
        {
            return CharacterLearnInfos[index].isLearned;
        }

        /// <summary>
        /// 获取对应索引的汉字状态
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetCharacterState(int index)
        {
            // The current character is reported as being learned even if it is already marked
            // learned.
            if (index == CurCharacterIndex)
            {
                return "正在学";
            }
            if (CheckIsLearned(index))
            {
                return "已学";
            }
            else
            {
                return "未学";
            }
        }

        /// <summary>
        /// 获取当前课程的BGM
        /// </summary>
        /// <returns></returns>
        public string GetLessonBgmKey()
        {
            // Lesson 1 uses a fixed BGM path.
            if (1 == CurLessonIndex)
            {
                return "_segment/audio/defaultlearningbgm/bgmxz.ogg";
            }

            var tableProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            Table.LessonConfig lessonData = tableProxy.GetLesson(CurLessonIndex);
            // Other lessons search the learn-BGM audio list for an entry containing the lesson
            // config's BgmKey in lower case.
            return R.Main.learnbgmaudio_seg.audio.all.FindItemReadOnly((item) => item.Contains(lessonData.BgmKey.ToLower()));
        }

        public void SetIsInSettlement(bool isIn)
        {
            IsInSettlement = isIn;
        }

        /// <summary>
        /// 前往下一个学习状态
        /// </summary>
        public void MoveOnLearning()
        {
            //在最后一步结束，重复播放最后一步的流程，在学习状态最后一步结束的时候会调用结束
            if (CurrentState == LearningState.结束)
                return;

            //如果停止学习  不解锁状态
            if (CurrentState > LearningState.初始 && IsStopLearning)
            {
                // A stop request takes effect only after 初始, so the first move to the opening
                // animation still happens.
                return;
            }
            Log.Info($"========当前步骤：{CurrentState}===步骤Index：{_curStepIndex}======", Color.yellow);
            // A character is over when the current state is at or past the last step in enum
            // order. It is also over when 读 is locked and the current state is the second-to-last
            // step, since the default order puts 读 last. For example, with 认, 学, 写, 读 and 读
            // locked, finishing 写 ends the character.
            var isOver = CurrentState >= LearningSteps[_stepLength - 1] || (_stepLength >= 2 && IsLockRead && CurrentState == LearningSteps[_stepLength - 2]);
            //学习方案2
            if (_isStepOrderPlanB)
            {
                // Plan B overrides that test. With two steps or fewer, any state after 学 ends the
                // character; otherwise only the last step does. A locked 读 in the middle is passed
                // over by CheckNextState instead.
                if (_stepLength <= 2 && CurrentState > LearningState.学)
                {
                    isOver = true;
                }
                else
                {
                    isOver = CurrentState == LearningSteps[_stepLength - 1];
                }
            }

            if (isOver)
            {
                //标记为已经学习过了
                CharacterLearnInfos[CurCharacterIndex].isLearned = true;
                // The saved exercise count sums the counts of every step. For example, 认, 学, 写, 读
                // with none skipped gives 1 + 3 + 1 + 1 = 6, and each skipped step adds 0.
                var exerciceCount = 0;
                for (int i = 0; i < LearningSteps.Length; i++)
                {
                    exerciceCount += _stepExerciceCount[(int)LearningSteps[i]];
                }
                var isGetFLower = CheckGetFlower();
                // A flower already held is kept even if this pass earns none.
                if (!CharacterLearnInfos[CurCharacterIndex].isHasFlower)
                {
                    CharacterLearnInfos[CurCharacterIndex].isHasFlower = isGetFLower;
                }
                int flower = isGetFLower ? 1 : 0;

                if (IsSave)
                {
                    // Both callbacks send the same finish notification, so it goes out whether
                    // saving succeeds or fails. With IsSave false it is sent at once.
                    SaveCharacterData(CurLessonIndex, Characters[CurCharacterIndex], flower, exerciceCount,
                        () => { SendOneCharacterFinish(isGetFLower); },
                        () => { SendOneCharacterFinish(isGetFLower); });
                }
                else
                {
                    SendOneCharacterFinish(isGetFLower);
                }
            }
            else
            {
                // The character is not over yet, so the state advances within it.
                MoveOnState();
            }
        }


        /// <summary>
        /// 是否可以获得花朵
        /// </summary>
        /// <returns></returns>
        private bool CheckGetFlower()
        {
            //检查阅读的游戏
            var isGetFlower = false;


            // A flower is earned by a successful reading in ReadStepProxy, or by any non-读 step
            // whose count is still above 0. For example, steps 学, 读 with 学 skipped and the reading
            // failed earn no flower.
            var readProxy = AppCore.Facade.GetProxy<ReadStepProxy>(ReadStepProxy.NAME);
            if (readProxy != null && readProxy.IsReadingSuccess)
            {
                isGetFlower = true;
            }
            //除读以外的环节只需要进行过一次游戏

            if (!isGetFlower)
            {
                for (int i = 0; i < LearningSteps.Length; i++)
                {
                    if (LearningSteps[i] != LearningState.读 && _stepExerciceCount[(int)LearningSteps[i]] > 0)
                    {
                        isGetFlower = true;
                        break;
                    }
                }
            }

            return isGetFlower;
        }

        private void SaveCharacterData(int checkPoint, string character, int flowerSum, int exerciseCount,
            System.Action successCallBack, System.Action failCallback)
        {
            // Connect-course words are stored with SetWordData. Lesson words go through
            // GameProxy.FinishWord and also add a play-data record.
            if (this.GameProxy.isFromConnectCourse)
            {
                AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(StorageCCoursesDataProxy.NAME).SetWordData(character, flowerSum,true,successCallBack,failCallback);
            }
            else
            {
                GameProxy.FinishWord(checkPoint, character, flowerSum, exerciseCount, successCallBack, failCallback);
                AddPlayData();
            }
        }

        /// <summary>
        /// 保存课程数据
        /// </summary>
        /// <param name="checkPoint"></param>
        /// <param name="type"></param>
        /// <param name="successCallBack"></param>
        /// <param name="failCallback"></param>
        private void SaveLessonData(int checkPoint, DailyTaskType type, System.Action successCallBack, System.Action failCallback)
        {
            // The success and failure callbacks are used only on the lesson path.
            if (this.GameProxy.isFromConnectCourse)
            {
                //标记幼小衔接课程学习完成
                AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(StorageCCoursesDataProxy.NAME).SetStudyCourseData(new StudyCourse(this.GameProxy.curEntryCourseId,new CStepInfo(0,true)));
            }
            else
            {

                AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME).FinishLessonTask(checkPoint, type, successCallBack, failCallback);

                AddPlayData();
            }
        }

        private void AddPlayData()
        {
            // Builds a lesson play record. It has CourseType 1, the lesson task's total frequency
            // as the practice count, and each session character that the common data marks as
            // learned.
            var playdata = new CoursePlayData();
            playdata.CourseNo = CurLessonIndex;
            playdata.CourseType = 1;//宝宝

            var lessonTask = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME).GetTaskData(CurLessonIndex);
            playdata.CourseLearnData.PractiseCount = lessonTask.GetTotalFreq();

            playdata.CourseLearnData.WordCourseData.Clear();
            var commonData = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            for (int i = 0; i < Characters.Length; i++)
            {
                if (commonData.IsLearnedWord(Characters[i]))
                {
                    playdata.CourseLearnData.WordCourseData.Add(new WordCourseInfo(Characters[i]));
                }
            }
            var playDataProxy = AppCore.Facade.GetProxy<PlayDataProxy>(PlayDataProxy.NAME);

            playDataProxy.AddPlayData(playdata, true);
        }

        private void SendOneCharacterFinish(bool isGetFlower)
        {
            // The payload is the flower flag and whether every step of this character was skipped.
            SendNotification("characterlearningcmds_one_character_finish", isGetFlower, CheckIsAllSkip());
        }

        /// <summary>
        /// 前往下一个学习状态
        /// </summary>
        public void MoveOnState()
        {
            // Any state outside 初始, 开场动画 and the four steps, such as 结束, leaves the state
            // unchanged.
            switch (CurrentState)
            {
                case LearningState.初始:
                    SetState(LearningState.开场动画, true);
                    break;
                case LearningState.开场动画:
                    // Enters the step at _curStepIndex without re-priming its count. That count
                    // was set in OnRegistered.
                    SetState(LearningSteps[_curStepIndex], true);
                    break;
                case LearningState.读:
                case LearningState.学:
                case LearningState.写:
                case LearningState.认:
                    CheckNextState();
                    break;
            }
        }

        private void CheckNextState()
        {
            // Moves to the next step of the same character, or to the first step of the next
            // character, or ends the lesson after the last character.
            if (_curStepIndex < _stepLength - 1)
            {
                _curStepIndex += 1;

                // Both order branches apply the same handling. A locked 读 is passed over by
                // recursing, which advances again. If 读 is the last step, the recursion falls
                // through to the next character.
                if (_isStepOrderPlanB)
                {
                    //跳过读的环节
                    if (IsLockRead && LearningSteps[_curStepIndex] == LearningState.读)
                    {
                        //跳转到下一个状态
                        CheckNextState();
                        return;
                    }

                    //获取步骤后 显示步骤浏览
                    var stepIndex = (int)LearningSteps[_curStepIndex];
                    // Entering a step primes its count: 3 for 学, 1 for the others.
                    _stepExerciceCount[stepIndex] = LearningSteps[_curStepIndex] == LearningState.学 ? 3 : 1;
                    SetState(LearningSteps[_curStepIndex], true);
                }
                else
                {
                    //跳过读的环节
                    if (IsLockRead && LearningSteps[_curStepIndex] == LearningState.读)
                    {
                        //跳转到下一个状态
                        CheckNextState();
                        return;
                    }

                    //获取步骤后 显示步骤浏览
                    var stepIndex = (int)LearningSteps[_curStepIndex];
                    // Same priming as in the plan B branch.
                    _stepExerciceCount[stepIndex] = LearningSteps[_curStepIndex] == LearningState.学 ? 3 : 1;
                    SetState(LearningSteps[_curStepIndex], true);
                }
            }
            else
            {
                if (CurCharacterIndex < CharacterLearnInfos.Length - 1)
                {
                    CurCharacterIndex += 1;
                    _curStepIndex = 0;
                    var stepIndex = (int)LearningSteps[_curStepIndex];
                    // The next character restarts at step 0, primed the same way.
                    _stepExerciceCount[stepIndex] = LearningSteps[0] == LearningState.学 ? 3 : 1;
                    SetState(LearningSteps[0], true);
                }
                else
                {
                    //学习结束
                    //全部重置
                    CurCharacterIndex = -1;
                    // After the last character the index becomes -1, and the lesson ends with 结束
                    // and a save.
                    SaveLessonData();
                }
            }
        }

        public void SaveLessonData()
        {
            // 结束 is set before saving. When called from CheckNextState, CurCharacterIndex is
            // already -1, so SetState also sends the character-state notification.
            SetState(LearningState.结束, true);

            if (IsSave)
            {
                // No callbacks are passed, so nothing runs after the lesson save completes.
                SaveLessonData(CurLessonIndex, DailyTaskType.新字学习, null, null);
            }
        }

        /// <summary>
        /// 获取下一个汉字的索引
        /// </summary>
        /// <returns></returns>
        public int GetNextCharacterIndex()
        {
            // Returns -1 after the last character.
            if (CurCharacterIndex < CharacterLearnInfos.Length - 1)
            {
                return CurCharacterIndex + 1;
            }
            return -1;
        }
        /// <summary>
        /// 设置汉字的索引
        /// </summary>
        /// <param name="index"></param>
        public void SetLearnCharacterIndex(int index)
        {
            // Asking for the same index does nothing. Otherwise the switch runs after a timeout of
            // two frame durations, and IsSwitching stays true until then.
            if (index == CurCharacterIndex)
            {
                return;
            }
            IsSwitching = true;
            ILRSTunnel.CurrentScene.Time.AddTimeout(ILRSTunnel.CurrentScene, () =>
            {
                // The direction is computed when the timeout fires, against the index current at
                // that moment. The new character starts at its first step with a count of 1, even
                // when that step is 学.
                bool isForward = index > CurCharacterIndex;
                CurCharacterIndex = index;
                _curStepIndex = 0;
                _stepExerciceCount[(int)LearningSteps[_curStepIndex]] = 1;
                SetState(LearningSteps[0], isForward);
                IsSwitching = false;
            }, Time.deltaTime * 2, true);
        }

        /// <summary>
        /// 设置当前学习状态
        /// </summary>
        /// <param name="state"></param>
        /// <param name="isForward">是否是向前</param>
        public void SetState(LearningState state, bool isForward)
        {
            CurrentState = state;
            // start is true only for the opening animation.
            var start = CurrentState == LearningState.开场动画;

            Log.Info($"==========设置当前状态：={CurrentState}===========", Color.yellow);

            SendNotification("characterlearningcmds_update_learning_state", CurrentState, isForward, start);

            // The character-state notification goes out only on entering the first or last step,
            // or when there is no current character.
            if (CurrentState == LearningSteps[0] || CurrentState == LearningSteps[_stepLength - 1] || CurCharacterIndex < 0)
            {
                SendNotification("characterlearningcmds_update_character_state");
            }
        }

        public void SkipStep(bool isForceSkip = false)
        {
            // A count of 0 marks the step as skipped for CheckIsAllSkip, CheckGetFlower and the
            // saved exercise count.
            _stepExerciceCount[(int)LearningSteps[_curStepIndex]] = 0;
            SendNotification("characterlearningcmds_skip_learning_step", isForceSkip);
        }

        public bool CheckIsAllSkip()
        {
            // True only if every step in the current list has count 0. Slots for steps outside the
            // list are ignored.
            for (int i = 0; i < LearningSteps.Length; i++)
            {
                if (_stepExerciceCount[(int)LearningSteps[i]] > 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 获取奖励对象的Sprite
        /// </summary>
        /// <returns></returns>
        public async UniTask<Sprite> GetRewardSprite()
        {
            var checkPoint = GameProxy.Config.GetCheckpointGame(CurLessonIndex);
            // Gift checkpoints return null. Others load the icon by SpriteOrGiftID.
            if (checkPoint.IsGift())
            {
                return null;
            }
            return await AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME).LoadSpriteIcon(checkPoint.SpriteOrGiftID);
        }

        /// <summary>
        /// 解锁环节
        /// </summary>
        /// <param name="step"></param>
        public void UnlockStep(LearningState step)
        {
            // Only 读 has a lock flag here. The notification is sent for any step.
            if (step == LearningState.读)
            {
                IsLockRead = false;
            }
            SendNotification("characterlearningcmds_set_unlock_step", step);
        }

        protected override void OnRemoved()
        {
            // Drops the texture references when the proxy is removed from the facade.
            curTex = null;
            nextTex = null;
        }
    }
}
