/*
 * Turns server JSON about child profiles into BabyInfo objects and answers lookups on them.
 * BabyInfoResult builds one BabyInfo per element under "babyInfoList", and SingleBabyResult builds
 * one from the object under "babyInfo". Each JSON-built BabyInfo first runs InitData, so any
 * optional key missing from the JSON keeps a default. It then overwrites fields from the JSON,
 * clamping or replacing values outside accepted ranges, and finally derives BirthYear from
 * Birthday. The raw skip state is kept so RefreshLearningSkipState can re-apply the VIP rule
 * later, and GetDataHash finds a GameDataHash by type, returning an empty entry when none matches.
 */
using System.Collections.Generic;
using App.Main;
using Babybus.Uno;
using XPI;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 获取指定宝贝列表返回数据
    /// </summary>
    public class BabyInfoResult : IServerResult
    {
        /// <summary>
        /// Holds one entry per element of the server list; after the parameterless constructor it
        /// is a single null slot until something fills it.
        /// </summary>
        public BabyInfo[] babyInfos;

        /// <summary>
        /// 构造宝贝列表
        /// </summary>
        public BabyInfoResult()
        {
            // One slot, left null, so index 0 is in range for GetCurrentBaby; the slot has to be
            // filled before its fields are read.
            this.babyInfos = new BabyInfo[1];
        }

        public BabyInfoResult(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            // "babyInfoList" is read without a presence check; an empty list yields an empty array
            // and builds no BabyInfo.
            IList<BBJsonObject> babyInfoList = jsonObject.AsDictionary()["babyInfoList"].AsList();
            this.babyInfos = new BabyInfo[babyInfoList.Count];

            if (this.babyInfos.Length != 0)
            {
                for (int i = 0; i < this.babyInfos.Length; i++)
                {
                    this.babyInfos[i] = new BabyInfo(babyInfoList[i]);
                }
            }
        }

        /// <summary>
        /// Returns the only entry whenever the array has exactly one, whatever babyId is; otherwise
        /// the first entry with a matching BabyID, falling back to index 0. Example: ids [7, 9]
        /// with babyId 9 gives the second entry, and with babyId 4 the first. The array needs at
        /// least one entry, since index 0 is read on the fallback paths.
        /// </summary>
        public BabyInfo GetCurrentBaby(int babyId)
        {
            if (babyInfos.Length == 1)
            {
                return babyInfos[0];
            }

            for (int i = 0; i < babyInfos.Length; i++)
            {
                if (babyInfos[i].BabyID == babyId)
                {
                    return babyInfos[i];
                }
            }

            return babyInfos[0];
        }
    }

    /// <summary>
    /// 获取指定宝贝信息返回数据
    /// </summary>
    public class SingleBabyResult : IServerResult
    {
        /// <summary>
        /// Stays null when the input is null, yields no dictionary, or lacks the "babyInfo" key.
        /// </summary>
        public BabyInfo babyInfo;

        public SingleBabyResult(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
                return;

            IDictionary<string, BBJsonObject> dict = jsonObject.AsDictionary();
            if (dict == null || !dict.ContainsKey("babyInfo"))
                return;

            jsonObject = dict["babyInfo"];
            babyInfo = new BabyInfo(jsonObject);
        }
    }

    /// <summary>
    /// 宝贝信息数据 BabyInfo
    /// </summary>
    public class BabyInfo
    {
        /// <summary>
        /// Private setters: BabyID and AccountID change only through the JSON constructor or
        /// SetBabyID.
        /// </summary>
        public int BabyID { get; private set; }

        public int AccountID { get; private set; }

        public string Avatar { get; set; }//头像

        public string NickName { get; set; }//昵称

        public string Birthday { get; set; }//生日

        public int Gender { get; set; }//性别

        public int Speed { get; set; }   //打字速度（1440 正常速度 1800 快速，2160极速，显示等级依次 L0 L1 L2）

        public int Duration { get; set; }//有效时长

        public int Flow { get; set; }//流程开关

        public bool SpriteIslandState { get; set; }//精灵岛开关

        public bool VideoSwitch { get; set; }//视频启动开关

        public bool LearningHasRecognize { get; set; }//认识汉字开关

        public bool LearningHasRead { get; set; }//读开关

        public bool LearningHasWrite { get; set; }//写开关

        public bool LearningHasReview { get; set; }//回顾开关

        //下面是 "readingConfig"
        public int ReadingLevel { get; set; }//等级(注意 0 表示没有到达过拼音阅读关卡

        public bool MapSceneBgm { get; set; }//地图背景音乐

        public bool CheckpointBgm { get; set; }//关卡背景音乐

        public bool BattleBgm { get; set; }//对战背景音乐

        public bool TrainingBgm { get; set; }//训练背景音乐

        public bool StoryReadingBgm { get; set; }//故事背景音乐

        public bool HomelandBgm { get; set; }//精灵岛背景音乐

        public bool PoemBgm { get; set; }//古诗词背景音乐

        public long ServerTime { get; private set; }//服务器时间

        /// <summary>
        /// The server's learningSkipState before clamping, kept so the value -1 can still be
        /// recognised after LearningSkipState has been clamped; RefreshLearningSkipState depends on
        /// it.
        /// </summary>
        private int _originSkipState;
        public int LearningSkipState { get; set; }//跳过开关

        public bool IsNew { get; private set; }//是否为新宝贝

        public string CourseTaskDataHash { get; private set; }

        public string CourseWordDataHash { get; private set; }

        public string CourseTestDataHash { get; private set; }

        public string CourseDataHash { get; private set; }

        public int CourseDataUpdatedDate { get; private set; }

        public int CurrentCheckPoint { get; private set; }

        public int CompareLessonID { get; private set; }

        public int CurrentLessonID { get; private set; }

        /// <summary>
        /// Filled from "gameDataHashList" and searched by hashType in GetDataHash; InitData sets it
        /// to an empty array.
        /// </summary>
        public GameDataHash[] GameDataHash { get; private set; }

        public bool IsOnline { get; private set; }

        public bool NickNameStatus { get; set; }

        public bool AvatarStatus { get; set; }

        public int LearnedWordCount { get; set; }

        public bool HistorySwitch { get; set; }//历史上的今天

        public bool PoemSwitch { get; set; }//古诗词

        public bool ReadingSwitch { get; set; }//经典阅读

        public bool Rest { get; set; }//护眼模式开关

        public string RestTime { get; set; }//开启护眼模式时段

        public int CustomRestDuration { get; set; }//自定义休息时间时长

        public bool EyeProtection { get; set; }//开启《疲劳提醒》未确定

        public int VerifyType { get; set; }//验证方式

        public string VerifyPassword { get; set; }//验证密码

        public int WriteStyle { get; set; }//描红3+1练字(1)1 2 3,1提示(2)只1提示

        public int HomelandDuration { get; set; }//精灵岛逗留时长(5或10)

        public int HomelandRestDuration { get; set; }//精灵岛独立休息时长

        public int HomelandEnterState { get; set; }//精灵岛进入流程状态

        public bool IsReplay { get; set; }//游戏重放开关

        public int BirthYear { get; set; } //出生年份

        public int ClearDataCount { get; set; }//宝贝数据清除次数统计

        /// <summary>
        /// Sets the defaults that stand whenever an optional key is absent; the JSON constructor
        /// calls it before parsing. It leaves BabyID, AccountID, ServerTime, BirthYear, the course
        /// hashes and the lesson fields untouched.
        /// </summary>
        public void InitData()
        {
            this.Avatar = "@avatar:02";
            this.NickName = "宝贝";
            this.Birthday = "2025-01";
            this.Gender = 1;
            this.Speed = 1440;
            this.Duration = 30;
            this.Flow = 65535;
            this.SpriteIslandState = true;
            this.VideoSwitch = true;
            this.LearningHasRecognize = true;
            this.LearningHasRead = true;
            this.LearningHasWrite = true;
            this.LearningHasReview = true;
            this.ReadingLevel = 0;
            // The chained assignment turns all seven background-music flags on.
            this.MapSceneBgm = CheckpointBgm = BattleBgm = TrainingBgm = StoryReadingBgm = HomelandBgm = PoemBgm = true;
            this.GameDataHash = new GameDataHash[0];

            HistorySwitch = true;
            PoemSwitch = true;
            ReadingSwitch = true;

            Rest = true;
            RestTime = "22:00-08:00";

            WriteStyle = 1;
            CustomRestDuration = 5;
            VerifyType = GetDefaultVerifyType();
            VerifyPassword = "";

            HomelandDuration = 5;
            HomelandRestDuration = 2;
            HomelandEnterState = 0;

            EyeProtection = false;
        }

        /// <summary>
        /// Returns 4 on a non-foreign channel and 3 on a foreign one; both lie inside the 3..5
        /// range the JSON constructor clamps VerifyType to.
        /// </summary>
        private int GetDefaultVerifyType()
        {
            if (!ChineseCharacterUtility.IsForeignChannel())
            {
                return 4;
            }
            
            return 3;
        }

        public BabyInfo()
        {
            this.InitData();
        }
        /// <summary>
        /// Parses one child object. Keys guarded by ContainsKey are optional and keep InitData's
        /// defaults when absent. Keys read directly (babyID, accountID, avatar, nickName, birthday,
        /// gender, serverTime, learningSkipState, isNew, gameDataHashList, isOnline,
        /// nickNameStatus, avatarStatus, learnedWordCount, rest) have no presence check.
        /// </summary>
        public BabyInfo(BBJsonObject jsonObject)
        {
            this.InitData();
            IDictionary<string, BBJsonObject> dict = jsonObject.AsDictionary();
            this.BabyID = dict["babyID"].AsInt();
            this.AccountID = dict["accountID"].AsInt();
            this.Avatar = dict["avatar"].AsString();
            this.NickName = dict["nickName"].AsString();
            this.Birthday = dict["birthday"].AsString();
            // Clamped right after into 1..2, so 0 becomes 1 and 3 becomes 2.
            this.Gender = dict["gender"].AsInt();//(1男,2女)
            //服务器要求修改为1，2   客户端已是1，2不必再+1(gender和accountlogin也要改)
            this.Gender = Mathf.Clamp(Gender, 1, 2);

            if (dict.ContainsKey("speed"))
            {
                this.Speed = dict["speed"].AsInt();// 单位是 n/min(n=文字/分钟)

                if (this.Speed < 0 || this.Speed > 18)
                    this.Speed = 1440;
            }
            
            // customDuration feeds Duration; a zero or negative value reverts to InitData's 30.
            if (dict.ContainsKey("customDuration"))
            {
                this.Duration = dict["customDuration"].AsInt();

                if (this.Duration <= 0)
                    this.Duration = 30;
            }

            if (dict.ContainsKey("flow"))
            {
                this.Flow = dict["flow"].AsInt();

                if (this.Flow < 0 || this.Flow > 65535)
                    this.Flow = 65535;
            }
            
            // Only the value 1 turns the switch off; 2 and any other number leave it on.
            if (dict.ContainsKey("spriteIslandState"))
            {
                //数据类型:1-精灵岛关(开关界面状态为关)2-精灵岛开(开关界面状态为开)
                this.SpriteIslandState = dict["spriteIslandState"].AsInt() == 1 ? false : true;
            }

            if (dict.ContainsKey("videoSwitch"))
            {
                // Only 2 turns video on; 0, 1 or any other value turns it off.
                this.VideoSwitch = dict["videoSwitch"].AsInt() == 2;
            }
            
            if (dict.ContainsKey("learningLink"))
            {
                // hasRead, hasWrite and hasReview are read without a presence check, while
                // hasRecognize is optional and defaults to true.
                IDictionary<string, BBJsonObject> learningLinkDict = dict["learningLink"].AsDictionary();
                LearningHasRead = learningLinkDict["hasRead"].AsBool();
                LearningHasWrite = learningLinkDict["hasWrite"].AsBool();
                LearningHasReview = learningLinkDict["hasReview"].AsBool();
                if (learningLinkDict.ContainsKey("hasRecognize"))
                {
                    LearningHasRecognize = learningLinkDict["hasRecognize"].AsBool();
                }
                else
                {
                    LearningHasRecognize = true;
                }
            }

            // level sits inside the nested readingConfig object; negative values are raised to 0.
            if (dict.ContainsKey("readingConfig"))
            {
                this.ReadingLevel = dict["readingConfig"].AsDictionary()["level"].AsInt();
                if (this.ReadingLevel < 0) this.ReadingLevel = 0;
            }
            
            if(dict.ContainsKey("bgmConfig"))
            {
                // When bgmConfig is present, all seven keys are read with no presence check; when
                // it is absent, every flag stays on from InitData.
                IDictionary<string, BBJsonObject> bgmDict = dict["bgmConfig"].AsDictionary();
                MapSceneBgm = bgmDict["mapSceneBgm"].AsBool();
                CheckpointBgm = bgmDict["checkpointBgm"].AsBool();
                BattleBgm = bgmDict["battleBgm"].AsBool();
                TrainingBgm = bgmDict["trainingBgm"].AsBool();
                StoryReadingBgm = bgmDict["storyReadingBgm"].AsBool();
                HomelandBgm = bgmDict["homelandBgm"].AsBool();
                PoemBgm = bgmDict["poemBgm"].AsBool();
            }

            // serverTime is converted with To(typeof(long)) and cast, the same route used for each
            // updatedDate below.
            this.ServerTime = (long)dict["serverTime"].To(typeof(long));

            // Example: a raw -1 with a VIP account gives LearningSkipState 1; a raw -1 without VIP
            // clamps to 0; a raw 5 clamps to 2. When the proxy is null, the clamp path is taken.
            _originSkipState = dict["learningSkipState"].AsInt();
            StorageAccountDataProxy storageAccountProxy = AppCore.Facade.GetProxy<StorageAccountDataProxy>("StorageAccountDataProxy");
            if (storageAccountProxy != null &&storageAccountProxy.IsVip() == true && _originSkipState == -1)
            {
                this.LearningSkipState = 1;
            }
            else
            {
                this.LearningSkipState = Mathf.Clamp(_originSkipState, 0, 2);
            }
            
            this.IsNew = dict["isNew"].AsBool();

            if (dict.ContainsKey("courseTaskDataHash"))
            {
                CourseTaskDataHash = dict["courseTaskDataHash"].AsString();
            }

            if (dict.ContainsKey("courseWordDataHash"))
            {
                CourseWordDataHash = dict["courseWordDataHash"].AsString();
            }

            if (dict.ContainsKey("courseTestDataHash"))
            {
                CourseTestDataHash = dict["courseTestDataHash"].AsString();
            }

            if (dict.ContainsKey("courseDataHash"))
            {
                CourseDataHash = dict["courseDataHash"].AsString();
            }

            if (dict.ContainsKey("courseDataUpdatedDate"))
            {
                CourseDataUpdatedDate = dict["courseDataUpdatedDate"].AsInt();
            }

            if (dict.ContainsKey("currentLessonID"))
            {
                CurrentLessonID = dict["currentLessonID"].AsInt();
            }

            // Runs whether or not the key existed, so an absent or non-positive lesson id becomes
            // 1.
            if (CurrentLessonID <= 0)
            {
                CurrentLessonID = 1;
            }

            if (dict.ContainsKey("compareLessonID"))
            {
                CompareLessonID = dict["compareLessonID"].AsInt();
            }

            if (dict.ContainsKey("currentCheckPoint"))
            {
                CurrentCheckPoint = dict["currentCheckPoint"].AsInt();
            }

            // Each element is read as a dictionary holding hashType, hashValue and updatedDate;
            // the array length follows the list, so an empty list gives an empty array.
            IList<BBJsonObject> gameDataHashList = dict["gameDataHashList"].AsList();

            this.GameDataHash = new GameDataHash[gameDataHashList.Count];
            if (this.GameDataHash.Length != 0)
            {
                for (int i = 0; i < this.GameDataHash.Length; i++)
                {
                    this.GameDataHash[i] = new GameDataHash();
                    this.GameDataHash[i].hashType = gameDataHashList[i].AsDictionary()["hashType"].AsInt();
                    this.GameDataHash[i].hashValue = gameDataHashList[i].AsDictionary()["hashValue"].AsString();
                    this.GameDataHash[i].updatedDate = (long)gameDataHashList[i].AsDictionary()["updatedDate"].To(typeof(long));
                }
            }

            // These flags are true only for 1; any other number reads as false.
            this.IsOnline = dict["isOnline"].AsInt() == 1;
            this.NickNameStatus = dict["nickNameStatus"].AsInt() == 1;
            this.AvatarStatus = dict["avatarStatus"].AsInt() == 1;
            this.LearnedWordCount = dict["learnedWordCount"].AsInt();

            if (dict.ContainsKey("extracurricularConfig"))
            {
                // The whole config is serialized back to JSON text, and the text is searched for
                // the digits 1, 2 and 3 anywhere in it. Example: [1,3] gives HistorySwitch and
                // ReadingSwitch true and PoemSwitch false. When the key is absent, all three stay
                // true.
                var extracurricularConfigStr = BBJson.Serialize(dict["extracurricularConfig"]);
                HistorySwitch = extracurricularConfigStr.Contains("1");
                PoemSwitch = extracurricularConfigStr.Contains("2");
                ReadingSwitch = extracurricularConfigStr.Contains("3");
            }

            // Rest is on for every value except 2, so 0, 1 or any other number keeps it on.
            Rest = dict["rest"].AsInt() != 2;
            if (dict.ContainsKey("restTime"))
            {
                RestTime = dict["restTime"].AsString();
            }

            if (dict.ContainsKey("writeStyle"))
            {
                WriteStyle = dict["writeStyle"].AsInt();
                // Clamped to 1..2: 0 becomes 1 and 3 becomes 2.
                WriteStyle = Mathf.Clamp(WriteStyle, 1, 2);
            }

            if (dict.ContainsKey("customRestDuration"))
            {
                CustomRestDuration = dict["customRestDuration"].AsInt();
            }

            // The floor of 5 applies even when the key is absent.
            if (CustomRestDuration < 5)
                CustomRestDuration = 5;

            if (dict.ContainsKey("eyeProtection"))
            {
                EyeProtection = dict["eyeProtection"].AsInt() == 1;
            }

            // Inside this block, a parsed VerifyType below 3 is replaced by the channel default,
            // e.g. 1 becomes 4 on a non-foreign channel. After the block, every VerifyType is
            // clamped to 3..5, so 7 becomes 5.
            if (dict.ContainsKey("parentVerifyConfig"))
            {
                IDictionary<string, BBJsonObject> parentVerifyConfigDict = dict["parentVerifyConfig"].AsDictionary();

                if (parentVerifyConfigDict.ContainsKey("verifyType"))
                {
                    VerifyType = parentVerifyConfigDict["verifyType"].AsInt();
                }

                if (parentVerifyConfigDict.ContainsKey("verifyPassword"))
                {
                    VerifyPassword = parentVerifyConfigDict["verifyPassword"].AsString();
                }

                if (VerifyType < 3)
                {
                    VerifyType = GetDefaultVerifyType();
                }
            }
            
            //家长验证方式数据验证
            VerifyType = Mathf.Clamp(VerifyType, 3, 5);
            
            // Keeps VerifyPassword a non-null string even if the parsed value came back null.
            if (VerifyPassword == null)
            {
                VerifyPassword = "";
            }

            if (dict.ContainsKey("clearDataCount"))
            {
                ClearDataCount = dict["clearDataCount"].AsInt();
            }

            // Each nested value is optional; negative values fall back to InitData's defaults (5,
            // 2 and 0), while zero is kept.
            if (dict.ContainsKey("spiritIslandConfig"))
            {
                IDictionary<string, BBJsonObject> spiritIslandConfigDict = dict["spiritIslandConfig"].AsDictionary();

                if (spiritIslandConfigDict.ContainsKey("spiritCustomDuration"))
                {
                    HomelandDuration = spiritIslandConfigDict["spiritCustomDuration"].AsInt();
                }

                if (HomelandDuration < 0)
                    HomelandDuration = 5;

                if (spiritIslandConfigDict.ContainsKey("spiritCustomRestDuration"))
                {
                    HomelandRestDuration = spiritIslandConfigDict["spiritCustomRestDuration"].AsInt();
                }

                if (HomelandRestDuration < 0)
                    HomelandRestDuration = 2;

                if (spiritIslandConfigDict.ContainsKey("islandEnterState"))
                {
                    HomelandEnterState = spiritIslandConfigDict["islandEnterState"].AsInt();
                }

                if (HomelandEnterState < 0)
                    HomelandEnterState = 0;
            }

            if (dict.ContainsKey("isReplay"))
            {
                IsReplay = dict["isReplay"].AsInt() == 1;
            }


            // Runs last so BirthYear reflects the parsed Birthday.
            BirthConvert();
        }

        /// <summary>
        /// 解析年龄，获取出生年份
        /// </summary>
        public void BirthConvert()
        {
            // Takes the digits before the first '-': "2025-01" gives 2025. With no '-', or one at
            // index 0, BirthYear keeps its previous value; a non-numeric prefix makes int.Parse
            // throw FormatException.
            if (!string.IsNullOrEmpty(Birthday))
            {
                int indexOf = Birthday.IndexOf('-');
                if (indexOf > 0)
                {
                    string yearStr = Birthday.Substring(0, indexOf);
                    BirthYear = int.Parse(yearStr);
                }
            }
        }

        /// <summary>
        /// Re-applies the VIP rule using the raw server value: if the account is now VIP and the
        /// raw skip state was -1, LearningSkipState becomes 1. It only ever raises the value to 1
        /// and changes nothing when the account isn't VIP.
        /// </summary>
        public void RefreshLearningSkipState()
        {
            StorageAccountDataProxy storageAccountProxy = AppCore.Facade.GetProxy<StorageAccountDataProxy>("StorageAccountDataProxy");
            if (storageAccountProxy != null && storageAccountProxy.IsVip() == true)
            {
                if (_originSkipState == -1)
                {
                    this.LearningSkipState = 1;
                }
            }
        }

        /// <summary>
        /// 设置宝贝ID
        /// </summary>
        /// <param name="id"></param>
        public void SetBabyID(int id,int accountID)
        {
            this.BabyID = id;
            this.AccountID = accountID;
        }

        /// <summary>
        /// 设置宝贝性别
        /// </summary>
        /// <param name="sex"></param>
        public void SetGender(int sex)
        {
            // Stores the value as given; unlike the JSON constructor, it does not clamp to 1..2.
            this.Gender = sex;
        }

        /// <summary>
        /// 设置宝贝生日
        /// </summary>
        /// <param name="birthday"></param>
        public void SetBirthday(string birthday)
        {
            // BirthYear is not recomputed here; BirthConvert has to run afterwards for GetAgeStr
            // to use the new year.
            this.Birthday = birthday;
        }

        /// <summary>
        /// 设置宝贝头像
        /// </summary>
        /// <param name="avatar"></param>
        public void SetAvatar(string avatar)
        {
            this.Avatar = avatar;
        }

        /// <summary>
        /// Returns the first entry whose hashType equals type. When the array is null or empty, or
        /// has no match, a new entry with hashType 0, a null hashValue and updatedDate 0 is
        /// returned, so the result is never null.
        /// </summary>
        public GameDataHash GetDataHash(int type)
        {
            if (GameDataHash == null || GameDataHash.Length == 0)
            {
                return new GameDataHash();
            }

            for (int i = 0; i < GameDataHash.Length; i++)
            {
                if (GameDataHash[i].hashType == type)
                {
                    return GameDataHash[i];
                }
            }

            return new GameDataHash();
        }
        //设置下是否是第一次使用
        public void SetIsNew(bool isNew)
        {
            this.IsNew = isNew;
        }

        /// <summary>
        /// 获取性别
        /// </summary>
        public string GetSex()
        {
            // Any value other than 1 reads as female.
            return Gender != 1 ? "女" : "男";
        }

        public string GetAgeStr()
        {
            // The age text comes from ComUtilityPorxy using BirthYear, which stays 0 if Birthday
            // was never parsed.
            return AppCore.Facade.GetProxy<ComUtilityPorxy>("ComUtilityPorxy").GetAge(BirthYear);
        }
    }

    /// <summary>
    /// One record from gameDataHashList, looked up by hashType; updatedDate is parsed as a long.
    /// </summary>
    public class GameDataHash
    {
        public int hashType;
        public string hashValue;
        public long updatedDate;
    }
}
