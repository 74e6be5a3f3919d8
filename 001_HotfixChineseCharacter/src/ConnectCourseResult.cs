/*
 * Holds a child's Chinese-character course progress as plain data objects. The objects are filled
 * from BBJsonObject trees, and several of the classes can also be written back out through
 * BBJson.Serialize. ConnectCourseResult is the root of one progress record: its Format reads the
 * top-level dictionary and passes each array element to the matching item class's JSON
 * constructor, which calls that class's own Format. CourseTaskDataResult and LessonTaskDataResult
 * are separate roots that parse daily-task data and per-lesson task data in the same way. Many
 * setters only move progress forward: finish flags go from 0 to 1 and counters only grow. Merging
 * an older record through those setters therefore keeps newer progress, and
 * LessonTaskData.SetValue reports whether both sides match after the merge.
 */
namespace Hotfix.ChineseCharacter
{
    using System.Collections.Generic;
    using Babybus.Uno;
    using Babybus.Evo.SubAppSys;
    using UnityEngine;
    using XPI;

    /// 课程学习数据。
    public class ConnectCourseResult : IServerResult
    {
        /// 当前课程ID。
        public int currentlessonID;

        /// 碎片数量。
        public int fragmentCount;

        /// 是否显示证书。
        public bool displaycertificate;

        /// 是否奖励碎片。
        public bool awardfragment;

        /// 已领取的奖励列表。
        public List<string> obtainedRewards;

        /// 识字课程列表。
        public List<CourseData> courseList;

        /// 上完课的识字课。
        public List<StudyCourse> studyCourses;

        /// 已学古诗。
        public List<PoetryCourse> poetryCourses;

        /// 已完成的汉字测试。
        public List<CourseExam> courseExams;

        /// 已学汉字。
        public List<CWordLearningInfo> cWords;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public ConnectCourseResult()
        {
            // InitData gives every list an empty instance and sets the lesson pointer to 1, so a
            // record built this way needs no null checks before use.
            InitData();
        }

        /// <summary>
        /// 数据初始化。
        /// </summary>
        public void InitData()
        {
            // Lesson IDs start at 1. CheckData also treats 0 as "unset" and resets it to 1, so
            // both paths agree on the first lesson.
            currentlessonID = 1;
            fragmentCount = 0;
            displaycertificate = false;
            awardfragment = false;
            // Each list gets a new instance instead of being cleared, so calling InitData on an
            // existing record discards its entries here, while any other holder of the old list
            // objects keeps them unchanged.
            courseList = new List<CourseData>();
            studyCourses = new List<StudyCourse>();
            cWords = new List<CWordLearningInfo>();
            poetryCourses = new List<PoetryCourse>();
            courseExams = new List<CourseExam>();
            obtainedRewards = new List<string>();
        }

        /// <summary>
        /// 检查数据是否完整。
        /// </summary>
        public void CheckData()
        {
            // An int that Format never assigned is 0, for example when the JSON constructor
            // receives a value that is not a dictionary. This maps that case to the first lesson:
            // Format returns early, currentlessonID stays 0, and CheckData sets it to 1.
            if (currentlessonID == 0)
            {
                currentlessonID = 1;
            }

            // Lists are replaced only when null, so existing entries survive. These checks cover
            // records whose Format returned before reaching the list sections.
            if (courseList == null)
            {
                courseList = new List<CourseData>();
            }

            if (studyCourses == null)
            {
                studyCourses = new List<StudyCourse>();
            }

            if (cWords == null)
            {
                cWords = new List<CWordLearningInfo>();
            }

            if (poetryCourses == null)
            {
                poetryCourses = new List<PoetryCourse>();
            }

            if (courseExams == null)
            {
                courseExams = new List<CourseExam>();
            }

            if (obtainedRewards == null)
            {
                obtainedRewards = new List<string>();
            }
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="jsonObject"></param>
        public ConnectCourseResult(BBJsonObject jsonObject)
        {
            // Unlike the parameterless constructor, this one does not call InitData. If Format
            // returns early, every list stays null and currentlessonID stays 0 until CheckData is
            // run.
            Format(jsonObject);
        }

        /// <summary>
        /// 解析数据。
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            // A null dictionary means the JSON value is not an object. The method then returns
            // before any field is touched.
            IDictionary<string, BBJsonObject> ccr = jsonObject.AsDictionary();
            if (ccr == null)
            {
                return;
            }

            // Scalar fields are overwritten only when their key is present, so a missing key keeps
            // the previous value: 1 for currentlessonID after InitData, or 0 when coming from the
            // JSON constructor.
            if (ccr.ContainsKey("currentlessonID"))
            {
                currentlessonID = ccr["currentlessonID"].AsInt();
            }

            if (ccr.ContainsKey("fragmentCount"))
            {
                fragmentCount = ccr["fragmentCount"].AsInt();
            }

            if (ccr.ContainsKey("displaycertificate"))
            {
                displaycertificate = ccr["displaycertificate"].AsBool();
            }

            if (ccr.ContainsKey("awardfragment"))
            {
                awardfragment = ccr["awardfragment"].AsBool();
            }


            //识字课程列表
            courseList = new List<CourseData>();
            // Unlike the scalars, each list is replaced with a new empty one before its key is
            // checked. A missing key, or a value that does not read as a list, therefore leaves an
            // empty list rather than the old contents. For example, re-parsing JSON without
            // "courseList" on a record that held ten courses leaves courseList.Count at 0.
            if (ccr.ContainsKey("courseList"))
            {
                IList<BBJsonObject> cList = ccr["courseList"].AsList<BBJsonObject>();
                if (cList != null)
                {
                    for (int i = 0; i < cList.Count; i++)
                    {
                        // Each element goes to CourseData's JSON constructor, whose Format reads
                        // its four keys without ContainsKey checks, so every element is expected
                        // to carry all of them.
                        courseList.Add(new CourseData(cList[i]));
                    }
                }
            }

            //上完课的识字课
            studyCourses = new List<StudyCourse>();
            if (ccr.ContainsKey("studyCourses"))
            {
                IList<BBJsonObject> sList = ccr["studyCourses"].AsList<BBJsonObject>();
                if (sList != null)
                {
                    for (int i = 0; i < sList.Count; i++)
                    {
                        // StudyCourse parsing also reads "lessonID" and "stepsType" directly from
                        // each element.
                        studyCourses.Add(new StudyCourse(sList[i]));
                    }
                }
            }

            //已学汉字
            cWords = new List<CWordLearningInfo>();
            if (ccr.ContainsKey("cWords"))
            {
                IList<BBJsonObject> cwList = ccr["cWords"].AsList<BBJsonObject>();
                if (cwList != null)
                {
                    for (int i = 0; i < cwList.Count; i++)
                    {
                        // CWordLearningInfo's parser reads the element's dictionary without first
                        // testing the element for null, so every cWords element is expected to be
                        // a JSON object with word, flower and isFinished.
                        cWords.Add(new CWordLearningInfo(cwList[i]));
                    }
                }
            }

            //已学古诗
            poetryCourses = new List<PoetryCourse>();
            if (ccr.ContainsKey("poetryCourses"))
            {
                IList<BBJsonObject> pList = ccr["poetryCourses"].AsList<BBJsonObject>();
                if (pList != null)
                {
                    for (int i = 0; i < pList.Count; i++)
                    {
                        poetryCourses.Add(new PoetryCourse(pList[i]));
                    }
                }
            }

            //已领取的奖励列表
            obtainedRewards = new List<string>();
            if (ccr.ContainsKey("obtainedRewards"))
            {
                // Rewards are plain strings, so the whole list is appended in one AddRange instead
                // of being built item by item.
                IList<string> rList = ccr["obtainedRewards"].AsList<string>();
                if (rList != null)
                {
                    obtainedRewards.AddRange(rList);
                }
            }

            //已完成的汉字测试
            courseExams = new List<CourseExam>();
            if (ccr.ContainsKey("courseExams"))
            {
                IList<BBJsonObject> cList = ccr["courseExams"].AsList<BBJsonObject>();
                if (cList != null)
                {
                    for (int i = 0; i < cList.Count; i++)
                    {
                        // Each exam entry builds its own word list from the nested "wordList"
                        // array inside CourseExam.Format.
                        courseExams.Add(new CourseExam(cList[i]));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 识字课程数据。
    /// </summary>
    public class CourseData : IServerResult
    {
        /// 课程ID。
        public int lessonID;

        /// 完成状态。
        public int isFinished;

        /// 课程状态。
        public int courseState;

        /// 解锁时间。
        public long unlockTime;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public CourseData()
        {

        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        public CourseData(int lessonId, bool isFinish, int courseState, long unlockTime)
        {
            // The setters are used instead of plain assignment. On a fresh object they mostly act
            // as assignment, because isFinished, courseState and unlockTime all start at 0. A
            // courseState of 0 or below and an unlockTime of 0 or below are not stored, though.
            // Example: (5, true, 2, 0) gives lessonID 5, isFinished 1, courseState 2 and
            // unlockTime 0.
            this.lessonID = lessonId;
            this.SetFinish(isFinish);
            this.SetCourseStat(courseState);
            this.SetUnlockTime(unlockTime);
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="jsonObject"></param>
        public CourseData(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        /// <summary>
        /// 数据解析。
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            // A null object leaves every field at its default of 0.
            if (jsonObject == null)
            {
                return;
            }
            IDictionary<string, BBJsonObject> ccr = jsonObject.AsDictionary();
            // All four keys are read without ContainsKey checks, so each course entry is expected
            // to contain all of them.
            this.lessonID = ccr["lessonID"].AsInt();
            this.isFinished = ccr["isFinished"].AsInt();
            this.courseState = ccr["courseState"].AsInt();
            // unlockTime goes through the general To conversion and is then unboxed with a cast to
            // long, so the converted object must be a boxed long for the cast to succeed.
            this.unlockTime = (long)ccr["unlockTime"].To(typeof(long));
        }

        /// <summary>
        /// 判断是否完成课程。
        /// </summary>
        /// <returns></returns>
        public bool IsFinish()
        {
            // Only the stored value 1 counts as finished. Any other number reads as unfinished.
            return isFinished == 1;
        }

        /// <summary>
        /// 设置是否完成课程。
        /// </summary>
        /// <param name="isFinish"></param>
        public void SetFinish(bool isFinish)
        {
            // This is a one-way flag. Once isFinished is non-zero, later calls are ignored, so
            // SetFinish(false) cannot reopen a finished course. While it is 0, true stores 1 and
            // false keeps 0.
            if (isFinished == 0)
            {
                isFinished = isFinish ? 1 : 0;
            }
        }

        /// <summary>
        /// 设置课程任务阶段。
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public bool SetCourseStat(int count)
        {
            // The stage only rises, and the result says whether anything changed. Example: with
            // courseState 2, SetCourseStat(3) stores 3 and returns true, while a later
            // SetCourseStat(1) keeps 3 and returns false.
            if (count > courseState)
            {
                courseState = count;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置解锁时间。
        /// </summary>
        /// <param name="unlocktime"></param>
        public void SetUnlockTime(long unlocktime)
        {
            // The unlock time is written once. Only the first positive value is kept, and 0 or a
            // negative number never overwrites. Example: with unlockTime 0, SetUnlockTime(100)
            // stores 100, and a following SetUnlockTime(200) is ignored.
            if (unlocktime > 0 && unlockTime == 0)
            {
                unlockTime = unlocktime;
            }
        }
    }

    /// <summary>
    /// 识字课程。
    /// </summary>
    public class StudyCourse : IServerResult
    {
        /// 课程ID。
        public int lessonID;

        /// <summary>
        /// Highest step reached in the lesson. In code it only rises through SetStepType, while
        /// Format loads it from the "stepsType" key.
        /// </summary>
        public int stepType;
        /// 课程中已完成的步骤。
        public List<CStepInfo> stepsTasks;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public StudyCourse()
        {

        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        public StudyCourse(int lessonid, CStepInfo info)
        {
            // SetCourseInfo both advances stepType and records the step, so a course built here
            // starts with a one-entry stepsTasks list that holds the caller's info object itself.
            this.lessonID = lessonid;
            SetCourseInfo(info);
        }

        /// <summary>
        /// A finished step whose type is below 2 moves the course on to the next step, while types
        /// of 2 and above are passed on unchanged. Examples: type 1 finished calls SetStepType(2);
        /// type 1 unfinished calls SetStepType(1); type 2 finished calls SetStepType(2).
        /// SetStepType then ignores any count that is not higher than the current stepType, so
        /// recording an earlier step never moves the course back.
        /// </summary>
        public void SetCourseInfo(CStepInfo info)
        {
            int count = info.type;
            if (info.type < 2 && info.IsFinish())
            {
                count++;
            }
            this.SetStepType(count);
            this.SetInfo(info);
        }

        /// <summary>
        /// Entries added through this method stay one per step type. An existing entry is updated
        /// in place through its one-way SetFinish, so a finished step stays finished even if info
        /// reports it unfinished.
        /// </summary>
        private void SetInfo(CStepInfo info)
        {
            if (stepsTasks == null)
            {
                stepsTasks = new List<CStepInfo>();
            }
            if (stepsTasks.Exists((x) => x.type == info.type))
            {
                CStepInfo step = stepsTasks.Find((x) => x.type == info.type);
                step.type = info.type;
                step.SetFinish(info.IsFinish());
            }
            else
            {
                // A new step type stores the caller's object, not a copy, so later changes made to
                // info through other references also appear in this list.
                stepsTasks.Add(info);
            }
        }

        /// <summary>
        /// 前往下一个步骤。
        /// </summary>
        /// <param name="count"></param>
        public void SetStepType(int count)
        {
            // Equal or lower counts leave stepType unchanged, and the current value is logged in
            // either case.
            if (count > this.stepType)
            {
                this.stepType = count;
            }
            Log.Info("当前识字课步骤" + this.stepType, Color.yellow);
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="jsonObject"></param>
        public StudyCourse(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        /// <summary>
        /// 数据解析。
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }
            IDictionary<string, BBJsonObject> ccr = jsonObject.AsDictionary();
            this.lessonID = ccr["lessonID"].AsInt();
            // The JSON key read here is "stepsType", which differs from the field name stepType.
            this.stepType = ccr["stepsType"].AsInt();
            if (ccr.ContainsKey("stepsTasks"))
            {
                // A missing "stepsTasks" key gives an empty list, so stepsTasks is non-null after
                // Format on any non-null object.
                BBJsonObject[] stepsArr = ccr["stepsTasks"].AsArray();
                this.stepsTasks = new List<CStepInfo>();
                for (int i = 0; i < stepsArr.Length; i++)
                {
                    this.stepsTasks.Add(new CStepInfo(stepsArr[i]));
                }
            }
            else
            {
                this.stepsTasks = new List<CStepInfo>();
            }
        }

        /// <summary>
        /// 判断任务是否完成。
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool IsFinishTask(int type)
        {
            // Returns the finish state of the first entry with the given type. The result is false
            // when the list is null or empty, or has no entry of that type.
            if (stepsTasks == null || stepsTasks.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < stepsTasks.Count; i++)
            {
                if (stepsTasks[i].type == type)
                {
                    return stepsTasks[i].IsFinish();
                }
            }
            return false;
        }
    }

    /// <summary>
    /// 汉字学习记录。
    /// </summary>
    public class CWordLearningInfo : IServerResult
    {
        /// 汉字。
        public string word;

        /// 获取花朵数。
        public int flower;

        /// 完成状态。
        public int isFinished;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public CWordLearningInfo()
        {

        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="word"></param>
        /// <param name="flower"></param>
        /// <param name="learnFinished"></param>
        public CWordLearningInfo(string word, int flower, bool learnFinished)
        {
            // SetFinish only moves 0 to 1, so passing false leaves isFinished at 0 and passing
            // true stores 1.
            this.word = word;
            this.SetFlower(flower);
            this.SetFinish(learnFinished);
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="jsonObject"></param>
        public CWordLearningInfo(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        /// <summary>
        /// 数据解析。
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            // Expects a non-null object. The keys word, flower and isFinished are each read
            // directly, with no ContainsKey check.
            IDictionary<string, BBJsonObject> ccr = jsonObject.AsDictionary();
            this.word = ccr["word"].AsString();
            this.flower = ccr["flower"].AsInt();
            this.isFinished = ccr["isFinished"].AsInt();
        }

        /// <summary>
        /// 设置获取花朵数。
        /// </summary>
        /// <param name="num"></param>
        public void SetFlower(int num)
        {
            // Unlike the finish flag, the flower count is simply overwritten, so a lower number
            // replaces a higher one.
            this.flower = num;
        }

        /// <summary>
        /// 判断课程是否已经完成。
        /// </summary>
        /// <returns></returns>
        public bool IsFinish()
        {
            return this.isFinished == 1;
        }

        /// <summary>
        /// 设置课程完成状态。
        /// </summary>
        /// <param name="isFinish"></param>
        public bool SetFinish(bool isFinish)
        {
            // Returns true only on the change from 0 to 1. An entry that is already finished, or a
            // false argument, returns false and changes nothing.
            if (isFinished == 0 && isFinish)
            {
                isFinished = isFinish ? 1 : 0;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 课程任务进度记录。
    /// </summary>
    public class CStepInfo : IServerResult
    {
        /// 任务类型。
        public int type;

        /// 获取花朵数。
        public int flower;

        /// 完成状态。
        public int isFinished;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public CStepInfo()
        {

        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isfinish"></param>
        public CStepInfo(int type, bool isfinish)
        {
            // The same one-way SetFinish applies here: a false argument keeps isFinished at 0.
            this.type = type;
            this.SetFinish(isfinish);
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="jsonObject"></param>
        public CStepInfo(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        /// <summary>
        /// 数据解析。
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }
            IDictionary<string, BBJsonObject> ccr = jsonObject.AsDictionary();
            // type is the step number that StudyCourse compares in SetInfo, SetCourseInfo and
            // IsFinishTask.
            this.type = ccr["type"].AsInt();
            this.isFinished = ccr["isFinished"].AsInt();
        }

        /// <summary>
        /// 判断课程任务是否已经完成。
        /// </summary>
        /// <returns></returns>
        public bool IsFinish()
        {
            return this.isFinished == 1;
        }

        /// <summary>
        /// 设置课程任务完成状态。
        /// </summary>
        /// <param name="isFinish"></param>
        public bool SetFinish(bool isFinish)
        {
            // Returns true only when this call marks the step finished. StudyCourse.SetInfo uses
            // this one-way rule, so merging an unfinished report never clears a finished step.
            if (isFinished == 0 && isFinish)
            {
                isFinished = isFinish ? 1 : 0;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 学习古诗信息记录。
    /// </summary>
    public class PoetryCourse : IServerResult
    {
        /// 古诗名称。
        public string poetryName;

        /// 课程ID。
        public int lessonID;

        /// 得到的奖励数量。
        public int flower;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public PoetryCourse()
        {

        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="poetryname"></param>
        /// <param name="lessonid"></param>
        /// <param name="flowers"></param>
        public PoetryCourse(string poetryname, int lessonid, int flowers)
        {
            // SetFlower is a plain overwrite, so this constructor amounts to assigning all three
            // fields directly.
            this.lessonID = lessonid;
            this.poetryName = poetryname;
            this.SetFlower(flowers);
        }

        /// <summary>
        /// 设置获得奖励数量。
        /// </summary>
        /// <param name="num"></param>
        public void SetFlower(int num)
        {
            this.flower = num;
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="jsonObject"></param>
        public PoetryCourse(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        /// <summary>
        /// 数据解析。
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }
            // A null object leaves the defaults. Otherwise poetryName, lessonID and flower are
            // read directly, so all three keys are expected.
            IDictionary<string, BBJsonObject> ccr = jsonObject.AsDictionary();
            this.poetryName = ccr["poetryName"].AsString();
            this.lessonID = ccr["lessonID"].AsInt();
            this.flower = ccr["flower"].AsInt();
        }
    }

    /// <summary>
    /// 识字课程奖励记录。
    /// </summary>
    public class CourseExam : IServerResult
    {
        /// 课程ID。
        public int lessonID;

        /// 得到的奖励数量。
        public int flower;

        /// 单词列表。
        public Dictionary<string, int> wordDic;

        /// 单词列表。
        public List<EWordInfo> wordList;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public CourseExam()
        {

        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="lessonId"></param>
        /// <param name="eWordInfos"></param>
        public CourseExam(int lessonId, List<EWordInfo> eWordInfos)
        {
            // The caller's list is stored as is, not copied, so later AddWord calls also change
            // the list the caller holds.
            this.lessonID = lessonId;
            this.wordList = eWordInfos;
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="jsonObject"></param>
        public CourseExam(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        /// <summary>
        /// 数据解析。
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }
            IDictionary<string, BBJsonObject> ccr = jsonObject.AsDictionary();
            // wordDic is never filled.
            this.lessonID = ccr["lessonID"].AsInt();
            this.flower = ccr["flower"].AsInt();
            // A missing "wordList" key yields an empty list rather than null, so AddWord and
            // GetWordFlower work on parsed entries without a null case.
            if (ccr.ContainsKey("wordList"))
            {
                BBJsonObject[] wordArr = ccr["wordList"].AsArray();
                this.wordList = new List<EWordInfo>();
                for (int i = 0; i < wordArr.Length; i++)
                {
                    this.wordList.Add(new EWordInfo(wordArr[i]));
                }
            }
            else
            {
                this.wordList = new List<EWordInfo>();
            }
        }

        /// <summary>
        /// 添加汉字识字记录。
        /// </summary>
        /// <param name="info"></param>
        public void AddWord(EWordInfo info)
        {
            // Merges by word. An existing entry keeps its own object but takes the new flower
            // count; this is an overwrite, not a maximum. An unknown word appends info itself.
            // Example: if word A is stored with 2 flowers, adding A with 1 flower leaves A at 1.
            if (wordList == null)
            {
                wordList = new List<EWordInfo>();
            }

            if (wordList.Exists((x) => x.word == info.word))
            {
                wordList.Find((x) => x.word == info.word).flower = info.flower;
            }
            else
            {
                wordList.Add(info);
            }
        }

        /// <summary>
        /// 得到某个汉字的奖励数量。
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public int GetWordFlower(string word)
        {
            // A linear search returns the flower count of the first matching entry. It returns 0
            // both for an unknown word and for a word stored with 0 flowers, so the result cannot
            // tell the two apart.
            if (wordList == null || wordList.Count == 0)
            {
                return 0;
            }

            for (int i = 0; i < wordList.Count; i++)
            {
                if (wordList[i].word == word)
                {
                    return wordList[i].flower;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// 单词记录数据。
    /// </summary>
    public class EWordInfo : IServerResult
    {
        /// 汉字字符。
        public string word;

        /// 花朵数量。
        public int flower;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public EWordInfo()
        {

        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="word"></param>
        /// <param name="flower"></param>
        public EWordInfo(string word, int flower)
        {
            this.word = word;
            this.flower = flower;
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="jsonObject"></param>
        public EWordInfo(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        /// <summary>
        /// 数据解析。
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }
            // A null object leaves word null and flower 0. Otherwise both keys are expected.
            IDictionary<string, BBJsonObject> ccr = jsonObject.AsDictionary();
            this.word = ccr["word"].AsString();
            this.flower = ccr["flower"].AsInt();
        }
    }

    /// <summary>
    /// 每日任务数据。
    /// </summary>
    public class CourseTaskDataResult : IServerResult
    {
        /// 任务列表.
        public List<CourseTaskData> courseList;

        /// 已保存的关卡id.
        public List<int> savedCheckpointList;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public CourseTaskDataResult()
        {
            // Both lists start empty, so a record built here can be filled and serialized without
            // null checks.
            courseList = new List<CourseTaskData>();
            savedCheckpointList = new List<int>();
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="jsonObject"></param>
        public CourseTaskDataResult(BBJsonObject jsonObject)
        {
            // savedCheckpointList is created after Format and is never read from the JSON, so
            // every parsed record starts with it empty.
            Format(jsonObject);
            savedCheckpointList = new List<int>();
        }

        /// <summary>
        /// 数据解析。
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            // Logs the raw input and returns with no field changed. For the JSON constructor, this
            // means courseList stays null.
            if (jsonObject == null || !jsonObject.IsDictionary)
            {
                Log.Info("AllCourseTaskData: 数据为空无法解析:" + BBJson.Serialize(jsonObject), Color.red);
                return;
            }

            IDictionary<string, BBJsonObject> result = jsonObject.AsDictionary();
            // Task entries sit one level down, in "courseList" under "userCourseData". Each array
            // element becomes a CourseTaskData through its JSON constructor.
            if (result.ContainsKey("userCourseData"))
            {
                IDictionary<string, BBJsonObject> taskdata = result["userCourseData"].AsDictionary();
                if (taskdata.ContainsKey("courseList"))
                {
                    BBJsonObject[] dataArr = taskdata["courseList"].AsArray();
                    courseList = new List<CourseTaskData>();
                    CourseTaskData task;
                    for (int i = 0; i < dataArr.Length; i++)
                    {
                        task = new CourseTaskData(dataArr[i]);
                        courseList.Add(task);
                    }
                    return;
                }
            }
            else
            {
                // Without a "userCourseData" key, the task list becomes empty rather than keeping
                // any earlier contents.
                courseList = new List<CourseTaskData>();
                return;
            }
        }

        /// <summary>
        /// 序列化。
        /// </summary>
        /// <returns></returns>
        public string SerializeString()
        {
            return BBJson.Serialize(this);
        }
    }

    /// <summary>
    /// 课程任务数据。
    /// </summary>
    public class CourseTaskData : IServerResult
    {
        /// 课程关卡ID.
        public int checkpointID;

        /// 新字学习完成.
        public bool newlsFinished;

        /// 新字巩固轮次(本关操作轮次).
        public int newExerciseCount;

        /// 新字学习任务列表.
        public List<TaskInfo> newTasks;

        /// 本关已复习的旧知课程ID列表.
        public IList<int> newReviewdOldCourse;

        /// 新知识点学习汉字列表(汉字缓存).
        public List<WordLearningInfo> neMoWords;

        /// 单元测试.
        public List<UnitTestInfo> tests;

        /// <summary>
        /// 构造方法。
        /// </summary>
        public CourseTaskData()
        {
            // Both code constructors end in CheckInit, so every list is non-null and empty. The
            // parameterless one starts at checkpoint 1.
            checkpointID = 1;
            newlsFinished = false;
            newExerciseCount = 0;
            CheckInit();
        }

        /// <summary>
        /// 构造方法。
        /// </summary>
        public CourseTaskData(int id)
        {
            checkpointID = id;
            newlsFinished = false;
            newExerciseCount = 0;
            CheckInit();
        }

        /// <summary>
        /// 构造方法。
        /// </summary>
        /// <param name="jsonObject"></param>
        public CourseTaskData(BBJsonObject jsonObject)
        {
            // Only Format runs here, with no CheckInit afterwards. Lists come from AsList when
            // their keys exist, and the three scalar keys are read without ContainsKey checks.
            Format(jsonObject);
        }

        /// <summary>
        /// 数据解析。
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }
            IDictionary<string, BBJsonObject> result = jsonObject.AsDictionary();
            checkpointID = result["checkpointID"].AsInt();
            newlsFinished = result["newlsFinished"].AsBool();
            newExerciseCount = result["newExerciseCount"].AsInt();
            if (result.ContainsKey("newTasks"))
            {
                // The as cast yields null when AsList returns an IList that is not a
                // List<TaskInfo>. CheckInit turns such null lists back into empty ones.
                newTasks = result["newTasks"].AsList<TaskInfo>() as List<TaskInfo>;
            }
            else
            {
                newTasks = new List<TaskInfo>();
            }

            if (result.ContainsKey("newReviewdOldCourse"))
            {
                // newReviewdOldCourse is typed IList<int>, so AsList's result is stored directly
                // with no cast.
                newReviewdOldCourse = result["newReviewdOldCourse"].AsList<int>();
            }
            else
            {
                newReviewdOldCourse = new List<int>();
            }

            if (result.ContainsKey("neMoWords"))
            {
                neMoWords = result["neMoWords"].AsList<WordLearningInfo>() as List<WordLearningInfo>;
            }
            else
            {
                neMoWords = new List<WordLearningInfo>();
            }

            if (result.ContainsKey("tests"))
            {
                tests = result["tests"].AsList<UnitTestInfo>() as List<UnitTestInfo>;
            }
            else
            {
                tests = new List<UnitTestInfo>();
            }
        }

        /// <summary>
        /// 设置每日任务数据。
        /// </summary>
        /// <param name="data"></param>
        public void SetValue(CourseTaskData data)
        {
            // Copies list references, not their contents. After this call both objects share the
            // same lists, so a task added through one shows up in the other.
            checkpointID = data.checkpointID;
            newlsFinished = data.newlsFinished;
            newExerciseCount = data.newExerciseCount;
            newTasks = data.newTasks;
            newReviewdOldCourse = data.newReviewdOldCourse;
            neMoWords = data.neMoWords;
            tests = data.tests;
        }

        /// <summary>
        /// 数据检查。
        /// </summary>
        public void CheckInit()
        {
            // Replaces only null lists and keeps existing ones, so calling it again changes
            // nothing.
            if (newTasks == null)
            {
                newTasks = new List<TaskInfo>();
            }
            if (newReviewdOldCourse == null)
            {
                newReviewdOldCourse = new List<int>();
            }
            if (neMoWords == null)
            {
                neMoWords = new List<WordLearningInfo>();
            }
            if (tests == null)
            {
                tests = new List<UnitTestInfo>();
            }
        }

        /// <summary>
        /// 增加新任务记录。
        /// </summary>
        /// <param name="info"></param>
        public void AddTask(TaskInfo info)
        {
            // Appends without checking for an existing task of the same type. IsFinishTask later
            // reads only the first task of each type.
            if (newTasks == null)
            {
                newTasks = new List<TaskInfo>();
            }
            newTasks.Add(info);
        }

        /// <summary>
        /// Moves the last DailyTaskType.新字测试 entry out of newTasks into tests. Afterwards tests
        /// holds exactly one UnitTestInfo, with the task's flowerSum and isFinished and with
        /// isNewModel set to true. It acts only when newTasks has more than two entries. Example:
        /// [新字学习, 新字巩固, 新字测试] leaves two tasks and one test entry, while a list of two tasks is
        /// left untouched.
        /// </summary>
        public void ChangeTesTask()
        {
            if (tests == null)
            {
                tests = new List<UnitTestInfo>();
            }
            if (newTasks != null && newTasks.Count > 2)
            {
                // Scanning from the end and stopping at the first hit moves only the last test
                // task, and removing it cannot shift an index that is still to be visited.
                for (int i = newTasks.Count - 1; i >= 0; i--)
                {
                    if (newTasks[i].type == DailyTaskType.新字测试)
                    {
                        var m = newTasks[i];
                        newTasks.Remove(m);
                        // Earlier test entries are dropped so the moved task becomes the only
                        // entry in tests.
                        if (tests.Count != 0)
                        {
                            tests.Clear();
                        }
                        tests.Add(new UnitTestInfo(m.flowerSum, m.isFinished));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 判断任务是否完成。
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool IsFinishTask(DailyTaskType type)
        {
            // Returns the finish flag of the first task with the given type. The result is false
            // for a null or empty list, or when no task has that type.
            if (newTasks == null || newTasks.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < newTasks.Count; i++)
            {
                if (newTasks[i].type == type)
                {
                    return newTasks[i].isFinished;
                }
            }
            return false;
        }

        /// <summary>
        /// 序列化。
        /// </summary>
        /// <returns></returns>
        public string SerializeString()
        {
            return BBJson.Serialize(this);
        }
    }


    /// <summary>
    /// 课程任务数据。
    /// </summary>
    public class TaskInfo : IServerResult
    {
        /// 任务类型.
        public DailyTaskType type;

        /// 花朵总和.
        public int flowerSum;

        /// 单字练习操作轮次.
        public int exerciseCount;

        /// 是否完成.
        public bool isFinished;

        /// <summary>
        /// 构造方法。
        /// </summary>
        public TaskInfo()
        {

        }

        /// <summary>
        /// 实例任务对象。
        /// </summary>
        /// <param name="type"></param>
        public TaskInfo(DailyTaskType type)
        {
            this.type = type;
            // A new task starts unfinished, with no flowers and no rounds.
            flowerSum = 0;
            exerciseCount = 0;
            isFinished = false;
        }

        /// <summary>
        /// 构造方法。
        /// </summary>
        /// <param name="jsonObject"></param>
        public TaskInfo(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        /// <summary>
        /// 数据解析。
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }
            IDictionary<string, BBJsonObject> result = jsonObject.AsDictionary();
            // The stored int is cast to the enum without a range check, so a number outside the
            // named members still becomes a DailyTaskType value.
            type = (DailyTaskType)result["type"].AsInt();
            flowerSum = result["flowerSum"].AsInt();
            exerciseCount = result["exerciseCount"].AsInt();
            isFinished = result["isFinished"].AsBool();
        }
    }

    /// <summary>
    /// 单元测试数据。
    /// </summary>
    public class UnitTestInfo : IServerResult
    {
        /// 获取的花朵数。
        public int flowerSum;

        /// 答题完成状态。
        public bool isFinished;

        /// 从玩法2开始为新的测试模式.
        public bool isNewModel;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public UnitTestInfo()
        {

        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="num"></param>
        /// <param name="isFinish"></param>
        public UnitTestInfo(int num, bool isFinish)
        {
            // Tests created in code are always marked isNewModel. Parsed ones take whatever
            // "isNewModel" holds in the data.
            flowerSum = num;
            isFinished = isFinish;
            isNewModel = true;
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="jsonObject"></param>
        public UnitTestInfo(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        /// <summary>
        /// 数据解析。
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }
            IDictionary<string, BBJsonObject> result = jsonObject.AsDictionary();
            // All three keys are read directly, so every test entry is expected to contain them.
            flowerSum = result["flowerSum"].AsInt();
            isFinished = result["isFinished"].AsBool();
            isNewModel = result["isNewModel"].AsBool();
        }
    }

    /// <summary>
    /// 课程学习记录数据。
    /// </summary>
    public class WordLearningInfo : IServerResult
    {
        /// 汉字.
        public string word;

        /// 单字获得的花朵数.
        public int wordFlowerSum;

        /// 已操作轮次.
        public int exerciseCount;

        /// <summary>
        /// 构造方法。
        /// </summary>
        public WordLearningInfo()
        {

        }

        /// <summary>
        /// 构造方法。
        /// </summary>
        public WordLearningInfo(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        /// <summary>
        /// 数据解析。
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            // Expects a non-null object. The keys word, wordFlowerSum and exerciseCount are each
            // read directly.
            IDictionary<string, BBJsonObject> result = jsonObject.AsDictionary();
            word = result["word"].AsString();
            wordFlowerSum = result["wordFlowerSum"].AsInt();
            exerciseCount = result["exerciseCount"].AsInt();
        }
    }

    /// <summary>
    /// 课程任务数据。
    /// </summary>
    public class LessonTaskDataResult : IServerResult
    {
        /// <summary>
        ///  课程列表。
        /// </summary>
        public List<LessonTaskData> lessonTaskList;

        /// <summary>
        ///  词语列表.
        /// </summary>
        public List<LessonWordData> wordList;

        /// <summary>
        ///  识字测试列表.
        /// </summary>
        public List<LessonTestData> testList;

        /// <summary>
        ///  自增任务累计数量.
        /// </summary>
        public List<int> savedLessonIdList;
        /// <summary>
        /// 词语已计算次数id列表(id为词语+组)
        /// </summary>
        public List<string> savedWordList;

        /// <summary>
        ///  单元测试上次计算得到得课程(这里存放得是课程得id)
        /// </summary>
        public List<int> savedTestIdList;

        /// <summary>
        /// 构造方法。
        /// </summary>
        public LessonTaskDataResult()
        {
            // All six lists start empty, so a new record can be filled and serialized without null
            // checks.
            lessonTaskList = new List<LessonTaskData>();
            wordList = new List<LessonWordData>();
            testList = new List<LessonTestData>();
            savedLessonIdList = new List<int>();
            savedWordList = new List<string>();
            savedTestIdList = new List<int>();
        }

        /// <summary>
        /// 构造方法。
        /// </summary>
        /// <param name="jsonObject"></param>
        public LessonTaskDataResult(BBJsonObject jsonObject)
        {
            // Format runs first. The three saved lists are then set to new empty lists whatever
            // the JSON holds, so they never come from parsed data.
            Format(jsonObject);
            savedLessonIdList = new List<int>();
            savedWordList = new List<string>();
            savedTestIdList = new List<int>();
        }

        /// <summary>
        /// 数据解析。
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            // Logs the raw input and returns with nothing changed. In the JSON constructor, the
            // three data lists then stay null.
            if (jsonObject == null || !jsonObject.IsDictionary)
            {
                Log.Info("数据为空无法解析:" + BBJson.Serialize(jsonObject), Color.red);
                return;
            }
            IDictionary<string, BBJsonObject> result = jsonObject.AsDictionary();
            // Each data list is rebuilt only when its key is present. Otherwise an existing list
            // is kept, and only a null one is replaced with an empty list. Calling Format again on
            // a filled record with partial data therefore updates just the sections present.
            // Example: JSON with only "babyWordData" replaces wordList and leaves lessonTaskList
            // and testList as they were.
            if (result.ContainsKey("babyCourseTaskData"))
            {
                BBJsonObject[] taskDatas = result["babyCourseTaskData"].AsArray();
                lessonTaskList = new List<LessonTaskData>();
                for (int i = 0; i < taskDatas.Length; i++)
                {
                    lessonTaskList.Add(new LessonTaskData(taskDatas[i]));
                }
            }
            else if (lessonTaskList == null)
            {
                lessonTaskList = new List<LessonTaskData>();
            }
            if (result.ContainsKey("babyWordData"))
            {
                BBJsonObject[] wordDatas = result["babyWordData"].AsArray();
                wordList = new List<LessonWordData>();
                for (int i = 0; i < wordDatas.Length; i++)
                {
                    wordList.Add(new LessonWordData(wordDatas[i]));
                }
            }
            else if (wordList == null)
            {
                wordList = new List<LessonWordData>();
            }
            if (result.ContainsKey("babyTestData"))
            {
                BBJsonObject[] testDatas = result["babyTestData"].AsArray();
                testList = new List<LessonTestData>();
                for (int i = 0; i < testDatas.Length; i++)
                {
                    testList.Add(new LessonTestData(testDatas[i]));
                }
                return;
            }
            else if (testList == null)
            {
                testList = new List<LessonTestData>();
            }
        }

        /// <summary>
        /// 序列化。
        /// </summary>
        /// <returns></returns>
        public string SerializeString()
        {
            return BBJson.Serialize(this);
        }
    }

    /// <summary>
    /// 课程任务数据。
    /// </summary>
    public class LessonTaskData : IServerResult
    {
        /// 课程ID.
        public int lessonID;

        /// 任务完成状态.
        public int isFinished;

        /// 课程操作轮次(本课次玩过几遍).
        public int freq;

        /// 任务列表.
        public List<KidTaskInfo> tasks;

        /// <summary>
        /// 构造方法。
        /// </summary>
        public LessonTaskData()
        {

        }

        /// <summary>
        /// 构造方法。
        /// </summary>
        public LessonTaskData(int lesson)
        {
            // A lesson created in code starts unfinished, with no rounds played and an empty task
            // list.
            lessonID = lesson;
            isFinished = 0;
            freq = 0;
            tasks = new List<KidTaskInfo>();
        }

        /// <summary>
        /// 构造方法。
        /// </summary>
        /// <param name="jsonObject"></param>
        public LessonTaskData(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        /// <summary>
        /// 数据解析。
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }
            IDictionary<string, BBJsonObject> result = jsonObject.AsDictionary();
            // lessonID, isFinished and freq are read without ContainsKey checks. A missing "tasks"
            // key gives an empty list.
            lessonID = result["lessonID"].AsInt();
            isFinished = result["isFinished"].AsInt();
            freq = result["freq"].AsInt();
            if (result.ContainsKey("tasks"))
            {
                BBJsonObject[] tas = result["tasks"].AsArray();
                tasks = new List<KidTaskInfo>();
                for (int i = 0; i < tas.Length; i++)
                {
                    tasks.Add(new KidTaskInfo(tas[i]));
                }
            }
            else
            {
                tasks = new List<KidTaskInfo>();
            }
        }

        /// <summary>
        /// 序列化。
        /// </summary>
        /// <returns></returns>
        public string SerializeString()
        {
            return BBJson.Serialize(this);
        }

        /// <summary>
        /// 判断是否完成全部任务。
        /// </summary>
        /// <returns></returns>
        public bool IsFinish()
        {
            return isFinished == 1;
        }

        /// <summary>
        /// 设置任务完成状态。
        /// </summary>
        /// <param name="isFinish"></param>
        public bool SetFinish(bool isFinish)
        {
            // One-way flag. Returns true only on the change from 0 to 1; a false argument, or a
            // lesson already finished, changes nothing.
            if (isFinished == 0 && isFinish)
            {
                isFinished = isFinish ? 1 : 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置练习轮次。
        /// </summary>
        /// <param name="count"></param>
        public bool SetExerciseCount(int count)
        {
            // freq only rises, and the result says whether it changed. Example: with freq 2,
            // SetExerciseCount(3) stores 3 and returns true, while SetExerciseCount(2) returns
            // false.
            if (count > freq)
            {
                freq = count;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 增加新任务记录。
        /// </summary>
        /// <param name="info"></param>
        public void AddTask(KidTaskInfo info)
        {
            // Does not check for duplicates. SetValue later picks the last 新字学习 and the last 新字巩固
            // task when several share a type.
            if (tasks == null)
            {
                tasks = new List<KidTaskInfo>();
            }
            tasks.Add(info);
        }

        /// <summary>
        /// 判断任务是否完成。
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool IsFinishTask(DailyTaskType type)
        {
            // Returns the finish state of the first task with the given type. The result is false
            // for a null or empty list, or when no task has that type.
            if (tasks == null || tasks.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < tasks.Count; i++)
            {
                if (tasks[i].type == type)
                {
                    return tasks[i].IsFinish();
                }
            }
            return false;
        }

        /// <summary>
        /// 得到记录中每日任务的练习轮次并且检查数据是否正常。
        /// </summary>
        public int GetTotalFreq()
        {
            // Sums freq over every task, whatever its type, and returns 0 for a null or empty
            // list. Example: tasks with freq 2 and 3 give 5. Before a 新字巩固 task is added to the
            // sum, one that reports freq 0 on a finished lesson is first given the configured
            // checkpoint count for lessonID through its SetExerciseCount. That write changes the
            // stored task, so the record keeps the repaired value after this call.
            if (tasks == null || tasks.Count == 0)
            {
                return 0;
            }

            int totalFreq = 0;
            for (int i = 0; i < tasks.Count; i++)
            {
                if (tasks[i].type == DailyTaskType.新字巩固)
                {
                    //如果任务完成但是记录中没有保存巩固轮次说明数据有问题重新赋值
                    if (tasks[i].freq == 0 && IsFinish())
                    {
                        // The config proxy is fetched from the facade under the name "CommonProxy"
                        // each time a repair is needed, not cached.
                        ConfigProxy configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
                        tasks[i].SetExerciseCount(configProxy.GetGameCheckpointCount(lessonID));
                    }
                    totalFreq += tasks[i].freq;
                }
                else
                {
                    totalFreq += tasks[i].freq;
                }
            }
            return totalFreq;
        }

        /// <summary>
        /// 用新数据替换旧数据。
        /// </summary>
        /// <param name="data"></param>
        public bool SetValue(LessonTaskData data)
        {
            // Merges data into this record and returns true only when the two agree afterwards.
            // lessonID is copied outright. The finish flag and freq go through the one-way
            // setters, so no progress is lost, and a record that is already ahead of data reports
            // false. Example: with this.freq 3 and data.freq 2, freq stays 3 and the result is
            // false; with this.freq 1 and data.freq 2, freq becomes 2 and the result stays true.
            this.lessonID = data.lessonID;

            bool Consistent = true;
            this.SetFinish(data.IsFinish());
            if (this.IsFinish() != data.IsFinish())
            {
                Consistent = false;
            }
            this.SetExerciseCount(data.freq);
            if (this.freq != data.freq)
            {
                Consistent = false;
            }
            if (this.tasks == null)
            {
                this.tasks = new List<KidTaskInfo>();
            }
            KidTaskInfo learnTask = null;
            KidTaskInfo consolidateTask = null;
            // When several tasks share a type, this loop keeps the last one of each type, and only
            // those two tasks take part in the merge below.
            for (int i = 0; i < this.tasks.Count; i++)
            {
                if (this.tasks[i].type == DailyTaskType.新字学习)
                {
                    learnTask = this.tasks[i];
                }
                else if (this.tasks[i].type == DailyTaskType.新字巩固)
                {
                    consolidateTask = this.tasks[i];
                }
            }
            // Only the 新字学习 and 新字巩固 tasks in data are considered; other types are ignored. A
            // matched task is merged through KidTaskInfo.SetValue, whose result decides
            // consistency. An unmatched one is added by reference, so this record then shares that
            // KidTaskInfo object with data.
            for (int i = 0; i < data.tasks.Count; i++)
            {
                if (data.tasks[i].type == DailyTaskType.新字学习)
                {
                    if (learnTask != null)
                    {
                        if (!learnTask.SetValue(data.tasks[i]))
                        {
                            Consistent = false;
                        }
                    }
                    else
                    {
                        this.AddTask(data.tasks[i]);
                    }
                }
                else if (data.tasks[i].type == DailyTaskType.新字巩固)
                {
                    if (consolidateTask != null)
                    {
                        if (!consolidateTask.SetValue(data.tasks[i]))
                        {
                            Consistent = false;
                        }
                    }
                    else
                    {
                        this.AddTask(data.tasks[i]);
                    }
                }
            }
            return Consistent;
        }
    }
}
