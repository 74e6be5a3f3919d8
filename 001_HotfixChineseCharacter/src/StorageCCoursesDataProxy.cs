/*
 * Keeps one player's course progress in a single ConnectCourseResult: lesson states, the current
 * lesson, fragment and certificate flags, study steps, poetry flowers, exam word lists, per-word
 * results and obtained rewards. Every public property reads through CourseData, whose getter calls
 * CheckData, so the first access either creates fresh data or loads the stored copy. Most setters
 * change the data and then call Save and send the game-data notification; Save writes only when
 * the JSON hash differs from localHash. UpdateData merges a server copy into the local one and
 * then saves the result. OnRegistered must run before any Save, because Save reads the common
 * proxy it fetches.
 */
using Babybus.Uno;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Hotfix.ChineseCharacter.BabyGameDataResult;

namespace Hotfix.ChineseCharacter
{
    public class StorageCCoursesDataProxy : StorageDataBase
    {
        public const string NAME = "StorageCCoursesDataProxy";

        public readonly List<string> rewardItemList = new List<string>
        {
            "海洋球",
            "滑板车",
            "滑索"

        };
        /// <summary>
        /// Set in OnRegistered; Save reads its CurrentLessonId, so it must be non-null before the
        /// first Save.
        /// </summary>
        private  StorageCommonDataProxy _commonDataProxy;

        /// <summary>
        /// Stays null until CheckData fills it; ClearData sets it back to null so the next access
        /// reloads or re-initializes it.
        /// </summary>
        private ConnectCourseResult _courseData;

        /// <summary>
        /// These shortcuts all go through CourseData, so reading any of them can trigger the lazy
        /// load.
        /// </summary>
        public int CurrentlessonID=>CourseData.currentlessonID;
        public int FragmentCount => CourseData.fragmentCount;
        public bool DisplayCertificate => CourseData.displaycertificate;
        public bool AwardFragment=> CourseData.awardfragment;
        public List<CourseData> CourseList => CourseData.courseList;
        public List<StudyCourse> StudyCourses => CourseData.studyCourses;
        public List<PoetryCourse> PoetryCourses => CourseData.poetryCourses;
        public List<CourseExam> CourseExam => CourseData.courseExams;
        public List<CWordLearningInfo> CWords => CourseData.cWords;
        public List<string> ObtainedRewards => CourseData.obtainedRewards;

        public ConnectCourseResult CourseData
        {
            get
            {
                CheckData();
                return _courseData;
            }
        }

        /// <summary>
        /// Does nothing if the lesson is already finished. Otherwise it writes two entries with the
        /// same timestamp, for example lesson 3 as Finished and lesson 4 as Next. It then checks
        /// fragments, which uses CurrentlessonID rather than this lesson.
        /// </summary>
        public void FinishLesson(int lesson,bool isSave = true)
        {
            if(!GetCourseFinish(lesson))
            {
                XPI.Log.Info("结束当前课程"+lesson,Color.cyan);
                var time = ChineseCharacterUtility.GetCurrentTime();
                SetCourseData(new CourseData(lesson, true, (int)CourseState.Finished, ChineseCharacterUtility.ConvertDateTimeInt(time)));
                SetCourseData(new CourseData(lesson+1, false, (int)CourseState.Next, ChineseCharacterUtility.ConvertDateTimeInt(time)));
                IsObtainFragments();
                if (isSave)
                {
                    Save();
                    AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
                }
            }
            
        }
        /// <summary>
        /// The current lesson pointer moves only for IDs below 22, but the lesson entry is written
        /// for any ID. If the entry already exists, SetCourseData overwrites its state with Current
        /// and clears its finished flag.
        /// </summary>
        public void ChangeLessonId(int lesssonId,bool isSave=true)
        {
            if (lesssonId < 22)
            {
                CourseData.currentlessonID = lesssonId;
            }
            SetCourseData(new CourseData() { lessonID =lesssonId, courseState = (int)CourseState.Current, isFinished = 0 });
            if (isSave)
            {
                Save();
                AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
            }
            
        }
        /// <summary>
        /// Sets the fragment total to count instead of adding to it, and clears the award flag that
        /// IsObtainFragments raises.
        /// </summary>
        public void SetAddFragment(int count, bool isSave = true)
        {
            CourseData.fragmentCount = count;
            CourseData.awardfragment = false;
            if (isSave)
            {
                Save();
                AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
            }
        }
        /// <summary>
        /// The reward list stays free of duplicates. Save still runs when the reward was already
        /// there, but it writes nothing because the hash is unchanged.
        /// </summary>
        public void SetAddReward(string awardName , bool isSave = true)
        {
            if(!CourseData.obtainedRewards.Contains(awardName))
            {
                CourseData.obtainedRewards.Add(awardName);
            }               
            if (isSave)
            {
                Save();
                AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
            }
        }
        /// <summary>
        /// This method only sets awardfragment to true. It never clears it and never saves;
        /// SetAddFragment clears it. Trace: current lesson 9 gives 9%7-1 = 1, so a count of 1
        /// awards. Lesson 1 gives 0, so a count of 0 awards. Lessons 7 and 14 give -1, so only the
        /// second test applies and it needs a count of 6.
        /// </summary>
        public void IsObtainFragments()
        {
            XPI.Log.Info("FragmentCount" + FragmentCount+"GetCourseFinish(CurrentlessonID)"+CurrentlessonID+ GetCourseFinish(CurrentlessonID), Color.yellow);
            if (GetCourseFinish(CurrentlessonID))
            {
                if (CurrentlessonID%7-1== FragmentCount|| (FragmentCount==6&& CurrentlessonID % 7==0))
                {
                    CourseData.awardfragment = true;
                }
            }

        }
        public void SetCertificateShow()
        {
            CourseData.displaycertificate = true;
            Save();
            AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
        }

        /// <summary>
        /// Uses the first entry with this ID. A lesson with no entry counts as not finished.
        /// </summary>
        public bool GetCourseFinish(int lessonId)
        {
            for (int i = 0; i < CourseList.Count; i++)
            {
                if (CourseList[i].lessonID == lessonId)
                {
                    XPI.Log.Info("获取第" + lessonId + "课程是否结束" + CourseList[i].IsFinish(), Color.cyan);
                    return CourseList[i].IsFinish();
                }

            }
            return false;
        }
        /// <summary>
        /// Returns 0 when the lesson has no entry.
        /// </summary>
        public int GetCourseState(int lessonId)
        {
            for (int i = 0; i < CourseList.Count; i++)
            {
                if (CourseList[i].lessonID == lessonId)
                {
                    XPI.Log.Info("获取第" + lessonId + "课程状态" + CourseList[i].courseState, Color.cyan);
                    return CourseList[i].courseState;
                }

            }
            return 0;
        }
        /// <summary>
        /// The bool reports whether an entry exists, so a missing lesson (false, 0) can be told
        /// apart from a stored unlock time of 0.
        /// </summary>
        public (bool , long) GetCourseUnlockTime(int lessonId)
        {
            for (int i = 0; i < CourseList.Count; i++)
            {
                if (CourseList[i].lessonID == lessonId)
                {
                    XPI.Log.Info("获取第" + lessonId + "课程解锁时间" + CourseList[i].unlockTime, Color.cyan);
                    return (true, CourseList[i].unlockTime);
                }

            }
            return (false, 0);
        }
        /// <summary>
        /// Upsert keyed by lessonID. An existing entry keeps its object identity and receives the
        /// new state, finished flag and unlock time. A new lesson stores the passed object itself.
        /// This method does not save; callers save.
        /// </summary>
        public void SetCourseData(CourseData item)
        {

            if (CourseList.Exists(x => x.lessonID == item.lessonID))
            {
                
                XPI.Log.Info(item.isFinished+"设置课程数据&" + item.lessonID + "课程解锁时间" + item.unlockTime, Color.cyan);
                CourseData courseData= CourseList.Find(x => x.lessonID == item.lessonID);
                courseData.courseState= item.courseState;                
                // isFinished is stored as an int, and 1 means finished.
                courseData.SetFinish(item.isFinished==1);
                courseData.SetUnlockTime(item.unlockTime);

            }
            else
            {
                XPI.Log.Info("设置课程数据*" + item.lessonID + "课程解锁时间" + item.unlockTime, Color.cyan);
                CourseList.Add(item);

            }

        }
        /// <summary>
        /// Returns step 0 when the lesson has no study entry.
        /// </summary>
        public int GetStudyCourseStep(int lessonID)
        {
            if (StudyCourses.Exists(x => x.lessonID == lessonID))
            {
                var studyCourse = StudyCourses.Find(x => x.lessonID == lessonID);
                XPI.Log.Info("获取识字课现阶段课程" + lessonID + "状态" + studyCourse.stepType, Color.cyan);
                return studyCourse.stepType;
            }
            return 0;
        }
        /// <summary>
        /// For an existing lesson, each incoming step task is applied through SetCourseInfo. Fields
        /// of sItem other than stepsTasks are not copied here. A new lesson stores sItem as it is.
        /// This method always saves.
        /// </summary>
        public void SetStudyCourseData(StudyCourse sItem)
        {

            if (StudyCourses.Exists(x => x.lessonID == sItem.lessonID))
            {
                StudyCourse studyCourse = StudyCourses.Find(x => x.lessonID == sItem.lessonID);
                for (int i = 0; i < sItem.stepsTasks.Count; i++)
                {
                    studyCourse.SetCourseInfo(sItem.stepsTasks[i]);
                    XPI.Log.Info("当前课" + sItem.lessonID + "设置识字课数据" + sItem.stepType, Color.cyan);
                }

            }
            else
            {
                XPI.Log.Info("当前课" + sItem.lessonID + "设置识字课数据" + sItem.stepType, Color.cyan);
                StudyCourses.Add(sItem);

            }
            Save();
            AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
        }
        /// <summary>
        /// Returns 0 flowers for a lesson with no poetry entry.
        /// </summary>
        public int GetPoetryCourseFlower(int lessonID)
        {
            if (PoetryCourses.Exists(x => x.lessonID == lessonID))
            {
                return PoetryCourses.Find(x => x.lessonID == lessonID).flower;

            }
            return 0;
        }
        /// <summary>
        /// For an existing lesson only the flower count is replaced; otherwise pItem itself is
        /// stored.
        /// </summary>
        public void SetPoetryCoursesData(PoetryCourse pItem)
        {

            if (PoetryCourses.Exists(x => x.lessonID == pItem.lessonID))
            {
                PoetryCourses.Find(x => x.lessonID == pItem.lessonID).flower = pItem.flower;
            }
            else
            {
                PoetryCourses.Add(pItem);


            }
            Save();
            AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
        }
        /// <summary>
        /// For an existing lesson the stored entry's wordList reference is replaced by the incoming
        /// list.
        /// </summary>
        public void SetCourseExamData(CourseExam cexam)
        {
            if (CourseExam.Exists(x => x.lessonID == cexam.lessonID))
            {

                CourseExam.Find(x => x.lessonID == cexam.lessonID).wordList = cexam.wordList;
            }
            else
            {
                CourseExam.Add(cexam);

            }
            Save();
            AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
        }
        /// <summary>
        /// A word not yet in CWords is ignored. The following Save then writes nothing, because the
        /// hash has not changed.
        /// </summary>
        public void SetWordFlowerData(string word , int flower)
        {
            if (CWords.Exists(x => x.word == word))
            {
                CWords.Find(x => x.word == word).SetFlower(flower);

            }
            Save();
            AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
        }
        /// <summary>
        /// Upsert keyed by the word string. successCallBack runs after the list is updated but
        /// before Save, so it sees the new values before they are persisted.
        /// </summary>
        public void SetWordData(string word, int flower,bool isfinish, Action successCallBack=null, Action failCallback=null)
        {
            if (CWords.Exists(x => x.word == word))
            {
                CWordLearningInfo cw = CWords.Find(x => x.word == word);
                cw.SetFlower(flower);
                cw.SetFinish(isfinish);
                XPI.Log.Info("已设置考察字"+word + "flower"+flower+ isfinish, Color.cyan);
            }
            else
            {
                XPI.Log.Info("未设置考察字"+word + "flower"+flower+ isfinish, Color.cyan);
                CWords.Add(new CWordLearningInfo(word, flower, isfinish));

            }
            if (successCallBack != null)
            {
                successCallBack();
            }
            Save();
            AppCore.Facade.SendNotification("nativeloginmanagercmds_check_send_game_data");
        }
        /// <summary>
        /// A found word returns the stored instance, so changes to it alter the live data but are
        /// written only by a later Save. An unknown word returns a zero-flower, unfinished object
        /// that is not added to the list.
        /// </summary>
        public CWordLearningInfo GetWordInfo(string word)
        {
           
            if (CWords.Exists(x => x.word == word))
            {
                CWordLearningInfo cw= CWords.Find(x => x.word == word);
                XPI.Log.Info("获取考察字" + word+"flower"+cw.flower, Color.cyan);
                return cw;
            }            
            return new CWordLearningInfo(word, 0, false); ;
        }
        /// <summary>
        /// A missing lesson returns a new exam with an empty word list. That exam is not stored.
        /// </summary>
        public CourseExam GetCourseExamData(int lessonID)
        {
            if (CourseExam.Exists(x => x.lessonID == lessonID))
            {               
                return CourseExam.Find(x => x.lessonID == lessonID);
            }
            return new CourseExam(lessonID,new List<EWordInfo> ());
        }
       

        /// <summary>
        /// Runs only while the field is null. IsDataNull chooses between starting fresh through
        /// Init, which saves, and loading the stored value.
        /// </summary>
        public override void CheckData()
        {
            if (_courseData == null)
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

        /// <summary>
        /// Reads the field directly, so serializing never starts a lazy load.
        /// </summary>
        public override string SerializeString()
        {
            
           return BBJson.Serialize(_courseData);
        }

        /// <summary>
        /// The hash of the JSON text is the change detector that Save compares against localHash.
        /// </summary>
        public override int GetHashCode()
        {
            return SerializeString().GetHashCode();
        }


        /// <summary>
        /// Missing or mistyped stored data falls back to an empty result. localHash is set to the
        /// loaded state, so a Save with no changes writes nothing.
        /// </summary>
        protected override void Load()
        {
            _courseData = (GetDataValue(typeof(ConnectCourseResult), NAME) as ConnectCourseResult) ?? new ConnectCourseResult();
            _courseData.CheckData();
            localHash = GetHashCode();
        }


        /// <summary>
        /// CheckData runs first so that _courseData exists. The hash comparison skips the write
        /// when nothing changed, and it also skips the checkpoint and time updates below.
        /// </summary>
        public override void Save()
        {
            CheckData();
            var hash = GetHashCode();
            if (hash == localHash) return;

            SetDataValue(typeof(ConnectCourseResult), NAME, _courseData);
            localHash = hash;
            localCheckpoint = _commonDataProxy.CurrentLessonId;
            LocalChangeTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
        }

        public StorageCCoursesDataProxy() : base(NAME)
        {
        }
        /// <summary>
        /// The common proxy is fetched here, after base registration; Save depends on it.
        /// </summary>
        protected override void OnRegistered()
        {
            base.OnRegistered();
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);

            SetStorageDataInfo(GameDataType.connectcoursedata);
        }
     
        public void Init()
        {
            InitDataSave(true);
        }


      

        /// <summary>
        /// Replaces any data with an empty result. With isSave true, Save persists it unless its
        /// hash already equals localHash.
        /// </summary>
        protected override void InitData(bool isSave)
        {
            _courseData = new ConnectCourseResult();
            if (isSave) Save();

        }

        /// <summary>
        /// Clears the field so that the next CourseData access runs CheckData again.
        /// </summary>
        protected override void ClearData()
        {
            _courseData = null;

        }
        /// <summary>
        /// A null result or an empty data string leaves local data untouched, though CheckData has
        /// already loaded it. An unparsable string becomes an empty result, so local entries are
        /// merged into it. currentlessonID and fragmentCount keep the larger value: with local 5
        /// and server 3, the result is 5. Flags such as displaycertificate come from the server as
        /// they are. In the lists, server entries win on matching keys, and local-only entries are
        /// appended.
        /// </summary>
        public void UpdateData(ServerGameDataStr dataResult)
        {
            CheckData();
            if(dataResult == null || string.IsNullOrEmpty(dataResult.GameDataStr))
            {
                return;
            }
            else
            {
                // Null-conditional access plus the ?? fallback mean a null parse result never
                // reaches the merge steps.
                var data = BBJson.Deserialize(dataResult.GameDataStr)?.To(typeof(ConnectCourseResult)) as ConnectCourseResult ?? new ConnectCourseResult();
             
                if (CourseData.currentlessonID > data.currentlessonID) 
                {
                    data.currentlessonID = CourseData.currentlessonID;
                }
                if (CourseData.fragmentCount > data.fragmentCount)
                {
                    data.fragmentCount = CourseData.fragmentCount;
                }
                // The lists are passed by ref so that a null server list can be replaced by the
                // local list inside data.
                UpdateCourseData(ref data.courseList);
                UpdateStudyCoursesData(ref data.studyCourses);
                UpdatePoetryCoursesData(ref data.poetryCourses);
                UpdateCourseExamsData(ref data.courseExams);
                UpdateCWordsData(ref data.cWords);
                UpdateObtainedrewardData(ref data.obtainedRewards);
                // Swapping in the merged object before Save makes Save hash and write the merged
                // state.
                _courseData = data;

                Save();

                // Overwrites the time that Save just set with serverChangeTime. If HashValue does
                // not parse, TryParse sets serverHash to 0.
                LocalChangeTime = (int)serverChangeTime;
                int.TryParse(dataResult.HashValue, out serverHash);
            }

        }

        /// <summary>
        /// With no server list, the local list is reused as a whole. Otherwise, local lessons whose
        /// lessonID the server lacks are appended as the same objects, and server entries with
        /// matching IDs are kept.
        /// </summary>
        private void UpdateCourseData(ref List<CourseData> courseList)
        {
           
            if (courseList == null)
            {
                courseList = CourseData.courseList;
                return;
            }

            for (int i = 0; i < CourseData.courseList.Count; i++)
            {
                if (!courseList.Exists(x => x.lessonID == CourseData.courseList[i].lessonID))
                {                   
                   courseList.Add(CourseData.courseList[i]);
                }
            }
        }
        /// <summary>
        /// Same merge rule as the lesson list, keyed by lessonID.
        /// </summary>
        private void UpdateStudyCoursesData(ref List<StudyCourse> studyCoursesList)
        {

            if (studyCoursesList == null)
            {
                studyCoursesList = CourseData.studyCourses;
                return;
            }

            for (int i = 0; i < CourseData.studyCourses.Count; i++)
            {
                if (!studyCoursesList.Exists(x => x.lessonID == CourseData.studyCourses[i].lessonID))
                {
                    studyCoursesList.Add(CourseData.studyCourses[i]);
                }
            }
        }
        /// <summary>
        /// Same merge rule, keyed by lessonID; a server flower count wins for lessons present on
        /// both sides.
        /// </summary>
        private void UpdatePoetryCoursesData(ref List<PoetryCourse> poetryCoursesList)
        {
            if (poetryCoursesList == null)
            {
                poetryCoursesList = CourseData.poetryCourses;
                return;
            }
            for (int i = 0; i < CourseData.poetryCourses.Count; i++)
            {
                if (!poetryCoursesList.Exists(x => x.lessonID == CourseData.poetryCourses[i].lessonID))
                {
                    poetryCoursesList.Add(CourseData.poetryCourses[i]);
                }
            }
        }
        /// <summary>
        /// Merges by the word string, so a server word's flower and finished values win over the
        /// local ones.
        /// </summary>
        private void UpdateCWordsData(ref List<CWordLearningInfo> cwordsList)
        {
            if (cwordsList == null)
            {
                cwordsList = CourseData.cWords;
                return;
            }
            for (int i = 0; i < CourseData.cWords.Count; i++)
            {
                if (!cwordsList.Exists(x => x.word == CourseData.cWords[i].word))
                {
                    cwordsList.Add(CourseData.cWords[i]);
                }                   
            }
        }
        /// <summary>
        /// Same merge rule, keyed by lessonID; the server word list wins for shared lessons.
        /// </summary>
        private void UpdateCourseExamsData(ref List<CourseExam> courseExamList)
        {
            if (courseExamList == null)
            {
                courseExamList = CourseData.courseExams;
                return;
            }
            for (int i = 0; i < CourseData.courseExams.Count; i++)
            {
                if (!courseExamList.Exists(x => x.lessonID == CourseData.courseExams[i].lessonID))
                    courseExamList.Add(CourseData.courseExams[i]);
            }
        }
        /// <summary>
        /// A union of reward names by string equality: the server's names come first, then
        /// local-only names.
        /// </summary>
        private void UpdateObtainedrewardData(ref List<string> rewardList)
        {
            if (rewardList == null)
            {
                rewardList = CourseData.obtainedRewards;
                return;
            }
            for (int i = 0; i < CourseData.obtainedRewards.Count; i++)
            {
                if (!rewardList.Exists(x => x == CourseData.obtainedRewards[i]))
                    rewardList.Add(CourseData.obtainedRewards[i]);
            }
        }

    }
}
