using System;
using System.Collections.Generic;
using static Hotfix.AppCore;

using Hotfix.Table;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class StorageCommonDataProxy : StorageDataBase
    {
        public new const string NAME = "StorageCommonDataProxy";

        private StorageCommonData _storageCommonData;

        private int _tempCheckpoint;
        private int _tempLessonId;
        private int _tempCompareLessonId;
        private int _tempIsReplay;

        /// <summary>
        /// Sprites added since the last GetNewGetSprites or SetAllSpriteUnNew call.
        /// </summary>
        public List<string> newSpriteForMap = new List<string>();


        /// <summary>
        /// Changes made since the last server merge. GetTempDic uploads them as a partial patch.
        /// </summary>
        private LearnedWordList _tempLearnedWord = new LearnedWordList();
        private List<CommonSpriteInfo> _tempGotSprite = new List<CommonSpriteInfo>();
        private List<HomelandToolData> _tempToolData = new List<HomelandToolData>();
        private List<string> _tempMapSprites = new List<string>();
        private List<HomelandBuildData> _tempBuildData = new List<HomelandBuildData>();
        private List<Certificate> _tempCertificates = new List<Certificate>();
        private List<string> _tempRolesuit = new List<string>();

        public bool isSendFail = false;
        private List<int> _skipCourse = new List<int>();  
        
        /// <summary>
        /// Static, so it is shared by every instance and cleared with the skip lists.
        /// </summary>
        private static Dictionary<int, List<string>> _skipDic = new Dictionary<int, List<string>>();


        public StorageCommonData CommonData
        { 
            get
            {
                CheckData();
                return _storageCommonData;
            }
        }

        public StorageCommonDataProxy() : base(NAME) { }
        protected override void OnRegistered()
        {
            base.OnRegistered();

            SetStorageDataInfo(GameDataType.commondata);
        }

        public void Init()
        {
            InitDataSave(true);
        }

        public override string SerializeString() { return Babybus.Uno.BBJson.Serialize(_storageCommonData); }

        /// <summary>
        /// The hash of the serialized JSON acts as the change detector for Save. Equal content
        /// gives an equal hash.
        /// </summary>
        public override int GetHashCode() { return SerializeString().GetHashCode(); }

        /// <summary>
        /// Loads lazily on first access. A missing stored record is created and saved instead.
        /// </summary>
        public override void CheckData()
        {
            if (_storageCommonData == null)
            {
                if (IsDataNull)
                {
                    Init();
                    return;
                }
                Load();
            }
        }

        protected override void Load()
        {
            // A missing record, or one of another type, falls back to an empty record.
            _storageCommonData = (GetDataValue(typeof(StorageCommonData), NAME) as StorageCommonData) ?? new StorageCommonData();

            _storageCommonData.CheckData();
       
            localHash = GetHashCode();
            
            // The skip lists live only in memory, so they are rebuilt on every load.
            CheckSkipCourse();
        }

        public override void Save()
        {
            CheckData();

            var newHash = GetHashCode();
            // Nothing is written when the content is unchanged since the last load or save.
            if (newHash == localHash) { return; }
            
            SetDataValue(typeof(StorageCommonData), NAME, _storageCommonData);
            localHash = newHash;
            // This stores the lesson id, which is always at least 1, not the learn checkpoint.
            localCheckpoint = CurrentLessonId;
            LocalChangeTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
        }

        protected override void InitData(bool isSave)
        {
            _storageCommonData = new StorageCommonData();
            
            if (isSave) { Save(); }
        }

        protected override void ClearData()
        {
            _storageCommonData = null;
        }

        /// <summary>
        /// Merges a server record into the local one, keeping the higher progress values and the
        /// union of lists. Every local value the server lacks is also written into the _temp
        /// buffers, so the next upload patches the server.
        /// </summary>
        public void UpdateData(StorageCommonData data, string hashValue)
        {
            CheckData();

            RestTemp();
            
            if (data == null) { return; }

            data.CheckData();

            if(CommonData.currentLearnCheckpoint > data.currentLearnCheckpoint)
            {
                // The chained assignment writes the higher local value into the server record and
                // marks it for upload in one step.
                _tempCheckpoint = data.currentLearnCheckpoint = CommonData.currentLearnCheckpoint;
            }

            if (CommonData.currentLessonID > data.currentLessonID)
            {
                _tempLessonId = data.currentLessonID = CommonData.currentLessonID;
            }
            else
            {
                _tempLessonId = 0;
            }

            if(CommonData.compareLessonID > data.compareLessonID)
            {
                _tempCompareLessonId = data.compareLessonID = CommonData.compareLessonID;
            }
            // UpdateWord merges the local words into the server list and collects the words to
            // upload into _tempLearnedWord.
            data.learnedWords.UpdateWord(CommonData.learnedWords, ref _tempLearnedWord);
            
            UpdateGotSprite(ref data.gotSprites);
            UpdateUnlockToolData(ref data.unlockToolDataLists);
            UpdateMapSceneSpriteLists(ref data.mapSceneSpriteLists);
            // Runs after both the got-sprite list and the map-sprite list are merged, so it fills
            // the map from the combined set.
            CheckMapSprites(data.mapSceneSpriteLists, data.gotSprites);
            UpdateBuildingData(ref data.buildingDataLists);
            UpdateRoleSuitData(ref data.roleSuits);
            UpdateCertificatesData(ref data.certificates);

            // The merged server object becomes the local record, so any list swapped in by
            // reference below is shared with it.
            _storageCommonData = data;
            Save();

            // Runs after Save, so it overrides the change time Save may have set. When local held
            // data the server lacked, the server hash is set to 0 instead of taken from the
            // server, because the merged record no longer matches it.
            if (CheckIsSend())
            {
                LocalChangeTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
                serverHash = 0;
            }
            else
            {
                LocalChangeTime = (int)serverChangeTime;
                // If hashValue does not parse, TryParse leaves serverHash at 0.
                int.TryParse(hashValue, out serverHash);
            }

            // Rebuilds the skip lists from the merged skip words and moves the current lesson past
            // a skipped one.
            CheckSkipCourse(true);
        }

        public List<string> RoleSuits
        {
            get { return CommonData.roleSuits; }
        }

        public List<Certificate> Certificates
        {
            get { return CommonData.certificates; }
        }

        public List<HomelandToolData> UnlockToolDatas
        {
            get { return CommonData.unlockToolDataLists; }
        }

        public List<string> MapSceneSprites
        {
            get { return CommonData.mapSceneSpriteLists; }
        }


        public List<HomelandBuildData> BuildingDatas
        {
            get { return CommonData.buildingDataLists; }
        }

        public List<CommonSpriteInfo> GotSprites
        {
            get { return CommonData.gotSprites; }
        }

        public bool HasGotSprite(string spriteId)
        {
            if (GotSprites != null)
            {
                for (int i = 0; i < GotSprites.Count;  i++)
                {
                    if (GotSprites[i].spriteID == spriteId) { return true; }
                }
            }

            return false;
        }

        public CommonSpriteInfo GetSprite(string id)
        {
            if (GotSprites != null)
            {
                for (int i = 0; i < GotSprites.Count; i++)
                {
                    if (GotSprites[i].spriteID == id) { return GotSprites[i]; }
                }
            }

            return null;
        }

        public List<string> GetAllSprite()
        {
            List<string> spriteIdList = new List<string>();
            for (int i = 0; i < GotSprites.Count; i++)
            {
                spriteIdList.Add(GotSprites[i].spriteID);
            }
            return spriteIdList;
        }
        /// <summary>
        /// Read-only variant of GetNewGetSprites. Flags, buffers and the save state are left
        /// untouched.
        /// </summary>
        public List<string> OnlyGetNewGetSprites()
        {
            List<string> spriteIdList = new List<string>();
            for (int i = 0; i < GotSprites.Count; i++)
            {
                if (GotSprites[i].isNewGet)
                {
                    var id = GotSprites[i].spriteID;

                    if (id != "BO02" && !MapSceneSprites.Contains(id))
                        spriteIdList.Add(id);
                }
            }
            return spriteIdList;
        }

        /// <summary>
        /// Clears the new flag on each new sprite and buffers it for upload, then saves. Sprites
        /// already on the map and the BO02 id are left out of the result.
        /// </summary>
        public List<string> GetNewGetSprites()
        {
            List<string> spriteIdList = new List<string>();
            for (int i = 0; i < GotSprites.Count; i++)
            {
                if (GotSprites[i].isNewGet)
                {
                    GotSprites[i].isNewGet = false;
                    var id = GotSprites[i].spriteID;

                    if (id != "BO02" && !MapSceneSprites.Contains(id))
                        spriteIdList.Add(id);

                    AddTempSprite(GotSprites[i]);
                }
            }
            
            //巡游解锁新精灵map,某些配置表表现依赖这个值
            newSpriteForMap.Clear();
            Save();
            return spriteIdList;
        }

        /// <summary>
        /// Same flag reset as GetNewGetSprites, but without saving.
        /// </summary>
        public void SetAllSpriteUnNew()
        {
            for (int i = 0; i < GotSprites.Count; i++)
            {
                if (GotSprites[i].isNewGet)
                {
                    GotSprites[i].isNewGet = false;
                    AddTempSprite(GotSprites[i]);
                }
            }

            newSpriteForMap.Clear();

        }

        /// <summary>
        /// Ignores empty and duplicate ids. The sprite is also queued for upload and for the map
        /// list.
        /// </summary>
        public void AddSprite(string spriteID, bool isSave = false)
        {
            if (string.IsNullOrEmpty(spriteID)) { return; }

            if (GotSprites.Exists(x => x.spriteID == spriteID)) { return; }
            
            if (Sys.Info.IsDebugBuild)
            {
                Log.Info("-- 新解锁精灵 +" + spriteID, Color.yellow);
            }

            var info = new CommonSpriteInfo(spriteID, 1f, true);
            GotSprites.Add(info);
            _tempGotSprite.Add(info);

            newSpriteForMap.Add(info.spriteID);
            
            if (isSave) { Save(); }
        }
        
        /// <summary>
        /// The default sprite is always buffered for upload and saved, even when it is already
        /// owned.
        /// </summary>
        public void AddDefaultSprite()
        {
            var info = new CommonSpriteInfo("S00");
            if (!GotSprites.Exists(x => x.spriteID == "S00"))
            {
                GotSprites.Add(info);
            }
            _tempGotSprite.Add(info);
            
            Save();
        }

        /// <summary>
        /// Keeps one buffered entry per sprite id, with the latest entry winning.
        /// </summary>
        private void AddTempSprite(CommonSpriteInfo info)
        {
            int index = TempContainSprite(info.spriteID);
            if (index < 0)
            {
                _tempGotSprite.Add(info);
            }
            else
            {
                _tempGotSprite[index] = info;
            }
        }

        private int TempContainSprite(string id)
        {
            for (int i = 0; i < _tempGotSprite.Count;  i++)
            {
                if (_tempGotSprite[i].spriteID == id) { return i; }
            }
            return -1;
        }

        /// <summary>
        /// No duplicate check and no save. Callers handle both.
        /// </summary>
        public void AddBuild(HomelandBuildData data)
        {
            CommonData.buildingDataLists.Add(data);
            _tempBuildData.Add(data);
        }

        /// <summary>
        /// Keeps one buffered entry per building type.
        /// </summary>
        public void AddTempBuildData(HomelandBuildData data)
        {
            for (int i = 0; i < _tempBuildData.Count;  i++)
            {
                if(_tempBuildData[i].type == data.type)
                {
                    _tempBuildData[i] = data;
                    return;
                }
            }
            _tempBuildData.Add(data);
        }

        public void AddToolData(HomelandToolData data)
        {
            CommonData.unlockToolDataLists.Add(data);
            _tempToolData.Add(data);
        }

        public bool CheckIsGotTool(HlToolDes toolDes)
        {
            for (int i = 0; i < UnlockToolDatas.Count; i++)
            {
                if (UnlockToolDatas[i].toolEnum == toolDes) { return true; }
            }
            return false;
        }
    
        /// <summary>
        /// Keeps one buffered entry per toolEnum/toolType pair.
        /// </summary>
        public void AddTempToolData(HomelandToolData data)
        {
            for (int i = 0; i < _tempToolData.Count; i++)
            {
                if (_tempToolData[i].toolEnum == data.toolEnum && _tempToolData[i].toolType == data.toolType)
                {
                    _tempToolData[i] = data;
                    return;
                }
            }
            _tempToolData.Add(data);
        }

        /// <summary>
        /// Never below 1, even when the stored lesson id is 0.
        /// </summary>
        public int CurrentLessonId
        {
            get
            {
                if (CommonData.currentLessonID > 0)
                    return CommonData.currentLessonID;

                return 1;
            }
        }

        public bool IsReplay
        {
            get { return CommonData.isReplay == 1 || _babyInfoProxy.IsReplay; }
        }

        /// <summary>
        /// Only finishing the current lesson advances progress. Finishing an earlier lesson changes
        /// nothing.
        /// </summary>
        public void FinishLesson(int lesson, bool isSave = true)
        {
            if (lesson == CurrentLessonId)
            {
                ChangeLessonId(lesson + 1);
                if (isSave) { Save(); }
            }
        }
        /// <summary>
        /// Progress setters only raise values, never lower them.
        /// </summary>
        public void SetOldCurrentCheckpoint(int checkpoint)
        {
            if (checkpoint > CommonData.currentLearnCheckpoint)
            {
                CommonData.currentLearnCheckpoint = checkpoint;
                _tempCheckpoint = checkpoint;
                Save();
            }
        }

        public void SetLessonId(int lesssonId, bool isSave = true)
        {
            if (lesssonId > CommonData.currentLessonID)
            {
                CommonData.currentLessonID = lesssonId;
                _tempLessonId = lesssonId;
                if (isSave) Save();
            }

        }

        public void SetCompareLessonId(int lesssonId, bool isSave)
        {
            if (lesssonId > CommonData.compareLessonID)
            {
                CommonData.compareLessonID = lesssonId;
                _tempCompareLessonId = lesssonId;
                if (isSave) Save();
            }

        }

        /// <summary>
        /// Sets the current lesson to lessonId + 1 without saving. It then recurses while the next
        /// lesson is a skip course whose test conditions hold. The lesson can end at maxLesson + 1,
        /// because a call with lessonId above maxLesson returns before changing anything.
        /// </summary>
        public void ChangeLessonIdByMidTest(int lessonId)
        {
            var isSkipNext = false;
            var commonProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            if(lessonId > commonProxy.maxLesson) { return; }

            if (SkipCourseList != null && SkipCourseList.Contains(lessonId  + 1)) 
            {
                var gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
                
                if (commonProxy.CheckIsUnitTest(lessonId))
                {
                    if (!commonProxy.CheckIsChapterFinishUnitTest(lessonId) && gameProxy.IsPassBeforeTestingCheckpoint(lessonId))
                    {
                        isSkipNext = true;
                    }
                }
                else
                {
                    isSkipNext = true;
                }
            }
            CommonData.currentLessonID = lessonId  + 1;
            _tempLessonId = lessonId  + 1;
            
            if (isSkipNext)
            {
                ChangeLessonIdByMidTest(lessonId + 1);
            }
        }
        
        public void CheckLastMapData()
        {
            var config = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            StorageGameDataProxy gameDataProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
            //最后一个章节的判定 需要在这里做 跳课最后一堂课 导致小游戏不会判定关 bug
            if (IsSkipMap(config.maxChapter) && !gameDataProxy.GameData.unlockBenBenMap.Contains(config.maxChapter - 1))
            {
                // Fires only once, because the unlock of maxChapter - 1 is recorded and checked
                // above.
                gameDataProxy.GameData.learnedState = 2;
                gameDataProxy.AddUnlockBenBenMap(config.maxChapter - 1);
                SendNotification("nativeloginmanagercmds_check_send_game_data");
            }
        }

        /// <summary>
        /// Sets the lesson unconditionally, even lower than before, unlike SetLessonId. It recurses
        /// past each skipped lesson, and once past maxLesson it runs the last-chapter check. For
        /// example, with maxLesson 10 and lesson 10 skipped, ChangeLessonId(10) ends at 11 and
        /// calls CheckLastMapData.
        /// </summary>
        public void ChangeLessonId(int lesssonId)
        {
            CommonData.currentLessonID = lesssonId;
            _tempLessonId = lesssonId;

            var commonProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            if (lesssonId > commonProxy.maxLesson)
            {
                CheckLastMapData();
                return;
            }

            if (SkipCourseList != null && SkipCourseList.Contains(lesssonId )) 
            {
                var gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
                
                // The test check is made on the lesson before the skipped one, matching the
                // lessonId/lessonId + 1 pairing in ChangeLessonIdByMidTest.
                if (commonProxy.CheckIsUnitTest(lesssonId - 1))
                {
                    if (gameProxy.IsPassBeforeTestingCheckpoint(lesssonId - 1))
                    {
                        ChangeLessonId(lesssonId  + 1);
                    }
                }
                else
                {
                    ChangeLessonId(lesssonId  + 1);
                }               
            }
        }

        public void SetReplayGame()
        {
            // Only the first call sets and saves the flag.
            if (IsReplay) { return; }
            CommonData.isReplay = 1;
            _tempIsReplay = 1;
            Save();
        }

        /// <summary>
        /// Returns the last table entry, in table order, that the player owns. It falls back to the
        /// default suit id when none is owned.
        /// </summary>
        public string GetRolesuitDate()
        {
            var roleSuitsList = Hotfix.Table.Finder.All<Hotfix.ChineseCharacter.Table.RoleSuits>();
            var suit = "日常";
            if (RoleSuits.Count > 0)
            {
                for (int i = 0; i < roleSuitsList.Count; i++)
                {
                    if (RoleSuits.Contains(roleSuitsList[i].ID))
                    {
                        suit = roleSuitsList[i].ID;
                    }
                }
            }
            return suit;
        }

        public void SetRolesuitDate(string suitId)
        {
            if (!RoleSuits.Contains(suitId))
            {
                RoleSuits.Add(suitId);
                _tempRolesuit.Add(suitId);
                Save();
            }
        }

        /// <summary>
        /// Ids are zero-padded to three digits, so type 7 becomes "007". A missing certificate
        /// returns false with default(DateTime).
        /// </summary>
        public (bool, DateTime) GetAwardDate(int type)
        {
            var id = type.ToString("000"); 
            for (int i = 0; i < Certificates.Count; i++)
            {
                if (Certificates[i].certificateID == id)
                {
                    return (true, ChineseCharacterUtility.ConvertTimeStampToDataTime(Certificates[i].getTime));
                }
            }

            return (false, new DateTime());
        }

        public void SetAwardDate(int type, DateTime date)
        {
            int dateInt = ChineseCharacterUtility.ConvertDateTimeInt(date);
            var id = type.ToString("000");
            if(Certificates.Count > 0)
            {
                // The loop runs backwards so that RemoveAt does not skip entries. This leaves
                // exactly one certificate per id after the add.
                for (int i = Certificates.Count - 1; i >= 0; i--)
                {
                    if (Certificates[i].certificateID == id)
                    {
                        Certificates.RemoveAt(i);
                    }
                }
            }
            Certificate certificate = new Certificate(id, dateInt);
            Certificates.Add(certificate);
            _tempCertificates.Add(certificate);
            
            Save();
        }

        //判断本地数据在服务器数据上提交有新数据 会影响记录的 hashValue
        public bool CheckIsSend()
        {
            // A temp value counts as pending when it is at least the stored value. Since RestTemp
            // sets temps to 0, a stored value of 0 also counts. These conditions must stay in step
            // with the field checks in GetTempDic.
            if(_tempLessonId >= CommonData.currentLessonID
                || _tempCheckpoint >= CommonData.currentLearnCheckpoint
                || _tempCompareLessonId >= CommonData.compareLessonID
                || _tempLearnedWord?.words?.Count > 0
                || _tempGotSprite?.Count > 0
                || _tempToolData?.Count > 0
                || _tempMapSprites?.Count > 0
                || _tempBuildData?.Count > 0
                || _tempCertificates?.Count > 0
                || _tempRolesuit?.Count > 0
                || _tempIsReplay == 1)
            {
                return true;
            }

            return false;
        }

        public Dictionary<string, object> GetTempDic()
        {
            if (isSendFail)
            {
                isSendFail = false;
                // After a failed send, the whole record is returned instead of a patch. The flag
                // is cleared on this read.
                return Babybus.Uno.BBJson.Deserialize(this.SerializeString()).AsDictionary() as Dictionary<string, object>;
            }
            // The dictionary holds references to the temp lists, not copies. Anything added before
            // RestTemp shows up in it.
            Dictionary<string, object> tempDic = new Dictionary<string, object>();
            
            //判断值是否需要上传
            if (_tempLessonId >= CommonData.currentLessonID)
                tempDic["currentLessonID"] = _tempLessonId;
            if (_tempCheckpoint >= CommonData.currentLearnCheckpoint)
                tempDic["currentLearnCheckpoint"] = _tempCheckpoint;
            if (_tempCompareLessonId >= CommonData.compareLessonID)
                tempDic["compareLessonID"] = _tempCompareLessonId;
            if(_tempLearnedWord?.words?.Count > 0)
                tempDic["learnedWords"] = _tempLearnedWord;
            if (_tempGotSprite?.Count > 0)
                tempDic["gotSprites"] = _tempGotSprite;
            if(_tempToolData?.Count > 0)
                tempDic["unlockToolDataLists"] = _tempToolData;
            if (_tempMapSprites.Count > 0)
                tempDic["mapSceneSpriteLists"] = _tempMapSprites;
            if(_tempBuildData?.Count > 0)
                tempDic["buildingDataLists"] = _tempBuildData;
            if (_tempCertificates?.Count > 0)
                tempDic["certificates"] = _tempCertificates;
            if(_tempRolesuit?.Count > 0)
                tempDic["roleSuits"] = _tempRolesuit;
            if(_tempIsReplay == 1)
                tempDic["isReplay"] = 1;
        
            // Null means nothing is pending.
            if (tempDic.Keys.Count == 0) { return null; }

            //发消息需要发送当前的课程和进度
            if (!tempDic.ContainsKey("currentLearnCheckpoint"))
                tempDic["currentLearnCheckpoint"] = CommonData.currentLearnCheckpoint;
            if (!tempDic.ContainsKey("currentLessonID"))
                tempDic["currentLessonID"] = CommonData.currentLessonID;

            return tempDic;
        }

        /// <summary>
        /// Fresh instances are used instead of Clear(), so a dictionary already returned by
        /// GetTempDic keeps its lists.
        /// </summary>
        public void RestTemp()
        {
            _tempCheckpoint = 0;
            _tempLearnedWord = new LearnedWordList();
            _tempGotSprite = new List<CommonSpriteInfo>();
            _tempToolData = new List<HomelandToolData>();
            _tempMapSprites = new List<string>();
            _tempBuildData = new List<HomelandBuildData>();
            _tempCertificates = new List<Certificate>();
            _tempRolesuit = new List<string>();
            _tempIsReplay = 0;
            _tempLessonId = 0;
            _tempCompareLessonId = 0;
            isSendFail = false;
        }

        private void UpdateGotSprite(ref List<CommonSpriteInfo> serverGotSprite)
        {
            // A server list with exactly one entry is replaced wholesale by the local list when
            // the local list holds more than one. Otherwise the server list is kept as is.
            if(serverGotSprite.Count == 1)
            {
                if(GotSprites?.Count > 1)
                {
                    serverGotSprite = GotSprites;
                    _tempGotSprite = new List<CommonSpriteInfo>(GotSprites);
                }
                return;
            }

            // The count is read once. For each sprite, the local entry goes into the buffer when
            // it is new to the server or when UpdateInfo reports a change.
            int count = GotSprites.Count;
            for (int i = 0; i < count; i++)
            {
                if (!serverGotSprite.Exists(x => x.spriteID == GotSprites[i].spriteID))
                {
                    serverGotSprite.Add(GotSprites[i]);
                    _tempGotSprite.Add(GotSprites[i]);
                }
                else
                {
                    var info = serverGotSprite.Find(x => x.spriteID == GotSprites[i].spriteID);
                    if (info != null)
                    {
                        var isUpdate = info.UpdateInfo(GotSprites[i]);
                        if (isUpdate) { _tempGotSprite.Add(GotSprites[i]); }
                    }
                }
            }
        }

        private void UpdateUnlockToolData(ref List<HomelandToolData> serverToolList)
        {
            // An empty server list takes the local list by reference, and all of it is marked for
            // upload.
            if (serverToolList.Count == 0)
            {
                if (UnlockToolDatas?.Count > 0)
                {
                    serverToolList = UnlockToolDatas;
                    _tempToolData = new List<HomelandToolData>(UnlockToolDatas);
                }
                return;
            }

            int count = UnlockToolDatas.Count;
            for (int i = 0; i < count; i++)
            {
                if (!serverToolList.Exists(x => x.toolType == UnlockToolDatas[i].toolType && x.toolEnum == UnlockToolDatas[i].toolEnum))
                {
                    serverToolList.Add(UnlockToolDatas[i]);
                    _tempToolData.Add(UnlockToolDatas[i]);
                }
                else
                {
                    var info = serverToolList.Find(x => x.toolType == UnlockToolDatas[i].toolType && x.toolEnum == UnlockToolDatas[i].toolEnum);
                    if(info != null)
                    {
                        var isUpdate = info.UpdateData(UnlockToolDatas[i]);
                        if (isUpdate) { _tempToolData.Add(info); }
                    }
                }
            }
        }

        private void UpdateMapSceneSpriteLists(ref List<string> serverSpriteList)
        {
            if (serverSpriteList.Count == 0)
            {
                if (MapSceneSprites?.Count > 0)
                {
                    serverSpriteList = MapSceneSprites;
                    _tempMapSprites = new List<string>(MapSceneSprites);
                }
                return;
            }

            // Map sprites are capped at 12. Merging stops as soon as the server list reaches that
            // size, so local entries after that point are dropped.
            if (serverSpriteList.Count >= 12) { return; }

            for (int i = 0; i < MapSceneSprites.Count; i++)
            {
                if (!serverSpriteList.Contains(MapSceneSprites[i]))
                {
                    serverSpriteList.Add(MapSceneSprites[i]);
                    _tempMapSprites.Add(MapSceneSprites[i]);
                }
                if(serverSpriteList.Count >= 12) { return; }
            }
        }

        private void CheckMapSprites(List<string> mapSpriteList, List<CommonSpriteInfo> gotSprites)
        {
            // Fills the map from got sprites up to 8 entries. For example, with 3 on the map and 6
            // got sprites, the 3 missing ones are added. Nothing is added when the map already has
            // 8, or has as many entries as there are got sprites.
            if(mapSpriteList.Count >= 8 || mapSpriteList.Count >= gotSprites.Count) { return; }
            
            for (int i = 0; i < gotSprites.Count;  i++)
            {
                if (!mapSpriteList.Contains(gotSprites[i].spriteID))
                {
                    mapSpriteList.Add(gotSprites[i].spriteID);
                    _tempMapSprites.Add(gotSprites[i].spriteID);
                    if(mapSpriteList.Count >= 8) { return; }
                } 
            }
        }



        private void UpdateBuildingData(ref List<HomelandBuildData> serverBuildList)
        {
            for (int i = 0; i < BuildingDatas.Count; i++)
            {
                if (!serverBuildList.Exists(x => x.type == BuildingDatas[i].type))
                {
                    serverBuildList.Add(BuildingDatas[i]);
                    _tempBuildData.Add(BuildingDatas[i]);
                }
                else
                {
                    var info = serverBuildList.Find(x => x.type == BuildingDatas[i].type);
                    if(info != null)
                    {
                        var isUpdate = info.UpdateBuildData(BuildingDatas[i]);
                        if(isUpdate) { _tempBuildData.Add(info); }
                    }
                }
            }
        }

        private void UpdateCertificatesData(ref List<Certificate> serverCertificate)
        {
            // A null server list means the server has none, so the local list is taken by
            // reference and uploaded whole.
            if(serverCertificate == null)
            {
                serverCertificate = Certificates;
                _tempCertificates = new List<Certificate>(Certificates);
                return;
            }
            
            int count = Certificates.Count;
            for (int i = 0; i < count; i++)
            {
                if (!serverCertificate.Exists(x => x.certificateID == Certificates[i].certificateID))
                {
                    serverCertificate.Add(Certificates[i]);
                    _tempCertificates.Add(Certificates[i]);
                }
            }
        }

        private void UpdateRoleSuitData(ref List<string> roleSuitList)
        {
            if (roleSuitList == null)
            {
                roleSuitList = RoleSuits;
                _tempRolesuit = new List<string>(RoleSuits);
                return;
            }

            int count = RoleSuits.Count;
            for (int i = 0; i < count; i++)
            {
                if (!roleSuitList.Exists(x => x == RoleSuits[i]))
                {
                    roleSuitList.Add(RoleSuits[i]);
                    _tempRolesuit.Add(RoleSuits[i]);
                }
            }
        }

        #region 跳课逻辑
        public List<string> SkipWordsList
        {
            get { return CommonData.skipWordList; }
        }

        public List<int> SkipCourseList
        {
            get { return _skipCourse; }
        }


        public void ClearSkipCourse()
        {
            _skipCourse.Clear();
            _skipDic.Clear();
        }

        /// <summary>
        /// A lesson becomes a skip course when its count of skip words equals its word count. With
        /// isChangeCourse, the current lesson is also advanced. The jump is reported as a map-state
        /// event, for example 3 when lesson 5 becomes 8.
        /// </summary>
        public void CheckSkipCourse(bool isChangeCourse = false)
        {
            if(SkipWordsList == null || SkipWordsList.Count == 0)
            {
                _skipCourse.Clear();
                return;
            }
            
            _skipCourse.Clear();
            _skipDic.Clear();

            
            for (int i = 0; i < SkipWordsList.Count; i++)
            {
                var wordLibrary = Hotfix.Table.Finder.Get<Hotfix.ChineseCharacter.Table.WordLibrary>(SkipWordsList[i]);
                var lessonId = wordLibrary.GetLessonId(wordLibrary.Lesson);
                if (_skipDic.ContainsKey(lessonId))
                {
                    _skipDic[lessonId].Add(SkipWordsList[i]);
                }
                else
                {
                    _skipDic[lessonId] = new List<string>() { SkipWordsList[i] };
                }
            }

            var tableProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            List<int> keys = new List<int>(_skipDic.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                var ws = tableProxy.GetLesson(keys[i]);
                if(_skipDic[keys[i]].Count == ws.Words.Length)
                {
                    _skipCourse.Add(keys[i]);
                }
            }

            if (!isChangeCourse) { return; }
            
            int current = CommonData.currentLessonID;
            CheckCurLessonSkip();
            current = CommonData.currentLessonID - current;
            if (current <= 0) { return;  }
            
            var sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));
            sharjahProxy?.SendMapState($"跳课:{current}-{CommonData.currentLessonID}");
        }

        /// <summary>
        /// Advances only when the current lesson is skipped, not beyond maxLesson, and its pre-test
        /// is finished. The last entered checkpoint is then cleared.
        /// </summary>
        public void CheckCurLessonSkip()
        {
            if (SkipCourseList.Contains(CurrentLessonId) && CurrentLessonId <= AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").maxLesson)
            {
                var gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
                if (gameProxy.CheckIsFinishedBeforeTesting(CurrentLessonId))
                {
                    ChangeLessonId(CurrentLessonId + 1);
                    gameProxy.SetLastEnterCheckpoint(null);
                }
            }
        }
        
        public bool IsSkipWord(string word)
        {
            if (string.IsNullOrEmpty(word)) { return false;  }

            return SkipWordsList.Contains(word);
        }

        public bool IsSkipCourse(int checkpoint)
        {
            if (SkipCourseList == null) { return false; }

            return SkipCourseList.Contains(checkpoint);
        }
        
        /// <summary>
        /// True only when every checkpoint in the chapter is a skip course. An empty range (min
        /// above max) gives false.
        /// </summary>
        public bool IsSkipMap(int mapId)
        {
            bool r = false;
            var configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            var minCheckpoint = configProxy.GetChapterMinCheckpoint(mapId);
            var maxCheckpoint = configProxy.GetChapterMaxCheckpoint(mapId);
            for (int i = minCheckpoint; i <= maxCheckpoint; i++)
            {
                r = IsSkipCourse(i);
                if (!r) { return false;  }
            }

            return r;
        }
        #endregion

        #region 已学字

        /// <summary>
        /// Returns a copy, so changes to the result do not reach the stored list.
        /// </summary>
        public List<string> LearnedWords
        {
            get
            {
                SetLearnedWordList();
                return new List<string>(CommonData.learnedWords.words);
            }
        }

        public bool IsLearnedWord(string word)
        {
            if (string.IsNullOrEmpty(word)) return false;

            return LearnedWords.Contains(word);
        }

        /// <summary>
        /// Reads the stored list directly, without the backfill, so the result can differ from
        /// LearnedWords.Count until LearnedWords has been read once.
        /// </summary>
        public int GetLearnedWordsCount()
        {
            return CommonData.learnedWords.words.Count;
        }

        /// <summary>
        /// With isSaved, the word is saved and the game-data send is requested at once. Otherwise
        /// it waits for the next Save.
        /// </summary>
        public void AddLearnedWord(string word, bool isSaved = true)
        {
            if (string.IsNullOrEmpty(word) || CommonData.learnedWords.words.Contains(word))
            {
                return; 
            }
            CommonData.learnedWords.words.Add(word);
            AddTempLearnedWord(word);
            XPI.Log.Info($"+++++++++++已学字保存:{word}, 直接发送{isSaved}++++++++++++");
            if (isSaved)
            {
                Save();
                SendNotification("nativeloginmanagercmds_check_send_game_data");
            }

        }

        private void AddTempLearnedWord(string word)
        {
            if (_tempLearnedWord.words.Contains(word)) { return; }

            _tempLearnedWord.words.Add(word);
        }

        /// <summary>
        /// Fills the learned words once from the lesson table when the list is empty. It covers
        /// lessons 1 up to currentLearnCheckpoint - 1, so a checkpoint of 4 adds the words of
        /// lessons 1 to 3. hasSet is set even when words already exist, so the table is never read
        /// again.
        /// </summary>
        private void SetLearnedWordList()
        {
            LearnedWordList list = CommonData.learnedWords;
            if (list == null) { list = new LearnedWordList(); }
            
            if (list.hasSet) { return; }

            list.hasSet = true;
            
            if(list.words.Count > 0) { return; }

            var tableProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            
            for (int i = 1; i < CommonData.currentLearnCheckpoint; i++)
            {
                var words = tableProxy.GetLessonWords(i);
                for (int j = 0; j < words.Length; j++)
                {
                    if(!list.words.Contains(words[j]))
                    {
                        list.words.Add(words[j]);
                    }
                }
            }
            Save();
        }
        #endregion
    }
}
