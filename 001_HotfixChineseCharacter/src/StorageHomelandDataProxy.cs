/*
 * Stores the homeland save data, meaning version, scene-entry flags, decoration name lists,
 * per-scene decorations, guide flags, mini-game scene data and a progress count, as one
 * StorageHomelandData object under the key NAME. Access goes through HomelandData, whose CheckData
 * loads the stored copy or creates and saves defaults on first use. Save writes only when the hash
 * of the serialized JSON has changed, then stamps the current lesson id and time. UpdateData
 * overwrites local data with a server payload, and OnRegistered must run before any Save.
 */
using System.Collections.Generic;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 家园存档
    /// </summary>
    public class StorageHomelandDataProxy : StorageDataBase
    {
        /// <summary>
        /// Storage key for GetDataValue and SetDataValue as well as the name given to the base
        /// constructor.
        /// </summary>
        public const string NAME = "StorageHomelandDataProxy";

        private StorageCommonDataProxy _commonDataProxy;

        private StorageHomelandData _homelandData;

        /// <summary>
        /// 家园存档数据
        /// </summary>
        public StorageHomelandData HomelandData
        {
            // Callers change the returned object directly; such changes reach storage only when
            // Save is called afterwards.
            get
            {
                CheckData();
                return _homelandData;
            }
        }

        public override void CheckData()
        {
            if (_homelandData == null)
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
            return BBJson.Serialize(_homelandData, null);
        }

        /// <summary>
        /// Hash of the serialized JSON, compared with localHash in Save to skip writes when nothing
        /// changed.
        /// </summary>
        public override int GetHashCode()
        {
            return SerializeString().GetHashCode();
        }

        protected override void Load()
        {
            // Missing or wrongly typed stored data becomes a default object; the hash is taken
            // after CheckData so repaired lists count as the loaded state.
            _homelandData = GetDataValue(typeof(StorageHomelandData), NAME) as StorageHomelandData ?? new StorageHomelandData();
            _homelandData.CheckData();
            localHash = GetHashCode();
        }

        public override void Save()
        {
            // Example: after a name is added to a decoration list the JSON hash differs from
            // localHash and the data is written; a second Save with no change returns early.
            CheckData();
            var changeHash = GetHashCode();
            if (changeHash == localHash)
            {
                return;
            }
            SetDataValue(typeof(StorageHomelandData), NAME, _homelandData);
            localHash = changeHash;
            localCheckpoint = _commonDataProxy.CurrentLessonId;
            LocalChangeTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
        }

        #region base

        public StorageHomelandDataProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            base.OnRegistered();
            // Save reads CurrentLessonId from this proxy, so this lookup must happen before any
            // Save.
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            SetStorageDataInfo(GameDataType.homelanddata);
        }

        public void Init()
        {
            InitDataSave(true);
        }

        protected override void InitData(bool isSave)
        {
            // Assigned before Save so that Save's CheckData finds data and does not start
            // initialization again.
            _homelandData = new StorageHomelandData();
            if (isSave)
            {
                Save();
            }
        }

        protected override void ClearData()
        {
            // The next HomelandData access reloads or reinitializes through CheckData.
            _homelandData = null;
        }

        public void UpdateData(BabyGameDataResult.ServerGameDataStr dataResult)
        {
            CheckData();
            // A null result or empty string keeps local data; anything else replaces it, falling
            // back to defaults when the payload cannot be converted.
            if (dataResult == null || string.IsNullOrEmpty(dataResult.GameDataStr))
            {
                return;
            }

            _homelandData = BBJson.Deserialize(dataResult.GameDataStr, null)?.To(typeof(StorageHomelandData)) as StorageHomelandData ?? new StorageHomelandData();
            _homelandData.CheckData();
            Save();
            // Overrides the time Save just set with the server's change time; TryParse leaves
            // serverHash at 0 for a missing or non-numeric HashValue.
            LocalChangeTime = (int)serverChangeTime;
            int.TryParse(dataResult.HashValue, out serverHash);
        }

        #endregion
    }

    public class StorageHomelandData
    {
        /// <summary>
        /// 家园版本
        /// </summary>
        public int version;

        /// <summary>
        /// 是否进入过地图场景
        /// </summary>
        public bool hasEnterMapScene;

        /// <summary>
        /// 是否进入过动态场景
        /// </summary>
        public bool hasEnterInteractiveScene;

        /// <summary>
        ///解锁的装饰品的名称 方舟0 07已经废弃
        /// </summary>
        public List<string> unlockDecorateNameLists;

        /// <summary>
        /// 新解锁的装饰品的名称 方舟0 07已经废弃
        /// </summary>
        public List<string> newUnlockDecorateNameLists;

        /// <summary>
        /// 已显示的装饰品的名称 方舟0 07已经废弃
        /// </summary>
        public List<string> newShowDecorateNameLists;

        /// <summary>
        /// 已购买的装饰品的名称 方舟0 07已经废弃
        /// </summary>
        public List<string> baughtDecorateNameLists;

        /// <summary>
        /// 场景家园数据
        /// </summary>
        public List<SceneDecorateData> sceneDecorateLists;

        //是否首次进入家园场景
        public bool hasFirstEnterMapSceneGuide;
        // 是否首次进入装饰场景
        public bool hasMapSceneDecorateGuide;
        // 是否第一次喂养精灵
        public bool hasFeedSpriteGuide;
        // 是否第一次洗澡精灵
        public bool hasWashSpriteGuide;
        // 是否首次进入洗澡场景
        public bool hasWashToolButtonGuide;
        // 是否第一次拍照精灵
        public bool hasPhotoSpriteGuide;
        //是第一次点击拍照
        public bool hasPhotoSpritePermission;
        // 是否第一次给精灵过生日
        public bool hasCakeSpriteGuide;
        // 是否首次出现小游戏引导
        public bool hasMapLittleGameGuide;
        // 是否通关子场景小游戏
        public bool hasMapLittleGameSuccess;
        // 是否首次出现垃圾
        public bool hasMapRubbishGuide;
        // 是否首次花不足报错
        public bool hasFlowerNotEnouthGuide;
        // 发起⼩游戏时间
        public int littleGameStartTime;
        public List<LittleGameSceneData> littleGameSceneDataLists;
        //AR进度条数
        public int arToolProgress;

        public StorageHomelandData()
        {
            InitData();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            // Resets every field to zero, false or a new empty list; the constructor calls this.
            version = 0;
            hasEnterMapScene = false;
            hasEnterInteractiveScene = false;
            unlockDecorateNameLists = new List<string>();
            newUnlockDecorateNameLists = new List<string>();
            newShowDecorateNameLists = new List<string>();
            baughtDecorateNameLists = new List<string>();
            sceneDecorateLists = new List<SceneDecorateData>();
            hasFirstEnterMapSceneGuide = false;
            hasMapSceneDecorateGuide = false;
            hasFeedSpriteGuide = false;
            hasWashSpriteGuide = false;
            hasWashToolButtonGuide = false;
            hasPhotoSpriteGuide = false;
            hasPhotoSpritePermission = false;
            hasCakeSpriteGuide = false;
            hasMapLittleGameGuide = false;
            hasMapLittleGameSuccess = false;
            hasMapRubbishGuide = false;
            hasFlowerNotEnouthGuide = false;
            littleGameSceneDataLists = new List<LittleGameSceneData>();
            littleGameStartTime = 0;
            arToolProgress = 0;
        }

        /// <summary>
        /// Replaces only lists that are null, as after deserializing JSON that lacks them, so
        /// callers can use them without null checks.
        /// </summary>
        public void CheckData()
        {
            if (unlockDecorateNameLists == null)
            {
                unlockDecorateNameLists = new List<string>();
            }
            if (newUnlockDecorateNameLists == null)
            {
                newUnlockDecorateNameLists = new List<string>();
            }
            if (newShowDecorateNameLists == null)
            {
                newShowDecorateNameLists = new List<string>();
            }
            if (baughtDecorateNameLists == null)
            {
                baughtDecorateNameLists = new List<string>();
            }
            if (sceneDecorateLists == null)
            {
                sceneDecorateLists = new List<SceneDecorateData>();
            }
            if (littleGameSceneDataLists == null)
            {
                littleGameSceneDataLists = new List<LittleGameSceneData>();
            }
        }
    }

    public class LittleGameSceneData
    {

        public string parentName;
        public LittleGameType gameType;
        public LittleGameSceneData()
        {
        }
    }

    /// <summary>
    /// 场景家园数据
    /// </summary>
    public class SceneDecorateData
    {

        /// <summary>
        /// 装饰区域类型
        /// </summary>
        public HlDecorateAreaType areaType;

        /// <summary>
        /// 物品Id
        /// </summary>
        public string sceneItemId;

        /// <summary>
        /// 装饰品名
        /// </summary>
        public string decorateName;

        /// <summary>
        /// 装饰品id
        /// </summary>
        public string decorateId;
        public SceneDecorateData()
        {
        }
    }

    // 学习步骤 BumperCar所需参数
    public class LearnStepBumperCarData
    {
        public LearnStepBumperCarType[] mapTypes;
        public int[] obstacleIndexArray;
        public int mapIndex;
        public int obstacleIndex;
        public LearnStepBumperCarType lastMapType;

        public LearnStepBumperCarData()
        {
            obstacleIndex = mapIndex = 0;
            // Three map types in a fixed order with obstacle indices 0, 1 and 2; both running
            // indices start at 0 and lastMapType at None.
            mapTypes = new LearnStepBumperCarType[3] { LearnStepBumperCarType.甜品, LearnStepBumperCarType.草地, LearnStepBumperCarType.冰面 };
            obstacleIndexArray = new int[3] { 0, 1, 2 };
            lastMapType = LearnStepBumperCarType.None;
        }
    }
}
