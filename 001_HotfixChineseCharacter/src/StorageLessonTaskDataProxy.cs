/*
 * Keeps one child's lesson progress in a LessonTaskDataResult that is loaded lazily by CheckData
 * and stored under the key "LessonTaskData". That progress is three record lists (per-lesson
 * tasks, per-character data and unit-test data) plus three queues of keys waiting for upload.
 * FinishWord, FinishLessonTask and FinishUnitTest update the records, queue the changed keys and
 * then save and send a notification asking for a lesson-data upload check. The upload side reads
 * the queues through the GetSave* methods, which move a 0 (or "0") marker to the end, and later
 * calls ClearSaved*, which drops entries up to that marker, so keys queued in between survive.
 * Server data enters through UpdateLessonTaskDataList, which merges it into the local lists and
 * dequeues keys once both sides agree. Three dictionaries cache list positions by key and are
 * checked against the list before each use, so a stale cache only costs a linear scan.
 */
using System.Collections.Generic;
using UnityEngine;
using Babybus.Uno;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using XPI;
using Log = XPI.Log;


namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Every public read of the record lists goes through properties that run CheckData first, so
    /// code using those properties always works on a non-null result object.
    /// </summary>
    public class StorageLessonTaskDataProxy : StorageDataBase
    {
        /// <summary>
        /// Hides the base NAME with this proxy's own key, which the constructor passes to the base
        /// constructor.
        /// </summary>
        public new const string NAME = "StorageLessonTaskDataProxy";

        ConfigProxy _configProxy;//汉字配置
        TableDataProxy _tableDataProxy;//汉字静态数据配置
        /// <summary>
        /// Backing object for all three record lists and all three upload queues; it is null until
        /// CheckData runs, and ClearData sets it back to null.
        /// </summary>
        LessonTaskDataResult _lessonTaskDataResult; //课程任务数据
        /// <summary>
        /// Supplies the current lesson id, learned-word checks and skipped words; Save reads
        /// CurrentLessonId from it, so this field must be set by OnRegistered before any save
        /// happens.
        /// </summary>
        StorageCommonDataProxy _commonDataProxy;

       /// <summary>
       /// Runs CheckData on every read, so callers get a non-null object even when nothing has been
       /// loaded yet.
       /// </summary>
       public LessonTaskDataResult LessonTaskDataResult
        {
            get
            {
                CheckData();
                return _lessonTaskDataResult;

            }
        }

        /// <summary>
        /// Goes through LessonTaskDataResult, so it triggers lazy loading; the list returned is the
        /// live one, and adding to it changes the data that Save writes.
        /// </summary>
        public List<LessonTaskData> LessonTaskList
        {
            get
            {
                return LessonTaskDataResult.lessonTaskList;
            }
        } //课程数据列表

        public List<LessonWordData> WordList
        {
            get
            {
                return LessonTaskDataResult.wordList;
            }
        } //字信息列表

        public List<LessonTestData> TestList
        {
            get
            {
                return LessonTaskDataResult.testList;
            }
        } //测试信息列表

        /// <summary>
        /// Queue of lesson ids waiting for upload; a 0 entry separates ids already handed out by
        /// GetSaveLessonTasks (before it) from ids queued later (after it).
        /// </summary>
        public List<int> SavedLessonIdList
        {
            get
            {
                CheckData();
                return _lessonTaskDataResult.savedLessonIdList;
            }

        } //上传数据时需要的课程id列表

        /// <summary>
        /// Queue of characters waiting for upload; the string "0" plays the same marker role as 0
        /// in the lesson id queue.
        /// </summary>
        public List<string> SavedWordList
        {
            get
            {
                CheckData();
                return _lessonTaskDataResult.savedWordList;
            }
        } //上传数据时需要的课字列表

        /// <summary>
        /// Queue of unit-test lesson ids waiting for upload, with 0 as the handed-out marker.
        /// </summary>
        public List<int> SavedTestIdList
        {
            get
            {
                CheckData();
                return _lessonTaskDataResult.savedTestIdList;
            }
        } //上传数据时需要的课测试列表

        /// <summary>
        /// Maps a character to its index in WordList; an entry can go stale when the list changes,
        /// so every reader checks both the index range and the key at that index before trusting
        /// it.
        /// </summary>
        Dictionary<string, int> _wordIndexDic = new Dictionary<string, int>();//保存索引可以避免单次查找的时间复杂度是 O(n)，而哈希表的查找时间复杂度是 O(1)
        /// <summary>
        /// Maps a lesson id to its index in LessonTaskList, under the same check-before-use rule.
        /// </summary>
        Dictionary<int, int> _lessonIndexDic = new Dictionary<int, int>();
        /// <summary>
        /// Maps a lesson id to its index in TestList, under the same check-before-use rule.
        /// </summary>
        Dictionary<int, int> _testIndexDic = new Dictionary<int, int>();


        public StorageLessonTaskDataProxy():base(NAME)
        {
        }
        /// <summary>
        /// Loads lazily: when no result is held, Init runs if storage reports no data, and
        /// otherwise the stored copy is read. If either path still leaves null (for example, the
        /// stored value is missing or of another type, so the as cast fails), an empty
        /// LessonTaskDataResult is used, and callers never see null.
        /// </summary>
        public override void CheckData()
        {
            if (_lessonTaskDataResult == null)
            {
                if (IsDataNull)
                {
                    Init();
                }
                else
                {
                    //有本地文件就读一下不然为null
                    Load();
                }
                if (_lessonTaskDataResult == null)
                {
                    _lessonTaskDataResult = new LessonTaskDataResult();
                }
            }
        }
        #region 注册生命周期
        /// <summary>
        /// Resolves the collaborating proxies by name from the facade and tells the base which game
        /// data type this store holds. GetTaskData, GetWordData, FinishWord and Save all read these
        /// fields, so they only work after registration.
        /// </summary>
        protected override void OnRegistered()
        {
            base.OnRegistered();
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            SetStorageDataInfo(GameDataType.lessondata);

        }
        #endregion
        /// <summary>
        /// 课程测试数据直接初始化
        /// </summary>
        public void Init()
        {
            // CheckData reaches this only when storage reports no data; if the result is still
            // null afterwards, CheckData substitutes an empty one.
            InitDataSave(true);//直接保存不必触发日后更新
        }


        /// <summary>
        /// json化课程数据
        /// </summary>
        /// <returns></returns>
        public string SerializeLessonListString()
        {
            // The JSON is built from the live list on each call, through the property, so it also
            // triggers lazy loading.
            return BBJson.Serialize(this.LessonTaskList);
        }

        /// <summary>
        /// json化汉字数据
        /// </summary>
        /// <returns></returns>
        public string SerializeWordListString()
        {
            return BBJson.Serialize(this.WordList);
        }
        /// <summary>
        /// json化课程测试数据
        /// </summary>
        /// <returns></returns>
        public string SerializeTestListString()
        {
            return BBJson.Serialize(this.TestList);
        }
        /// <summary>
        /// Hashes the serialized text, so within one run the same JSON text always gives the same
        /// value; comparing two calls shows whether the list content changed.
        /// </summary>
        public int GetLessonListHashCode()
        {
            return SerializeLessonListString().GetHashCode();
        }
        public int GetWordListHashCode()
        {
            return SerializeWordListString().GetHashCode();
        }
        public int GetTestListHashCode()
        {
            return SerializeTestListString().GetHashCode();
        }
        /// <summary>
        /// Upload is allowed only when the last change was local and the server is not ahead in
        /// lesson progress. Example: local time 105, server time 100, both checkpoints 7 → true;
        /// the same with server checkpoint 8 → false.
        /// </summary>
        public override bool CanUploadData()
        {
            return LocalChangeTime >= serverChangeTime //最后是客户端修改的
                && !(serverCheckpoint > localCheckpoint);//服务器上课程号小
        }
        /// <summary>
        /// The first clause is the CanUploadData rule. The second clause lets higher local progress
        /// win on its own, even when the local change time is older. Example: local time 90, server
        /// time 100, local checkpoint 9, server checkpoint 6 → true through the second clause.
        /// </summary>
        public override bool CanUploadCommonData()
        {
            return (LocalChangeTime >= serverChangeTime &&
                (serverCheckpoint <= localCheckpoint)) ||//服务器对本地赞成可以约等
                localCheckpoint > serverCheckpoint;
        }


        /// <summary>
        /// Download happens when the server copy is newer, or when neither side has a change time
        /// yet, which covers a child who never entered a lesson. Example: server 0, local 50 →
        /// false; both 0 → true.
        /// </summary>
        public override bool CanDownloadData()
        {
            return serverChangeTime > LocalChangeTime ||
              (serverChangeTime == 0 && LocalChangeTime == 0);//为了第一次游戏登录就没有进入过的小朋友
        }

        /// <summary>
        /// Builds a single-line trace of both change times and both checkpoints, joined by '+', for
        /// logging.
        /// </summary>
        public override string GetDebugString()
        {
            string str = string.Format("ServerChangeTime:{0}+LocalChangeTime:{1}+",
                serverChangeTime, LocalChangeTime);

            str += string.Format("ServerCheckpoint:{0}+LocalCheckpoint:{1}+",
                 serverCheckpoint, localCheckpoint);
            return str;
        }
        #region 本地数据操作下面

        /// <summary>
        /// Starts an empty result and ignores the flag; clearing the caches keeps them in step with
        /// the new empty lists.
        /// </summary>
        protected override void InitData(bool isSvae)
        {
            _lessonTaskDataResult = new LessonTaskDataResult();
            ClearIndexDic();
        }
        /// <summary>
        /// Drops the in-memory result; the next property read runs CheckData again and reloads or
        /// recreates it.
        /// </summary>
        protected override void ClearData()
        {
            _lessonTaskDataResult = null;
            ClearIndexDic();
        }
        /// <summary>
        /// Reads the object stored under "LessonTaskData"; a missing or mismatched value becomes
        /// null through the as cast, and CheckData then substitutes an empty result.
        /// </summary>
        protected override void Load()
        {
            Log.Info("==========从本地获取课程任务数据==========");
            _lessonTaskDataResult = GetDataValue( typeof(LessonTaskDataResult), "LessonTaskData") as LessonTaskDataResult;
            ClearIndexDic();
        }
        /// <summary>
        /// Runs CheckData first so a null result is never written, stores the whole result, then
        /// stamps localCheckpoint with the current lesson and LocalChangeTime with the current time
        /// as an int. These two values feed the CanUpload and CanDownload checks.
        /// </summary>
        public override void Save()
        {
            CheckData();
            SetDataValue(typeof(LessonTaskDataResult), "LessonTaskData", _lessonTaskDataResult);
            localCheckpoint = _commonDataProxy.CurrentLessonId;
            LocalChangeTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
        }
        #endregion 本地数据操作上面

        #region 客户端处理服务端课程验证数据
        /// <summary>
        /// 统一管理课程数据在客户端和服务端结合之后会变成最新的数据然后会保存
        /// 第一步：服务端脏数据处理，就是不要的数据不处理，
        /// 第二步：合并之前客户端数据和服务端数据
        /// 合并之后客户端为最新数据
        /// </summary>
        /// <param name="serveResult">服务器数据</param>
        public void UpdateLessonTaskDataList(LessonTaskDataResult serveResult)
        {
            // The caches are cleared before the null check, so each merge rebuilds them from the
            // reverse scans below.
            ClearIndexDic();
            if (serveResult == null)
                return;

            // Reading through the property guarantees a local result exists before anything is
            // merged into it.
            LessonTaskDataResult localResult = this.LessonTaskDataResult;

            // Merges run in the order lessons, words, tests; each one removes consumed items from
            // serveResult, so the caller's object is changed afterwards.
            UpdateLessonList(serveResult, localResult);

            UpdateWordList(serveResult, localResult);

            UpdateTestList(serveResult, localResult);

            // A single save after all three merges also moves localCheckpoint and LocalChangeTime,
            // so after a merge the local side counts as the latest change.
            Save();//保存好所有数据之后


        }

        /// <summary>
        /// 更新课程数据
        /// </summary>
        /// <param name="serveResult"></param>
        /// <param name="localResult"></param>
        private void UpdateLessonList(LessonTaskDataResult serveResult, LessonTaskDataResult localResult)
        {
            //纠正课程数据
            if (serveResult.lessonTaskList == null || serveResult.lessonTaskList.Count == 0)
            {
                //期中测试的话可能集合存在为空的情况
                return;
            }

            // With no local lessons, the server list is copied whole. The index cache stays empty
            // and is filled later by GetTaskData's scan, and the upload queue is not touched.
            if (localResult.lessonTaskList.Count == 0)
            {
                localResult.lessonTaskList.AddRange(serveResult.lessonTaskList);
                return;
            }

            LessonTaskData localdata;
            LessonTaskData serverdata;
            // 课程数据先把本地的倒序统计一遍
            for (int i = localResult.lessonTaskList.Count - 1; i >= 0; i--)
            {
                // The loop runs from the end, so serveResult.lessonTaskList.RemoveAt(i) only
                // shifts server items at higher positions, which were already visited. When lesson
                // ids repeat, the lowest index ends up in the cache.
                localdata = localResult.lessonTaskList[i];
                //课程索引顺便保存
                if (!_lessonIndexDic.ContainsKey(localdata.lessonID))
                {
                    _lessonIndexDic.Add(localdata.lessonID, i);
                }
                else
                {
                    _lessonIndexDic[localdata.lessonID] = i;
                }
                // Fast path: it only matches when both lists hold the same lesson id at the same
                // position; anything else waits for the second pass.
                if (i < serveResult.lessonTaskList.Count)
                {
                    serverdata = serveResult.lessonTaskList[i];
                    if (localdata.lessonID == serverdata.lessonID)
                    {
                        // Server data is applied unless the local lesson is finished and the
                        // server one is not. Example: local finished and server unfinished →
                        // skipped; local unfinished and server finished → applied.
                        if (!localdata.IsFinish()
                            || serverdata.IsFinish())
                        {
                            //课程任务为完成的时候
                            if (localdata.SetValue(serverdata))
                            {//本地数据大于服务器端的数据才保存
                                // When SetValue returns true, every queued copy of this lesson id
                                // is removed from savedLessonIdList.
                                RemoveSavedLessonList(localResult, serverdata.lessonID);
                            }
                            // A matched item is removed only when the rule above applied it. A
                            // skipped match stays in the server list, and the second pass meets
                            // the same rule and skips it again.
                            serveResult.lessonTaskList.RemoveAt(i);
                        }
                    }
                }
            }

            // An empty list here means every server lesson was handled by position.
            if (serveResult.lessonTaskList.Count == 0)
                return;

            for (int i = 0; i < serveResult.lessonTaskList.Count; i++)
            {
                serverdata = serveResult.lessonTaskList[i];
                // Remaining server items are looked up by id through the cache that the reverse
                // pass just filled.
                if (_lessonIndexDic.ContainsKey(serverdata.lessonID))
                {//存在
                    localdata = localResult.lessonTaskList[_lessonIndexDic[serverdata.lessonID]];

                    if (!localdata.IsFinish()
                        || serverdata.IsFinish())
                    {
                        if (localdata.SetValue(serverdata))
                        {
                            RemoveSavedLessonList(localResult, serverdata.lessonID);
                        }
                    }
                }
                else
                {//没有的添加进去
                    // Lessons only the server has are appended, cached at their new index and
                    // dequeued, so they are not sent back.
                    localResult.lessonTaskList.Add(serverdata);

                    _lessonIndexDic.Add(serverdata.lessonID, localResult.lessonTaskList.Count - 1);

                    RemoveSavedLessonList(localResult, serverdata.lessonID);
                }
            }


        }

        /// <summary>
        /// 更新汉字数据
        /// </summary>
        /// <param name="serveResult"></param>
        /// <param name="localResult"></param>
        private void UpdateWordList(LessonTaskDataResult serveResult, LessonTaskDataResult localResult)
        {
            //纠正课程数据
            if (serveResult.wordList == null || serveResult.wordList.Count == 0)
            {
                //期中测试的话可能集合存在为空的情况
                return;
            }
            // Same shortcut as for lessons: with no local words, all server words are copied and
            // no queue entry changes.
            if (localResult.wordList.Count == 0)
            {
                localResult.wordList.AddRange(serveResult.wordList);
                return;
            }

            LessonWordData localdata;
            LessonWordData serverdata;
            for (int i = localResult.wordList.Count - 1; i >= 0; i--)
            {
                localdata = localResult.wordList[i];

                if (!_wordIndexDic.ContainsKey(localdata.word))
                {
                    _wordIndexDic.Add(localdata.word, i);
                }
                else
                {
                    _wordIndexDic[localdata.word] = i;
                }

                if (i < serveResult.wordList.Count)
                {
                    serverdata = serveResult.wordList[i];
                    if (localdata.word == serverdata.word)
                    {
                        // The flower and exercise count are passed to the local record's setters;
                        // the values kept are whatever those setters decide.
                        localdata.SetFlower(serverdata.flower);
                        localdata.SetExerciseCount(serverdata.freq);

                        // The word is dequeued only if the local record now equals the server's on
                        // both fields. If a setter kept a different local value (for example,
                        // local flower 3 stays 3 against server 2), the word stays queued for
                        // upload.
                        if (localdata.flower == serverdata.flower
                           && localdata.freq == serverdata.freq)
                        {
                            RemoveSavedWordList(localResult, serverdata.word);
                        }

                        // Unlike the lesson merge, a word matched by position is always removed
                        // from the server list, whatever the comparison result.
                        serveResult.wordList.RemoveAt(i);
                    }
                }
            }

            if (serveResult.wordList.Count == 0)
                return;

            for (int i = 0; i < serveResult.wordList.Count; i++)
            {
                serverdata = serveResult.wordList[i];

                if (_wordIndexDic.ContainsKey(serverdata.word))
                {
                    localdata = localResult.wordList[_wordIndexDic[serverdata.word]];
                    localdata.SetFlower(serverdata.flower);
                    localdata.SetExerciseCount(serverdata.freq);

                    if (localdata.flower == serverdata.flower
                           && localdata.freq == serverdata.freq)
                    {
                        RemoveSavedWordList(localResult, serverdata.word);
                    }
                }
                else
                {
                    // Words only the server has are appended, cached and dequeued.
                    localResult.wordList.Add(serverdata);

                    _wordIndexDic.Add(serverdata.word, localResult.wordList.Count - 1);

                    RemoveSavedWordList(localResult, serverdata.word);
                }
            }


        }

        /// <summary>
        /// 更新课程测试数据
        /// </summary>
        /// <param name="serveResult"></param>
        /// <param name="localResult"></param>
        private void UpdateTestList(LessonTaskDataResult serveResult, LessonTaskDataResult localResult)
        {
            //纠正课程数据
            if (serveResult.testList == null || serveResult.testList.Count == 0)
            {
                //期中测试的话可能集合存在为空的情况
                return;
            }
            // Same shortcut for tests: with no local tests, the server tests are copied and the
            // queue is left alone.
            if (localResult.testList.Count == 0)
            {
                localResult.testList.AddRange(serveResult.testList);
                return;
            }

            LessonTestData localdata;
            LessonTestData serverdata;
            // Same reverse scan as the lesson merge, keyed by lesson id, so RemoveAt on the server
            // list never shifts an unvisited item.
            for (int i = localResult.testList.Count - 1; i >= 0; i--)
            {
                localdata = localResult.testList[i];

                if (!_testIndexDic.ContainsKey(localdata.lessonID))
                {
                    _testIndexDic.Add(localdata.lessonID, i);
                }
                else
                {
                    _testIndexDic[localdata.lessonID] = i;
                }

                if (i < serveResult.testList.Count)
                {
                    serverdata = serveResult.testList[i];
                    // For a test matched by position, only the flower count is merged; the lesson
                    // id stays queued if the local flower still differs after SetFlower.
                    if (localdata.lessonID == serverdata.lessonID)
                    {
                        localdata.SetFlower(serverdata.flower);
                        if (localdata.flower == serverdata.flower)
                        {
                            RemoveSavedTestIdList(localResult, serverdata.lessonID);
                        }

                        // A matched test is always removed from the server list, as with words.
                        serveResult.testList.RemoveAt(i);
                    }
                }
            }

            if (serveResult.testList.Count == 0)
                return;

            for (int i = 0; i < serveResult.testList.Count; i++)
            {
                serverdata = serveResult.testList[i];

                if (_testIndexDic.ContainsKey(serverdata.lessonID))
                {
                    localdata = localResult.testList[_testIndexDic[serverdata.lessonID]];
                    localdata.SetFlower(serverdata.flower);
                    if (localdata.flower == serverdata.flower)
                    {
                        RemoveSavedTestIdList(localResult, serverdata.lessonID);
                    }
                }
                else
                {
                    // Tests only the server has are appended, cached and dequeued.
                    localResult.testList.Add(serverdata);

                    _testIndexDic.Add(serverdata.lessonID, localResult.testList.Count - 1);

                    RemoveSavedTestIdList(localResult, serverdata.lessonID);
                }
            }


        }
        /// <summary>
        /// 移除保存要发送中的课程id
        /// </summary>
        /// <param name="localResult">本地课程数据</param>
        /// <param name="lessonid">课程id</param>
        private void RemoveSavedLessonList(LessonTaskDataResult localResult, int lessonid)
        {
            // Returns early on a null or empty queue; RemoveAll drops every copy of the id on both
            // sides of the 0 marker, so neither pending nor handed-out copies survive.
            if (localResult.savedLessonIdList == null || localResult.savedLessonIdList.Count == 0)
            {
                return;
            }
            if (localResult.savedLessonIdList.Contains(lessonid))
            {
                localResult.savedLessonIdList.RemoveAll(x => x == lessonid);
                // The log line appears only in debug builds.
                if (Sys.Info.IsDebugBuild)
                    Log.Info(string.Format("dev，课程数据，{0}，和服务端一样不发送", lessonid), Color.red);
            }
        }
        /// <summary>
        /// 移除保存要发送中的汉字
        /// </summary>
        /// <param name="localResult">本地课程数据</param>
        /// <param name="word">汉字</param>
        ///
        private void RemoveSavedWordList(LessonTaskDataResult localResult, string word)
        {
            if (localResult.savedWordList == null || localResult.savedWordList.Count == 0)
            {
                return;
            }
            if (localResult.savedWordList.Contains(word))
            {
                localResult.savedWordList.RemoveAll(x => x == word);
                if (Sys.Info.IsDebugBuild)
                    Log.Info("dev，字数据，" + word + "，和服务端一样不发送", Color.red);
            }
        }
        /// <summary>
        /// 移除保存要发送中的课程测试id
        /// </summary>
        /// <param name="localResult">本地课程数据</param>
        /// <param name="lessonid">课程id</param>
        private void RemoveSavedTestIdList(LessonTaskDataResult localResult, int lessonid)
        {
            if (localResult.savedTestIdList == null || localResult.savedTestIdList.Count == 0)
            {
                return;
            }
            if (localResult.savedTestIdList.Contains(lessonid))
            {
                localResult.savedTestIdList.RemoveAll(x => x == lessonid);
                if (Sys.Info.IsDebugBuild)
                    Log.Info(string.Format("dev，测试数据，{0}，和服务端一样不发送", lessonid), Color.red);
            }
        }

        /// <summary>
        /// Called from InitData, ClearData, Load and the start of every merge; the caches can
        /// always be rebuilt from the lists by the lookup scans.
        /// </summary>
        private void ClearIndexDic()
        {
            _wordIndexDic.Clear();
            _lessonIndexDic.Clear();
            _testIndexDic.Clear();
        }
        #endregion 客户端处理服务端课程验证数据

        #region 课程任务数据
        /// <summary>
        /// 创建新的课程数据
        /// </summary>
        /// <param name="lesson">课程</param>
        /// <returns></returns>
        private LessonTaskData CreatNewCourseTaskData(int lesson)
        {

            // A new lesson starts with one learning task and one consolidation task; nothing is
            // saved or queued here.
            LessonTaskData lessonTaskData = new LessonTaskData(lesson);
            lessonTaskData.AddTask(new KidTaskInfo(DailyTaskType.新字学习));
            lessonTaskData.AddTask(new KidTaskInfo(DailyTaskType.新字巩固));
            return lessonTaskData;
        }

        /// <summary>
        ///根据课程 获得课程信息，不存在课程数据Creat一个
        /// </summary>
        /// <param name="lesson"></param>
        /// <returns></returns>
        public LessonTaskData GetTaskData(int lesson, bool isCreatNew = true)
        {
            //判断lesson这个值在汉字数据表里面是否存在
            if (lesson > _configProxy.maxLesson || lesson < 1)
            {
                // Ids outside 1..maxLesson give null without touching the list. Example: with
                // maxLesson 30, lessons 0 and 31 return null and lesson 30 is looked up.
                return null;
            }

            // A cache hit is trusted only if the index is in range and the record there still has
            // this lesson id.
            if (_lessonIndexDic.ContainsKey(lesson))
            {
                int index = _lessonIndexDic[lesson];
                if (index < LessonTaskList.Count
                    && LessonTaskList[index].lessonID == lesson
                    )
                {
                    return LessonTaskList[index];
                }
            }

            // Slow path: scans from the start, refreshes the cache for every id it passes, and
            // returns the first record with a matching id.
            for (int i = 0; i < LessonTaskList.Count; i++)
            {
                int tempLesson = LessonTaskList[i].lessonID;
                if (!_lessonIndexDic.ContainsKey(tempLesson))
                {
                    _lessonIndexDic.Add(tempLesson, i);
                }
                else
                {
                    _lessonIndexDic[tempLesson] = i;
                }

                if (lesson == tempLesson)
                {
                    return LessonTaskList[i];
                }
            }

            // With isCreatNew, which is the default, a missing lesson is created, appended to the
            // live list and cached, but not saved or queued. Callers that pass no flag, such as
            // IsFinishLesson or HasFlower, therefore also add such records in memory.
            if (isCreatNew)
            {
                LessonTaskData lessonTaskData = CreatNewCourseTaskData(lesson);
                LessonTaskList.Add(lessonTaskData);
                _lessonIndexDic.Add(lesson, LessonTaskList.Count - 1);

                return lessonTaskData;
            }

            return null;
        }

        /// <summary>
        /// 返回当前课程的大任务数据
        /// </summary>
        /// <param name="lesson">课程</param>
        /// <param name="dailyTask">大任务类型</param>
        /// <returns></returns>
        public KidTaskInfo GetTaskInfo(int lesson, DailyTaskType dailyTask)
        {
            // Uses GetTaskData with creation on, so an in-range lesson always has a record;
            // returns the first task of the requested type, or null.
            LessonTaskData lessonTaskData = GetTaskData(lesson);
            if (lessonTaskData == null)
                return null;

            if (lessonTaskData.tasks == null)
                return null;

            for (int i = 0; i < lessonTaskData.tasks.Count; i++)
            {
                if (lessonTaskData.tasks[i].type == dailyTask)
                {
                    return lessonTaskData.tasks[i];
                }
            }

            return null;
        }

        /// <summary>
        /// 是否本课完成，需要两个任务信息
        /// </summary>
        /// <param name="lesson">课程</param>
        /// <returns></returns>
        public bool IsFinishLesson(int lesson)
        {
            // Lessons above maxLesson count as unfinished; lessons below 1 also give false,
            // because GetTaskData returns null for them.
            if (lesson > _configProxy.maxLesson)
            {
                return false;
            }

            LessonTaskData lessonTaskData = GetTaskData(lesson);
            if (lessonTaskData != null)
                return lessonTaskData.IsFinish();

            return false;
        }
        /// <summary>
        /// 课程指定大任务是否完成
        /// </summary>
        /// <param name="lesson">课程</param>
        /// <param name="taskType">大任务</param>
        /// <returns></returns>
        public bool IsFinishLessonTaskType(int lesson, DailyTaskType taskType)
        {
            // Delegates to the record's IsFinishTask; out-of-range lessons give false.
            LessonTaskData lessonTaskData = GetTaskData(lesson);
            if (lessonTaskData == null)
            {
                return false;
            }

            return lessonTaskData.IsFinishTask(taskType);

        }
        /// <summary>
        /// 获得课程测试数据
        /// </summary>
        /// <param name="lesson"></param>
        /// <returns></returns>
        public LessonTestData GetTestData(int lesson)
        {
            // Only lessons the config marks as having a unit test are looked up; for any other
            // lesson this returns null, even if a record exists.
            if (!_configProxy.CheckIsUnitTest(lesson))
            {//本课没有期中测试
                return null;
            }

            if (_testIndexDic.ContainsKey(lesson))
            {
                int index = _testIndexDic[lesson];
                if (index < TestList.Count
                    && TestList[index].lessonID == lesson
                    )
                {
                    return TestList[index];
                }
            }

            // Same scan-and-refresh as GetTaskData, but a missing test record is never created
            // here.
            for (int i = 0; i < TestList.Count; i++)
            {
                int tempLesson = TestList[i].lessonID;
                if (!_testIndexDic.ContainsKey(tempLesson))
                {
                    _testIndexDic.Add(tempLesson, i);
                }
                else
                {
                    _testIndexDic[tempLesson] = i;
                }

                if (lesson == tempLesson)
                {
                    return TestList[i];
                }
            }

            return null;
        }
        /// <summary>
        /// 获得指定字的信息
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public LessonWordData GetWordData(string word)
        {
            // A word that the common data does not report as learned gives null even when WordList
            // holds a record for it, so every caller treats unlearned words as having no data.
            if (!_commonDataProxy.IsLearnedWord(word))
            {//还没有学过的字
                return null;
            }

            if (_wordIndexDic.ContainsKey(word))
            {
                int index = _wordIndexDic[word];
                if (index < WordList.Count
                    && WordList[index].word == word
                    )
                {
                    return WordList[index];
                }
            }

            for (int i = 0; i < WordList.Count; i++)
            {
                string tempWord = WordList[i].word;
                if (!_wordIndexDic.ContainsKey(tempWord))
                {
                    _wordIndexDic.Add(tempWord, i);
                }
                else
                {
                    _wordIndexDic[tempWord] = i;
                }

                if (word == tempWord)
                {
                    return WordList[i];
                }
            }

            return null;
        }

        /// <summary>
        /// 这一课是否进入过或者学习中
        /// </summary>
        /// <param name="lesson"></param>
        /// <returns></returns>
        public bool HasEnterLesson(int lesson)
        {
            // The lesson counts as entered when it is finished, when any of its tasks is finished,
            // or when any of its characters has learned data; the first hit returns.
            LessonTaskData lessonTaskData = GetTaskData(lesson);
            if (lessonTaskData == null)
            {
                return false;
            }
            if (lessonTaskData.IsFinish())
            {//课程完成算进入过
                return true;
            }
            for (int i = 0; i < lessonTaskData.tasks.Count; i++)
            {
                if (lessonTaskData.tasks[i].IsFinish())
                {//有一个大任务完成就算进入过
                    return true;
                }
            }

            // The lesson's characters come from the static table data.
            string[] words = _tableDataProxy.GetLessonWords(lesson);

            for (int i = 0; i < words.Length; i++)
            {
                if (GetWordData(words[i]) != null)
                {//学过一个字就算进入过
                    return true;
                }
            }



            return false;
        }

        /// <summary>
        /// 这课是否获得过小红花
        /// </summary>
        /// <param name="lesson"></param>
        /// <returns></returns>
        public bool HasFlower(int lesson)
        {
            // A lesson after the current one returns false before any lookup, so no record is
            // created for it.
            if (lesson > _commonDataProxy.CurrentLessonId)
            {//当前课程后面的课不可能获得过
                return false;
            }


            LessonTaskData lessonTaskData = GetTaskData(lesson);
            if (lessonTaskData == null)
            {
                return false;
            }
            // An unfinished lesson gives false even if some of its characters carry flowers.
            if (!lessonTaskData.IsFinish())
            {//课程任务没有完成就不是获得过
                return false;
            }

            string[] words = _tableDataProxy.GetLessonWords(lesson);

            for (int i = 0; i < words.Length; i++)
            {
                LessonWordData lessonWordData = GetWordData(words[i]);
                // One character with a flower count above 0 is enough. Example: flowers 0, 0, 2 →
                // true at the third character.
                if (lessonWordData != null && lessonWordData.flower > 0)
                {//有一个字获得小红花返回true
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects data for the lesson's characters in table order, leaving out those without
        /// learned data; returns an empty list when none have any.
        /// </summary>
        public List<LessonWordData> GetLessonWordData(int lesson)
        {
            List<LessonWordData> result = new List<LessonWordData>();

            string[] words = _tableDataProxy.GetLessonWords(lesson);

            for (int i = 0; i < words.Length; i++)
            {
                LessonWordData lessonWordData = GetWordData(words[i]);
                if (lessonWordData != null)
                {
                    result.Add(lessonWordData);
                }
            }
            return result;
        }

        #endregion


        #region 客户端数据操作，操作数据之后设置课程任务，汉字，测试数据要保存的几个类信息里面

        /// <summary>
        ///存储游戏流程期中测试数据返回按钮
        /// </summary>
        public void FinishUnitTest(bool isMapStateLearning, int lesson, int flowerSum,
         System.Action successCallBack = null, System.Action failCallback = null)
        {
            Log.Info(string.Format("======保存课程流程新字测试:checkPoint:{0},小红花:{1}======", lesson, flowerSum), Color.green);
            // Lessons without a unit test and lessons beyond the current lesson call failCallback
            // and return before any state changes.
            if (!_configProxy.CheckIsUnitTest(lesson))
            {//本课没有期中测试
                XPI.Log.Error("失败保存!本课没有测试");
                if (failCallback != null)
                {
                    failCallback();
                }
                return;
            }
            if (lesson > _commonDataProxy.CurrentLessonId)
            {
                XPI.Log.Error("失败保存!课程号大于当前课程号");
                if (failCallback != null)
                {
                    failCallback();
                }
                return;
            }
            //小红花的数目补偿都算在了期中测试这里
            AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy").AddSpriteBall(flowerSum, false);

            // The flower reward and the unit lesson are handed to other proxies before the test
            // record is checked, so they take effect even when the test data turns out unchanged.
            AppCore.Facade.GetProxy<StorageExtensionDataProxy>("StorageExtensionDataProxy").SetUnitLesson(lesson);//存储小程序借口里面的单元的数据

            // Requests a game-data upload check right after the reward change.
            SendNotification("nativeloginmanagercmds_check_send_game_data");
            bool isChange = false;
            // An existing test record gets the new flower total through SetFlower; a missing
            // record is created and appended, which always counts as a change.
            LessonTestData testData = GetTestData(lesson);
            if (testData == null)
            {
                testData = new LessonTestData(lesson, flowerSum);
                TestList.Add(testData);
                isChange = true;
            }
            else
            {
                if (testData.SetFlower(flowerSum))
                    isChange = true;
            }

            // Combined with the earlier check, progress moves only when the current lesson is the
            // test lesson or the one after it. The test must also not be chapter-finishing, and
            // either the current lesson is skipped or isMapStateLearning is true. Example: test
            // lesson 6, current lesson 7, learning state → ChangeLessonIdByMidTest(6), then the
            // common data is saved.
            if (_commonDataProxy.CurrentLessonId <= (lesson + 1) && !_configProxy.CheckIsChapterFinishUnitTest(lesson) && (_commonDataProxy.IsSkipCourse(_commonDataProxy.CurrentLessonId) || isMapStateLearning))
            {
                Log.Info("中间的测试完成之后更新数据到最新!!!!!!!!!!!!!!!!!!", Color.red);
                _commonDataProxy.ChangeLessonIdByMidTest(lesson);
                _commonDataProxy.Save();
            }

            // A change queues the lesson in savedTestIdList, then saves and sends; without a
            // change, SaveBefore saves only if earlier queued entries exist.
            if (isChange)
            {
                AddSavedTestId(lesson);
                SaveAndSend();
            }
            else
            {
                SaveBefore();
            }

            // successCallBack runs whenever validation passed, whether or not anything changed.
            if (successCallBack != null)
            {
                successCallBack();
            }
        }

        /// <summary>
        /// 存储游戏流程大任务数据
        /// </summary>
        public void FinishLessonTask(int lesson, DailyTaskType type,
            System.Action successCallBack = null, System.Action failCallback = null)
        {
            Log.Info(string.Format("======保存课程流程大任务:lesson:{0},大任务:{1}======", lesson, type), Color.green);
            // Only lessons up to maxLesson are accepted, and only the learning or consolidation
            // task type.
            if (lesson > _configProxy.maxLesson ||
                (type != DailyTaskType.新字学习 && type != DailyTaskType.新字巩固))
            {
                Log.Error("失败保存!课程号: " + lesson.ToString() + " type: " + type.ToString());
                if (failCallback != null)
                {
                    failCallback();
                }
                return;

            }

            //获得课程数据
            LessonTaskData taskData = GetTaskData(lesson);

            //获得(新字学习/新字巩固)任务数据
            KidTaskInfo taskInfo;
            bool isChange = false;

            // A task missing from the lesson record is added here and counts as a change.
            if (GetSavingTask(taskData, type, out taskInfo)) isChange = true;

            //新字学习/巩固完成
            if (taskInfo.SetFinish(true))
            {
                isChange = true;
            }
            // Because of short-circuiting, only consolidation calls SetFinish on the lesson, so
            // finishing consolidation also finishes the whole lesson while finishing learning does
            // not.
            if (type == DailyTaskType.新字巩固 && taskData.SetFinish(true))
            {
                isChange = true;
            }

            // The exercise count depends on the task type. Example: for learning, characters with
            // freq 3 and 2 plus one without learned data give 5; consolidation uses the config's
            // game checkpoint count for the lesson.
            int freqSum = 0;
            if (type == DailyTaskType.新字学习)
            {
                string[] words = _tableDataProxy.GetLessonWords(lesson);
                for (int i = 0; i < words.Length; i++)
                {
                    LessonWordData wordData = GetWordData(words[i]);
                    if (wordData != null)
                    {
                        freqSum += wordData.freq;
                    }
                }
            }
            else if (type == DailyTaskType.新字巩固)
            {//巩固取的是游戏关卡个数
                freqSum = _configProxy.GetGameCheckpointCount(lesson);
            }

            if (taskInfo.SetExerciseCount(freqSum))
            {
                isChange = true;
            }
            // The lesson's own count is recomputed from its tasks after the task count is set, so
            // the new task count is included in the total.
            if (taskData.SetExerciseCount(taskData.GetTotalFreq()))
            {
                isChange = true;
            }

            // A change queues the lesson id, then saves and sends; otherwise SaveBefore saves only
            // if earlier queued entries exist.
            if (isChange)
            {
                AddSavedLessonId(lesson);
                SaveAndSend();
            }
            else
            {
                SaveBefore();
            }
            if (successCallBack != null)
            {
                successCallBack();
            }


        }

        /// <summary>
        /// 存储游戏流程新模式保存每个字
        /// </summary>
        public void FinishWord(int lesson, string word, int flowerSum, int exerciseCount,
            System.Action successCallBack = null, System.Action failCallback = null)
        {
            Log.Info(string.Format("======保存课程流程新模式新字学习:lesson:{0},字:{1},小红花:{2},练习次数:{3}======", lesson, word, flowerSum, exerciseCount), Color.green);

            bool isWord = false;
            // GetWordData gives null for unlearned words, so in that case a new record is created
            // with the given values and cached at its new index.
            LessonWordData lessonwordData = GetWordData(word);
            if (lessonwordData == null)
            {
                WordList.Add(new LessonWordData(word, flowerSum, exerciseCount));
                _wordIndexDic.Add(word, WordList.Count - 1);
                isWord = true;
            }
            else
            {
                // Each setter that returns true marks the word as changed.
                if (lessonwordData.SetFlower(flowerSum))
                {
                    isWord = true;
                }
                if (lessonwordData.SetExerciseCount(exerciseCount))
                {
                    isWord = true;
                }
            }


            // 保存课程任务数据
            bool isTask = false;

            //获得课任务数据
            LessonTaskData taskData = GetTaskData(lesson);

            //获得(新字学习/新字巩固)任务数据
            KidTaskInfo taskInfo;

            // The learning task is fetched from the lesson record, or added to it, which counts as
            // a task change.
            if (GetSavingTask(taskData, DailyTaskType.新字学习, out taskInfo)) isTask = true;

            string[] words = _tableDataProxy.GetLessonWords(lesson);

            int freqSum = 0;
            bool isAllFinish = true;
            // Sums freq over characters with learned data; a character without data blocks
            // completion unless it is in the common data's SkipWordsList. Example: characters A,
            // B, C where A has freq 4, B has freq 1 and C is skipped → freqSum 5 and isAllFinish
            // true.
            for (int i = 0; i < words.Length; i++)
            {
                LessonWordData wordData = GetWordData(words[i]);
                if (wordData != null)
                {
                    freqSum += wordData.freq;
                }
                else if (!_commonDataProxy.SkipWordsList.Contains(words[i]))
                {
                    isAllFinish = false;
                }
            }

            // Only the learning task's count and finished flag change here; the lesson's own
            // finished flag is set only by FinishLessonTask for consolidation.
            if (taskInfo.SetExerciseCount(freqSum))
            {
                isTask = true;
            }
            if (taskData.SetExerciseCount(taskData.GetTotalFreq()))
            {
                isTask = true;
            }

            //新字学习完成
            if (isAllFinish && taskInfo.SetFinish(true))
            {
                isTask = true;
            }
            // The lesson id and the character are queued separately, so an unchanged task does not
            // queue the lesson and an unchanged word is not queued.
            if (isWord || isTask)
            {

                if (isTask)
                {
                    AddSavedLessonId(lesson);

                }
                if (isWord)
                {
                    AddSavedWord(word);
                }

                SaveAndSend();
            }
            else
            {
                SaveBefore();
            }
            if (successCallBack != null)
            {
                successCallBack();
            }
        }


        /// <summary>
        /// Finds the first task of the given type, creating the tasks list if it is null. If no
        /// such task exists, a new one is added and true is returned so callers count a change; the
        /// out task is never null on return.
        /// </summary>
        private bool GetSavingTask(LessonTaskData ltd, DailyTaskType type, out KidTaskInfo task)
        {
            if (ltd.tasks == null) ltd.tasks = new List<KidTaskInfo>();

            task = null;
            for (int i = 0; i < ltd.tasks.Count; i++)
            {
                if (ltd.tasks[i].type == type)
                {
                    task = ltd.tasks[i];
                    break;
                }
            }
            if (task == null)
            {
                task = new KidTaskInfo(type);
                ltd.AddTask(task);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Saves and sends only when some queue has entries, including a lone 0 marker left by an
        /// earlier GetSave* call; when every queue is empty it only logs, so the change time is not
        /// moved.
        /// </summary>
        private void SaveBefore()
        {
            LessonTaskDataResult localResult = this.LessonTaskDataResult;
            if (localResult.savedLessonIdList.Count > 0
                   || localResult.savedWordList.Count > 0
                   || localResult.savedTestIdList.Count > 0)
            {
                SaveAndSend();
                Log.Info("======课程流程数据保存之前未保存的======", Color.green);
            }
            else
            {
                Log.Info("======课程流程(数据一致不必保存)======", Color.green);
            }
        }
        /// <summary>
        /// 保存数据之后发送数据给服务器
        /// </summary>
        public void SaveAndSend()
        {
            // Save runs first, so the stored copy, checkpoint and change time are current when the
            // upload-check notification goes out.
            Save();
            AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_lesson_data");
        }
        /// <summary>
        /// 添加要保存的课程id
        /// </summary>
        /// <param name="lessonId">课程id</param>
        public void AddSavedLessonId(int lessonId)
        {
            // Once a 0 marker exists, the id is appended even if already present, because a copy
            // before the marker will be removed by ClearSavedLessonIdList. Example: [3,5,0] plus 5
            // → [3,5,0,5]; with no marker, [3,5] plus 5 stays [3,5].
            LessonTaskDataResult localResult = this.LessonTaskDataResult;
            if (localResult == null)
            {
                return;
            }
            if (localResult.savedLessonIdList.Contains(0))
            {
                localResult.savedLessonIdList.Add(lessonId);
            }
            else if (!localResult.savedLessonIdList.Contains(lessonId))
            {
                localResult.savedLessonIdList.Add(lessonId);
            }

        }

        /// <summary>
        ///添加要保存的课程测试id
        /// </summary>
        /// <param name="lessonId">课程id</param>
        public void AddSavedTestId(int lessonId)
        {
            // Same marker rule as AddSavedLessonId, for the unit-test queue.
            LessonTaskDataResult localResult = this.LessonTaskDataResult;
            if (localResult == null)
            {
                return;
            }
            if (localResult.savedTestIdList.Contains(0))
            {
                localResult.savedTestIdList.Add(lessonId);
            }
            else if (!localResult.savedTestIdList.Contains(lessonId))
            {
                localResult.savedTestIdList.Add(lessonId);
            }

        }

        /// <summary>
        /// 添加要保存的
        /// </summary>
        /// <param name="word"></param>
        public void AddSavedWord(string word)
        {
            // Same marker rule with the string "0", for the character queue.
            LessonTaskDataResult localResult = this.LessonTaskDataResult;
            if (localResult == null)
            {
                return;
            }
            if (localResult.savedWordList.Contains("0"))
            {
                localResult.savedWordList.Add(word);
            }
            else if (!localResult.savedWordList.Contains(word))
            {
                localResult.savedWordList.Add(word);
            }

        }





        /// <summary>
        /// 获取保存的课程数据列表
        /// </summary>
        /// <returns></returns>
        public List<LessonTaskData> GetSaveLessonTasks()
        {
            // Returns lesson records for every non-zero queued id, in queue order and once each;
            // it uses GetTaskData without creation, so ids with no record are left out.
            List<LessonTaskData> result = new List<LessonTaskData>();
            LessonTaskDataResult localResult = this.LessonTaskDataResult;
            if (localResult == null)
            {
                return result;
            }

            if (localResult.savedLessonIdList == null || localResult.savedLessonIdList.Count == 0)
            {
                return result;
            }

            List<int> containsLesson = new List<int>();

            for (int i = 0; i < localResult.savedLessonIdList.Count; i++)
            {
                if (localResult.savedLessonIdList[i] != 0
                    && !containsLesson.Contains(localResult.savedLessonIdList[i])
                    )
                {
                    LessonTaskData lessonTaskData = GetTaskData(localResult.savedLessonIdList[i], false);
                    if (lessonTaskData != null)
                    {
                        result.Add(lessonTaskData);
                        containsLesson.Add(localResult.savedLessonIdList[i]);
                    }
                }
            }


            //全部移动到后边当做已经同步过的
            localResult.savedLessonIdList.RemoveAll(x => x == 0);
            // All markers are removed and a single 0 is appended, so every id now in the queue
            // sits before it and will be removed by ClearSavedLessonIdList. This includes ids
            // skipped above; ids added later land after the marker. Example: [3,0,5] → returns
            // lessons 3 and 5, and the queue becomes [3,5,0].
            localResult.savedLessonIdList.Add(0);

            return result;
        }

        /// <summary>
        /// 获取保存的课程测试数据列表
        /// </summary>
        /// <returns></returns>
        public List<LessonTestData> GetSaveTestDatas()
        {
            List<LessonTestData> result = new List<LessonTestData>();
            LessonTaskDataResult localResult = this.LessonTaskDataResult;
            if (localResult == null)
            {
                return result;
            }

            if (localResult.savedTestIdList == null || localResult.savedTestIdList.Count == 0)
            {
                return result;
            }

            List<int> containsLesson = new List<int>();

            for (int i = 0; i < localResult.savedTestIdList.Count; i++)
            {
                if (localResult.savedTestIdList[i] != 0
                    && !containsLesson.Contains(localResult.savedTestIdList[i])
                    )
                {
                    // GetTestData gives null for lessons without a unit test, so those ids are
                    // left out of the result but still end up before the marker.
                    LessonTestData lessonTestData = GetTestData(localResult.savedTestIdList[i]);
                    if (lessonTestData != null)
                    {
                        result.Add(lessonTestData);
                        containsLesson.Add(localResult.savedTestIdList[i]);
                    }
                }
            }


            //全部移动到后边当做已经同步过的
            localResult.savedTestIdList.RemoveAll(x => x == 0);
            localResult.savedTestIdList.Add(0);

            return result;
        }

        /// <summary>
        /// 获取保存的字数据列表
        /// </summary>
        /// <returns></returns>
        public List<LessonWordData> GetSaveWordDatas()
        {
            List<LessonWordData> result = new List<LessonWordData>();
            LessonTaskDataResult localResult = this.LessonTaskDataResult;
            if (localResult == null)
            {
                return result;
            }

            if (localResult.savedWordList == null || localResult.savedWordList.Count == 0)
            {
                return result;
            }

            List<string> containsLesson = new List<string>();

            for (int i = 0; i < localResult.savedWordList.Count; i++)
            {
                if (localResult.savedWordList[i] != "0"
                    && !containsLesson.Contains(localResult.savedWordList[i])
                    )
                {
                    // GetWordData gives null for words not reported as learned, so those are left
                    // out of the result but still end up before the marker.
                    LessonWordData lessonWordData = GetWordData(localResult.savedWordList[i]);
                    if (lessonWordData != null)
                    {
                        result.Add(lessonWordData);
                        containsLesson.Add(localResult.savedWordList[i]);
                    }
                }
            }


            //全部移动到后边当做已经同步过的
            localResult.savedWordList.RemoveAll(x => x == "0");
            localResult.savedWordList.Add("0");

            return result;
        }

        /// <summary>
        /// 是否有数据需要作为备份信息存储
        /// </summary>
        /// <returns></returns>
        public bool HasSaveData()
        {
            // True when any queue is non-empty; a queue holding only the marker also counts.
            LessonTaskDataResult localResult = this.LessonTaskDataResult;
            if (localResult == null)
            {
                return false;
            }
            if (localResult.savedTestIdList != null && localResult.savedTestIdList.Count > 0)
            {
                return true;
            }
            if (localResult.savedLessonIdList != null && localResult.savedLessonIdList.Count > 0)
            {
                return true;
            }
            if (localResult.savedWordList != null && localResult.savedWordList.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获得保存的总个数
        /// </summary>
        /// <returns></returns>
        public int GetSavedCount()
        {
            // Sums raw queue lengths, markers and duplicates included. Example: [3,5,0], [0] and
            // ["A"] → 6.
            LessonTaskDataResult localResult = this.LessonTaskDataResult;
            if (localResult == null)
            {
                return 0;
            }
            int count = 0;
            if (localResult.savedTestIdList != null && localResult.savedTestIdList.Count > 0)
            {
                count += localResult.savedTestIdList.Count;
            }
            if (localResult.savedLessonIdList != null && localResult.savedLessonIdList.Count > 0)
            {
                count += localResult.savedLessonIdList.Count;
            }
            if (localResult.savedWordList != null && localResult.savedWordList.Count > 0)
            {
                count += localResult.savedWordList.Count;
            }
            return count;
        }

        /// <summary>
        /// 删除已经使用过的保存数据
        /// </summary>
        public void ClearSavedList()
        {
            // Clears the three queues in turn; each removal stops at that queue's own marker.
            ClearSavedLessonIdList();
            ClearSavedTestIdList();
            ClearSavedWordList();
        }

        /// <summary>
        /// 删除已经使用过的保存数据
        /// </summary>
        public void ClearSavedLessonIdList()
        {
            LessonTaskDataResult localResult = this.LessonTaskDataResult;
            if (localResult == null)
            {
                return;
            }
            // Removes entries from the start up to and including the first 0 and logs the ids
            // removed before it; with no marker, the whole queue is removed. Example: [3,5,0,5] →
            // count 3, leaving [5].
            int count = 0;
            string lesson = "";
            if (localResult.savedLessonIdList != null && localResult.savedLessonIdList.Count > 0)
            {
                for (int i = 0; i < localResult.savedLessonIdList.Count; i++)
                {
                    count++;
                    if (localResult.savedLessonIdList[i] == 0)
                        break;
                    lesson += string.Format("{0},", localResult.savedLessonIdList[i]);
                }
                localResult.savedLessonIdList.RemoveRange(0, count);
                // The log includes the baby id and the comma-joined removed ids.
                Log.Info(string.Format("======babyid:{0},课程数据savedLessonIdList清除{1}======", _babyInfoProxy.BabyId, lesson), Color.cyan);
            }
        }

        /// <summary>
        /// 删除已经使用过的保存数据
        /// </summary>
        public void ClearSavedTestIdList()
        {
            LessonTaskDataResult localResult = this.LessonTaskDataResult;
            if (localResult == null)
            {
                return;
            }
            // Same prefix removal up to the first 0, for the unit-test queue.
            int count = 0;
            string lesson = "";
            if (localResult.savedTestIdList != null && localResult.savedTestIdList.Count > 0)
            {
                count = 0;
                lesson = "";
                for (int i = 0; i < localResult.savedTestIdList.Count; i++)
                {
                    count++;
                    if (localResult.savedTestIdList[i] == 0)
                        break;
                    lesson += string.Format("{0},", localResult.savedTestIdList[i]);

                }
                localResult.savedTestIdList.RemoveRange(0, count);
                Log.Info(string.Format("======babyid:{0},课程数据savedTestIdList清除{1}======", _babyInfoProxy.BabyId, lesson), Color.cyan);
            }
        }

        /// <summary>
        /// 删除已经使用过的保存数据
        /// </summary>
        public void ClearSavedWordList()
        {
            LessonTaskDataResult localResult = this.LessonTaskDataResult;
            if (localResult == null)
            {
                return;
            }
            // Same prefix removal up to the first "0", for the character queue.
            int count = 0;
            string lesson = "";
            if (localResult.savedWordList != null && localResult.savedWordList.Count > 0)
            {
                count = 0;
                lesson = "";
                for (int i = 0; i < localResult.savedWordList.Count; i++)
                {
                    count++;
                    if (localResult.savedWordList[i] == "0")
                        break;
                    lesson += localResult.savedWordList[i] + ",";
                }
                localResult.savedWordList.RemoveRange(0, count);
                Log.Info(string.Format("======babyid:{0},课程数据savedWordList清除{1}======", _babyInfoProxy.BabyId, lesson), Color.cyan);
            }

        }
        #endregion
    }
}
