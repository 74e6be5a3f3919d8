/*
 * Runs a multi-step history story made of video and game steps. Entry methods set shared progress
 * fields: minCheckpoint, checkpoint, processIndex, currentStoryData, videoType, gameEnterType,
 * gameType and words. FinishHistoryVideo and FinishHistoryGame then advance processIndex through
 * currentStoryData.Process, loading either the video scene or the game scene for the next step.
 * When a checkpoint's process runs out, checkpoint moves up by one and its HistoryStoryData is
 * fetched. The run ends once checkpoint passes minCheckpoint + 4. When a scene has to load first,
 * the fields change only inside the load's success callback, so a failed load leaves them as they
 * were.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;
using XPI;
using static XPI.Save;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// All progress fields are public and carry state between calls. minCheckpoint starts at -1 and
    /// is the first checkpoint of the run. Completion is measured against it, and it keys the
    /// ArChineseHistory row used for events. checkpoint is the key for currentStoryData.
    /// currentStoryData is null when Finder has no row, and processIndex indexes its Process array.
    /// </summary>
    public class HistoryCommonProxy : BaseProxy
    {
        /// <summary>
        /// Registration key handed to the base constructor.
        /// </summary>
        public const string NAME = "HistoryCommonProxy";

        /// <summary>
        /// 要播放的视频类型
        /// </summary>
        public EnterStoryVideoType videoType;

        /// <summary>
        /// 进入游戏方式
        /// </summary>
        public EnterStoryCheckpointMethod gameEnterType = EnterStoryCheckpointMethod.课外拓展;

        /// <summary>
        /// 目前病史的最小关卡数
        /// </summary>
        public int minCheckpoint = -1;


        /// <summary>
        /// 目前病史的关卡数
        /// </summary>
        public int checkpoint = -1;

        /// <summary>
        /// 当前病史数据
        /// </summary>
        public HistoryStoryData currentStoryData;

        /// <summary>
        /// 病史流程索引
        /// </summary>
        public int processIndex;

        /// <summary>
        /// 病史中汉字的数量
        /// </summary>
        public string[] words;

        /// <summary>
        /// 大病史中游戏类型：0：听音辨字，1：看图识字，2：听音组词
        /// </summary>
        public AnswerQuestionType gameType = AnswerQuestionType.听音辨字;

        public HistoryCommonProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        public void ResetData()
        {
            // Sets videoType to 课程 explicitly instead of leaving the field at its enum default.
            // All other fields go back to their declared initial values.
            videoType = EnterStoryVideoType.课程;
            gameEnterType = EnterStoryCheckpointMethod.课外拓展;
            minCheckpoint = -1;
            checkpoint = -1;
            currentStoryData = null;
            processIndex = 0;
            words = null;
            gameType = AnswerQuestionType.听音辨字;
        }

        /// <summary>
        /// 前往开场视频
        /// </summary>
        /// <param name="isLeaveScene"></param>
        /// <param name="successCallback"></param>
        public void PlayBeginVideo(bool isLeaveScene, Action successCallback = null, Action failCallback = null)
        {
            // When leaving the scene, the fields are set only after the video scene loads. If the
            // load fails, nothing changes and only failCallback runs.
            if (isLeaveScene)
            {
                EnterVideoScene(
                    () =>
                    {
                        videoType = EnterStoryVideoType.开场动画;
                        minCheckpoint = 0;
                        this.checkpoint = 0;
                        successCallback?.Invoke();
                    },
                    failCallback);
            }
            else
            {
                // Staying in the current scene applies the same values at once and calls
                // successCallback synchronously.
                videoType = EnterStoryVideoType.开场动画;
                minCheckpoint = 0;
                checkpoint = 0;
                successCallback?.Invoke();
            }
        }

        /// <summary>
        /// 播放结束视频
        /// </summary>
        /// <param name="isLeaveScene"></param>
        /// <param name="successCallback"></param>
        /// <param name="failCallback"></param>
        public void PlayEndVideo(bool isLeaveScene, Action successCallback = null, Action failCallback = null)
        {
            if (isLeaveScene)
            {
                EnterVideoScene(
                    () =>
                    {
                        videoType = EnterStoryVideoType.结束动画;
                        // Same as PlayBeginVideo, except minCheckpoint becomes 1000. That is the
                        // same value OnBeginPlay stores as the read index for 结束动画.
                        minCheckpoint = 1000;
                        this.checkpoint = 0;
                        successCallback?.Invoke();
                    },
                    failCallback);
            }
            else
            {
                videoType = EnterStoryVideoType.结束动画;
                minCheckpoint = 1000;
                checkpoint = 0;
                successCallback?.Invoke();
            }
        }

        /// <summary>
        /// 进入视频场景
        /// </summary>
        /// <param name="successCallback"></param>
        /// <param name="failCallback"></param>
        private void EnterVideoScene(Action successCallback = null, Action failCallback = null)
        {
            AssetUtilityProxy assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME);
            AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            // Loads the video scene in ProjectID.Misc with the single segment historystoryvideo,
            // forwarding both callbacks unchanged.
            assetUtilityProxy.LoadScene("historystoryvideo.seg/historystoryvideo.unity",
                new string[] { "historystoryvideo" }, ProjectID.Misc, successCallback, failCallback);
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        /// <param name="theCheckpoint"></param>
        /// <param name="theGameType"></param>
        /// <param name="successCallback">成功回调</param>
        /// <param name="failCallback">失败回调</param>
        public void PlayHistoryGame(int theCheckpoint, AnswerQuestionType theGameType, EnterStoryCheckpointMethod enyerType, string[] theWords,
            Action successCallback = null, Action failCallback = null)
        {
            // 课外拓展 runs are started through BeginHistory. This entry rejects them and reports
            // failure without loading anything.
            if (enyerType == EnterStoryCheckpointMethod.课外拓展)
            {
                Log.Error("课外拓展要从视频场景开始");
                failCallback?.Invoke();
                return;
            }

            EnterGameScene(theCheckpoint, theGameType, () =>
            {
                this.checkpoint = theCheckpoint;
                gameType = theGameType;
                gameEnterType = enyerType;
                this.words = theWords;
                // Looked up only after the scene has loaded. It may be null when the checkpoint
                // has no HistoryStoryData row.
                currentStoryData = Finder.Get<HistoryStoryData>(theCheckpoint);
                successCallback?.Invoke();
            }, failCallback);
        }

        /// <summary>
        /// 进入游戏场景
        /// </summary>
        /// <param name="theCheckpoint"></param>
        /// <param name="theGameType"></param>
        /// <param name="successCallback"></param>
        /// <param name="failCallback"></param>
        private void EnterGameScene(int theCheckpoint, AnswerQuestionType theGameType, Action successCallback = null, Action failCallback = null)
        {
            AssetUtilityProxy assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME);
            SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            // The segment list comes from both the checkpoint and the game type, so the same scene
            // file loads different content for each step.
            assetUtilityProxy.LoadScene("historystory.seg/historystory.unity",
                segmentProxy.GetHistoryStorySegmentName(theCheckpoint, theGameType).ToArray(), ProjectID.Misc, successCallback, failCallback);
        }

        /// <summary>
        /// 开始进入病史
        /// </summary>
        /// <param name="theMinCheckpoint">大病史的关卡数。</param>
        /// <param name="isLeaveScene"></param>
        public void BeginHistory(int theMinCheckpoint, bool isLeaveScene)
        {
            // Values below 1 or above 240 are ignored silently: no state changes and no scene
            // load.
            if (theMinCheckpoint < 1 || theMinCheckpoint > 240)
            {
                return;
            }

            if (isLeaveScene)
            {
                // State is set only after the video scene loads. This path passes no success or
                // failure callback.
                EnterVideoScene(() =>
                {
                    videoType = EnterStoryVideoType.课程;
                    gameEnterType = EnterStoryCheckpointMethod.课外拓展;
                    minCheckpoint = theMinCheckpoint;
                    this.checkpoint = theMinCheckpoint;
                    // Here checkpoint equals theMinCheckpoint, so this fetches the data for the
                    // first checkpoint of the run.
                    currentStoryData = Finder.Get<HistoryStoryData>(checkpoint);
                    processIndex = 0;
                    gameType = AnswerQuestionType.听音辨字;
                });
            }
            else
            {
                videoType = EnterStoryVideoType.课程;
                gameEnterType = EnterStoryCheckpointMethod.课外拓展;
                minCheckpoint = theMinCheckpoint;
                this.checkpoint = theMinCheckpoint;
                currentStoryData = Finder.Get<HistoryStoryData>(checkpoint);
                processIndex = 0;
                gameType = AnswerQuestionType.听音辨字;
            }
        }


        /// <summary>
        /// 检查是否完成过程
        /// </summary>
        /// <param name="isPlayModuleClose">是否结束视频模块</param>
        public void FinishHistoryVideo(Action characterCallback, Action checkpointCallback, Action continueVideoCallback, Action enterGameCallback,bool isPlayModuleClose = false)
        {
            // Runs when a video step ends. The index is advanced first, so the step examined below
            // is the one after the video that just played.
            processIndex++;
            if (IsFinishHistoryProcess())
            {
                checkpoint++;

                processIndex = 0;
                currentStoryData = Finder.Get<HistoryStoryData>(checkpoint);
                // Example: with minCheckpoint 10, finishing checkpoint 14 raises checkpoint to 15.
                // Since 15 > 14, characterCallback ends the run. Otherwise checkpointCallback
                // runs, with the next checkpoint's data already loaded.
                if (checkpoint > minCheckpoint + 4)
                {
                    characterCallback?.Invoke();
                    return;
                }

                checkpointCallback.Invoke();
                return;
            }

            // A following 剧情动画 step stays in the video scene through the caller's
            // continueVideoCallback.
            if (currentStoryData.Process[processIndex] == "剧情动画")
            {
                continueVideoCallback?.Invoke();
                return;
            }

            // With the play module closed, game steps are skipped by recursing, which advances
            // processIndex again. enterGameCallback is passed as null, so it is not raised for
            // skipped steps.
            if (isPlayModuleClose)
            {
          FinishHistoryVideo(characterCallback, checkpointCallback, continueVideoCallback, null, isPlayModuleClose);
            }
            else
            {
               
                // Raised before the game scene load starts, not after it completes.
                enterGameCallback?.Invoke();
                // Any Process entry other than 看图识字 or 听音组词 maps to 听音辨字.
                AnswerQuestionType theGameType = AnswerQuestionType.听音辨字;
                if (currentStoryData.Process[processIndex] == "看图识字")
                {
                    theGameType = AnswerQuestionType.看图识字;
                }
                else if (currentStoryData.Process[processIndex] == "听音组词")
                {
                    theGameType = AnswerQuestionType.听音组词;
                }

                // On success, the game type is recorded and fresh words are drawn. On failure, the
                // step counts as done and the next step is examined through this method, with the
                // module treated as open.
                EnterGameScene(checkpoint, theGameType, () =>
                {
                    gameType = theGameType;
 
                    SetHistoryWords();
                }, () =>
                {
                    FinishHistoryVideo(characterCallback, checkpointCallback, continueVideoCallback, null, false);
                });
            }
        }

        /// <summary>
        /// 检查是否完成过程
        /// </summary>
        private void FinishHistoryGame()
        {
            // Game-side counterpart of FinishHistoryVideo, taking no callbacks. The end of the run
            // goes to OnFinish, a video step loads the video scene, and a failed game load skips
            // the step by recursing.
            processIndex++;
            if (IsFinishHistoryProcess())
            {
                checkpoint++;

                processIndex = 0;
                currentStoryData = Finder.Get<HistoryStoryData>(checkpoint);
                if (checkpoint > minCheckpoint + 4)
                {
                    OnFinish(false);
                    return;
                }

                // A checkpoint without data is skipped by recursing. processIndex becomes 1,
                // IsFinishHistoryProcess reports finished for null, and checkpoint advances again.
                // This repeats until a row is found or the +4 limit ends the run.
                if (currentStoryData == null)
                {
                    FinishHistoryGame();
                    return;
                }
            }

            if (currentStoryData.Process[processIndex] == "剧情动画")
            {
                // Loaded without callbacks, so no fields change on this path.
                EnterVideoScene();
                return;
            }

            AnswerQuestionType theGameType = AnswerQuestionType.听音辨字;
            if (currentStoryData.Process[processIndex] == "看图识字")
            {
                theGameType = AnswerQuestionType.看图识字;
            }
            else if (currentStoryData.Process[processIndex] == "听音组词")
            {
                theGameType = AnswerQuestionType.听音组词;
            }

            EnterGameScene(checkpoint, theGameType, () =>
            {
                gameType = theGameType;
                // Replaces any words set by PlayHistoryGame with a freshly drawn set.
                SetHistoryWords();
            }, FinishHistoryGame);
        }


        /// <summary>
        /// 调用该方法生成六个学习过的字，如果学习过的字不够六个，那么用未学习的字补齐。
        /// </summary>
        public void SetHistoryWords()
        {
            // Up to six learned characters are drawn first. Package characters top the list up
            // only when fewer than six came back, and the result replaces words.
            var drawWord = new DrawWord();
            List<string> characters = new List<string>();
            drawWord.FillWordListFromLearned(6, false, ref characters);
            if (characters.Count < 6)
            {
                drawWord.FillWordListFromPackage(6, ref characters);
            }

            words = characters.ToArray();
        }

        /// <summary>
        /// 检查是否完成过程
        /// </summary>
        /// <returns></returns>
        public bool IsFinishHistoryProcess()
        {
            // Missing data counts as finished, which is what lets the Finish methods move past
            // checkpoints that have no row.
            if (currentStoryData == null)
            {
                return true;
            }

            // Example: with three Process entries, indices 0 to 2 are steps and processIndex 3
            // means the checkpoint is done.
            return processIndex >= currentStoryData.Process.Length;
        }

        /// <summary>
        /// 离开大病史
        /// </summary>
        public void LeaveHistoryStory(bool isFinish)
        {
            // Only an unfinished leave reports 未播完 here. OnFinish sends its own event and then
            // calls with true, so one event is sent either way.
            if (!isFinish)
            {
                ArChineseHistory arChineseHistory = Finder.Get<ArChineseHistory>(minCheckpoint);
                AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)
                    .SendAgeReadOver(arChineseHistory.BigTitle, arChineseHistory.BigTitle, arChineseHistory.CHECKPOINT.ToString(),
                        arChineseHistory.Name, "未播完");
            }
            AssetUtilityProxy assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME);
            SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            // Returns to the agereading scene in ProjectID.Main, with no callbacks.
            assetUtilityProxy.LoadScene("agereading.seg/agereading.unity",
                segmentProxy.GetAgeReadingSegmentName(), ProjectID.Main, null, null);
        }

        /// <summary>
        /// 统计答错字(学习36字不需要记录)
        /// </summary>
        /// <param name="type"></param>
        /// <param name="right"></param>
        /// <param name="word"></param>
        public void RecordDataOnWrong(EnterStoryCheckpointMethod type, bool right, string word)
        {
            if (type == EnterStoryCheckpointMethod.汉字复习)
            {
                return;
            }
        }


        public void GameBackScene(EnterStoryCheckpointMethod type)
        {
            // Only 课外拓展 leads anywhere: it leaves the story and reports it unfinished. The other
            // listed types, and any unlisted value, do nothing.
            switch (type)
            {
                case EnterStoryCheckpointMethod.识字表:
                case EnterStoryCheckpointMethod.汉字复习:
                case EnterStoryCheckpointMethod.随堂练习:
                    break;
                case EnterStoryCheckpointMethod.课外拓展:
                    LeaveHistoryStory(false);
                    break;
            }
        }

        /// <summary>
        /// 完成游戏
        /// </summary>
        /// <param name="type"></param>
        public void FinishGame(EnterStoryCheckpointMethod type)
        {
            // Unlike GameBackScene, unlisted types fall into default and advance the story the
            // same way as 课外拓展.
            switch (type)
            {
                case EnterStoryCheckpointMethod.识字表:
                case EnterStoryCheckpointMethod.汉字复习:
                case EnterStoryCheckpointMethod.随堂练习:
                    break;
                case EnterStoryCheckpointMethod.课外拓展:
                default:
                    FinishHistoryGame();
                    break;
            }
        }

        public List<string> GetLearnedWords()
        {
            return AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).LearnedWords;
        }

        public List<string> GetPackageWords()
        {
            // Builds a new list on each call, so a caller can modify it without altering the list
            // returned by GetWordsInPackage.
            List<string> list = new List<string>();
            list.AddRange(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").GetWordsInPackage());
            return list;
        }

        /// <summary>
        /// 调试输出
        /// </summary>
        /// <param name="title"></param>
        /// <param name="gameWords"></param>
        public void PrintDebug(string title, List<string> words)
        {
            // Logs only in debug builds. The words parameter hides the field of the same name, and
            // each word is appended after title with a space.
            if (!Sys.Info.IsDebugBuild)
            {
                return;
            }

            string log = title;
            for (int i = 0; i < words.Count; i++)
            {
                log = log + " " + words[i];
            }

            XPI.Log.Info("lmn " + log, Color.green);
        }


        public void OnFinish(bool isError)
        {
            // The event is keyed by minCheckpoint, the first checkpoint of the run. It reports 播完
            // or 未播完 from isError, then leaves with isFinish true so no second event is sent.
            ArChineseHistory arChineseHistory = Finder.Get<ArChineseHistory>(minCheckpoint);
            AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)
                .SendAgeReadOver(arChineseHistory.BigTitle, arChineseHistory.BigTitle, arChineseHistory.CHECKPOINT.ToString(),
                    arChineseHistory.Name, isError ? "未播完" : "播完");
            LeaveHistoryStory(true);
        }

        public void OnBeginPlay()
        {
            // Reports playback start for the run's first checkpoint.
            ArChineseHistory arChineseHistory = Finder.Get<ArChineseHistory>(minCheckpoint);
                AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME)
                    .SendAgeReadPlay(arChineseHistory.BigTitle, arChineseHistory.BigTitle, arChineseHistory.CHECKPOINT.ToString(),
                        arChineseHistory.Name, "成功");
            // Stores a read index that depends on videoType: minCheckpoint for 课程, 0 for 开场动画 and
            // 1000 for 结束动画. These are the values BeginHistory, PlayBeginVideo and PlayEndVideo
            // put in minCheckpoint.
            if (videoType == EnterStoryVideoType.课程)
            {
                
                AgeReadingCommonProxy ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>(AgeReadingCommonProxy.NAME);
                ageReadingCommonProxy.SetChineseHistoryReadIndex(minCheckpoint);
            }
            else if (videoType == EnterStoryVideoType.开场动画)
            {
               
                AgeReadingCommonProxy ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>(AgeReadingCommonProxy.NAME);
                ageReadingCommonProxy.SetChineseHistoryReadIndex(0);
            }
            else if (videoType == EnterStoryVideoType.结束动画)
            {
                AgeReadingCommonProxy ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>(AgeReadingCommonProxy.NAME);
                ageReadingCommonProxy.SetChineseHistoryReadIndex(1000);
            }
        }

        /// <summary>
        /// 更新模块状态
        /// </summary>
        public void UpdateModuleState(bool isClose)
        {
            // Stores the closed flag in AgeReadingCommonProxy, and GetModuleState reads it back
            // from there.
            AgeReadingCommonProxy ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>(AgeReadingCommonProxy.NAME);
            ageReadingCommonProxy.UpdateChineseHistoryPlayClose(isClose);
        }

        /// <summary>
        /// 获取背景模块播放状态
        /// </summary>
        public bool GetModuleState()
        {
            AgeReadingCommonProxy ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>(AgeReadingCommonProxy.NAME);
            return ageReadingCommonProxy.GetIsChineseHistoryPlayClose();
        }
    }
}
