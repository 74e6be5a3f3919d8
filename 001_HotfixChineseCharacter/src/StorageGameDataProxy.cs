/*
 * Keeps the per-user game save record in memory, loading it on first use from local storage or
 * creating and saving a new one, and writing it back only when the hash of its JSON changed. It
 * uses the config and common proxies for lesson limits and the current lesson. It exposes candy
 * count, dead sprites, gift, map-unlock, test-mode, game-type and skip-character state, plus a
 * derived check for having learned everything. Some mutators save at once, some only when asked,
 * and plain setters never save, leaving changes in memory until a later Save. StorageGameData and
 * the classes after it are the serialized shape, with constructors and CheckData keeping nested
 * records and lists non-null.
 */
using System;
using System.Collections.Generic;
using Babybus.Uno;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class StorageGameDataProxy : StorageDataBase
    {
        public new const string NAME = "StorageGameDataProxy";

        ConfigProxy _configProxy;
        StorageCommonDataProxy _commonDataProxy;

        private StorageGameData _gameData;

        /// <summary>
        /// First access loads the stored record or creates and saves a new one, so this never
        /// returns null.
        /// </summary>
        public StorageGameData GameData { get { CheckData(); return _gameData; } }

        /// <summary>
        /// Acts only while nothing is in memory: with no stored data it creates and saves a record
        /// through Init, otherwise it loads the stored one.
        /// </summary>
        public override void CheckData()
        {
            if (_gameData == null)
            {
                if (IsDataNull)
                {
                    Init();
                    return;
                }
                Load();
            }
        }

        #region 读取存档数据

        public override string SerializeString()
        {
            return BBJson.Serialize(_gameData);
        }

        /// <summary>
        /// Hashing the JSON text lets Save compare states without keeping a stored copy.
        /// </summary>
        public override int GetHashCode()
        {
            return SerializeString().GetHashCode();
        }

        /// <summary>
        /// Falls back to a new record on missing or mistyped data, repairs null fields, then
        /// records the hash so an unchanged record is not rewritten.
        /// </summary>
        protected override void Load()
        {
            _gameData = GetDataValue(typeof(StorageGameData), NAME) as StorageGameData ?? new StorageGameData();
            _gameData.CheckData();
            localHash = GetHashCode();
        }

        /// <summary>
        /// Writing only when the hash differs makes repeated calls cheap; a write also stores the
        /// new hash, the current lesson and the change time.
        /// </summary>
        public override void Save()
        {
            CheckData();
            int newHash = GetHashCode();
            if (newHash == localHash)
            {
                return;
            }

            SetDataValue(typeof(StorageGameData), NAME, _gameData);
            localHash = newHash;
            localCheckpoint = _commonDataProxy.CurrentLessonId;
            LocalChangeTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
        }
        #endregion
        
        public StorageGameDataProxy() : base(NAME)
        {
        }

        /// <summary>
        /// The two proxies are fetched before base registration runs; Save, IsLockMap and
        /// IsLearnAll read them.
        /// </summary>
        protected override void OnRegistered()
        {
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            base.OnRegistered();
            SetStorageDataInfo(GameDataType.gamedata);
        }

        public void Init()
        {
            InitDataSave(true);
        }

        protected override void InitData(bool isSave)
        {
            _gameData = new StorageGameData();
            if (isSave)
            {
                Save();
            }
        }

        protected override void ClearData()
        {
            _gameData = null;
        }

        /// <summary>
        /// 从服务器获取的数据更新,只有启动时才会用到
        /// </summary>
        public void UpdateData(BabyGameDataResult.ServerGameDataStr dataResult)
        {
            // Loading first ensures a record exists even when the server data is empty and the
            // method returns early.
            CheckData();
            if (dataResult == null || string.IsNullOrEmpty(dataResult.GameDataStr))
            {
                return;
            }
            // Bad or mistyped JSON becomes a new record rather than null, and CheckData fills
            // missing fields.
            _gameData = BBJson.Deserialize(dataResult.GameDataStr)?.To(typeof(StorageGameData)) as StorageGameData ??
                  new StorageGameData();
            _gameData.CheckData();
            Save();
            // Runs after Save so the server's change time replaces the local one; a non-numeric
            // HashValue leaves serverHash at 0.
            LocalChangeTime = (int)serverChangeTime;
            int.TryParse(dataResult.HashValue, out serverHash);
        }
        
        /// <summary>
        /// 用户额度
        /// </summary>
        public UserUsedData UsedData => GameData.userData;

        #region 精灵糖果
        /// <summary>
        /// A negative stored count is reset to 0 in memory on read, without saving.
        /// </summary>
        public int SpriteBall
        {
            get
            {
                if(GameData.spriteBall < 0)
                {
                    GameData.spriteBall = 0;
                }
                return GameData.spriteBall;
            }
        }

        /// <summary>
        /// Adds without a floor, so a negative amount can take the count below zero until a later
        /// read or reduction clamps it; saves only when isSave is true.
        /// </summary>
        public void AddSpriteBall(int flower, bool isSave = false)
        {
            GameData.spriteBall += flower;
            if (isSave)
            {
                Save();
            }
        
        }

        /// <summary>
        /// Clamps at zero and never saves: 3 minus 5 stores 0.
        /// </summary>
        public void ReduceSpriteBall(int flower)
        {
            GameData.spriteBall -= flower;
            if (GameData.spriteBall < 0)
            {
                GameData.spriteBall = 0;
            }
        }
        #endregion

        #region 精灵存储
        /// <summary>
        /// Relies on deathSprites being non-null, which the constructor and CheckData ensure.
        /// </summary>
        public int DeathSpriteCount => GameData.deathSprites.Count;

        /// <summary>
        /// 检查某个精灵是否死亡
        /// </summary>
        public bool CheckSpriteIsDeath(string spriteID)
        {
            // A null list counts as no dead sprites.
            if (GameData.deathSprites == null)
            {
                return false;
            }

            return GameData.deathSprites.Contains(spriteID);
        }
        #endregion

        /// <summary>
        /// 已经显示的礼物对应关卡
        /// </summary>
        public int LastShowGiftCheckpoint
        {
            get
            {
                return GameData.lastShowGiftCheckpoint;
            }
            set
            {
                // Saves only when the value actually changes.
                if(GameData.lastShowGiftCheckpoint != value)
                {
                    GameData.lastShowGiftCheckpoint = value;
                    Save();
                }
            }
        }
        /// <summary>
        /// 解锁本本地图
        /// </summary>
        public void AddUnlockBenBenMap(int mapIndex, bool isSave = true)
        {
            // A map already unlocked is neither added again nor saved.
            if (!GameData.unlockBenBenMap.Contains(mapIndex))
            {
                GameData.unlockBenBenMap.Add(mapIndex);

                if (isSave)
                {
                    Save();
                }
            }
        }

        /// <summary>
        /// 锁住地图
        /// </summary>
        public bool IsLockMap(int mapIndex)
        {
            // 测试入口时，默认解锁
            if (mapIndex < 0)
            {
                // A negative index always reports the map as unlocked.
                return false;
            }

            // 控制显示解锁界面
            // 最后一课解锁最后一个地图
            int lesson = _configProxy.GetChapterMaxCheckpoint(mapIndex + 1);
            // Map indices start at 0 and chapters at 1, hence mapIndex + 1. A lock is reported
            // only when the current lesson is exactly one past the chapter's last checkpoint (if
            // that returns 30, only lesson 31 qualifies), the map is not yet unlocked, the chapter
            // is not skipped and IsLearnAll is false.
            if (_commonDataProxy.CurrentLessonId != lesson + 1)
            {
                return false;
            }

            if (GameData.unlockBenBenMap.Contains(mapIndex))
            {
                return false;
            }

            if (_commonDataProxy.IsSkipMap(mapIndex + 1))
            {
                return false;
            }

            return !IsLearnAll;
        }
        
        /// <summary>
        /// 是否学完所有内容
        /// </summary>
        public bool IsLearnAll
        {
            get
            {
                // A stored 0 is first resolved from the unlocked maps. State 2 counts as finished
                // only while the current lesson is past the configured maximum; otherwise it is
                // lowered to 1 in memory and false is returned. Example: state 2 with the current
                // lesson equal to maxLesson gives state 1 and false.
                if (GameData.learnedState == 0)
                {
                    GameData.CheckLearnState();
                }

                if (GameData.learnedState != 2)
                {
                    return false;
                }

                if (_commonDataProxy.CurrentLessonId <= _configProxy.maxLesson)
                {
                    GameData.learnedState = 1;
                }

                return GameData.learnedState == 2;
            }
        }
        
        /// <summary>
        /// 是否复原精灵结束
        /// </summary>
        public bool IsRecoverSpriteFinished
        {
            get
            {
                return GameData.isRecoverSpriteFinished;
            }
            set
            {
                // Like the other plain setters below, this changes memory only; a later Save
                // persists it.
                GameData.isRecoverSpriteFinished = value;
            }
        }

        public int LastChoseNervousType
        {
            get
            {
                return GameData.lastChoseNervousType;
            }
            set
            {
                GameData.lastChoseNervousType = value;
            }
        }

        public bool IsUnitTestingFinished
        {
            get
            {
                return GameData.isUnitTestingFinished;
            }
            set
            {
                GameData.isUnitTestingFinished = value;
            }
        }
        
        public PlaySaveData UnitTestingPlaySaveData
        {
            get
            {
                return GameData.unitTestingPlaySaveData;
            }
            set
            {
                GameData.unitTestingPlaySaveData = value;
            }
        }

        public void AddCompelteGameType(CheckpointGameType type)
        {
            // Recreates a null list and adds each type once, without saving.
            if (GameData.completeGameTypes == null)
            {
                GameData.completeGameTypes = new List<CheckpointGameType>();
            }
            if (!GameData.completeGameTypes.Contains(type))
            {
                GameData.completeGameTypes.Add(type);
            }
        }

        public bool CheckIsCompleteGameType(CheckpointGameType type)
        {
            if (GameData.completeGameTypes == null)
            {
                return false;
            }
            return GameData.completeGameTypes.Contains(type);
        }

        public void AddAllSkipCharacterData(string cha)
        {
            // Adds the character once and then calls Save, which writes only if the record
            // changed, so a duplicate causes no write.
            if (!GameData.allSkipCharacterList.Contains(cha))
            {
                GameData.allSkipCharacterList.Add(cha);
            }

            Save();
        }

        public void ClearAllSkipCharacterData()
        {
            // Empties the list and saves.
            GameData.allSkipCharacterList.Clear();
            Save();
        }

        /// <summary>
        /// Returns the live list, so caller edits change the record without saving.
        /// </summary>
        public List<string> AllSkipCharacterList => GameData.allSkipCharacterList;

        //堆石头的总关卡数
        public int AllSkipLessonCount
        {
            get { return GameData.allSkipLessonCount; }
            set { GameData.allSkipLessonCount = value; }
        }

        /// <summary>
        /// 是否当前版本学完前五关后学完过一次完整流程
        /// </summary>
        public bool HasStoryLearn
        {
            get
            {
                return GameData.hasStoryLearn;
            }
            set
            {
                // Saves on every set; Save skips the write when the value is unchanged.
                GameData.hasStoryLearn = value;
                Save();
            }
        }
    }

    #region 数据结构
    public class StorageGameData
    {
        /// <summary>
        /// 最后一次进入游戏的数据
        /// </summary>
        public EnterGameData lastEnterGameData;

        /// <summary>
        /// 已经显示过，以后不再显示的礼物
        /// </summary>
        public bool hasShowPlayMapGift;

        /// <summary>
        /// 训练数据
        /// </summary>
        public SpriteRoomExerciseData roomExerciseData;
        /// <summary>
        /// 剧情战斗存储数据
        /// </summary>
        public PlotCombatStorageData plotCombatStorageData;

        public bool isFinishGuideRecognize;//是否完成引导识字
        public bool isFinishGuideRecognizeNewMode;

        /// <summary>
        /// 测试模式中间数据（默认为无数据）
        /// </summary>
        public PlaySaveData unitTestingPlaySaveData;

        /// <summary>
        ///  测试模式是否有完成的ID存储，完成小于等于该值的第2关（哇哦界面的卡片）
        /// </summary>
        public UnitTestingCheckpointCompletedId unitCompleteId;

        public List<int> showBenBenMap;
        public List<int> unlockBenBenMap;
        
        /// <summary>
        /// 初始为0,0：未知,1：未完成,2：完成状态
        /// </summary>
        public int learnedState;

        /// <summary>
        /// 通过课里经历过的玩法
        /// </summary>
        public List<CheckpointGameType> completeGameTypes;

        /// <summary>
        /// 已经死亡给予过签名的精灵ID
        /// </summary>
        public List<string> deathSprites;

        /// <summary>
        /// 糖果数
        /// </summary>
        public int spriteBall;

        public GiftData playerGiftData;

        /// <summary>
        /// 已经显示的礼物对应关卡
        /// </summary>
        public int lastShowGiftCheckpoint;

        /// <summary>
        /// 是否复原精灵结束
        /// </summary>
        public bool isRecoverSpriteFinished;

        /// <summary>
        /// 是否测试模式结束
        /// </summary>
        public bool isUnitTestingFinished;

        /// <summary>
        /// 最后选择的紧张类型-做新手引导需要
        /// </summary>
        public int lastChoseNervousType;

        /// <summary>
        /// 用户使用额度
        /// </summary>
        public UserUsedData userData;

        /// <summary>
        /// 当前堆石头模式中已经解锁的所有完成跳过的字列表
        /// </summary>
        public List<string> allSkipCharacterList;

        /// <summary>
        /// 堆石头模式中完成跳过关卡的总个数
        /// </summary>
        public int allSkipLessonCount;
        
        /// <summary>
        /// 是否学的过第五关
        /// </summary>
        public bool hasStoryLearn;

        /// <summary>
        /// Gives every nested record and list a fresh instance so a new record is usable at once;
        /// UserUsedData's constructor stamps the current time as the first entry time.
        /// </summary>
        public StorageGameData()
        {
            unitCompleteId = new UnitTestingCheckpointCompletedId();
            completeGameTypes = new List<CheckpointGameType>();
            plotCombatStorageData = new PlotCombatStorageData();
            deathSprites = new List<string>();
            showBenBenMap = new List<int>();
            unlockBenBenMap = new List<int>();

            spriteBall = 0;
            roomExerciseData = new SpriteRoomExerciseData();
            playerGiftData = new GiftData();
            lastEnterGameData = new EnterGameData();
            lastShowGiftCheckpoint = 0;

            hasShowPlayMapGift = false;

            userData = new UserUsedData();
            unitTestingPlaySaveData = new PlaySaveData();
            allSkipCharacterList = new List<string>();
            
            // 是否学的过第五关
            hasStoryLearn = false;
            
            learnedState = 0;
        }

        /// <summary>
        /// Repairs a deserialized record by replacing null members with fresh instances and leaving
        /// present values alone; a replacement userData is stamped with the current time.
        /// </summary>
        public void CheckData()
        {
            if (unitCompleteId == null)
            {
                unitCompleteId = new UnitTestingCheckpointCompletedId();
            }

            if (plotCombatStorageData == null)
            {
                plotCombatStorageData = new PlotCombatStorageData();
            }

            if (completeGameTypes == null)
            {
                completeGameTypes = new List<CheckpointGameType>();
            }

            if (deathSprites == null)
            {
                deathSprites = new List<string>();
            }

            if (showBenBenMap == null)
            {
                showBenBenMap = new List<int>();
            }

            if (unlockBenBenMap == null)
            {
                unlockBenBenMap = new List<int>();
            }

            if (roomExerciseData == null)
            {
                roomExerciseData = new SpriteRoomExerciseData();
            }

            if (playerGiftData == null)
            {
                playerGiftData = new GiftData();
            }

            if (lastEnterGameData == null)
            {
                lastEnterGameData = new EnterGameData();
            }
            
            if (userData == null)
            {
                userData = new UserUsedData();
            }

            if (allSkipCharacterList == null)
            {
                allSkipCharacterList = new List<string>();
            }
            // 检查状态机是否有数据，及解锁情况
            if (learnedState == 0 || unlockBenBenMap.Contains(40))
            {
                // Recomputing whenever map 40 is unlocked means a state lowered to 1 by IsLearnAll
                // becomes 2 again on the next load.
                CheckLearnState();
            }
        }

        // 检查学习状态
        public void CheckLearnState()
        {
            // Map 38, 39 or 40 in the unlocked list gives 2 and anything else gives 1, so after
            // this call learnedState is never 0.
            if (unlockBenBenMap.Contains(38) || unlockBenBenMap.Contains(39) || unlockBenBenMap.Contains(40))
            {
                learnedState = 2;
                return;
            }
            learnedState = 1;
        }
    }

    /// <summary>
    /// 测试模式最后一次完成的课的记录
    /// </summary>
    public class UnitTestingCheckpointCompletedId
    {
        // 新模型最后一课
        public int newModelCheckpoint;
        // 老模型最后一课
        public int oldModelCheckpoint;
        // 是第一次
        public bool isFirst;

        /// <summary>
        /// A new record starts with both checkpoints at 0 and isFirst true.
        /// </summary>
        public UnitTestingCheckpointCompletedId()
        {
            newModelCheckpoint = 0;
            oldModelCheckpoint = 0;
            isFirst = true;
        }
    }

    /// <summary>
    /// 剧情战斗存储数据
    /// </summary>
    public class PlotCombatStorageData
    {
        public int levelID;//等级，记录关卡
        public bool isGuid;//是否在引导期  通关之前都是引导期
        public bool isGuideBoss;//是否引导Boss
        public bool hasPlayerOpening;//是否播放玩家入场动画

        /// <summary>
        /// The level starts at 1 and every guide and opening flag starts false.
        /// </summary>
        public PlotCombatStorageData()
        {
            levelID = 1;
            isGuid = false;//设置为false可以开启新手引导动画
            isGuideBoss = false;
            hasPlayerOpening = false;
        }
    }

    /// <summary>
    /// 用来描述精灵房训练的数据类型
    /// </summary>
    public class SpriteRoomExerciseData
    {
        #region 还原会话数据
        /// <summary>
        /// 今日次数，时间戳，用于检测每天是否刷新
        /// </summary>
        public int todayTime;

        /// <summary>
        /// 训练设置
        /// </summary>
        public SpriteRoomSettingData settingData;
        /// <summary>
        /// 今日的题目类型（包括智能推荐和自己选需要存储）
        /// </summary>
        public RoomDailyQType dailyQType;
        /// <summary>
        /// 今日已经准备好的题目类型（自动选择的类型是随机8个，选择的类型是随机 全部 个）
        /// </summary>
        public List<TrainingItemType> dailyPreparedItems;
        /// <summary>
        /// 今日已经完成（自动选择的类型是随机8个，选择的类型是随机 全部 个）
        /// </summary>
        public List<TrainingItemType> dailyFinishedItems;
        /// <summary>
        /// 昨日没有完成的
        /// </summary>
        public List<TrainingItemType> dailyYesterdayItems;

        /// <summary>
        /// 最后一次做题记录的时间戳，用于UI显示通知灰点
        /// </summary>
        public int lastExerciseTime;
        /// <summary>
        /// 下一次可以做题的时间戳，用于UI显示通知灰点
        /// </summary>
        public int nextExerciseTime;
        #endregion

        #region 关卡考核
        /// <summary>
        /// 记录最后一次进入小关卡的信息
        /// </summary>
        public RoomStageTrainType lastStageTrainType;//最后一次进入的关卡类型
        public SceneType stageTrainSceneType;//最后一次进入的地图类型

        public int wrongReviewedCount; // 关卡考核错题复习次数

        #endregion

        /// <summary>
        /// Starts with zero timestamps and counts, empty item lists, 智能推荐 as the daily question
        /// type, and fixed starting stage and scene types.
        /// </summary>
        public SpriteRoomExerciseData()
        {
            todayTime = 0;
            settingData = new SpriteRoomSettingData();
            dailyQType = RoomDailyQType.智能推荐;
            dailyPreparedItems = new List<TrainingItemType>();
            dailyFinishedItems = new List<TrainingItemType>();
            dailyYesterdayItems = new List<TrainingItemType>();
            lastExerciseTime = 0;
            nextExerciseTime = 0;
            lastStageTrainType = RoomStageTrainType.找食物;
            stageTrainSceneType = SceneType.MagicPotion_ocean;

            wrongReviewedCount = 0;
        }
    }

    /// <summary>
    /// 训练数据设置
    /// </summary>
    public class SpriteRoomSettingData
    {
        public RoomDailyQType dailyQType;//每日训练类型
        public List<PlayType> dailyTrainTypes;//每日训练类型列表
        public RoomDailyRangeType dailyRangeType;//每日范围类型
        public RoomStageTimeType stageTimeType;//阶段性测试类型，自动考核的类型

        /// <summary>
        /// Defaults to 智能推荐, an empty train-type list, 最近2课 and 两周一测.
        /// </summary>
        public SpriteRoomSettingData()
        {
            dailyQType = RoomDailyQType.智能推荐;
            dailyTrainTypes = new List<PlayType>();
            dailyRangeType = RoomDailyRangeType.最近2课;
            stageTimeType = RoomStageTimeType.两周一测;
        }
    }

    public class GiftData
    {
        /// <summary>
        /// 二选一礼物随机玩法
        /// </summary>
        public List<GiftToolType> twiceGifts;

        /// <summary>
        /// 二选一礼物索引
        /// </summary>
        public int giftIndex;

        /// <summary>
        /// Starts with no gifts and index 0.
        /// </summary>
        public GiftData()
        {
            twiceGifts = new List<GiftToolType>();
            giftIndex = 0;
        }
    }

    /// <summary>
    /// With no constructor, both fields start at 0.
    /// </summary>
    public class EnterGameData
    {
        /// <summary>
        /// 最后进入游戏的时间戳，每日只存储一次
        /// </summary>
        public long lastEnterTime;
        /// <summary>
        /// 最后进入游戏时所在的关
        /// </summary>
        public int lastEnterCheckpoint;
    }

    /// <summary>
    /// 用户使用数据
    /// </summary>
    public class UserUsedData
    {
        /// <summary>
        /// 第一次进入时间
        /// </summary>
        public long firstEnterTimestamp;
        
        /// <summary>
        /// Every construction records the current time, including the replacement CheckData makes
        /// for a missing record.
        /// </summary>
        public UserUsedData()
        {
            firstEnterTimestamp = ChineseCharacterUtility.GetCurrentDateTimeInt();
        }
    }
    #endregion
    
}
