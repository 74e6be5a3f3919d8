/*
 * Stores the homeland game's guide flags, counters and item lists as one JSON blob, using the same
 * lazy load and hash-checked save cycle as the learning data proxy. StorageNewHomelandDataProxy
 * creates or loads StorageNewHomelandData on the first access to NewHomelandData. It writes only
 * when the serialized text has changed, and it can replace the local copy with server data.
 * StorageNewHomelandData sets its defaults in the constructor, and CheckData refills any list or
 * nested object that comes back null after loading.
 */
using System.Collections.Generic;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 新家乐园数据中心
    /// </summary>
    public class StorageNewHomelandDataProxy : StorageDataBase
    {
        /// <summary>
        /// Used both as the proxy name passed to the base and as the storage key for GetDataValue
        /// and SetDataValue.
        /// </summary>
        public new const string NAME = "StorageNewHomelandDataProxy";

        /// <summary>
        /// Assigned in OnRegistered. Save reads CurrentLessonId from it, so saving depends on
        /// registration having happened.
        /// </summary>
        StorageCommonDataProxy _commonDataProxy;
        
        StorageNewHomelandData _newHomelandData;
        
        /// <summary>
        /// Runs CheckData on each access, so the first read loads or creates the data.
        /// </summary>
        public StorageNewHomelandData NewHomelandData
        {
            get
            {
                CheckData();
                return _newHomelandData;
            }
        }
        
        public override string SerializeString()
        {
            return BBJson.Serialize(_newHomelandData);
        }

        public override int GetHashCode()
        {
            // Hash of the JSON text; Save compares it with localHash to skip data that has not
            // changed.
            return SerializeString().GetHashCode();
        }

        protected override void Load()
        {
            // A missing or mistyped stored value falls back to defaults, and CheckData then fills
            // null members. localHash is taken from the loaded state, so an immediate Save writes
            // nothing.
            _newHomelandData = GetDataValue(typeof(StorageNewHomelandData), NAME) as StorageNewHomelandData ?? new StorageNewHomelandData();
            _newHomelandData.CheckData();
            localHash = GetHashCode();
        }

        public override void Save()
        {
            CheckData();
            var hashCode = GetHashCode();
            // If nothing changed since the last load or save, nothing is written and the lesson
            // and time stamps keep their values.
            if (hashCode == localHash) return;
            SetDataValue(typeof(StorageNewHomelandData), NAME, _newHomelandData);
            localHash = hashCode;
            // Stamps the save with the current lesson id and time; this happens only when the data
            // changed.
            localCheckpoint = _commonDataProxy.CurrentLessonId;
            LocalChangeTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
        }

        public StorageNewHomelandDataProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            base.OnRegistered();
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            SetStorageDataInfo(GameDataType.newHomelanddata);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            InitDataSave(true);
        }

        public override void CheckData()
        {
            // Does nothing once data is in memory. With nothing stored, it creates and saves fresh
            // data through Init; otherwise it loads the stored blob.
            if (_newHomelandData == null)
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

        protected override void InitData(bool isSave)
        {
            // Replaces the current data with defaults; with isSave true the new state is written
            // right away.
            _newHomelandData = new StorageNewHomelandData();
            if (isSave) Save();
        }

        protected override void ClearData()
        {
            // The cleared data is reloaded or recreated on the next NewHomelandData access.
            _newHomelandData = null;
        }

        /// <summary>
        /// 更新新家乐园数据
        /// </summary>
        public void UpdateData(BabyGameDataResult.ServerGameDataStr dataResult)
        {
            // Null or empty server data returns early and leaves the local copy untouched.
            if (dataResult == null || string.IsNullOrEmpty(dataResult.GameDataStr)) return;
            var json = BBJson.Deserialize(dataResult.GameDataStr);
            // Unparsable or mistyped JSON yields default data, which Save writes if its hash
            // differs from localHash.
            _newHomelandData = json?.To(typeof(StorageNewHomelandData)) as StorageNewHomelandData ?? new StorageNewHomelandData();
            _newHomelandData.CheckData();
            Save();
            // Replaces the time that Save stamped with serverChangeTime; a HashValue that is not
            // an integer leaves serverHash at 0.
            LocalChangeTime = (int)serverChangeTime;
            int.TryParse(dataResult.HashValue, out serverHash);
        }
    }

    /// <summary>
    /// 新家乐园本地数据
    /// </summary>
    public class StorageNewHomelandData
    {
        /// <summary>
        /// InitData never assigns this field, so it is 0 in a new object.
        /// </summary>
        public int virsion;
        /// <summary>
        /// 是否进入过地图场景
        /// </summary>
        public int hasEnterMapScene;

        /// <summary>
        /// 记录主地图第一次进入的指引
        /// </summary>
        public int hasFirstEnterMapSceneGuide;
        
        /// <summary>
        /// 是否有投放神笔马良到精灵图鉴的指引
        /// </summary>
        public int hasPostSpriteToAtlasGuide;

        /// <summary>
        /// 是否投放神笔马良到精灵图鉴（存储指引是否已经触发）
        /// </summary>
        public List<string> hasPostSpriteId;
        
        /// <summary>
        /// 是否有神笔马良卡墙，点击神笔弹出小鹿的指引
        /// </summary>
        public int hasFlowerNotEnouthGuide;
        /// <summary>
        /// 是否有精灵塔放卡的指引
        /// </summary>
        public int hasTowerPutSpriteGuide;
        /// <summary>
        /// These int flags start at 0, and InitData sets them to 0 again explicitly.
        /// </summary>
        public int isFirstQuestion; //第一次答题
        public int isFirstGetFlowerTool; //第一次获得魔法卡
        public int isFirstGetForceRightTool; //第一次获得识卡卡
        /// <summary>
        /// 是否有精灵塔[识卡卡]使用指引
        /// </summary>
        public int hasTowerForceRightGuide;
        public int towerForceRightCount;//塔内使用[识卡卡]次数（鬼笔猪问题解决指引）

        public int towerTurnTableCount;//塔内使用[转转盘]次数（滚雪球猫问题解决指引）

        /// <summary>
        /// 闯关塔数据
        /// </summary>
        public ChallengeTowerData challengeTowerData;

        #region 【0和0.99之前乐园版本】
        public int hasPutFriGuide;
        public int hasFeedFoodGuide;
        public int hasToiletGuide;
        /// <summary>
        /// 精灵吧
        /// </summary>
        public int hasSpriteBarGuide;
        /// <summary>
        /// 精灵吧 保存提示
        /// </summary>
        public int hasSaveSpritePopGuide;
        public int hasUnlockPlantingCar;
        public int hasAutoWatering;
        public int fruitNum;
        public List<string> finishedFoodName;//小朋友教过的食物名字

        /// <summary>
        /// Created empty by InitData and recreated by CheckData when loading leaves it null.
        /// </summary>
        public List<HouseDeskFoodData> deskFoodDatas_960;
        public List<HouseJuiceCupData> juiceCupDatas;


        public List<string> towerGetSeeds;
        public List<string> towerNewGetTool;

        #endregion
        #region 【0.99后的乐园版本】

        public List<HlToolDes> towerGetSeeds_980;
        public List<HlToolDes> towerNewGetTool_980;

        #endregion

        public List<HouseSeedData> houseSeedData;

        public List<ParkBbqFoodData> parkBbqFoodDatas;

        public int hasBossDefenceGuide;//是否已经教过守卫的指引

        public int hasBuyGuide;//是否已经教过购买的指引

        public int hasFinishSecondCheckOutGuide;//是否已经教过第二次vip试用到期的指引

        public int hasMissionGuide;//是否已经教过任务的指引

        public int isHasWardrobeFirstGuide;//衣柜的游戏是否已经引导过

        public int isHasWardrobeFirstInGuide;//衣柜内部指引

        public DragonBoatData dragonBoatData;//端午节活动数据

        public SwimmingGameData swimmingGameData;//游泳池限时小游戏数据

        /// <summary>
        /// Runs InitData, so every list and nested object of a constructed instance is non-null.
        /// </summary>
        public StorageNewHomelandData()
        {
            InitData();
        }
        
        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            // Int fields not assigned here, such as hasPostSpriteToAtlasGuide, hasBuyGuide,
            // hasUnlockPlantingCar or fruitNum, are 0 on a new object. When InitData is called on
            // an existing instance, those fields keep their current values while everything
            // assigned here is reset.
            hasEnterMapScene = 0;
            hasFirstEnterMapSceneGuide = 0;
            isHasWardrobeFirstGuide = 0;
            hasPostSpriteId = new List<string>();
            hasFlowerNotEnouthGuide = 0;
            isFirstQuestion = 0;
            isFirstGetFlowerTool = 0;
            isFirstGetForceRightTool = 0;
            hasTowerPutSpriteGuide = 0;
            hasTowerForceRightGuide = 0;
            towerForceRightCount = 0;
            towerTurnTableCount = 0;
            hasPutFriGuide = 0;
            hasFeedFoodGuide = 0;
            hasToiletGuide = 0;
            hasSpriteBarGuide = 0;
            hasSaveSpritePopGuide = 0;
            hasBossDefenceGuide = 0;
            finishedFoodName = new List<string>();
            deskFoodDatas_960 = new List<HouseDeskFoodData>();
            juiceCupDatas = new List<HouseJuiceCupData>();
            towerGetSeeds = new List<string>();
            towerNewGetTool = new List<string>();
            towerGetSeeds_980 = new List<HlToolDes>();
            towerNewGetTool_980 = new List<HlToolDes>();
            houseSeedData = new List<HouseSeedData>();
            parkBbqFoodDatas = new List<ParkBbqFoodData>();
            challengeTowerData = new ChallengeTowerData();
            dragonBoatData = new DragonBoatData();
            swimmingGameData = new SwimmingGameData();
        }

        /// <summary>
        /// Fills only null reference members and leaves int flags and existing list content alone,
        /// so loaded progress survives the repair.
        /// </summary>
        public void CheckData()
        {
            if (hasPostSpriteId == null)
            {
                hasPostSpriteId = new List<string>();
            }
            
            if (finishedFoodName == null)
            {
                finishedFoodName = new List<string>();
            }
            
            if (deskFoodDatas_960 == null)
            {
                deskFoodDatas_960 = new List<HouseDeskFoodData>();
            }
            
            if (juiceCupDatas == null)
            {
                juiceCupDatas = new List<HouseJuiceCupData>();
            }

            if (towerGetSeeds == null)
            {
                towerGetSeeds = new List<string>();
            }

            if (towerNewGetTool == null)
            {
                towerNewGetTool = new List<string>();
            }

            if (towerGetSeeds_980 == null)
            {
                towerGetSeeds_980 = new List<HlToolDes>();
            }

            if (towerNewGetTool_980 == null)
            {
                towerNewGetTool_980 = new List<HlToolDes>();
            }

            if (houseSeedData == null)
            {
                houseSeedData = new List<HouseSeedData>();
            }

            if (parkBbqFoodDatas == null)
            {
                parkBbqFoodDatas = new List<ParkBbqFoodData>();
            }

            #region 新版本数据处理
            // The nested activity and tower objects get their default construction when the loaded
            // data lacks them.
            if (challengeTowerData == null)
            {
                challengeTowerData = new ChallengeTowerData();
            }
            if (dragonBoatData == null)
            {
                dragonBoatData = new DragonBoatData();
            }
            if (swimmingGameData == null)
            {
                swimmingGameData = new SwimmingGameData();
            }
            #endregion
        }
    }
}
