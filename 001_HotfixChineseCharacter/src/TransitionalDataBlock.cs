/*
 * Turns saved progress kept per checkpoint in course tasks into per-lesson task, word and test
 * records, then picks the current lesson and persists everything. The mediator listens for two
 * notices, and every handler reads the proxies that OnRegistered fetches. Each run follows one
 * fixed order: find the lesson of the next word, rebuild lesson tasks from the course tasks, set
 * the current lesson, add implied tests, copy lesson accuracies, then save. The _isFinishLastTest
 * flag is cleared at the start of a run, may be set while tests are merged, and is read by SetTest
 * later in the same run.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class TransitionalDataBlock : BlockMediator
    {
        public const string NAME = "TransitionalDataBlock";

        private ConfigProxy _configProxy;
        private StorageCommonDataProxy _commonDataProxy;
        private StorageGameDataProxy _gameDataProxy;
        private StorageLearningDataProxy _learnDataProxy;
        private StorageCourseTaskDataProxy _courseTaskProxy;
        private StorageLessonTaskDataProxy _lessonTaskProxy;
        private StorageExtensionDataProxy _exDataProxy;
        private SharjahEventProxy _sharjahProxy;

        /// <summary>
        /// Becomes true only when checkpoint 365 has a finished new-model test during the current
        /// run. SetTest reads it to add the final test record once the current lesson is past
        /// maxLesson.
        /// </summary>
        private bool _isFinishLastTest;

        public TransitionalDataBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            List<string> lstNotices = new List<string>();
            lstNotices.Add("appcmd_transition_data");
            lstNotices.Add("appcmd_force_transition_data");
            return lstNotices;
        }

        /// <summary>
        /// Routes the two notices. A plain transition may be upgraded to a forced one, while the
        /// force notice always rebuilds everything and saves as successful.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_transition_data":
                    bool isSuccess = true;
                    // A null or empty args array counts as success; otherwise args[0] must be a
                    // boxed bool or the cast throws.
                    if (args != null && args.Length > 0)
                        isSuccess = (bool)args[0];
                    // State 1 is what Save writes after an unsuccessful run. So the first
                    // successful notice after a failure rebuilds every lesson and, through
                    // Save(true), overwrites the state with 2.
                    if (_exDataProxy.TransitionState == 1 && isSuccess)//上次游戏数据获取失败，这次获取成功，强制刷一次
                    {
                        Log.Info("dev，上次刷新失败，这次获取成功，开启强制刷新", Color.red);
                        ForceTransitionData();
                    }
                    else
                    {
                        // While currentLessonID is still 0, the first-entry path runs. Any other
                        // value goes to RefreshDataAgain, which skips finished lessons and may
                        // return without changing anything.
                        if (_commonDataProxy.CommonData.currentLessonID == 0)
                            FirstTransitionData(isSuccess);
                        else
                            RefreshDataAgain(isSuccess);
                    }
                    break;
                case "appcmd_force_transition_data":
                    ForceTransitionData();
                    break;
            }
        }

        /// <summary>
        /// Every handler dereferences these fields, so they are filled on registration. Note that
        /// ConfigProxy is looked up under the name "CommonProxy".
        /// </summary>
        protected override void OnRegistered()
        {
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _gameDataProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
            _learnDataProxy = AppCore.Facade.GetProxy<StorageLearningDataProxy>("StorageLearningDataProxy");
            _courseTaskProxy = AppCore.Facade.GetProxy<StorageCourseTaskDataProxy>("StorageCourseTaskDataProxy");
            _lessonTaskProxy = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>("StorageLessonTaskDataProxy");
            _exDataProxy = AppCore.Facade.GetProxy<StorageExtensionDataProxy>("StorageExtensionDataProxy");
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
        }

        /// <summary>
        /// Runs the same sequence as FirstTransitionData, but always saves as successful, so the
        /// transition state becomes 2 whatever the incoming flag was.
        /// </summary>
        private void ForceTransitionData()
        {
            Log.Info($@"dev，强制刷新{AppCore.Facade.GetProxy<GameProxy>("GameProxy").ChooseBabyId}", Color.red);
            _isFinishLastTest = false;
            var newLessonId = GetNextWordLessonId();
            Log.Info($@"dev，强制刷新获得旧版下一个要学字在拆字表版本的课程号:{newLessonId}", Color.red);
            FirstTransitionLessonTask(newLessonId);
            SetCurrentLessonId(newLessonId);
            SetTest();
            TransitionLearningData();
            SetUnitLesson();
            Save(true);
            _sharjahProxy.SendRefreshData("强制刷新");
        }

        private void FirstTransitionData(bool isSuccess)
        {
            Log.Info($@"dev，首次刷新{AppCore.Facade.GetProxy<GameProxy>("GameProxy").ChooseBabyId},isSuccess:{isSuccess}", Color.red);
            _isFinishLastTest = false;
            var newLessonId = GetNextWordLessonId();
            Log.Info($@"dev，首次刷新获得旧版下一个要学字在拆字表版本的课程号:{newLessonId}", Color.red);
            FirstTransitionLessonTask(newLessonId);
            SetCurrentLessonId(newLessonId);
            SetTest();
            TransitionLearningData();
            SetUnitLesson();
            Save(isSuccess);
            _sharjahProxy.SendRefreshData(isSuccess ? "首次成功刷新" : "首次失败刷新");
        }

        private void RefreshDataAgain(bool isSuccess)
        {
            // The run is skipped when the learned checkpoint has not moved past compareLessonID,
            // which the previous Save set to that run's checkpoint. For example, with 40 saved
            // last time and the checkpoint still at 40, nothing is rebuilt or saved.
            if (_commonDataProxy.CommonData.currentLearnCheckpoint <= _commonDataProxy.CommonData.compareLessonID)
            {
                Log.Info($@"dev，不更新，CurrentLessonId大于0，currentLearnCheckpoint<=compareLessonID" + $@"   babyid：{AppCore.Facade.GetProxy<GameProxy>("GameProxy").ChooseBabyId}", Color.red);
                return;
            }
            Log.Info($@"dev，再次更新{AppCore.Facade.GetProxy<GameProxy>("GameProxy").ChooseBabyId},isSuccess:{isSuccess}", Color.red);
            _isFinishLastTest = false;
            var newLessonId = GetNextWordLessonId();
            Log.Info($@"dev，再次更新获得旧版下一个要学字在拆字表版本的课程号:{newLessonId}", Color.red);
            RefreshLessonTaskAgain(newLessonId);
            SetCurrentLessonId(newLessonId);
            SetTest();
            TransitionLearningData();
            SetUnitLesson();
            Save(isSuccess);
            _sharjahProxy.SendRefreshData(isSuccess ? "再次成功刷新" : "再次失败刷新");
        }

        /// <summary>
        /// Copies currentLearnCheckpoint into compareLessonID so the next RefreshDataAgain can tell
        /// whether progress advanced, and records success as transition state 2 or failure as 1.
        /// Both setters run before the proxies' Save calls, so the saves include their values. The
        /// notification is sent after those saves, and lesson task data is saved and sent last.
        /// </summary>
        private void Save(bool isSuccess)
        {
            _commonDataProxy.SetCompareLessonId(_commonDataProxy.CommonData.currentLearnCheckpoint, false);
            _exDataProxy.SetTransitionState(isSuccess ? 2 : 1, false);
            _commonDataProxy.Save();
            _learnDataProxy.Save();
            _gameDataProxy.Save();
            _exDataProxy.Save();
            AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
            _lessonTaskProxy.SaveAndSend();
        }

        #region 第一次进入新版(完成新版下一个生字)

        /// <summary>
        /// On first entry, builds deduplicated lookups of the existing lesson, word and test
        /// records, then folds each course task's tests, words and consolidation state into them.
        /// It then recomputes lessons 1 to newLessonId with isRefreshAll true. It returns without
        /// touching anything when there are no course tasks.
        /// </summary>
        private void FirstTransitionLessonTask(int newLessonId)
        {
            if (_courseTaskProxy.CourseTaskDataList.Count == 0) return;

            Dictionary<int, LessonTaskData> lessonDic;
            Dictionary<string, LessonWordData> wordDic;
            Dictionary<int, LessonTestData> testDic;
            List<int> oldGgFinishId = new List<int>();

            SetTempDic(out lessonDic, out wordDic, out testDic);
            CourseTaskData cd;
            for (int i = 0; i < _courseTaskProxy.CourseTaskDataList.Count; i++)
            {
                cd = _courseTaskProxy.CourseTaskDataList[i];
                AddLessonTestData(cd, ref testDic);
                AddLessonWordData(cd, ref wordDic);
                SetOldGgFinishId(cd, ref oldGgFinishId);
            }

            RefreshAllLessonTaskData(newLessonId, oldGgFinishId, lessonDic, wordDic, true);
        }

        #endregion

        #region 没有完成新版下一个生字，再次进入新版

        private void RefreshLessonTaskAgain(int newLessonId)
        {
            if (_courseTaskProxy.CourseTaskDataList.Count == 0) return;

            Dictionary<int, LessonTaskData> lessonDic;
            Dictionary<string, LessonWordData> wordDic;
            Dictionary<int, LessonTestData> testDic;
            List<int> oldGgFinishId = new List<int>();

            SetTempDic(out lessonDic, out wordDic, out testDic);
            CourseTaskData cd;
            for (int i = 0; i < _courseTaskProxy.CourseTaskDataList.Count; i++)
            {
                cd = _courseTaskProxy.CourseTaskDataList[i];
                AddLessonTestData(cd, ref testDic);
                AddLessonWordData(cd, ref wordDic);
                SetOldGgFinishId(cd, ref oldGgFinishId);
            }

            // Same gathering as the first-entry path; passing false makes the rebuild leave
            // lessons already marked finished untouched.
            RefreshAllLessonTaskData(newLessonId, oldGgFinishId, lessonDic, wordDic, false);
        }

        /// <summary>
        /// Builds one lookup per record list and removes duplicate keys from the lists themselves.
        /// Each list is walked from the end. When a key is seen again, the item stored for it
        /// earlier is passed to Remove and the item at index i takes its place. Each key therefore
        /// ends mapped to its lowest-index item, and removing a later item leaves index i valid.
        /// </summary>
        private void SetTempDic(out Dictionary<int, LessonTaskData> lessonDic, out Dictionary<string, LessonWordData> wordDic,
            out Dictionary<int, LessonTestData> testDic)
        {
            lessonDic = new Dictionary<int, LessonTaskData>();
            int lessonId;
            for (int i = _lessonTaskProxy.LessonTaskList.Count - 1; i >= 0; i--)
            {
                lessonId = _lessonTaskProxy.LessonTaskList[i].lessonID;
                if (lessonDic.ContainsKey(lessonId))
                {
                    _lessonTaskProxy.LessonTaskList.Remove(lessonDic[lessonId]);
                    lessonDic[lessonId] = _lessonTaskProxy.LessonTaskList[i];
                }
                else
                    lessonDic.Add(lessonId, _lessonTaskProxy.LessonTaskList[i]);
            }

            wordDic = new Dictionary<string, LessonWordData>();
            string word;
            for (int i = _lessonTaskProxy.WordList.Count - 1; i >= 0; i--)
            {
                word = _lessonTaskProxy.WordList[i].word;
                if (wordDic.ContainsKey(word))
                {
                    _lessonTaskProxy.WordList.Remove(wordDic[word]);
                    wordDic[word] = _lessonTaskProxy.WordList[i];
                }
                else
                    wordDic.Add(word, _lessonTaskProxy.WordList[i]);
            }

            testDic = new Dictionary<int, LessonTestData>();
            for (int i = _lessonTaskProxy.TestList.Count - 1; i >= 0; i--)
            {
                lessonId = _lessonTaskProxy.TestList[i].lessonID;
                if (testDic.ContainsKey(lessonId))
                {
                    _lessonTaskProxy.TestList.Remove(testDic[lessonId]);
                    testDic[lessonId] = _lessonTaskProxy.TestList[i];
                }
                else
                    testDic.Add(lessonId, _lessonTaskProxy.TestList[i]);
            }
        }

        #endregion

        /// <summary>
        /// Merges one course task's test result into the test records, only for checkpoints the
        /// config marks as unit tests. Only the first test that is both finished and new-model is
        /// used. An existing record is updated through SetFlower and queued for saving only when
        /// that call reports a change. A missing record is created with the test's flower sum,
        /// added to both the list and testDic, and queued.
        /// </summary>
        private void AddLessonTestData(CourseTaskData cd, ref Dictionary<int, LessonTestData> testDic)
        {
            if (cd == null || cd.tests == null || cd.tests.Count == 0) return;
            if (!_configProxy.CheckIsUnitTest(cd.checkpointID)) return;

            for (int i = 0; i < cd.tests.Count; i++)
            {
                if (cd.tests[i].isFinished && cd.tests[i].isNewModel)
                {
                    if (testDic.ContainsKey(cd.checkpointID))
                    {
                        if (testDic[cd.checkpointID].SetFlower(cd.tests[i].flowerSum))
                            _lessonTaskProxy.AddSavedTestId(cd.checkpointID);
                    }
                    else
                    {
                        LessonTestData data = new LessonTestData(cd.checkpointID, cd.tests[i].flowerSum);
                        _lessonTaskProxy.TestList.Add(data);
                        testDic.Add(cd.checkpointID, data);
                        _lessonTaskProxy.AddSavedTestId(cd.checkpointID);
                    }

                    // Nothing else sets the flag to true, and each run clears it before calling
                    // this method.
                    if (cd.checkpointID == 365)
                        _isFinishLastTest = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Merges a course task's words into the word records. A known word takes the course task's
        /// flower sum and exercise count through setters that report whether anything changed. An
        /// unknown word is created and added to both wordDic and WordList. A word is queued for
        /// saving only when it is new or something changed.
        /// </summary>
        private void AddLessonWordData(CourseTaskData cd, ref Dictionary<string, LessonWordData> wordDic)
        {
            if (cd == null || cd.neMoWords == null || cd.neMoWords.Count == 0) return;

            LessonWordData data;
            bool isChange;
            for (int i = 0; i < cd.neMoWords.Count; i++)
            {
                isChange = false;
                if (wordDic.ContainsKey(cd.neMoWords[i].word))
                {
                    data = wordDic[cd.neMoWords[i].word];
                    if (data.SetFlower(cd.neMoWords[i].wordFlowerSum))
                        isChange = true;
                    if (data.SetExerciseCount(cd.neMoWords[i].exerciseCount))
                        isChange = true;
                }
                else
                {
                    data = new LessonWordData(cd.neMoWords[i].word, cd.neMoWords[i].wordFlowerSum, cd.neMoWords[i].exerciseCount);
                    wordDic.Add(cd.neMoWords[i].word, data);
                    _lessonTaskProxy.WordList.Add(data);
                    isChange = true;
                }

                if (isChange) _lessonTaskProxy.AddSavedWord(cd.neMoWords[i].word);
            }
        }

        /// <summary>
        /// Collects the checkpoints whose course task is newlsFinished or has a finished 新字巩固 task.
        /// Each checkpoint is added only once.
        /// </summary>
        private void SetOldGgFinishId(CourseTaskData cd, ref List<int> oldGgFinishId)
        {
            if (cd == null) return;
            if (oldGgFinishId.Contains(cd.checkpointID)) return;
            if (cd.newlsFinished || cd.IsFinishTask(DailyTaskType.新字巩固))
                oldGgFinishId.Add(cd.checkpointID);
        }

        /// <summary>
        /// Recomputes the tasks of each lesson. First it maps every older word of checkpoints 1 to
        /// currentLearnCheckpoint to whether that checkpoint is in oldGgFinishId. Then, for each
        /// lesson up to newLessonId and maxLesson, it derives the 新字学习 finish flag and count and
        /// the 新字巩固 finish flag from the lesson's new words. It writes these into the existing
        /// LessonTaskData or a new one, and queues changed lessons for saving.
        /// </summary>
        private void RefreshAllLessonTaskData(int newLessonId, List<int> oldGgFinishId, Dictionary<int, LessonTaskData> lessonDic,
            Dictionary<string, LessonWordData> wordDic, bool isRefreshAll)
        {
            Dictionary<string, bool> tempOlderWords = new Dictionary<string, bool>();
            TransitionalData td;
            for (int i = 1; i <= _commonDataProxy.CommonData.currentLearnCheckpoint; i++)
            {
                td = Finder.Get<TransitionalData>(i);
                if (td != null)
                {
                    for (int j = 0; j < td.OlderWords.Length; j++)
                    {
                        // A word listed under several checkpoints keeps the flag of the lowest
                        // one, because later checkpoints are ignored once the key exists.
                        if (!tempOlderWords.ContainsKey(td.OlderWords[j]))
                            tempOlderWords.Add(td.OlderWords[j], oldGgFinishId.Contains(i));
                    }
                }
            }

            LessonTaskData ld;
            bool isFinishLsX, isFinishLsGg;
            int lsXCount, lsGgCount;
            bool isLsSave;
            for (int i = 1; i <= newLessonId; i++)
            {
                // newLessonId can be maxLesson + 1 (see GetNextWordLessonId), so the walk is
                // capped at maxLesson.
                if (i > _configProxy.maxLesson)
                    break;

                ld = lessonDic.ContainsKey(i) ? lessonDic[i] : new LessonTaskData(i);
                // With isRefreshAll false, lessons already finished keep their stored tasks and
                // counts.
                if (!isRefreshAll && ld.IsFinish())
                    continue;
                td = Finder.Get<TransitionalData>(i);
                if (td == null)
                    continue;

                isFinishLsX = true;
                isFinishLsGg = true;
                lsXCount = 0;
                lsGgCount = 0;
                isLsSave = false;
                // For example, take new words A and B, where wordDic holds A with freq 3 and
                // tempOlderWords maps A to true and B to false. Then lsXCount is 3, isFinishLsX is
                // false because B has no word record, and isFinishLsGg is false because of B.
                for (int j = 0; j < td.NewWords.Length; j++)
                {
                    if (wordDic.ContainsKey(td.NewWords[j]))
                        lsXCount += wordDic[td.NewWords[j]].freq;
                    else
                        isFinishLsX = false;

                    if (!tempOlderWords.ContainsKey(td.NewWords[j]) || !tempOlderWords[td.NewWords[j]])
                        isFinishLsGg = false;
                }

                // An existing lesson is updated task by task, and only setters that report a
                // change mark it for saving.
                if (lessonDic.ContainsKey(i))
                {
                    KidTaskInfo task;
                    for (int j = 0; j < ld.tasks.Count; j++)
                    {
                        task = ld.tasks[j];
                        if (task.type == DailyTaskType.新字学习)
                        {
                            if (task.SetExerciseCount(lsXCount))
                                isLsSave = true;

                            if (task.SetFinish(isFinishLsX))
                                isLsSave = true;
                        }
                        else if (task.type == DailyTaskType.新字巩固)
                        {
                            // The consolidation count is the config's game checkpoint count only
                            // when every new word is consolidated and the task has no count yet;
                            // otherwise 0 is passed. lsGgCount keeps the value from the last 新字巩固
                            // task and feeds the lesson total below.
                            if (isFinishLsGg && task.freq == 0)
                                lsGgCount = _configProxy.GetGameCheckpointCount(i);
                            else
                                lsGgCount = 0;
                            if (task.SetExerciseCount(lsGgCount))
                                isLsSave = true;

                            if (task.SetFinish(isFinishLsGg))
                                isLsSave = true;
                        }
                    }

                    // A lesson's finish follows the consolidation flag alone, and its count is the
                    // learning count plus the consolidation count.
                    if (ld.SetFinish(isFinishLsGg))
                        isLsSave = true;

                    if (ld.SetExerciseCount(lsXCount + lsGgCount))
                        isLsSave = true;

                    if (isLsSave)
                        _lessonTaskProxy.AddSavedLessonId(i);
                }
                else
                {
                    // A new lesson gets both tasks but is stored only if it carries some progress;
                    // an untouched lesson is built and then discarded.
                    if (isFinishLsGg)
                        lsGgCount = _configProxy.GetGameCheckpointCount(i);

                    ld.tasks.Add(new KidTaskInfo(DailyTaskType.新字学习, isFinishLsX, lsXCount));
                    ld.tasks.Add(new KidTaskInfo(DailyTaskType.新字巩固, isFinishLsGg, lsGgCount));

                    ld.SetFinish(isFinishLsGg);
                    ld.SetExerciseCount(lsXCount + lsGgCount);

                    if (isFinishLsX || lsXCount > 0 || isFinishLsGg || lsGgCount > 0 || ld.IsFinish() ||
                        ld.freq > 0)
                    {
                        _lessonTaskProxy.LessonTaskList.Add(ld);
                        _lessonTaskProxy.AddSavedLessonId(i);
                    }
                }
            }
        }

        #region 第一次进入新版

        /// <summary>
        /// Finds the lesson of the next word to learn from the older words of the current learned
        /// checkpoint. Above checkpoint 365 it returns maxLesson + 1. Otherwise it scans from the
        /// end for a learned word whose successor is not skipped, and the last word itself counts
        /// when it is learned and not skipped. For example, with A, B, C and only A learned, C and
        /// B fail, then A passes and B is chosen.
        /// </summary>
        private int GetNextWordLessonId()
        {
            int lastCheckpointId = _commonDataProxy.CommonData.currentLearnCheckpoint;
            if (lastCheckpointId > 365) return _configProxy.maxLesson + 1;

            string nextWord = null;
            TransitionalData td = Finder.Get<TransitionalData>(lastCheckpointId);

            for (int i = td.OlderWords.Length - 1; i >= 0; i--)
            {
                if (i == td.OlderWords.Length - 1)
                {
                    if (!_commonDataProxy.IsLearnedWord(td.OlderWords[i])
                        || _commonDataProxy.SkipWordsList.Contains(td.OlderWords[i]))
                        continue;
                    nextWord = td.OlderWords[i];//当上一关的最后一个字已经学完了，则这一关的生字，就是老版的下一关
                    break;
                }

                if (_commonDataProxy.IsLearnedWord(td.OlderWords[i]) &&
                    !_commonDataProxy.SkipWordsList.Contains(td.OlderWords[i + 1]))
                {
                    nextWord = td.OlderWords[i + 1];
                    break;
                }
            }

            // When the scan finds nothing, the first word that is neither learned nor skipped is
            // used. If every word is learned or skipped, the loop ends holding the last word.
            if (nextWord == null)
            {
                for (int i = 0; i < td.OlderWords.Length; i++)
                {
                    nextWord = td.OlderWords[i];
                    if (!_commonDataProxy.IsLearnedWord(nextWord) && !_commonDataProxy.SkipWordsList.Contains(nextWord))
                    {
                        break;
                    }
                }
            }

            Log.Info("dev下一个要学字:" + nextWord, Color.red);
            TransitionalWordData twd = Finder.Get<TransitionalWordData>(nextWord);
            if (twd != null)
                return twd.Lesson;
            // A word with no TransitionalWordData entry falls back to lesson 1.
            return 1;
        }
        #endregion

        #region 一些互相关联的字段互相更新

        /// <summary>
        /// Moves currentLessonID forward and never back, returning early when the stored lesson is
        /// already at or past newLessonId. A finished target lesson advances one past it. Every
        /// branch otherwise stores newLessonId, except the case below, which can store newLessonId
        /// - 1; that value is still not below the stored lesson.
        /// </summary>
        private void SetCurrentLessonId(int newLessonId)
        {
            if (_commonDataProxy.CommonData.currentLessonID >= newLessonId)
            {
                Log.Info($@"dev当前课程号:{_commonDataProxy.CommonData.currentLessonID}不改，_commonDataProxy.CurrentLessonId >= newLessonId", Color.red);
                return;
            }

            if (_lessonTaskProxy.IsFinishLesson(newLessonId) && newLessonId <= _configProxy.maxLesson)
            {
                _commonDataProxy.SetLessonId(newLessonId + 1);//刷新后的课段就学完了
                Log.Info($@"dev第{newLessonId}课学完了，下一课", Color.red);
            }
            else if (newLessonId > 1 && newLessonId <= _configProxy.maxLesson)//第一课不判断
            {
                // This check applies when the previous lesson is unfinished, the target lesson has
                // not begun, and the previous lesson is at or past the learned checkpoint. In that
                // case the previous lesson's new words decide the result.
                if (!_lessonTaskProxy.IsFinishLesson(newLessonId - 1) && !IsBeginLesson(newLessonId)
                                                                      && newLessonId - 1 >= _commonDataProxy.CommonData.currentLearnCheckpoint)
                {
                    string[] wordArr = Finder.Get<TransitionalData>(newLessonId - 1).NewWords;
                    bool isPass = true;
                    for (int i = 0; i < wordArr.Length; i++)
                    {
                        if (!_commonDataProxy.IsSkipWord(wordArr[i]))
                        {
                            isPass = false;
                            break;
                        }
                    }

                    if (isPass)
                        _commonDataProxy.SetLessonId(newLessonId);//上一课生字全跳过了不影响当前课段
                    else
                    {
                        // For example, with 10 stored, target 12, lesson 11 unfinished, lesson 12
                        // untouched and checkpoint 11: if any new word of lesson 11 appears in
                        // checkpoint 11's older words, lesson 11 is stored.
                        bool isFil = false;
                        List<string> olderList = new List<string>();
                        olderList.AddRange(Finder.Get<TransitionalData>(_commonDataProxy.CommonData.currentLearnCheckpoint).OlderWords);
                        for (int i = 0; i < wordArr.Length; i++)
                        {
                            if (olderList.Contains(wordArr[i]))//如果当前课段的上一课的生字生字有过老版的生字，那么老版看得到的课程，新版把前面的字学完了，就要回退一课
                            {
                                isFil = true;
                                break;
                            }
                        }

                        if (isFil)
                        {
                            _commonDataProxy.SetLessonId(newLessonId - 1);//回退一课
                            Log.Info($@"dev上一课没学完，而且第{newLessonId}课还没开始学", Color.red);
                        }
                        else
                            _commonDataProxy.SetLessonId(newLessonId);
                    }
                }
                else
                    _commonDataProxy.SetLessonId(newLessonId);
            }
            else
                _commonDataProxy.SetLessonId(newLessonId);
            Log.Info($@"dev当前课程号:{_commonDataProxy.CommonData.currentLessonID}", Color.red);
        }

        /// <summary>
        /// Adds test records implied by progress rather than by a finished test.
        /// </summary>
        private void SetTest()
        {
            int currentLessonId = _commonDataProxy.CommonData.currentLessonID;
            // Only past lesson 5: when the current lesson has begun and the previous lesson is a
            // unit test without a record, a zero-flower record is added and queued.
            if (currentLessonId > 5 && IsBeginLesson(currentLessonId) &&
                _configProxy.CheckIsUnitTest(currentLessonId - 1)
                && _lessonTaskProxy.GetTestData(currentLessonId - 1) == null)
            {
                _lessonTaskProxy.TestList.Add(new LessonTestData(currentLessonId - 1, 0));
                _lessonTaskProxy.AddSavedTestId(currentLessonId - 1);
                Log.Info($@"dev {currentLessonId}开始学习且上一个是测试，{currentLessonId - 1}测试算完成", Color.red);

                // If that test lesson is the highest checkpoint of its chapter, AddUnlockBenBenMap
                // gets the chapter number minus 1.
                if (_configProxy.GetChapterMaxCheckpoint(_configProxy.ConvertToChapter(currentLessonId - 1)) == currentLessonId - 1)//完成了本关但没有完成章测试，学完了本章的所有关卡，就设本章关卡已完成
                    _gameDataProxy.AddUnlockBenBenMap(_configProxy.ConvertToChapter(currentLessonId - 1) - 1);
            }

            // Past maxLesson, the final test is recorded only when _isFinishLastTest was set
            // during this run and no record exists yet.
            if (currentLessonId > _configProxy.maxLesson && _isFinishLastTest && _lessonTaskProxy.GetTestData(_configProxy.maxLesson) == null)
            {
                _lessonTaskProxy.TestList.Add(new LessonTestData(_configProxy.maxLesson, 0));
                _lessonTaskProxy.AddSavedTestId(_configProxy.maxLesson);
                Log.Info($@"dev 全通关最后一个测试完成", Color.red);

                if (_gameDataProxy.GameData.unlockBenBenMap.Contains(28))
                    _gameDataProxy.AddUnlockBenBenMap(_configProxy.maxChapter - 1);
            }
        }

        private bool IsBeginLesson(int lesson)//如果任务的完成量大于0，或者字的完成量大于0，则算已开始学习了这一课
        {
            LessonTaskData ld = _lessonTaskProxy.GetTaskData(lesson, true);
            // A null task record returns false before any word is checked, so word records alone
            // never mark such a lesson as begun.
            if (ld == null) return false;
            if (ld.IsFinish()) return true;
            for (int i = 0; i < ld.tasks.Count; i++)
            {
                if (ld.tasks[i].IsFinish()) return true;
            }

            TransitionalData td = Finder.Get<TransitionalData>(lesson);
            if (td != null)
            {
                string[] arr = td.NewWords;
                for (int i = 0; i < arr.Length; i++)
                {
                    if (_lessonTaskProxy.GetWordData(arr[i]) != null ||
                        _commonDataProxy.IsSkipWord(arr[i])) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Raises ExData.unitLesson to the game's newModelCheckpoint; a lower checkpoint leaves it
        /// as it is.
        /// </summary>
        private void SetUnitLesson()
        {
            if (_gameDataProxy.GameData.unitCompleteId.newModelCheckpoint > _exDataProxy.ExData.unitLesson)
                _exDataProxy.ExData.unitLesson = _gameDataProxy.GameData.unitCompleteId.newModelCheckpoint;
        }
        #endregion

        #region 学习数据的转移

        private void TransitionLearningData()
        {
            SetLessonAccuracys();
            // Clearing the cache makes the next run rebuild it from the lesson tasks as they stand
            // at that time.
            _finishLessons = null;
        }

        /// <summary>
        /// Null means not built yet; SetFinishLessons fills it once from the finished entries of
        /// LessonTaskList.
        /// </summary>
        private List<int> _finishLessons;

        private void SetFinishLessons()
        {
            if (_finishLessons != null) return;
            _finishLessons = new List<int>();
            for (int i = 0; i < _lessonTaskProxy.LessonTaskList.Count; i++)
            {
                if (_lessonTaskProxy.LessonTaskList[i].IsFinish())
                    _finishLessons.Add(_lessonTaskProxy.LessonTaskList[i].lessonID);
            }
        }

        /// <summary>
        /// For each new-model checkpoint accuracy, maps the checkpoint's older words to their
        /// lessons. A lesson is appended to lessonAccuracys at most once, and only if it is
        /// finished. The finished-lesson list is built on first need, after the lesson tasks were
        /// rebuilt earlier in the run.
        /// </summary>
        private void SetLessonAccuracys()
        {
            List<string> words = new List<string>();
            TransitionalWordData twd;
            List<CheckpointAccuracyData> cas = _learnDataProxy.LearningData.checkpointAccuracys;
            List<int> las = _exDataProxy.ExData.lessonAccuracys;
            TransitionalData td;
            for (int i = 0; i < cas.Count; i++)
            {
                if (cas[i].isNewModel)
                {
                    words.Clear();
                    td = Finder.Get<TransitionalData>(cas[i].checkpointID);
                    if (td != null)
                    {
                        words.AddRange(td.OlderWords);
                        for (int j = 0; j < words.Count; j++)
                        {
                            twd = Finder.Get<TransitionalWordData>(words[j]);
                            if (!las.Contains(twd.Lesson))
                            {
                                SetFinishLessons();
                                if (_finishLessons.Contains(twd.Lesson))//如果完成，则设置老版学其准确度为该Lesson
                                    las.Add(twd.Lesson);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
