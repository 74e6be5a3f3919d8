/*
 * Keeps the child's per-checkpoint course task data in local storage and reconciles it with copies
 * from the server. Data is loaded lazily: CheckData() initializes or loads it on first use, and
 * the CourseTaskDataList getter triggers that. Server data either replaces the local copy outright
 * (UpdateData) or is merged course by course (UpdateCourseTaskDataList). A savedCheckpointList
 * using 0 as a marker tracks pending uploads: GetSaveTasks hands out the pending courses and
 * places the marker, and ClearSaveCheckpoint removes what was handed out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Babybus.Uno;
using XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 服务器课程任务数据
    /// </summary>
    public class StorageCourseTaskDataProxy : StorageDataBase
    {
        /// <summary> 当前代理的名字</summary>
        public new const string NAME = "StorageCourseTaskDataProxy";
        /// <summary>
        /// 课时数据
        /// </summary>
        public List<CourseTaskData> CourseTaskDataList
        {
            get
            {
                CheckData();
                return _allCourseTaskData.courseList;
            }
        }

        private ConfigProxy _configProxy;
        
        private CourseTaskDataResult _allCourseTaskData;

        #region 基础功能

        public override void CheckData()
        {
            // Runs only when nothing is loaded yet: with no stored data it initializes fresh data,
            // otherwise it reads the stored copy.
            if (_allCourseTaskData == null)
            {
                if (IsDataNull)
                {
                    Init();
                }
                else
                {
                    Load();
                }
            }
        }

        public override string SerializeString()
        {
            return BBJson.Serialize(CourseTaskDataList);
        }

        public override int GetHashCode()
        {
            return SerializeString().GetHashCode();
        }

        protected override void Load()
        {
            Log.Info("==========从本地获取课程任务数据==========");
            _allCourseTaskData = GetDataValue(typeof(CourseTaskDataResult), "AllCourseTaskData") as CourseTaskDataResult;
            // A missing or unreadable stored value leaves an empty CourseTaskDataResult instead of
            // null.
            if (_allCourseTaskData == null)
            {
                _allCourseTaskData = new CourseTaskDataResult();
            }
        }

        public override void Save()
        {
            CheckData();
            SetDataValue(typeof(CourseTaskDataResult), "AllCourseTaskData", _allCourseTaskData);
            localCheckpoint = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId;
            LocalChangeTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
        }

        #endregion

        #region  生命周期

        public StorageCourseTaskDataProxy() : base("StorageCourseTaskDataProxy") { }

        protected override void OnRegistered()
        {
            base.OnRegistered();
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            SetStorageDataInfo(GameDataType.coursedata);
        }

        #endregion

        public void Init()
        {
            InitDataSave(true);
        }
        
        public void UpdateData(BabyGameDataResult.ServerGameDataStr dataResult)
        {
            CheckData();
            if (dataResult == null || string.IsNullOrEmpty(dataResult.GameDataStr))
            {
                return;
            }

            // The server string replaces local data entirely; a null parse falls back to an empty
            // result.
            _allCourseTaskData = BBJson.Deserialize(dataResult.GameDataStr)?.To(typeof(CourseTaskDataResult)) as CourseTaskDataResult ?? new CourseTaskDataResult();

            var currentLessonId = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CommonData.currentLearnCheckpoint;
            // Drops courses beyond the checkpoint the child is currently learning. Walking
            // backward keeps RemoveAt from shifting entries not yet visited.
            for (var i = _allCourseTaskData.courseList.Count - 1; i >= 0; i--)
            {
                if (currentLessonId < _allCourseTaskData.courseList[i].checkpointID)
                {
                    _allCourseTaskData.courseList.RemoveAt(i);
                }
            }
            Save();
            // Set after Save because Save stamps LocalChangeTime with the current time; this makes
            // the local change time match the server's.
            LocalChangeTime = (int)serverChangeTime;
        }

        public void UpdateCourseTaskDataList(CourseTaskDataResult result)
        {
            CheckData();
            if (result?.courseList == null)
            {
                return;
            }

            // 服务器存储数据为空 无需更新
            if (result.courseList.Count == 0)
            {
                return;
            }

            // 本地更新为空 直接赋值
            if (_allCourseTaskData.courseList.Count == 0)
            {
                _allCourseTaskData.courseList.AddRange(result.courseList);
                CheckData(true);
                return;
            }

            Dictionary<int,CourseTaskData> dictionaryLocalCourse = new Dictionary<int, CourseTaskData>();
            
            CourseTaskData localCourse,serverCourse;
            // The first pass compares local and server entries at the same index and indexes every
            // local course by checkpointID for the second pass. It walks backward, so removing a
            // merged entry from result.courseList at i leaves the lower indices, still to be
            // compared, in place. The caller's list is modified in place.
            for (var i = _allCourseTaskData.courseList.Count - 1; i >= 0; i--)
            {
                localCourse = _allCourseTaskData.courseList[i];
                dictionaryLocalCourse.Add(localCourse.checkpointID,localCourse);
                if (i < result.courseList.Count)
                {
                    serverCourse = result.courseList[i];
                    if (localCourse.checkpointID == serverCourse.checkpointID)
                    {
                        // Skips only the case where the local course is finished and the server
                        // one is not. Every other combination is merged through SetValue.
                        if (!localCourse.newlsFinished || serverCourse.newlsFinished)
                        {
                            localCourse.SetValue(serverCourse);
                            result.courseList.RemoveAt(i);
                        }
                    }
                }
            }
            
            // Handles the server entries left over. Those whose checkpoint exists locally at
            // another position are merged under the same finished rule, and unknown checkpoints
            // are appended.
            for (int i = 0; i < result.courseList.Count; i++)
            {
                serverCourse = result.courseList[i];
                if (dictionaryLocalCourse.ContainsKey(serverCourse.checkpointID))
                {
                    localCourse = dictionaryLocalCourse[serverCourse.checkpointID];
                    if (!localCourse.newlsFinished || serverCourse.newlsFinished)
                    {
                        localCourse.SetValue(serverCourse);
                    }
                }
                else
                {
                    _allCourseTaskData.courseList.Add(serverCourse);
                }
            }
            
            CheckData(true);
        }
        
        #region  数据保存

        protected override void InitData(bool isSvae)
        {
            // The new list holds no courses, so CheckData(bool) returns before its save step.
            _allCourseTaskData = new CourseTaskDataResult();
            CheckData(isSvae);
            
        }

        protected override void ClearData()
        {
            _allCourseTaskData = null;
        }

        protected void CheckData(bool isSvae)
        {
            List<CourseTaskData> courseList = CourseTaskDataList;
            if(courseList == null || courseList.Count == 0) return;
            
            List<int> lstData = new List<int>();
            
            // Walks backward, dropping null courses, checkpoint IDs outside 1 to 365, and
            // duplicates. Because later entries are seen first, the last occurrence of a duplicate
            // is kept: IDs [3, 5, 3] lose the 3 at index 0.
            for (var i = courseList.Count - 1; i >= 0; i--)
            {
                var course = courseList[i];
                if (course == null || course.checkpointID > 365 || course.checkpointID < 1 ||lstData.Contains(course.checkpointID))
                {
                    courseList.RemoveAt(i);
                    Log.Error(course == null ?"不合格数据:空数据":$"不合格数据:{course.SerializeString()}");
                    continue;
                }
                lstData.Add(course.checkpointID);
                
                
                course.CheckInit();
                // Checkpoints up to the configured maxHistorylesson get two default tasks when
                // they have none; otherwise ChangeTesTask is applied to their existing tasks.
                if (course.checkpointID <= _configProxy.maxHistorylesson)
                {
                    if (course.newTasks.Count == 0)
                    {
                        course.AddTask(new TaskInfo(DailyTaskType.新字学习));
                        course.AddTask(new TaskInfo(DailyTaskType.新字巩固));
                    }
                    else
                    {
                        course.ChangeTesTask();
                    }
                }
            }

            if (isSvae)
            {
                Save();
            }
        }

        public List<CourseTaskData> GetSaveTasks()
        {
            List<CourseTaskData> result = new List<CourseTaskData>();
            List<int> lst = new List<int>();
            lst.AddRange(_allCourseTaskData.savedCheckpointList);
            // Zeros are markers, not checkpoints, so they are left out of the lookup. Each matched
            // ID is removed so that a duplicate ID is satisfied once, and the loop stops as soon
            // as every ID is found.
            lst.RemoveAll(x=>x == 0);
            for (int i = 0; i < _allCourseTaskData.courseList.Count; i++)
            {
                var course = _allCourseTaskData.courseList[i];
                if (course != null && lst.Contains(course.checkpointID))
                {
                    result.Add(course);
                    lst.Remove(course.checkpointID);
                }
                if(lst.Count == 0) break;
            }
            // Collapses any earlier markers into a single 0 at the end, marking everything before
            // it as handed out. Example: [4, 7] yields courses 4 and 7 and becomes [4, 7, 0].
            _allCourseTaskData.savedCheckpointList.RemoveAll(x=>x == 0);
            _allCourseTaskData.savedCheckpointList.Add(0);
            return result;
        }

        public void ClearSaveCheckpoint()
        {
            if(_allCourseTaskData == null) return;
            if (_allCourseTaskData.savedCheckpointList.Count > 0)
            {
                // Removes entries up to and including the first 0, which are the ones handed out
                // by GetSaveTasks. Example: [4, 7, 0, 9] becomes [9]. With no marker, index
                // reaches Count and the whole list is cleared.
                var index = 0;
                var logStr = "";
                for (int i = 0; i < _allCourseTaskData.savedCheckpointList.Count; i++)
                {
                    index++;
                    if (_allCourseTaskData.savedCheckpointList[i] == 0)
                    {
                        break;
                    }
                    logStr += $"{_allCourseTaskData.savedCheckpointList[i]},";
                }
                _allCourseTaskData.savedCheckpointList.RemoveRange(0,index);
                Log.Info($"======课程数据SavedCheckpointList清除{logStr}======",UnityEngine.Color.cyan);
            }
        }

        public bool HasSaveSaveCheckpoint()
        {
            if(_allCourseTaskData == null) return false;
            if (_allCourseTaskData.savedCheckpointList == null)
            {
                return false;
            }
            // A list holding only the 0 marker also counts as pending.
            return _allCourseTaskData.savedCheckpointList.Count > 0;
        }
        #endregion
    }
}
