/*
 * Runs one session of new-character learning. On registration it works out the lesson from the
 * game state, or falls back to fixed test values. It then loads the lesson's characters, their
 * table rows and their audio, and builds learned and flower info for each character. Progress is a
 * small state machine: MoveOnLearning and MoveOnState move CurrentState from 初始 through 开场动画 into
 * the entries of LearningSteps, and SetState announces each change by notification. When the last
 * step ends, the practice counts gathered by AddExerciseCount decide the flowers, and each
 * character and then the lesson are saved through storage proxies. The learn info, table rows,
 * audio info and exercise counts share the index order of LessonCharacters.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.Table;
using Hotfix.ChineseCharacter.Table;
using Hotfix.ChineseCharacter.CharacterLearning.LearnStep;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterLearningPremiumProxy : BaseProxy
    {
        /// <summary>
        /// Passed to the base constructor as this proxy's registration name.
        /// </summary>
        public const string NAME = "CharacterLearningPremiumProxy";

        //=================================************数据变量
        //本课学习的额字集合，不包含已经学过的
        #region

        /// <summary>
        /// 本课的字
        /// </summary>
        public string[] LessonCharacters { private set; get; }

        /// <summary>
        /// 本次学习的字
        /// </summary>
        public string[] Characters { private set; get; }

        /// <summary>
        /// 本课字集合信息
        /// </summary>
        public CharacterLearnInfo[] LessonCharacterLearnInfos { private set; get; }
        

        /// <summary>
        /// 本课字--声音信息集合
        /// </summary>
        public CharacterAudioInfo[] LessonCharacterAudioInfos { private set; get; }

        /// <summary>
        /// 存储学习步骤的集合
        /// </summary>
        public List<LearningState> LearningSteps { private set; get; }

        /// <summary>
        /// 当前学习状态
        /// </summary>
        public LearningState CurrentState { private set; get; }

        /// <summary>
        /// 判断时是否所有学习步骤结束
        /// </summary>
        public bool IsAllStepOver { set; get; }

        /// <summary>
        /// 判断是否在新字游戏、奖励结算过程当中
        /// </summary>
        public bool IsInSettlement { set; get; }

        /// <summary>
        /// bgmkey
        /// </summary>
        public string BgmKey { get; private set; }

        /// <summary>
        /// 本次课是否是点击课程表，然后点击跳过测试关卡得来的
        /// </summary>
        public bool IsTestLearning { get; private set; }

        /// <summary>
        /// 本课程ID
        /// </summary>
        public int CurLessonIndex { private set; get; }
        
        /// <summary>
        /// Taken from the checkpoint config's PremiumLessonID for CurLessonIndex, or set to 1 when
        /// registration falls back to test data.
        /// </summary>
        public int CurPremiumLessonIndex { get; private set; }

        /// <summary>
        /// 本课是否保存数据
        /// </summary>
        public bool IsSave { get; set; }

        /// <summary>
        /// 是否停止学习
        /// </summary>
        public bool IsStopLearning { get; set; }

        /// <summary>
        /// Set from GameProxy.CheckNeedLockRead at registration and cleared only by UnlockStep with
        /// 读. While set, MoveOnLearning may treat the second-to-last step as the end of learning.
        /// </summary>
        public bool IsLockRead { get; private set; }

        /// <summary>
        /// 判断是否是从识字表跳转而来的
        /// </summary>
        public bool IsFromWordTable { get; private set; }

        /// <summary>
        /// 是否需要显示奖励
        /// </summary>
        public bool IsNeedShowReward { get; private set; }

        #endregion

        /// <summary>
        /// Position in LearningSteps of the step being learned. CheckNextState advances it, and
        /// UpdateLearningBarState may rewrite it when the step list changes.
        /// </summary>
        private int _curStepIndex = 0;
        /// <summary>
        /// Kept equal to LearningSteps.Count whenever the list is rebuilt. MoveOnLearning and
        /// CheckNextState use it to find the last step.
        /// </summary>
        private int _stepLength = 0;
        //记录本课每个字的练习次数
        private int[] _characterExerciseCount = null;
        /// <summary>
        /// Table rows in the same order as LessonCharacters. The audio lookups search this array by
        /// WORD and pass its rows to the loader.
        /// </summary>
        public WordLibrary[] LessonCharacterDatas { private set; get; }
        /// <summary>
        /// Runs the base constructor with NAME. All lesson state is filled in OnRegistered, not
        /// here.
        /// </summary>
        public CharacterLearningPremiumProxy() : base(NAME)
        {
        }

        /** 书本翻页预览 */
        public List<Texture> curTextures;
        /// <summary>
        /// Kept until replaced by SetCurBookPage with a non-empty list, and released in OnRemoved.
        /// </summary>
        public List<Texture> nextTextures;

        /// <summary>
        /// 界面注册
        /// </summary>
        protected override void OnRegistered()
        {
            // Registration resets the session flags first, so a re-registered proxy does not carry
            // over an ended or non-saving state.
            IsAllStepOver = false;
            IsSave = true;
            CurrentState = LearningState.初始;
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            CurLessonIndex = gameProxy.CurrentCheckpointId;
            CurPremiumLessonIndex = gameProxy.Config.GetCheckpointGame(CurLessonIndex).PremiumLessonID;
            IsLockRead = gameProxy.CheckNeedLockRead();
            
            IsTestLearning = false;
            // A non-positive checkpoint id switches to test mode. The lesson becomes 6 with
            // premium lesson 1, and the later init steps skip storage lookups because of
            // IsTestLearning.
            if (CurLessonIndex <= 0)
            {
                XPI.Log.Info(string.Format("---获取当前课程出错: {0}, 重新设置为 1 , 并使用测试数据-------- ", CurLessonIndex), Color.red);
                CurLessonIndex = 6;
                CurPremiumLessonIndex = 1;
                IsTestLearning = true;
                
            }

            // The init steps run in this order because InitCharacterInfo and the exercise-count
            // array read LessonCharacters and CurLessonIndex. InitCharacterData sets both before
            // its first await, and may change CurLessonIndex for the word-table entry.
            InitLearnSteps();

            InitCharacterData(IsTestLearning);

            InitCharacterInfo(IsTestLearning);

            InitLessonInfo();

            // One counter per lesson character, matched by index to LessonCharacters.
            // AddExerciseCount increments it, and a zero count later means no flower and the
            // character counts as skipped.
            _characterExerciseCount = new int[LessonCharacters.Length];
            _curStepIndex = 0;
            for (int i = 0; i < LessonCharacters.Length; i++)
            {
                //初始化练习次数
                _characterExerciseCount[i] = 0;
            }

            // The background music key depends on CurLessonIndex. It is resolved last, after
            // InitCharacterData may have replaced the lesson id.
            BgmKey = GetLessonBgmKey();
        }
        #region 界面设置、 切换、 当前状态


        /// <summary>
        /// 更新学习进度条的状态
        /// </summary>
        public void UpdateLearningBarState()
        {

            // The previous step list is kept so that, if the current step disappears, the step
            // before it can still be looked up by its old index.
            var lastSteps = new List<LearningState>(LearningSteps);

            // Nothing adds to newSteps here, so the first branch below runs and the list is reset
            // to just the recognition step 认.
            List<LearningState> newSteps = new List<LearningState>();

            //写字的检测
            SendNotification("writingcharactercmds_auto_write_all");

            // Both branches start with 认, so recognition is always the first step.
            if (newSteps.Count == 0)
            {
                LearningSteps.Clear();
                LearningSteps.Add(LearningState.认);
            }
            else
            {
                LearningSteps.Clear();
                LearningSteps.Add(LearningState.认);
                LearningSteps.AddRange(newSteps);
                newSteps.Sort();
            }

            //将当前步骤的总数量置为最新的数量
            _stepLength = LearningSteps.Count;

            // When reading is locked and the rebuilt list contains 读, an unlock notification is
            // sent once. The loop stops at the first match.
            if (IsLockRead)
            {
                for (int i = 0; i < LearningSteps.Count; i++)
                {
                    if (LearningSteps[i] == LearningState.读)
                    {
                        SendNotification("characterlearningpremiumcmds_unlock_step", LearningState.读);
                        break;
                    }
                }
            }
            
            // If the state being learned is no longer in the list, the step before it in the old
            // list is looked up. Its enum value, cast to int, becomes the new step index, and the
            // removed state is sent with the skip notification so the view can leave it.
            if (LearningSteps.Contains(CurrentState) == false)
            {

                var cLest = CurrentState;

                var forwardIndex = _curStepIndex - 1;
                var forwardLearnState = lastSteps[forwardIndex];
                _curStepIndex = (int)forwardLearnState;

                XPI.Log.Warning(string.Format("2当前步骤不包含在最新的环节里面,当前步骤-1,==:{0}=={1}==={2}======{3}===={4}=",CurrentState,forwardLearnState, _stepLength, IsLockRead,_curStepIndex));

                //始终 _curStepIndex是正确的备份
                SendNotification("characterlearningpremiumcmds_skip_current_step", cLest);
            }

            //重置进度条状态
            AppCore.Facade.SendNotification("characterlearningpremiumcmds_reset_step_progress_bar", CurrentState);
        }

        /// <summary>
        /// Reads the stored flag from StorageBabyInfoProxy on every call; nothing is cached in this
        /// proxy.
        /// </summary>
        public bool LearningHasWrite()
        {
            var storageBabyInfoProxy =
                AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);

            return storageBabyInfoProxy.LearningHasWrite;
        }

        /// <summary>
        /// Like LearningHasWrite, it reads the stored read flag fresh from StorageBabyInfoProxy
        /// each time.
        /// </summary>
        public bool LearningHasRead()
        {
            var storageBabyInfoProxy =
                AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);

            return storageBabyInfoProxy.LearningHasRead;
        }
        

        /// <summary>
        /// 解锁某一步骤
        /// </summary>
        /// <param name="step"></param>
        public void UnlockStep(LearningState step)
        {
            // Only 读 changes local state. Every step is still forwarded to the view as an unlock
            // notification.
            if (step == LearningState.读)
            {
                IsLockRead = false;
            }
            SendNotification("characterlearningcmds_set_unlock_step", step);
        }


        #endregion

        #region 流程相关设置、通知

        /// <summary>
        /// 根据课程初始化学习步骤
        /// </summary>
        private void InitLearnSteps()
        {

            #region 临时代码
            // The list always starts with the single step 认, and _stepLength is set to match,
            // giving a length of 1.
            LearningSteps = new List<LearningState>();

            LearningSteps.Clear();

            LearningSteps.Add(LearningState.认);


            _stepLength = LearningSteps.Count;
            #endregion

        }


        #endregion
        ///================************数据初始化
        #region

        /// <summary>
        /// 初始化本课程的数据，从WordLibrary表中获取
        /// </summary>
        private async void InitCharacterData(bool isTest)
        {
            // In test mode nothing is loaded, so the lesson arrays keep whatever values they
            // already have.
            if (isTest == false)
            {
                var storageData = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);

                var rp = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);

                string word =
                    AppCore.Facade.GetProxy<WordTableCommonProxy>(WordTableCommonProxy.NAME).studyWord;

                // A non-null study word from the word table means the session was opened for that
                // one character, rather than for a whole lesson.
                IsFromWordTable = word != null;

                if (IsFromWordTable)
                {
                    XPI.Log.Info("----从识字表进入---- " + word);

                    Characters = new string[]
                    {
                        word
                    };

                    // The lesson id is replaced by the lesson the chosen character belongs to. The
                    // full lesson word list is then still loaded, so the saving and lookup arrays
                    // cover the whole lesson.
                    CurLessonIndex = GetWordToLessonID(Characters[0]);

                    LessonCharacters = storageData.GetLessonWords(CurLessonIndex);
                }
                else
                {
                    //用课程id换课程包字
                    LessonCharacters = storageData.GetLessonWords(CurLessonIndex);
                
                    //从配置表中拿到未学习的字
                    var storageCommonDataProxy =AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
                    // Characters keeps only the lesson words that storage does not mark as
                    // skipped. For example, with lesson words A, B and C where B is skipped,
                    // Characters is A and C, while LessonCharacters stays A, B and C.
                    var chars = new List<string>();
                    for (var i = 0; i < LessonCharacters.Length; i++)
                    {
                        if (storageCommonDataProxy.IsSkipWord(LessonCharacters[i]) == false)
                        {
                            chars.Add(LessonCharacters[i]);
                        }
                    }
                    Characters = chars.ToArray();
                }

                // Both arrays are sized to the full lesson word list, so their indexes match
                // LessonCharacters.
                LessonCharacterDatas = new WordLibrary[LessonCharacters.Length];
                LessonCharacterAudioInfos = new CharacterAudioInfo[LessonCharacters.Length];

                for (var i = 0; i < LessonCharacterDatas.Length; i++)
                {
                    LessonCharacterDatas[i] = storageData.GetWordData(LessonCharacters[i]);

                    //加载一遍，用于缓存
                    await LoadCharacterAudioClips(rp, i, LessonCharacterDatas[i]).SuppressCancellationThrow();

                    if (Destroyed) break;
                }

                storageData = null;
                rp = null;
            }
        }

        /// <summary>
        /// 初始化字卡数据
        /// </summary>
        private void InitCharacterInfo(bool isTest)
        {
            //初始化字卡信息--完成本课初始化
            if (isTest == false)
            {
                // Learned and flower state come from the stored lesson task data for
                // CurLessonIndex.
                var dataProxy = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME);
                var wordDataList = dataProxy.GetLessonWordData(CurLessonIndex);
                // If the lesson's new-character task is already finished, every character starts
                // as learned.
                var isFinish = dataProxy.IsFinishLessonTaskType(CurLessonIndex, DailyTaskType.新字学习);
                LessonCharacterLearnInfos = new CharacterLearnInfo[LessonCharacters.Length];

                for (var i = 0; i < LessonCharacterLearnInfos.Length; i++)
                {
                    CharacterLearnInfo info = new CharacterLearnInfo();

                    info.character = LessonCharacters[i];
                    info.isHasFlower = false;
                    info.isLearned = isFinish;
                    // A stored record whose word equals the character marks it learned when the
                    // task is unfinished, and grants the flower when its flower count is above
                    // zero. Characters with no stored record keep isLearned equal to isFinish and
                    // have no flower.
                    for (var j = 0; j < wordDataList.Count; j++)
                    {
                        if (wordDataList[j].word.Equals(info.character))
                        {
                            if(!isFinish)
                            {
                                info.isLearned = wordDataList[j].word.Contains(info.character);
                            }
                            info.isHasFlower = wordDataList[j].flower > 0;

                            break;
                        }
                    }

                    LessonCharacterLearnInfos[i] = info;
                }
            }
        }

        /// <summary>
        /// Reward display is only worked out for a normal lesson entry. Test mode and the
        /// word-table entry leave IsNeedShowReward false.
        /// </summary>
        private void InitLessonInfo()
        {
            if (IsTestLearning)
            {
                return;
            }
            
            if (IsFromWordTable)
            {
                return;
            }
            
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            var checkpointConfigData = gameProxy.Config.GetCheckpointGame(CurLessonIndex);
            bool isShow = gameProxy.IsDisplay(checkpointConfigData);
            var lessonTaskData = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME)
                .GetTaskData(CurLessonIndex);
            // A reward is shown when the checkpoint config says to display it, or when the lesson
            // task is not yet finished.
            IsNeedShowReward = isShow || !lessonTaskData.IsFinish();
        }

        public bool IsSkipCharacter(string character)
        {
            return AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).IsSkipWord(character);
        }

        /// <summary>
        /// True only when every lesson character is marked skipped. An empty lesson also gives
        /// true, since the loop never clears the flag.
        /// </summary>
        public bool IsSkipAllCharacter()
        {
            bool isSkipAll = true;
            for (int i = 0; i < LessonCharacters.Length; i++)
            {
                if (!IsSkipCharacter(LessonCharacters[i]))
                {
                    isSkipAll = false;
                }
            }

            return isSkipAll;
        }

        /// <summary>
        /// 检测字是否在本课中
        /// </summary>
        /// <param name="character"></param>
        private void CheckIsInLesson(string character)
        {
            // This check only logs. It neither throws nor returns a result, so callers are not
            // stopped by a character outside the lesson.
            if (LessonCharacters == null || LessonCharacters.Length == 0)
            {
                XPI.Log.Info("本课字还未被赋值，检查！", Color.red);
                return;
            }

            bool isOk = false;
            foreach (var ch in LessonCharacters)
            {
                if (ch.Equals(character))
                {
                    isOk = true;
                    break;
                }
            }

            if (isOk == false)
            {
                XPI.Log.Info(character + "不在本课字中", Color.red);
            }
        }

        /// <summary>
        /// 本单课识字，根据单字返回所在课程
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        private int GetWordToLessonID(string word)
        {
            // Looks up the character's WordLibrary row and turns its Lesson field into a lesson id
            // through GetLessonId.
            var wordData = Finder.Get<WordLibrary>(word);
            return wordData.GetLessonId(wordData.Lesson);
        }
        #endregion

        #region 单字学习状态判断

        /// <summary>
        /// The index follows LessonCharacters order, and the info array is only built outside test
        /// mode.
        /// </summary>
        public bool CheckIsLearned(int index)
        {
            return LessonCharacterLearnInfos[index].isLearned;
        }

        #endregion
        ///================************流程控制
        #region 学习过程

        /// <summary>
        /// 开始学习
        /// </summary>
        public void MoveOnLearning()
        {
            // Once the end state is reached or all steps are over, further calls do nothing.
            if (CurrentState == LearningState.结束 || IsAllStepOver)
            {
                return;
            }
            //判断是否停止学习，如果停止学习，则在停止的地方不继续进行了（停止学习，a、点击屏幕任意位置，b、退出新字学习界面）
            if(CurrentState > LearningState.结束 && IsStopLearning)
            {
                return;
            }
            // Learning ends when the current state is at or past the last step, compared by enum
            // value. It also ends when reading is locked and the list has at least two steps, and
            // the current state is at or past the second-to-last. For example, with steps 认 and 读
            // and reading locked, finishing 认 ends the session.
            if (CurrentState >= LearningSteps[_stepLength - 1] ||(IsLockRead && _stepLength >= 2 && CurrentState >= LearningSteps[_stepLength - 2]))
            {
                //最后一步学习之后的处理
                IsAllStepOver = true;
                XPI.Log.Info("====新字学习所有步骤结束，保存数据并发送=====", Color.blue);

                //设置本课字为已学习
                var characterCountFlag = new bool[LessonCharacters.Length];
                for (int i = 0; i < LessonCharacters.Length; i++)
                {
                    LessonCharacterLearnInfos[i].isLearned = true;
                    characterCountFlag[i] = _characterExerciseCount[i] != 0;
                    if (LessonCharacterLearnInfos[i].isHasFlower == false)
                    {
                        LessonCharacterLearnInfos[i].isHasFlower = characterCountFlag[i];
                    }

                    //保存单字数据
                    SaveOneCharacterData(i);
                }

                SendNotification("characterlearningpremiumcmds_all_character_finish", characterCountFlag);
                return;
            }
            else
            {
                MoveOnState();
            }
        }

        /// <summary>
        /// 过去某一步骤之后 e.g  bac 
        /// </summary>
        public void MoveOnState()
        {
            //每个步骤结束的时候，按照学习步骤继续向下学习
            switch (CurrentState)
            {
                // 初始 always leads to the opening animation, and the animation leads to the step at
                // the current index, which is 0 after registration. States other than these three
                // make this method do nothing.
                case LearningState.初始:
                    //进入下一个动画阶段
                    //开始初始动画
                    SetState(LearningState.开场动画, true);
                    break;
                case LearningState.开场动画:
                    //开始第一个步骤
                    SetState(LearningSteps[_curStepIndex], true);
                    break;
                case LearningState.认:
                    CheckNextState();
                    break;
            }
        }

        /// <summary>
        /// 检测下一步骤
        /// </summary>
        private void CheckNextState()
        {
            // If another step follows, the index moves to it. At the last step the lesson is saved
            // instead: with the single step 认, the index 0 is not below 0, so SaveLessonData runs.
            if (_curStepIndex < _stepLength - 1)
            {
                _curStepIndex += 1;
                SetState(LearningSteps[_curStepIndex], true);
            }
            else
            {
                SaveLessonData();
            }
        }

        /// <summary>
        /// 设置当前步骤
        /// </summary>
        /// <param name="state"></param>
        /// <param name="isForward"></param>
        private void SetState(LearningState state, bool isForward)
        {
            // The extra flag is true only in test mode when leaving the opening animation, so the
            // view can tell that first step apart. It must be computed before CurrentState is
            // overwritten.
            bool isFirstSetState = IsTestLearning && CurrentState == LearningState.开场动画;

            XPI.Log.Warning(string.Format("SetState====当前状态:{0}===将要设置的状态：{1}", CurrentState, state));

            CurrentState = state;

            //发送改变状态的通知
            SendNotification("characterlearningpremiumcmds_update_learning_state", CurrentState, isFirstSetState, isForward);
        }
        #endregion

        #region 当前学习步骤的字
        /// <summary>
        /// 增加练习次数
        /// </summary>
        /// <param name="characters"></param>
        /// <param name="count"></param>
        public void AddExerciseCount(List<string> characters, int count = 1)
        {
            // Indexes are found in LessonCharacters, not in Characters. Characters outside the
            // lesson are logged and ignored, and the same character listed twice is counted twice.
            for (var i = 0; i < characters.Count; i++)
            {
                //找到对应下标
                var index = GetCharacterIndex(characters[i]);

                //是本课中的字
                if (index == -1)
                {
                    XPI.Log.Info("本次学习的字中，找不到这个字" + characters[i], Color.red);
                }
                else
                {
                    _characterExerciseCount[index] += count;
                }
            }
        }


        /// <summary>
        /// 判断是否课程已经完成
        /// </summary>
        /// <returns></returns>
        private bool CheckIsCourseOver()
        {
            // True only when every learn info is marked learned; an empty array also gives true.
            for (int i = 0; i < LessonCharacterLearnInfos.Length; i++)
            {
                if (!LessonCharacterLearnInfos[i].isLearned)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region 存储相关

        /// <summary>
        /// 保存单字数据
        /// </summary>
        /// <param name="index"></param>
        private void SaveOneCharacterData(int index)
        {
            // With saving enabled, the finish notification is sent from both the success and the
            // failure callback, so the view hears about the character whatever the save result.
            // Without saving, the notification is sent at once.
            if (IsSave)
            {
                XPI.Log.Info(string.Format("保存字数据：{0}======练习次数：{1}", LessonCharacters[index], _characterExerciseCount[index]), Color.blue);

                //是否获得花朵，true获得，false未获得
                var isGetFlower = _characterExerciseCount[index] != 0;
                // One flower is stored for any non-zero practice count; zero practice stores none.
                var flowerSum = isGetFlower ? 1 : 0;
                SaveCharacterData(CurLessonIndex, LessonCharacters[index], flowerSum, _characterExerciseCount[index],
                    () =>
                    {
                        SendOneCharacterFinish(index, isGetFlower);
                    }, () =>
                    {
                        SendOneCharacterFinish(index, isGetFlower);
                    });
            }
            else
            {
                XPI.Log.Info(string.Format("发送字完成数据：{0}=====练习次数：{1}", LessonCharacters[index], _characterExerciseCount[index]), Color.blue);
                var isGetFlower = _characterExerciseCount[index] != 0;
                SendOneCharacterFinish(index, isGetFlower);
            }
        }

        /// <summary>
        /// 获取字所在数组下标
        /// </summary>
        /// <param name="character"></param>
        /// <returns></returns>
        private int GetCharacterIndex(string character)
        {
            // Linear search using string equality. It returns the first match, or -1 when the
            // character is not in the lesson.
            for (int i = 0; i < LessonCharacters.Length; i++)
            {
                if (LessonCharacters[i].Equals(character))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// 保存单字数据
        /// </summary>
        private void SaveCharacterData(int checkPoint, string character, int flowerSum, int exerciseCount, Action successCallBack, Action failCallback)
        {
            // The play record is added right after the save request is made, not inside its
            // callbacks, so it does not wait for the save to finish.
            AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).FinishWord(checkPoint, character, flowerSum, exerciseCount,
                successCallBack, failCallback);

            AddPlayData();
        }

        /// <summary>
        /// 发送一个字完成的通知
        /// </summary>
        /// <param name="characterIndex"></param>
        /// <param name="isGetFlower"></param>
        private void SendOneCharacterFinish(int characterIndex, bool isGetFlower)
        {
            // The third argument is true when the character was never practised, according to
            // CheckIsAllSkip.
            SendNotification("characterlearningpremiumcmds_one_character_finish", LessonCharacters[characterIndex], isGetFlower, CheckIsAllSkip(characterIndex));
        }

        /// <summary>
        /// 检查一个字是否全部跳过
        /// </summary>
        /// <param name="characterIndex"></param>
        /// <returns></returns>
        public bool CheckIsAllSkip(int characterIndex)
        {
            // A character counts as fully skipped when its practice count is still zero.
            return _characterExerciseCount[characterIndex] == 0;
        }
        /// <summary>
        /// 保存整课数据
        /// </summary>
        public void SaveLessonData()
        {
            // The state is set to 结束 before anything is saved, so MoveOnLearning ignores later
            // calls even when IsSave is false. The lesson save passes no callbacks.
            SetState(LearningState.结束, true);

            //保存数据
            if (IsSave)
            {
                SaveLessonData(CurLessonIndex, DailyTaskType.新字学习, null, null);
            }
        }


        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="successCallBack"></param>
        /// <param name="failCallback"></param>
        private void SaveLessonData(int checkPoint, DailyTaskType type, Action successCallBack,
            Action failCallback)
        {
            // Marks the given daily task type finished for the checkpoint. The play record below
            // is built right after this request is made.
            AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME).FinishLessonTask(
                checkPoint, type, successCallBack, failCallback);

            AddPlayData();
        }

        /** 记录播放数据 */
        private void AddPlayData()
        {
            // Each record describes the current lesson with course type 1. Its practice count is
            // the task's total frequency, and its word list holds only the lesson characters that
            // storage reports as learned. The list is cleared first so that only the current set
            // is sent.
            var playData = new CoursePlayData();
            playData.CourseNo = CurLessonIndex;
            playData.CourseType = 1; //1表示新字学习
            var taskData
                = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME).GetTaskData(
                    CurLessonIndex);
            playData.CourseLearnData.PractiseCount = taskData.GetTotalFreq();
            playData.CourseLearnData.WordCourseData.Clear();
            for (int i = 0; i < LessonCharacters.Length; i++)
            {
                if (AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME)
                    .IsLearnedWord(LessonCharacters[i]))
                {
                    playData.CourseLearnData.WordCourseData.Add(new WordCourseInfo(LessonCharacters[i]));
                }
            }

            AppCore.Facade.GetProxy<PlayDataProxy>(PlayDataProxy.NAME).AddPlayData(playData);
        }

        #endregion
        
        #region 新版书本介绍

        public void SetCurBookPage(List<Texture> textures1, List<Texture> textures2)
        {
            // Each list is replaced only by a non-null, non-empty argument; otherwise the previous
            // pages are kept.
            if(textures1 != null && textures1.Count > 0)
                curTextures = textures1;
            if(textures2 != null && textures2.Count > 0)
                nextTextures = textures2;
        }
        #endregion

        #region 看视频动画
        
        /// <summary>
        /// 检查当前是否跳过了字的视频
        /// </summary>
        /// <returns></returns>
        public bool CheckIsSkipVideoEd()
        {
            // Both video helpers pass straight through to LearnStepProxy and keep no state here.
            return AppCore.Facade.GetProxy<LearnStepProxy>(LearnStepProxy.NAME).CheckIsSkipVideoEd();
        }

        /// <summary>
        /// 字视频播放
        /// </summary>
        public void CloseSkipVideo()
        {
            AppCore.Facade.GetProxy<LearnStepProxy>(LearnStepProxy.NAME).CloseSkipVideo();
        }
        
        /// <summary>
        /// 跳过本课新字学习
        /// </summary>
        /// <param name="isForceSkip">强制跳过</param>
        public void SkipStep(bool isForceSkip)
        {
            // Only sends the skip notification with the force flag; the skip itself is handled by
            // whoever receives it.
            AppCore.Facade.SendNotification("characterlearningpremiumcmds_skip_learning_step", isForceSkip);
        }

        #endregion

        #region 声音处理

        /// <summary>
        /// 加载当前字的声音
        /// </summary>
        /// <param name="index"></param>
        /// <param name="cd"></param>
        private async UniTask LoadCharacterAudioClips(ResourceUtilityProxy rp, int index, WordLibrary cd)
        {
            // A null resource proxy is looked up here, so the lazy reloads from the getters can
            // pass null.
            if (rp == null)
                rp = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);
            // The character, first term and first sentence clips are loaded in sequence. If the
            // proxy is destroyed after any of these awaits, the method returns without storing
            // anything.
            AudioClip newCharacterClip = await rp.LoadWordAudio(cd.WORD);
            if(Destroyed)
                return;
            AudioClip newWordGroupClip = await rp.LoadWordTermAudio(cd.WORD, cd.Terms[0]);
            if(Destroyed)
                return;
            AudioClip newSentenceClip = await rp.LoadWordSentenceAudio(cd.WORD, cd.Sentences[0]);
            if (Destroyed)
                return;
            // A new info object replaces the entry at the index. A clip that failed to load leaves
            // its field at the default.
            var info = new CharacterAudioInfo();
            if (null != newCharacterClip)
            {
                info.characterClip = newCharacterClip;
            }

            if (null != newWordGroupClip)
            {
                info.wordGroupClip = newWordGroupClip;
            }

            if (null != newSentenceClip)
            {
                info.sentenceClip = newSentenceClip;
            }

            LessonCharacterAudioInfos[index] = info;
        }

        public string GetLessonBgmKey()
        {
            // Lesson 1 uses a fixed background track. Other lessons take the lesson config's
            // BgmKey, lowercased, and pick the first entry in the learning-bgm audio list whose
            // path contains it.
            if (1 == CurLessonIndex)
            {
                return "_segment/audio/defaultlearningbgm/bgmxz.ogg";
            }
            TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            LessonConfig lessonData = tableDataProxy.GetLesson(CurLessonIndex);
            return R.Main.learnbgmaudio_seg.audio.all.FindItemReadOnly(item => item.Contains(lessonData.BgmKey.ToLower()));
        }

        public AudioClip GetCurCharacterAudioClip(string character)
        {
            // Returns null for an empty name or a character missing from LessonCharacterDatas.
            if (string.IsNullOrEmpty(character))
            {
                return null;
            }

            int index = GetCharacterInfosIndex(character);
            if (index < 0)
            {
                return null;
            }

            // If the clip is not cached yet, a load is started without awaiting it and null is
            // returned now. A later call returns the clip once the load has stored it.
            if (LessonCharacterAudioInfos[index] == null || LessonCharacterAudioInfos[index].characterClip == null)
            {
                LoadCharacterAudioClips(null, index, LessonCharacterDatas[index]).SuppressCancellationThrow();
                return null;
            }

            return LessonCharacterAudioInfos[index].characterClip;
        }

        private int GetCharacterInfosIndex(string character)
        {
            // Matches on the WORD column of the table rows. The index it returns also addresses
            // LessonCharacterAudioInfos.
            for (int i = 0; i < LessonCharacterDatas.Length; i++)
            {
                if (LessonCharacterDatas[i].WORD.Equals(character))
                {
                    return i;
                }
            }

            return -1;
        }

        public AudioClip GetCharacterAudioClip(int index)
        {
            // Same lazy pattern as GetCurCharacterAudioClip, but addressed by index: a negative
            // index gives null, and an uncached clip starts a load and gives null for now.
            if (index < 0)
            {
                return null;
            }

            if (LessonCharacterAudioInfos[index] == null || null == LessonCharacterAudioInfos[index].characterClip)
            {
                LoadCharacterAudioClips(null, index, LessonCharacterDatas[index]);
                return null;
            }

            return LessonCharacterAudioInfos[index].characterClip;
        }
        #endregion

        public async UniTask<Sprite> GetRewardSprite()
        {
            // Gift checkpoints have no sprite, so null is returned. Otherwise the icon named by
            // SpriteOrGiftID is loaded and returned.
            var checkpointConfigData = AppCore.Facade.GetProxy<ConfigProxy>(ConfigProxy.NAME).GetCheckpointGame(CurLessonIndex);
            if(checkpointConfigData.IsGift())
                return null;
            return await AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME).LoadSpriteIcon(checkpointConfigData.SpriteOrGiftID);
        }
        
        /// <summary>
        /// 检测新档跳过
        /// </summary>
        /// <returns></returns>
        public bool CheckIsCanSkip()
        {
            // Skipping is never offered on TV. Skip state 0 allows it everywhere, and state 1
            // allows it only for lessons before the stored current lesson. For example, with state
            // 1 and current lesson 5, lesson 3 can skip but lesson 5 cannot; any other state gives
            // false.
            if(ChineseCharacterUtility.IsTV())
                return false;
            StorageBabyInfoProxy proxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            return proxy.LearningSkipState == 0 || (proxy.LearningSkipState == 1 && CurLessonIndex < AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).CurrentLessonId);
        }
        
        /// <summary>
        /// 设置进出结算
        /// </summary>
        /// <param name="isIn"></param>
        public void SetIsInSettlement(bool isIn)
        {
            // Written by callers around the new-character game and reward settlement; nothing in
            // this class reads it.
            IsInSettlement = isIn;
        }
        
        /// <summary>
        /// Only the page texture references are dropped on removal; the other lesson state is left
        /// as it is.
        /// </summary>
        protected override void OnRemoved()
        {
            curTextures = null;
            nextTextures = null;
        }
    }
}
