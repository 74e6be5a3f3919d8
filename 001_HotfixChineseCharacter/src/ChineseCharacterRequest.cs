/*
 * Defines the request objects sent for baby profiles, reports, share rewards and learning
 * progress, plus the plain data classes those requests carry. Each request subclasses
 * HttpServerRequestBase and overrides ID and Path. It then overrides either Query, together with
 * Get set to true, or Body. The dictionaries are rebuilt from the public fields on every read, so
 * the fields must be set before the request is sent. CoursePlayData and its nested info classes
 * collect play records: AnswerRight and AnswerWrong tally per-word test results, and the SetValue
 * methods merge one record into another.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter
{

    public class GetSimpleBabyRequest : HttpServerRequestBase
    {
        public string babyID;

        /// <summary>
        /// The ID is the string hash of a fixed literal rather than a per-instance value, so every
        /// instance of one request class reports the same ID.
        /// </summary>
        public override int ID
        {
            get
            {
                return "GetGameDataRequest".GetHashCode();
            }
        }

        public override string Path => "User/GetBabyInfo";
        /// <summary>
        /// Get is true, so this request passes its data through Query as string pairs; only the
        /// BabyID pair is sent.
        /// </summary>
        public override bool Get => true;

        public override Dictionary<string, string> Query
        {
            get
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("BabyID", babyID);
                return dic;
            }
        }
    }

    public class GetTestReport : HttpServerRequestBase
    {
        public string babyID;
        public string course;
        public string section;

        public override int ID
        {
            get
            {
                return "GetTestReport".GetHashCode();
            }
        }
        /// <summary>
        /// Carries three query pairs; course and section go out under the keys CourseNo and
        /// Chapter.
        /// </summary>
        public override string Path => "ReportData/GetTestReport";
        public override bool Get => true;

        public override Dictionary<string, string> Query
        {
            get
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("BabyID", babyID);
                dic.Add("CourseNo", course);
                dic.Add("Chapter", section);
                return dic;
            }
        }
    }

    public class GetTryShareRewardsRequest : HttpServerRequestBase
    {
        public string moduleType;
        public string rewardConfigID;

        public override int ID
        {
            get
            {
                return "GetTryShareRewardsRequest".GetHashCode();
            }
        }
        public override string Path => "User/TryShareRewards";
        public override bool Get => true;

        public override Dictionary<string, string> Query
        {
            get
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("ModuleType", moduleType);
                dic.Add("RewardConfigID", rewardConfigID);
                return dic;
            }
        }
    }

    public class HeartbeatRequest : HttpServerRequestBase
    {
        /// <summary>
        /// babyID is an int here and is turned into text with ToString for the query, whereas the
        /// other query requests hold it as a string already.
        /// </summary>
        public int babyID;

        public override int ID
        {
            get
            {
                return "BabyInfoRequest".GetHashCode();
            }
        }

        public override string Path => "User/Heartbeat";
        public override bool Get => true;

        public override Dictionary<string, string> Query
        {
            get
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("BabyID", babyID.ToString());
                return dic;
            }
        }
    }
    public class OfflineBabyRequest : HttpServerRequestBase
    {
        public string babyID;

        public override int ID
        {
            get
            {
                return "OfflineBabyRequest".GetHashCode();
            }
        }

        public override string Path => "User/OfflineBaby";

        /// <summary>
        /// There is no Get override, so this request keeps the base default of false and carries
        /// its data in Body, whose values are objects rather than strings.
        /// </summary>
        public override Dictionary<string, object> Body
        {
            get
            {
                Dictionary<string, object> body = new Dictionary<string, object>();
                body.Add("BabyID", babyID);
                return body;
            }
        }
    }

    public class ReportDataRequest : HttpServerRequestBase
    {
        public string babyID;
        public string words;
        public override int ID
        {
            get
            {
                return "ReportDataRequest".GetHashCode();
            }
        }

        public override string Path => "ReportData/GetBabyWordAudios";

        public override Dictionary<string, object> Body
        {
            get
            {
                Dictionary<string, object> body = new Dictionary<string, object>();
                body.Add("BabyID", babyID);
                body.Add("Words", words);
                return body;
            }
        }
    }

    public class SaveAvatarRequest : HttpServerRequestBase
    {
        public int babyID;
        public string avatar;
        public override int ID
        {
            get
            {
                return "SaveAvatarRequest".GetHashCode();
            }
        }

        /// <summary>
        /// Uses the same path as SaveBabyInfoRequest but sends only BabyID and Avatar, so the two
        /// requests send different field sets to one endpoint.
        /// </summary>
        public override string Path => "User/SetBabyInfoData";

        public override Dictionary<string, object> Body
        {
            get
            {
                Dictionary<string, object> body = new Dictionary<string, object>();
                body.Add("BabyID", babyID);
                body.Add("Avatar", avatar);
                return body;
            }
        }
    }

    public class SaveBabyConfigRequest : HttpServerRequestBase
    {
        public Dictionary<string, object> body;

        public override int ID
        {
            get
            {
                return "SaveBabyConfigRequest".GetHashCode();
            }
        }

        public override string Path
        {
            get
            {
                return "User/SetBabyConfigData";
            }
        }


        public override Dictionary<string, object> Body
        {
            get
            {
                // Returns the caller's dictionary itself, not a copy, so later edits to body show
                // up on the next read. A null body yields a new empty dictionary on each read.
                return body == null ? new Dictionary<string, object>() : body;
            }
        }
    }

    public class SaveBabyInfoRequest : HttpServerRequestBase
    {
        public int babyID;
        public int gender;
        public string birthday;
        public string nickName;
        public override int ID
        {
            get
            {
                return "SaveBabyInfoRequest".GetHashCode();
            }
        }

        /// <summary>
        /// Sends gender as an int and birthday as a string, both exactly as held in the fields.
        /// </summary>
        public override string Path => "User/SetBabyInfoData";

        public override Dictionary<string, object> Body
        {
            get
            {
                Dictionary<string, object> body = new Dictionary<string, object>();
                body.Add("BabyID", babyID);
                body.Add("Gender", gender);
                body.Add("Birthday", birthday);
                body.Add("NickName", nickName);
                return body;
            }
        }
    }

    public class SelectBabyRequest : HttpServerRequestBase
    {
        public string babyID;
        public override int ID
        {
            get
            {
                return "SelectBabyRequest".GetHashCode();
            }
        }

        public override string Path
        {
            get
            {
                return "User/SelectBaby";
            }
        }

        public override Dictionary<string, object> Body
        {
            get
            {
                Dictionary<string, object> body = new Dictionary<string, object>();
                body.Add("BabyID", babyID);
                return body;
            }
        }
    }

    public class SendCourseDataRequest : HttpServerRequestBase
    {
        public int babyID;
        public string hash;
        public List<CourseTaskData> courseList;

        public override int ID
        {
            get
            {
                return "SendCourseDataRequest".GetHashCode();
            }
        }

        public override string Path
        {
            get
            {
                return "GameData/SetCourseDataList";
            }
        }

        public override Dictionary<string, object> Body
        {
            get
            {
                Dictionary<string, object> body = new Dictionary<string, object>();
                body.Add("babyID", babyID);
                body.Add("courseDataHash", hash);
                // The list is sent as an array snapshot taken at the moment Body is read.
                body.Add("courseList", courseList.ToArray());
                return body;
            }
        }
    }

    public class SendGameDataRequest : HttpServerRequestBase
    {
        public int babyID;
        public List<BabyGameDataResult.ServerGameDataStr> dataList;
        public override int ID
        {
            get
            {
                return "SendGameDataRequest".GetHashCode();
            }
        }

        public override string Path => "GameData/SetBabyGameDataList";

        public override Dictionary<string, object> Body
        {
            get
            {
                Dictionary<string, object> body = new Dictionary<string, object>();
                body.Add("BabyID", babyID);
                body.Add("UpdateGameDataList", dataList.ToArray());
                return body;
            }
        }
    }

    public class SendLessonDataRequest : HttpServerRequestBase
    {
        public int babyID;

        /// <summary>
        /// Each of these dictionaries stays null until its setter runs, and Body adds a section
        /// only for a non-null, non-empty dictionary. Every setter adds two entries, so a section
        /// is present exactly when its setter has been called.
        /// </summary>
        Dictionary<string, object> _lessonDic;
        Dictionary<string, object> _testDic;
        Dictionary<string, object> _wordDic;

        public override int ID
        {
            get
            {
                return "SendLessonDataRequest".GetHashCode();
            }
        }

        public override string Path => "GameData/SetCourseTaskData";

        public override Dictionary<string, object> Body
        {
            get
            {
                Dictionary<string, object> body = new Dictionary<string, object>();
                body.Add("babyID", babyID);
                if (_lessonDic != null && _lessonDic.Count > 0)
                {
                    body.Add("CourseTask", _lessonDic);
                }
                if (_testDic != null && _testDic.Count > 0)
                {
                    body.Add("TestData", _testDic);
                }
                if (_wordDic != null && _wordDic.Count > 0)
                {
                    body.Add("WordData", _wordDic);
                }
                return body;
            }
        }

        /// <summary>
        /// Replaces any earlier lesson section. A null list is sent as an empty array, and the hash
        /// goes out as a string. For example, hash 42 with two lessons gives DataHash "42" and a
        /// two-element BabyCourseTaskData array.
        /// </summary>
        public void SetLessonDic( int hash, List<LessonTaskData> lessonList)
        {
            _lessonDic = new Dictionary<string, object>();
            if (lessonList == null)
            {
                lessonList = new List<LessonTaskData>();
            }
            _lessonDic.Add("DataHash", hash.ToString());
            _lessonDic.Add("BabyCourseTaskData", lessonList.ToArray());
        }

        /// <summary>
        /// Follows the same pattern as SetLessonDic for the test section, storing the array under
        /// BabyTestData.
        /// </summary>
        public void SeTestDic(int hash,List<LessonTestData> testList)
        {
            _testDic=new Dictionary<string, object>();
            if (testList == null)
            {
                testList = new List<LessonTestData>();
            }
            _testDic.Add("DataHash", hash.ToString());
            _testDic.Add("BabyTestData", testList.ToArray());
        }

        /// <summary>
        /// Follows the same pattern for the word section, storing the array under BabyWordData.
        /// </summary>
        public void SetWordDic(int hash, List<LessonWordData> wordList)
        {
            _wordDic = new Dictionary<string, object>();
            if (wordList == null)
            {
                wordList = new List<LessonWordData>();
            }
            _wordDic.Add("DataHash", hash.ToString());
            _wordDic.Add("BabyWordData", wordList.ToArray());
        }
    }
    public class SendPlayDataRequest : HttpServerRequestBase
    {
		public int babyID;
        public List<CoursePlayData> dataList;
        public override int ID
        {
            get
            {
                return "SendPlayDataRequest".GetHashCode();
            }
        }

        public override string Path => "ReportData/PushBabyPlayData";
		/// <summary>
		/// Overrides the base RetryCount of 0, so this request allows three retries.
		/// </summary>
		public override int RetryCount => 3;

		public override Dictionary<string, object> Body
        {
            get
            {
                Dictionary<string, object> body = new Dictionary<string, object>();
                body.Add("BabyID", babyID);
                body.Add("CoursePlayData", dataList.ToArray());
                return body;
            }
        }
    }

    public class CoursePlayData
    {
        public int Chapter { get; set; }
        public int CourseNo { get; set; }
        public int LearnTimestamp { get; set; }
        public int CourseType { get; set; }

        public CourseLearnInfo CourseLearnData { get; set; }
        public TestLearnInfo TestLearnData { get; set; }

        /// <summary>
        /// A fresh record starts with CourseType 1 and empty nested info objects, so SetValue and
        /// the Answer methods can use them without null checks.
        /// </summary>
        public CoursePlayData()
        {
            Chapter = 0;
            CourseNo = 0;
            LearnTimestamp = 0;
            CourseType = 1;
            CourseLearnData = new CourseLearnInfo();
            TestLearnData = new TestLearnInfo();
        }
        /// <summary>
        /// Merges another record into this one. Chapter, LearnTimestamp and CourseType are
        /// overwritten, while the nested infos merge by their own rules. CourseNo is left
        /// unchanged, and a null argument changes nothing.
        /// </summary>
        public void SetValue(CoursePlayData data)
        {
            if (data == null)
            {
                return;
            }
            Chapter = data.Chapter;
            LearnTimestamp = data.LearnTimestamp;
            CourseType = data.CourseType;
            CourseLearnData.SetValue(data.CourseLearnData);
            TestLearnData.SetValue(data.TestLearnData);
        }
    }
    public class CourseLearnInfo
    {
        public int PractiseCount { get; set; }
        public List<WordCourseInfo> WordCourseData { get; set; }

        public CourseLearnInfo()
        {
            PractiseCount = 0;
            WordCourseData = new List<WordCourseInfo>();
        }

        public void SetValue(CourseLearnInfo info)
        {
            if (info == null)
            {
                return;
            }
            // Keeps the larger practice count. With 3 stored, an incoming 2 leaves 3, and an
            // incoming 5 sets 5.
            if (info.PractiseCount > PractiseCount)
            {
                PractiseCount = info.PractiseCount;
            }
            // A null or empty incoming list keeps the current one. Otherwise the incoming list
            // object itself is assigned, so both records then share the same list.
            if (info.WordCourseData != null && info.WordCourseData.Count > 0)
            {
                WordCourseData = info.WordCourseData;
            }
        }
    }
    public class TestLearnInfo
    {
        public List<WordTestInfo> WordTestData { get; set; }

        public TestLearnInfo()
        {
            WordTestData = new List<WordTestInfo>();
        }
        public void SetValue(TestLearnInfo info)
        {
            // Uses the same rule as CourseLearnInfo: only a non-empty incoming list replaces the
            // current one, and it is shared rather than copied.
            if (info == null || info.WordTestData == null || info.WordTestData.Count == 0)
            {
                return;
            }
            WordTestData = info.WordTestData;
        }

        /// <summary>
        /// Finds the first entry whose word is equal and raises its RightCount, or appends a new
        /// entry with one right and zero wrong. For example, two calls for a new word leave one
        /// entry with RightCount 2 and WrongCount 0.
        /// </summary>
        public void AnswerRight(string word)
        {

            // Guards against a null list, because the public setter allows one to be assigned.
            if (WordTestData == null)
            {
                WordTestData = new List<WordTestInfo>();
            }
            WordTestInfo info = null;
            for (int i = 0; i < WordTestData.Count; i++)
            {
                if (WordTestData[i].Word == word)
                {
                    info = WordTestData[i];
                    break;
                }
            }
            if (info == null)
            {
                WordTestData.Add(new WordTestInfo(word, 1, 0));
            }
            else
            {
                info.RightCount++;
            }
        }

        /// <summary>
        /// Mirrors AnswerRight for a wrong answer. A new word starts at 0 right and 1 wrong, and an
        /// existing entry gets its WrongCount raised by one.
        /// </summary>
        public void AnswerWrong(string word)
        {
            if (WordTestData == null)
            {
                WordTestData = new List<WordTestInfo>();
            }
            WordTestInfo info = null;
            for (int i = 0; i < WordTestData.Count; i++)
            {
                if (WordTestData[i].Word == word)
                {
                    info = WordTestData[i];
                    break;
                }
            }
            if (info == null)
            {
                WordTestData.Add(new WordTestInfo(word, 0, 1));
            }
            else
            {
                info.WrongCount++;
            }
        }
    }
    public class WordCourseInfo
    {
        public string Word { get; set; }

        public WordCourseInfo()
        {
            Word = "";
        }
        public WordCourseInfo(string word)
        {
            Word = word;
        }
    }
    public class WordTestInfo
    {
        public string Word { get; set; }
        public int RightCount { get; set; }
        public int WrongCount { get; set; }

        public WordTestInfo()
        {

        }
        /// <summary>
        /// Sets both counts directly, which is how AnswerRight and AnswerWrong seed a new word with
        /// a first tally of 1.
        /// </summary>
        public WordTestInfo(string word, int right, int wrong)
        {
            Word = word;
            RightCount = right;
            WrongCount = wrong;
        }
    }

    public class UploadVoiceEvaluationData : HttpServerRequestBase
    {
        public int babyID;
        public WordAudioData[] wordAudioDatas;
        public override int ID
        {
            get
            {
                return "UploadVoiceEvaluationData".GetHashCode();
            }
        }

        public override string Path => "ReportData/PushBabyWordAudio";

        public override Dictionary<string, object> Body
        {
            get
            {
                Dictionary<string, object> body = new Dictionary<string, object>();
                body.Add("BabyID", babyID);
                body.Add("WordAudioData", wordAudioDatas.ToArray());
                return body;
            }
        }
    }
}
