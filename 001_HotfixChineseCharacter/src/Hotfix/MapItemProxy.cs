/*
 * Holds the prop and obstacle rules for the vehicle world. It builds per-category name lists from
 * enums and config tables, then picks which props spawn, which props the player loses, and which
 * obstacle sits at a map position. Every List<List<string>> here is indexed by the AllPropType
 * value, from 0 for tools to 8 for other parts, so a list position can be cast straight to the
 * enum. InitGameParamer must run first, once per instance: it loads the tables, fetches GameProxy
 * and LoadAssetsDataProxy, and derives the all, appointed, coin-bought, randomizable and must-find
 * lists in that order. Later calls re-read the saved inventory through SaveDataProxy each time,
 * and GetNoPriceUnlockProp updates curUnlockPropNum and the all-found flag, which
 * GetAppointPropData and GetLoseProp then read.
 */
using System;
using System.Collections.Generic;
using Hotfix.Table;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// Registered under NAME through the base constructor, the same name-based lookup this class
    /// uses to reach GameProxy and LoadAssetsDataProxy.
    /// </summary>
    public class MapItemProxy : BaseProxy
    {
        public const string NAME = "MapItemProxy";

        /// <summary>
        /// Both proxies stay null until InitGameParamer runs. GetPosGenerateObstacle reads
        /// _gameProxy and GetPropAssetsName reads _loadAssetsDataProxy, so neither may be called
        /// before initialisation.
        /// </summary>
        GameProxy _gameProxy;
        LoadAssetsDataProxy _loadAssetsDataProxy;

        public MapItemProxy() : base(NAME)
        {
        }
        protected override void OnRegistered()
        {
        }

        /// <summary>
        /// Runs its body only on the first call per instance. The Get... calls depend on each
        /// other's output, so their order below must be kept.
        /// </summary>
        public void InitGameParamer()
        {
            // Repeat calls return here, so the tables and derived lists are built once and later
            // calls cannot append duplicate category rows.
            if (!isFirstEnter)
                return;

            isFirstEnter = false;
            unlockAppointPropTable = Finder.All<SettingUnLockToolCondition>();
            // Copied into a List so its rows can be read by index; the order of its rows decides
            // which category each entry of pricePropList is applied to.
            coinBuyPropTable = Utility.ToList<SettingCoinBuyPropData>(Finder.All<SettingCoinBuyPropData>());

            // Fresh containers are created here rather than at declaration, so they only exist
            // after initialisation.
            pointInfoDic = new Dictionary<string, ElementWidget>();
            appointPosDataList = new List<PosData>();
            getVehicleTypeList = new List<LoadAssetsDataProxy.VehicleType>();

            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _loadAssetsDataProxy = AppCore.Facade.GetProxy<LoadAssetsDataProxy>("LoadAssetsDataProxy");
            // _allPropList must exist first, because the later steps loop over its nine
            // categories. Appointed and priced lists must exist before GetCanRandomPropList
            // subtracts them.
            GetAllPropList();
            GetAppointPropList();
            GetPricePropList();
            GetCanRandomPropList();
            GetNeedFindPropList();

            // Grants the starting car, siren tool, first car shell and first wheel through
            // SaveDataProxy each time a new instance initialises.
            FirstEnterUnlockProp();
        }

        #region 数据与方法

        #region 初始化获取道具列表数据
        /// <summary>
        /// Maps each of the 14 non-None obstacle kinds to the single tool that clears it.
        /// ObstacleType.None has no key, so indexing with it throws KeyNotFoundException.
        /// </summary>
        public Dictionary<ObstacleType,LoadAssetsDataProxy.ToolType> toolResloveObstacleDic = new Dictionary<ObstacleType, LoadAssetsDataProxy.ToolType>()
        {
            { ObstacleType.土堆, LoadAssetsDataProxy.ToolType.挖掘臂 },
            { ObstacleType.水坑, LoadAssetsDataProxy.ToolType.挖掘臂 },
            { ObstacleType.宝箱, LoadAssetsDataProxy.ToolType.挖掘臂 },
            { ObstacleType.石块, LoadAssetsDataProxy.ToolType.大炮 },
            { ObstacleType.木箱, LoadAssetsDataProxy.ToolType.大炮 },
            { ObstacleType.火苗, LoadAssetsDataProxy.ToolType.水枪 },
            { ObstacleType.喷泉, LoadAssetsDataProxy.ToolType.水枪 },
            { ObstacleType.花朵, LoadAssetsDataProxy.ToolType.水枪 },
            { ObstacleType.小鸡, LoadAssetsDataProxy.ToolType.警笛 },
            { ObstacleType.小狗, LoadAssetsDataProxy.ToolType.警笛 },
            { ObstacleType.牛, LoadAssetsDataProxy.ToolType.警笛 },
            { ObstacleType.垃圾堆, LoadAssetsDataProxy.ToolType.吸尘器 },
            { ObstacleType.蜘蛛网, LoadAssetsDataProxy.ToolType.吸尘器 },
            { ObstacleType.破纸, LoadAssetsDataProxy.ToolType.吸尘器 },
        };

        public List<PosData> appointPosDataList;//指定位置的数据
        public Dictionary<string, ElementWidget> pointInfoDic;//位置和ElementWidget脚本的对应关系
        public IReadOnlyList<SettingUnLockToolCondition> unlockAppointPropTable; //之后可以指定道具生成在那些位置
        public IReadOnlyList<SettingCoinBuyPropData> coinBuyPropTable;//使用金币购买的一些东西
        /// <summary>
        /// Enum-wide lists: every value of these enums counts as an in-game prop, while the stamp,
        /// spray and vehicle lists below narrow their categories by hand.
        /// </summary>
        public List<LoadAssetsDataProxy.ToolType> gameUseToolType = Utility.GetEnumTypeValues<LoadAssetsDataProxy.ToolType>();
        public List<LoadAssetsDataProxy.CarShellType> gameUseCarShellType = Utility.GetEnumTypeValues<LoadAssetsDataProxy.CarShellType>();
        public List<LoadAssetsDataProxy.TruckShellType> gameUseTruckShellType = Utility.GetEnumTypeValues<LoadAssetsDataProxy.TruckShellType>();
        public List<LoadAssetsDataProxy.WheelType> gameUseWheelType = Utility.GetEnumTypeValues<LoadAssetsDataProxy.WheelType>();
        public List<LoadAssetsDataProxy.DecalType> gameUseDecalType = Utility.GetEnumTypeValues<LoadAssetsDataProxy.DecalType>();
        /// <summary>
        /// Only these three stamps take part, so every stamp list derived from _allPropList holds
        /// at most these names.
        /// </summary>
        public List<LoadAssetsDataProxy.StampType> gameUseStampType = new List<LoadAssetsDataProxy.StampType>()
        {
            LoadAssetsDataProxy.StampType.印章06,
            LoadAssetsDataProxy.StampType.印章07,
            LoadAssetsDataProxy.StampType.印章01,
        };
        public List<LoadAssetsDataProxy.BrushType> gameUseBrushType = Utility.GetEnumTypeValues<LoadAssetsDataProxy.BrushType>();
        /// <summary>
        /// Left empty, so category 7 in _allPropList, needFindPropList and the random lists is
        /// always empty.
        /// </summary>
        public List<LoadAssetsDataProxy.SprayType> gameUseSprayType = new List<LoadAssetsDataProxy.SprayType>();
        public List<LoadAssetsDataProxy.OtherPartType> gameUseOtherPartType = Utility.GetEnumTypeValues<LoadAssetsDataProxy.OtherPartType>();
        /// <summary>
        /// The vehicles compared against the saved unlocks in GetCanRandomProp; a locked 卡车 blanks
        /// the truck-shell category.
        /// </summary>
        public List<LoadAssetsDataProxy.VehicleType> gameUseVehicleType = new List<LoadAssetsDataProxy.VehicleType>()
        {
            LoadAssetsDataProxy.VehicleType.小汽车,
            LoadAssetsDataProxy.VehicleType.卡车,
        };

        /// <summary>
        /// Nine string lists, one per AllPropType, each holding every prop name of that category;
        /// every other per-category list is derived from it.
        /// </summary>
        List<List<string>> _allPropList = new List<List<string>>();

        public List<List<string>> appointPropList = new List<List<string>>();
        public List<List<string>> pricePropList = new List<List<string>>();
        public List<List<string>> needFindPropList = new List<List<string>>();
        /// <summary>
        /// _allPropList minus appointed and coin-bought names per category, built once;
        /// GetCanRandomProp then also removes owned and already placed names.
        /// </summary>
        List<List<string>> _canRandomPropList = new List<List<string>>();
        /// <summary>
        /// Sum of needFindPropList counts, set by GetNeedFindPropList. Compared against
        /// curUnlockPropNum to decide whether every findable prop is owned.
        /// </summary>
        public int allNeedFindPropNum;
        /// <summary>
        /// Count of owned, non-coin-bought props, recomputed on every GetNoPriceUnlockProp call.
        /// GetAppointPropData compares it against each row's UnLockNum.
        /// </summary>
        public int curUnlockPropNum;
        public List<LoadAssetsDataProxy.VehicleType> getVehicleTypeList;//获取的车的类型
        #endregion

        #region 生成道具数据方法
        public bool isCanGenerateObstacle;
        /// <summary>
        /// Props already assigned to map positions; read here to keep placed names out of random
        /// picks and out of appointed generation.
        /// </summary>
        public List<PosData> propPointInfoList = new List<PosData>();
        public List<PosData> rewardPropObsPosInfoList = new List<PosData>();
        public const int RANDOM_REWARD_OBSTACLE_NUM = 2;//完成寻找任务后，奖励生成的道具个数
        public const int RANDOM_GOLD_NUM = 3;//游戏里随机生成金币的个数

        bool _isFirstFindShell = false;
        List<string> _shellList = new List<string>();//需要比较的车壳列表
        List<string> _priceShellList = new List<string>();//需要找到的道具中，车壳的列表
        public bool isShowTaskLoseProps;//是否展示过丢失道具的界面
        #endregion

        #region 丢失道具的数据和方法
        /// <summary>
        /// Gates InitGameParamer and is cleared by it, so it only tracks this instance, not saved
        /// progress.
        /// </summary>
        public bool isFirstEnter = true;
        public const int RANDOM_LOSE_NUM = 4;//可以被丢失的个数
        /// <summary>
        /// Per-category names that can still be taken away, indexed by AllPropType. GetLoseProp
        /// appends to it, so the indices only line up when it is empty on entry.
        /// </summary>
        public List<List<string>> unlosePropList = new List<List<string>>();
        /// <summary>
        /// One single-prop entry per prop chosen to be lost, appended by AddNeedLoseProp.
        /// </summary>
        public List<GeneratePropData> generatePropDatas = new List<GeneratePropData>();

        #endregion

        #endregion

        #region 道具数据初始化获取的数据
        /// <summary>
        /// Adds the string forms of each enum list in AllPropType order (tool, car shell, truck
        /// shell, wheel, decal, stamp, brush, spray, other part), so index i matches
        /// (AllPropType)i.
        /// </summary>
        void GetAllPropList()
        {
            _allPropList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.ToolType>(this.gameUseToolType));
            _allPropList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.CarShellType>(this.gameUseCarShellType));
            _allPropList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.TruckShellType>(this.gameUseTruckShellType));
            _allPropList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.WheelType>(this.gameUseWheelType));
            _allPropList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.DecalType>(this.gameUseDecalType));
            _allPropList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.StampType>(this.gameUseStampType));
            _allPropList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.BrushType>(this.gameUseBrushType));
            _allPropList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.SprayType>(this.gameUseSprayType));
            _allPropList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.OtherPartType>(this.gameUseOtherPartType));
        }

        /// <summary>
        /// Sorts every prop name in the unlock table into its category, giving the props that are
        /// placed at chosen positions rather than at random.
        /// </summary>
        void GetAppointPropList()
        {
            List<string> toolList = new List<string>();
            List<string> shellList = new List<string>();
            List<string> truckShellList = new List<string>();
            List<string> wheelList = new List<string>();
            List<string> decalList = new List<string>();
            List<string> stampList = new List<string>();
            List<string> sprayList = new List<string>();
            List<string> brushList = new List<string>();
            List<string> otherPartList = new List<string>();
            for (int i = 0; i < this.unlockAppointPropTable.Count; i++)
            {
                // PropType and PropName are parallel pipe-separated fields: part j of names
                // belongs to part j of types, so names must have at least as many parts.
                var types = this.unlockAppointPropTable[i].PropType.Split('|');
                var names = unlockAppointPropTable[i].PropName.Split('|');
                for (int j = 0; j < types.Length; j++)
                {
                    // Enum.Parse throws ArgumentException on any type text that is not an
                    // AllPropType name, which stops initialisation.
                    var type =(AllPropType)System.Enum.Parse(typeof(AllPropType), types[j]);
                    switch (type)
                    {
                        case AllPropType.工具:
                            toolList.Add(names[j]);
                            break;
                        case AllPropType.小汽车车壳:
                            shellList.Add(names[j]);
                            break;
                        case AllPropType.卡车车壳:
                            truckShellList.Add(names[j]);
                            break;
                        case AllPropType.车轮:
                            wheelList.Add(names[j]);
                            break;
                        case AllPropType.贴纸:
                            decalList.Add(names[j]);
                            break;
                        case AllPropType.印章:
                            stampList.Add(names[j]);
                            break;
                        case AllPropType.刷子:
                            brushList.Add(names[j]);
                            break;
                        case AllPropType.喷漆:
                            sprayList.Add(names[j]);
                            break;
                        case AllPropType.其他配件:
                            otherPartList.Add(names[j]);
                            break;
                    }
                }
            }
            // Added in AllPropType order, with brush (6) before spray (7), even though the switch
            // above lists spray first.
            appointPropList.Add(toolList);
            appointPropList.Add(shellList);
            appointPropList.Add(truckShellList);
            appointPropList.Add(wheelList);
            appointPropList.Add(decalList);
            appointPropList.Add(stampList);
            appointPropList.Add(brushList);
            appointPropList.Add(sprayList);
            appointPropList.Add(otherPartList);
        }

        /// <summary>
        /// Builds one name list per coin-buy table row, and the row index is used as the category
        /// index everywhere pricePropList is read.
        /// </summary>
        void GetPricePropList()
        {
            for (int i = 0; i < coinBuyPropTable.Count; i++)
            {
               string priceName = coinBuyPropTable[i].UseCoinBuyPropName;
                // Rows with no names still add an empty list, so later rows keep their positions.
                if(string.IsNullOrEmpty(priceName))
                    pricePropList.Add(new List<string>());
                else
                {
                    List<string> list = Utility.ToList<string>(priceName.Split('|'));
                    pricePropList.Add(list);
                }
                
            }
        }
        /// <summary>
        /// For each category, takes _allPropList[i] and removes the appointed and priced names
        /// through GetExpect. Example: all {A,B,C}, appointed {B}, priced {C} gives {A}.
        /// </summary>
        void GetCanRandomPropList()
        {
            List<string> expectList = new List<string>();
            for (int i = 0; i < _allPropList.Count; i++)
            {
                // expectList is reused per category; ToArray copies it before the next Clear, so
                // earlier results are unaffected.
                expectList.Clear();
                expectList.AddRange(appointPropList[i]);
                // Categories beyond the table's row count get no price exclusion.
                if (i < pricePropList.Count)
                    expectList.AddRange(pricePropList[i]);
                _canRandomPropList.Add(Utility.GetExpect(_allPropList[i].ToArray(), expectList.ToArray()));
            }
        }

        /// <summary>
        /// Rebuilds the findable set from scratch, so it can be called again after the price list
        /// changes. Findable means in _allPropList but not coin-bought.
        /// </summary>
        public void GetNeedFindPropList()
        {
            needFindPropList.Clear();
            allNeedFindPropNum = 0;
            for (int i = 0; i < _allPropList.Count; i++)
            {
                if (i < pricePropList.Count)
                    needFindPropList.Add(Utility.GetExpect(_allPropList[i].ToArray(), pricePropList[i].ToArray()));
                else
                    needFindPropList.Add(_allPropList[i]);

                // Example: three categories with 4, 2 and 0 findable names give allNeedFindPropNum
                // 6.
                allNeedFindPropNum += needFindPropList[i].Count;
            }
        }

        /// <summary>
        /// Unlocks the starting car and its starter props; the false argument is passed through to
        /// SaveDataProxy unchanged.
        /// </summary>
        public void FirstEnterUnlockProp()
        {
            SaveDataProxy.UnlockVehicleType(LoadAssetsDataProxy.VehicleType.小汽车);
            SaveDataProxy.AddProp<LoadAssetsDataProxy.ToolType>(LoadAssetsDataProxy.ToolType.警笛, false);
            SaveDataProxy.AddProp<LoadAssetsDataProxy.CarShellType>(LoadAssetsDataProxy.CarShellType.车壳01, false);
            SaveDataProxy.AddProp<LoadAssetsDataProxy.WheelType>(LoadAssetsDataProxy.WheelType.车轮01, false);
        }

        /// <summary>
        /// Returns the names per category that may be spawned at random now: never owned, not
        /// appointed, not coin-bought, not tied to a locked vehicle and not already placed on a
        /// position.
        /// </summary>
        public List<List<string>> GetCanRandomProp()
        {
            getVehicleTypeList = SaveDataProxy.GetUnlockVehicleTypes();
            // vehicleExpectList holds the game vehicles the save has not unlocked yet.
            List<LoadAssetsDataProxy.VehicleType> vehicleExpectList = Utility.GetExpect(gameUseVehicleType.ToArray(), getVehicleTypeList.ToArray());

            // This call also refreshes curUnlockPropNum and may set the all-found flag.
            List<List<string>> begListInfo = GetNoPriceUnlockProp();
            List<List<string>> resultList = new List<List<string>>();
            for (int i = 0; i < begListInfo.Count; i++)
            {
                resultList.Add(Utility.GetExpect(_canRandomPropList[i].ToArray(), begListInfo[i].ToArray()));
            }

            for (int i = 0; i < vehicleExpectList.Count; i++)
            {
                LoadAssetsDataProxy.VehicleType vehicleType = vehicleExpectList[i];
                // While the truck is locked, the truck-shell category (index 2) is emptied, so
                // truck shells never spawn.
                if (vehicleType == LoadAssetsDataProxy.VehicleType.卡车)
                {
                    resultList[2].Clear();
                    resultList[2] = new List<string>();
                }
            }

            //如果位置上有道具，要把对应的种类剔除出去
            if (propPointInfoList.Count != 0)
            {
                // Builds the names already placed per category, in the same AllPropType order as
                // resultList, so index i of each list refers to the same category.
                List<List<string>> propInfo = new List<List<string>>();
                propInfo.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.ToolType>(GetExistPropList<LoadAssetsDataProxy.ToolType>(AllPropType.工具)));
                propInfo.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.CarShellType>(GetExistPropList<LoadAssetsDataProxy.CarShellType>(AllPropType.小汽车车壳)));
                propInfo.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.TruckShellType>(GetExistPropList<LoadAssetsDataProxy.TruckShellType>(AllPropType.卡车车壳)));
                propInfo.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.WheelType>(GetExistPropList<LoadAssetsDataProxy.WheelType>(AllPropType.车轮)));
                propInfo.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.DecalType>(GetExistPropList<LoadAssetsDataProxy.DecalType>(AllPropType.贴纸)));
                propInfo.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.StampType>(GetExistPropList<LoadAssetsDataProxy.StampType>(AllPropType.印章)));
                propInfo.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.BrushType>(GetExistPropList<LoadAssetsDataProxy.BrushType>(AllPropType.刷子)));
                propInfo.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.SprayType>(GetExistPropList<LoadAssetsDataProxy.SprayType>(AllPropType.喷漆)));
                propInfo.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.OtherPartType>(GetExistPropList<LoadAssetsDataProxy.OtherPartType>(AllPropType.其他配件)));

                List<List<string>> finalList = new List<List<string>>();
                for (int i = 0; i < propInfo.Count; i++)
                {
                    // Example: resultList[3] {W2,W3} with W3 already placed gives {W2}.
                    finalList.Add(Utility.GetExpect(resultList[i].ToArray(), propInfo[i].ToArray()));
                }
                return finalList;
            }
            else
            {
                return resultList;
            }
        }


        /// <summary>
        /// Lists the owned props per category, minus coin-bought names, then counts them into
        /// curUnlockPropNum.
        /// </summary>
        public List<List<string>> GetNoPriceUnlockProp()
        {
            List<List<string>> unlockList = new List<List<string>>();
            unlockList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.ToolType>(SaveDataProxy.GetProps<LoadAssetsDataProxy.ToolType>()));
            unlockList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.CarShellType>(SaveDataProxy.GetProps<LoadAssetsDataProxy.CarShellType>()));
            unlockList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.TruckShellType>(SaveDataProxy.GetProps<LoadAssetsDataProxy.TruckShellType>()));
            unlockList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.WheelType>(SaveDataProxy.GetProps<LoadAssetsDataProxy.WheelType>()));
            unlockList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.DecalType>(SaveDataProxy.GetProps<LoadAssetsDataProxy.DecalType>()));
            unlockList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.StampType>(SaveDataProxy.GetProps<LoadAssetsDataProxy.StampType>()));
            unlockList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.BrushType>(SaveDataProxy.GetProps<LoadAssetsDataProxy.BrushType>()));
            unlockList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.SprayType>(SaveDataProxy.GetProps<LoadAssetsDataProxy.SprayType>()));
            unlockList.Add(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.OtherPartType>(SaveDataProxy.GetProps<LoadAssetsDataProxy.OtherPartType>()));

            // Reset before counting, so the value reflects only this call's inventory snapshot.
            curUnlockPropNum = 0;

            List<List<string>> curResultList = new List<List<string>>();
            for (int i = 0; i < unlockList.Count; i++)
            {
                // Same price exclusion as GetNeedFindPropList, so the two counts compare like with
                // like.
                if (i < pricePropList.Count)
                    curResultList.Add(Utility.GetExpect(unlockList[i].ToArray(), pricePropList[i].ToArray()));
                else
                    curResultList.Add(unlockList[i]);

                curUnlockPropNum += curResultList[i].Count;
            }

            //判断是否全部找完 然后更新状态
            if (curUnlockPropNum >= allNeedFindPropNum)
            {
                // Only ever sets the flag to true; nothing in this method clears it.
                SaveDataProxy.SetFindAllProps(true);
            }
            return curResultList;
        }
        #endregion

        #region 判断是否是首次使用金币购买车壳
        /// <summary>
        /// Collects the owned car and truck shells that are not coin-bought and reports whether
        /// more than one exists. Example: only the starting shell owned gives 1, so false.
        /// </summary>
        public bool IsFirstFindShell()
        {
            _priceShellList.Clear();
            if (pricePropList.Count > 0)
            {
                _shellList.Clear();
                _shellList.AddRange(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.CarShellType>(SaveDataProxy.GetProps<LoadAssetsDataProxy.CarShellType>()));
                // Price row 1 is read as the car-shell category and row 2 as the truck-shell
                // category, matching AllPropType.
                _priceShellList.AddRange(Utility.GetExpect(_shellList.ToArray(), pricePropList[1].ToArray()));
            }
            if (pricePropList.Count > 1)
            {
                _shellList.Clear();
                _shellList.AddRange(Utility.ChangeEnumTypeToString<LoadAssetsDataProxy.TruckShellType>(SaveDataProxy.GetProps<LoadAssetsDataProxy.TruckShellType>()));
                _priceShellList.AddRange(Utility.GetExpect(_shellList.ToArray(), pricePropList[2].ToArray()));
            }

            // Stored as well as returned; the list is rebuilt on every call.
            _isFirstFindShell = _priceShellList.Count > 1;
            return _isFirstFindShell;
        }
        #endregion

        #region 获取指定道具生成的数据
        /// <summary>
        /// Rebuilds appointPosDataList from the unlock-table rows whose UnLockNum has been reached.
        /// Call GetNoPriceUnlockProp first so curUnlockPropNum is current.
        /// </summary>
        public void GetAppointPropData()
        {
            List<int> posIndex = new List<int>();
            for (int i = 0; i < unlockAppointPropTable.Count; i++)
            {
                // Example: with curUnlockPropNum 5, rows needing 3 or 5 qualify and a row needing
                // 6 does not.
                if (curUnlockPropNum >= this.unlockAppointPropTable[i].UnLockNum) //有指定道具的数量达到要求
                    posIndex.Add(i);
            }

            // Cleared before refilling, so positions from earlier calls that no longer qualify
            // drop out.
            appointPosDataList.Clear();
            for (int i = 0; i < posIndex.Count; i++)
            {
                int index = posIndex[i];
                var types = this.unlockAppointPropTable[index].PropType.Split('|');
                var names = unlockAppointPropTable[index].PropName.Split('|');
                var posName = unlockAppointPropTable[index].PosData;
                List<AllPropType> ptypes = new List<AllPropType>();
                List<string> assList = new List<string>();
                for (int j = 0; j < types.Length; j++)
                {
                    AllPropType type = (AllPropType)System.Enum.Parse(typeof(AllPropType), types[j]);
                    ptypes.Add(type);
                    assList.Add(this.GetPropAssetsName(type, names[j]));
                }

                bool isInPList = this.IsInPropInfoList(names[0]);
                // Only the row's first prop is checked. The row is skipped once that prop is owned
                // or already placed, or when its position has no ElementWidget registered in
                // pointInfoDic.
                if (!this.UnLockPropIsContains(ptypes[0], names[0]) && !isInPList && pointInfoDic.ContainsKey(posName)) //指定生成的东西只生成一次
                {
                    // The generation-position table is keyed by the lower-cased position name, the
                    // same key GetPosGenerateObstacle and IsContainUnlockTool use.
                    string cName = Finder.Get<SettingGeneratePosData>(posName.ToLower()).ConstraptionType;
                    string posInMapName = Finder.Get<SettingGeneratePosData>(posName.ToLower()).PosInMapName;
                    PosData data = new PosData(posName);
                    data.SetProp(posName, assList, ptypes, Utility.ToList<string>(names), posInMapName);
                    data.SetBindingContraption(cName);

                    // Several rows may name one position; only the first qualifying row per
                    // position is kept.
                    bool posIsExist = false;
                    for (int j = 0; j < this.appointPosDataList.Count; j++)
                    {
                        if (appointPosDataList[j].posName.Equals(posName))
                        {
                            posIsExist = true;
                            break;
                        }
                    }
                    if (!posIsExist)
                    {
                        this.appointPosDataList.Add(data);
                    }
                }
            }
        }
        /// <summary>
        /// Exact-name match against every placed position's prop names, whatever the category.
        /// </summary>
        bool IsInPropInfoList(string propName)
        {
            bool contain = false;
            for (int i = 0; i < propPointInfoList.Count; i++)
            {
                if (propPointInfoList[i].propNameList.Contains(propName))
                {
                    contain = true;
                    break;
                }
            }
            return contain;
        }



        /// <summary>
        /// Parses propName into the enum of the given category and asks the save whether it is
        /// held. None and unknown categories return false, and a bad name throws from Enum.Parse.
        /// </summary>
        public bool UnLockPropIsContains(AllPropType type, string propName)
        {
            bool isContain = false;
            switch (type)
            {
                case AllPropType.工具:
                    LoadAssetsDataProxy.ToolType toolType = (LoadAssetsDataProxy.ToolType)System.Enum.Parse(typeof(LoadAssetsDataProxy.ToolType), propName);
                    isContain = SaveDataProxy.Contains(toolType, false);
                    break;
                case AllPropType.小汽车车壳:
                    LoadAssetsDataProxy.CarShellType carShellType = (LoadAssetsDataProxy.CarShellType)System.Enum.Parse(typeof(LoadAssetsDataProxy.CarShellType), propName);
                    isContain = SaveDataProxy.Contains(carShellType, false);
                    break;
                case AllPropType.卡车车壳:
                    LoadAssetsDataProxy.TruckShellType truckShellType = (LoadAssetsDataProxy.TruckShellType)System.Enum.Parse(typeof(LoadAssetsDataProxy.TruckShellType), propName);
                    isContain = SaveDataProxy.Contains(truckShellType, false);
                    break;
                case AllPropType.车轮:
                    LoadAssetsDataProxy.WheelType wheelType = (LoadAssetsDataProxy.WheelType)System.Enum.Parse(typeof(LoadAssetsDataProxy.WheelType), propName);
                    isContain = SaveDataProxy.Contains(wheelType, false);
                    break;
                case AllPropType.贴纸:
                    LoadAssetsDataProxy.DecalType decalType = (LoadAssetsDataProxy.DecalType)System.Enum.Parse(typeof(LoadAssetsDataProxy.DecalType), propName);
                    isContain = SaveDataProxy.Contains(decalType, false);
                    break;
                case AllPropType.印章:
                    LoadAssetsDataProxy.StampType stampType = (LoadAssetsDataProxy.StampType)System.Enum.Parse(typeof(LoadAssetsDataProxy.StampType), propName);
                    isContain = SaveDataProxy.Contains(stampType, false);
                    break;
                case AllPropType.刷子:
                    LoadAssetsDataProxy.BrushType brushType = (LoadAssetsDataProxy.BrushType)System.Enum.Parse(typeof(LoadAssetsDataProxy.BrushType), propName);
                    isContain = SaveDataProxy.Contains(brushType, false);
                    break;
                case AllPropType.喷漆:
                    LoadAssetsDataProxy.SprayType sprayType = (LoadAssetsDataProxy.SprayType)System.Enum.Parse(typeof(LoadAssetsDataProxy.SprayType), propName);
                    isContain = SaveDataProxy.Contains(sprayType, false);
                    break;
                case AllPropType.其他配件:
                    LoadAssetsDataProxy.OtherPartType otherPartType = (LoadAssetsDataProxy.OtherPartType)System.Enum.Parse(typeof(LoadAssetsDataProxy.OtherPartType), propName);
                    isContain = SaveDataProxy.Contains(otherPartType, false);
                    break;
            }
            return isContain;
        }
        #endregion

        #region 获取道具列表 生成到场景的方法
        /// <summary>
        /// Props to spawn per round: 3, or 5 once the save holds AreaC.
        /// </summary>
        public int GetGeneratePropNum()
        {
            int num = 3;
            if (SaveDataProxy.ContainAreas("AreaC")) //完成C区
            {
                num = 5;
            }
            return num;
        }
        /// <summary>
        /// Walks the parallel propTypeList/propNameList of every placed position and parses the
        /// names of one category into T. T must be the enum matching propType, or Enum.Parse
        /// throws.
        /// </summary>
        List<T> GetExistPropList<T>(AllPropType propType)
        {
            List<T> list = new List<T>();
            for (int i = 0; i < propPointInfoList.Count; i++)
            {
                for (int j = 0; j < propPointInfoList[i].propTypeList.Count; j++)
                {
                    if (propPointInfoList[i].propTypeList[j] == propType)
                    {
                        T type =(T)System.Enum.Parse(typeof(T), propPointInfoList[i].propNameList[j]);
                        list.Add(type);
                    }
                }
            }
            return list;
        }


        /// <summary>
        /// Maps a category and prop name to its asset name through LoadAssetsDataProxy; None yields
        /// an empty string.
        /// </summary>
        public string GetPropAssetsName(AllPropType propType, string propName)
        {
            string assetsName = "";
            switch (propType)
            {
                case AllPropType.工具: //工具
                    assetsName = _loadAssetsDataProxy.GetToolAssetsName((LoadAssetsDataProxy.ToolType)System.Enum.Parse(typeof(LoadAssetsDataProxy.ToolType), propName));
                    break;
                case AllPropType.小汽车车壳:
                    assetsName = _loadAssetsDataProxy.GetCarShellAssetsName((LoadAssetsDataProxy.CarShellType)System.Enum.Parse(typeof(LoadAssetsDataProxy.CarShellType), propName));
                    break;
                case AllPropType.卡车车壳:
                    assetsName = _loadAssetsDataProxy.GetTruckShellAssetsName((LoadAssetsDataProxy.TruckShellType)System.Enum.Parse(typeof(LoadAssetsDataProxy.TruckShellType), propName));
                    break;
                case AllPropType.车轮:
                    assetsName = _loadAssetsDataProxy.GetWheelAssetsName((LoadAssetsDataProxy.WheelType)System.Enum.Parse(typeof(LoadAssetsDataProxy.WheelType), propName));
                    break;
                case AllPropType.贴纸:
                    // Decal, stamp, brush and spray ignore propName, so all props of each of these
                    // four categories share one asset name.
                    assetsName = _loadAssetsDataProxy.GetDecalAssetsName();
                    break;
                case AllPropType.印章:
                    assetsName = _loadAssetsDataProxy.GetStampAssetsName();
                    break;
                case AllPropType.刷子:
                    assetsName = _loadAssetsDataProxy.GetBrushAssetsName();
                    break;
                case AllPropType.喷漆:
                    assetsName = _loadAssetsDataProxy.GetSprayAssetsName();
                    break;
                case AllPropType.其他配件:
                    assetsName = _loadAssetsDataProxy.GetOtherPartAssetsName((LoadAssetsDataProxy.OtherPartType)System.Enum.Parse(typeof(LoadAssetsDataProxy.OtherPartType), propName));
                    break;
            }
            return assetsName;
        }

        /// <summary>
        /// Draws num random props from GetCanRandomProp and returns them as three parallel lists.
        /// It returns empty lists when no category has candidates.
        /// </summary>
        public GeneratePropData GetGeneratePropName(int num)
        {
            List<string> assetsNameList = new List<string>();
            List<AllPropType> propTypeList = new List<AllPropType>();
            List<string> typeList = new List<string>();

            List<List<string>> typeNameList = GetCanRandomProp();

            //先整理出所有可以随机的
            List<int> indexList = new List<int>();
            // Only non-empty categories are drawable, so indexing a picked category's list never
            // hits an empty list.
            for (int i = 0; i < typeNameList.Count; i++)
            {
                if(typeNameList[i].Count != 0)
                    indexList.Add(i);
            }

            if(indexList.Count != 0)
            {
                // RepeatMultiRange returns num category indices drawn from indexList; categories
                // may repeat, so one name can be picked more than once.
                List<int> getIndex = Utility.RepeatMultiRange(indexList.ToArray(), num);
                for (int i = 0; i < getIndex.Count; i++)
                {
                    var nameList = typeNameList[getIndex[i]];
                    int nameIndex = UnityEngine.Random.Range(0, nameList.Count);
                    var name = nameList[nameIndex];
                    // The category index is cast straight to AllPropType, which relies on list
                    // index equal to enum value.
                    assetsNameList.Add(GetPropAssetsName((AllPropType)getIndex[i], name));
                    propTypeList.Add((AllPropType)getIndex[i]);
                    typeList.Add(name);
                }
            }

            return new GeneratePropData() { assetsNameList = assetsNameList, propTypeList = propTypeList, typeList = typeList };
        }
        #endregion

        #region 深海和金字塔用于清障碍的方法
        /// <summary>
        /// True for cannon, digger arm and water gun, a wider set than the single tool
        /// toolResloveObstacleDic maps to 宝箱.
        /// </summary>
        public bool CanOpenTreasureChest(LoadAssetsDataProxy.ToolType curTool)
        {
            return curTool == LoadAssetsDataProxy.ToolType.大炮 || curTool == LoadAssetsDataProxy.ToolType.挖掘臂 || curTool == LoadAssetsDataProxy.ToolType.水枪;
        }
        #endregion

        #region 生成障碍物方法 和配置表障碍物相关
        /// <summary>
        /// Picks an obstacle name and count for a position. DealObsToolType holds pipe-separated
        /// tool names, and ObstacleType holds matching pipe-separated groups of comma-separated
        /// name_count entries.
        /// </summary>
        public (string name, int num) GetPosGenerateObstacle(string posName)
        {
            SettingGeneratePosData data = Finder.Get<SettingGeneratePosData>(posName.ToLower());
            string[] dealToolName = data.DealObsToolType.Split('|');
            // Example: tools "大炮|水枪" with groups "石块_2,木箱_1|火苗_3" pair 大炮 with the first group and
            // 水枪 with 火苗_3.
            string[] obsNames = data.ObstacleType.Split('|');

            LoadAssetsDataProxy.ToolType curTool = LoadAssetsDataProxy.ToolType.None;
            // Without a current vehicle the tool stays None and the draw falls through to
            // GetRandomObstacle.
            if(_gameProxy.CurVehicleData != null)
                curTool = _gameProxy.CurVehicleData.tool;

            if(curTool == LoadAssetsDataProxy.ToolType.None)
            {
                return GetRandomObstacle(dealToolName, obsNames);
            }
            else
            {
                List<string> expectObsNames = new List<string>();
                string curToolName = Enum.GetName(typeof(LoadAssetsDataProxy.ToolType), curTool);
                // A substring test on the raw field, while the loop below needs an exact match per
                // pipe part.
                if (data.DealObsToolType.Contains(curToolName))
                {
                    // Random.Range with int bounds returns 0 to 9, so values below 6 give a 6 in
                    // 10 chance to favour the current tool's obstacles.
                    int randon = Random.Range(0, 10);
                    if (randon < 6)
                    {
                        for (int i = 0; i < dealToolName.Length; i++)
                        {
                            if (curToolName.Equals(dealToolName[i]))
                            {
                                // Gathers every group tied to the current tool. With the example
                                // above and 水枪, the list is {火苗_3}.
                                expectObsNames.AddRange(obsNames[i].Split(','));
                            }
                        }
                        // The entry splits on '_' into name and count, so "火苗_3" returns ("火苗",
                        // 3); int.Parse throws if the count part is not a number.
                        string[] nameAndNum = expectObsNames[Random.Range(0, expectObsNames.Count)].Split('_');
                        return (nameAndNum[0], int.Parse(nameAndNum[1]));
                    }
                    // The other 4 in 10 cases, and tools not named in the row, draw from the
                    // groups of any unlocked tool.
                    return GetRandomObstacle(dealToolName, obsNames);
                }
                return GetRandomObstacle(dealToolName, obsNames);
            }

        }

        (string, int) GetRandomObstacle(string[] toolNames, string[] oNames)
        {
            // Keeps the indices of the tool groups whose tool is owned, picks one group at random,
            // then one name_count entry in it. At least one listed tool must be owned for a group
            // to be drawn.
            List<string> expectList = new List<string>();
            List<LoadAssetsDataProxy.ToolType> unLockByoneTool = SaveDataProxy.GetProps<LoadAssetsDataProxy.ToolType>();
            List<int> indexList = new List<int>();
            for (int j = 0; j < toolNames.Length; j++)
            {
                LoadAssetsDataProxy.ToolType oneUnLockTye = (LoadAssetsDataProxy.ToolType)System.Enum.Parse(typeof(LoadAssetsDataProxy.ToolType), toolNames[j]);
                if (unLockByoneTool.Contains(oneUnLockTye))
                {
                    indexList.Add(j);
                }
            }

            // Example: tools {大炮,水枪} with only 水枪 owned gives indexList {1}, so group 1 is used.
            int index = indexList[Random.Range(0, indexList.Count)];
            string[] baseExpectNames = oNames[index].Split(',');
            expectList.AddRange(baseExpectNames); ;
            string[] nameAndNum = expectList[Random.Range(0, expectList.Count)].Split('_');
            return (nameAndNum[0], int.Parse(nameAndNum[1]));
        }


        #endregion

        #region 判断是否含有可以清除类型是否含有解锁的道具
        /// <summary>
        /// True when any owned tool's name occurs anywhere in the position's DealObsToolType text.
        /// </summary>
        public bool IsContainUnlockTool(string posName)
        {
            SettingGeneratePosData data = Finder.Get<SettingGeneratePosData>(posName.ToLower());
            string dealToolName = data.DealObsToolType;
            List<LoadAssetsDataProxy.ToolType> unLockByoneTool = SaveDataProxy.GetProps<LoadAssetsDataProxy.ToolType>();

            for (int i = 0; i < unLockByoneTool.Count; i++)
            {
                string name = Enum.GetName(typeof(LoadAssetsDataProxy.ToolType), unLockByoneTool[i]);
                // Substring match, so a tool whose name is contained in another listed name also
                // counts.
                if (dealToolName.Contains(name))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region 丢失道具的方法
        /// <summary>
        /// Once every findable prop is owned, picks num props to take back from the player. It
        /// records each in the save's lost list and in generatePropDatas, then removes it from the
        /// unlocked set.
        /// </summary>
        public void  GetLoseProp(int num)
        {
            // Loss only starts after GetNoPriceUnlockProp has set the all-found flag.
            if(!SaveDataProxy.GetFindAllProps())//没有全部找完
            {
                return;
            }

            List<int> typeIndex = new List<int>();
            List<int> count = new List<int>();

            //把所有类型的可以丢失的道具存下来
            for (int i = 0; i < needFindPropList.Count; i++)
            {
                //显示车不丢，所以下标为0的话，也是不丢的
                if (i == 0 || needFindPropList[i].Count == 0) 
                {
                    // Tools (index 0) and empty categories get an empty placeholder, so
                    // unlosePropList[i] stays aligned with category i.
                    unlosePropList.Add(new List<string>());
                    continue;
                }
                List<string> losePropList = new List<string>();
                // The switch reads the already-lost names of the category; those are removed from
                // the findable list below.
                switch ((AllPropType)i)
                {
                    case AllPropType.小汽车车壳:
                        losePropList = Utility.ChangeEnumTypeToString(SaveDataProxy.GetLoseProps<LoadAssetsDataProxy.CarShellType>());
                        break;
                    case AllPropType.卡车车壳:
                        losePropList = Utility.ChangeEnumTypeToString(SaveDataProxy.GetLoseProps<LoadAssetsDataProxy.TruckShellType>());
                        break;
                    case AllPropType.车轮:
                        losePropList = Utility.ChangeEnumTypeToString(SaveDataProxy.GetLoseProps<LoadAssetsDataProxy.WheelType>());
                        break;
                    case AllPropType.贴纸:
                        losePropList = Utility.ChangeEnumTypeToString(SaveDataProxy.GetLoseProps<LoadAssetsDataProxy.DecalType>());
                        break;
                    case AllPropType.印章:
                        losePropList = Utility.ChangeEnumTypeToString(SaveDataProxy.GetLoseProps<LoadAssetsDataProxy.StampType>());
                        break;
                    case AllPropType.刷子:
                        losePropList = Utility.ChangeEnumTypeToString(SaveDataProxy.GetLoseProps<LoadAssetsDataProxy.BrushType>());
                        break;
                    case AllPropType.喷漆:
                        losePropList = Utility.ChangeEnumTypeToString(SaveDataProxy.GetLoseProps<LoadAssetsDataProxy.SprayType>());
                        break;
                    case AllPropType.其他配件:
                        losePropList = Utility.ChangeEnumTypeToString(SaveDataProxy.GetLoseProps<LoadAssetsDataProxy.OtherPartType>());
                        break;
                    case AllPropType.工具:
                        break;
                }

                // typeIndex ends up listing the categories that still have something to lose.
                unlosePropList.Add(Utility.GetExpect(needFindPropList[i].ToArray(),losePropList.ToArray()));
                if(unlosePropList[i].Count > 0)
                    typeIndex.Add(i);
            }

            //typeIndex方便生成
            List<int> indexCount = new List<int>();
            // indexCount holds running totals. Example: categories with 2 and 3 losable names give
            // {2,5}.
            int curCount = 0;
            for (int i = 0; i < typeIndex.Count; i++)
            {
                curCount += unlosePropList[typeIndex[i]].Count;
                indexCount.Add(curCount);
            }

            //如果种类的数量达到了要丢的数量
            if (typeIndex.Count >= num) //直接随机获取 循环添加到_generatePropDatas
            {
                // With enough distinct categories, num different categories are drawn and each
                // loses one prop.
                List<int> getTypeIndex = Utility.MultiRange(typeIndex.ToArray(), num);
                AddNeedLoseProp(getTypeIndex);
            }
            else //如果种类的数量没达到要丢的数量
            {
                // Total losable names across all categories, used to check whether num props can
                // be drawn at all.
                int canRandomNum = 0;
                for (int i = 0; i < unlosePropList.Count; i++)
                {
                    canRandomNum += unlosePropList[i].Count;
                }
                if(canRandomNum >= num)// 如果道具总的数量可以达到要丢的数量
                {
                    List<int> tempIndex = new List<int>();
                    List<int> randomIndex = new List<int>();
                    for (int i = 0; i < canRandomNum; i++)
                    {
                        randomIndex.Add(i);
                    }

                    // num positions in 0..canRandomNum-1 are drawn and mapped to a category
                    // through indexCount. With {2,5}, position 3 fails 3<2, passes 3<5, and maps
                    // to typeIndex[1]; bigger categories are picked more often.
                    List<int> getTypeIndex = Utility.MultiRange(randomIndex.ToArray(), num);
                    for (int i = 0; i < getTypeIndex.Count; i++)
                    {
                        for (int j = 0; j < indexCount.Count; j++)
                        {
                            if (getTypeIndex[i] < indexCount[j])
                            {
                                tempIndex.Add(typeIndex[j]);
                                break;
                            }
                        }
                    }
                    AddNeedLoseProp(tempIndex);
                }
                else //重置_unlosePropLt 和_generatePropDatas
                {
                    // Too few props are left, so all lost-prop records are cleared and the
                    // selection retries with the full findable lists. unlosePropList is cleared
                    // first to keep its indices aligned.
                    SaveDataProxy.ResetAllLosePropData();
                    unlosePropList.Clear();
                    GetLoseProp(num);
                    return;
                }
            }

            //消耗，用来验证道具被丢弃
            for (int i = 0; i < generatePropDatas.Count; i++)
            {
                // Each entry holds exactly one prop, so index 0 of its type and name lists
                // identifies it.
                SaveDataProxy.RemoveUnlockProp(generatePropDatas[i].propTypeList[0], generatePropDatas[i].typeList[0]);
            }
        }

        /// <summary>
        /// Takes one random losable name from each listed category. A category index may appear
        /// more than once.
        /// </summary>
        void AddNeedLoseProp(List<int> getTypeIndex)
        {
            for (int i = 0; i < getTypeIndex.Count; i++)
            {
                int getIndex = getTypeIndex[i];
                AllPropType propType = (AllPropType)getIndex;
                // Random.Range with int bounds excludes the upper bound, so typeNum is always a
                // valid index of a non-empty list.
                int typeNum = UnityEngine.Random.Range(0, unlosePropList[getIndex].Count);
                string typeName = unlosePropList[getIndex][typeNum];
                // Removing the chosen name means a repeated category index picks a different prop
                // next time.
                unlosePropList[getIndex].RemoveAt(typeNum);
                string assetsName = GetPropAssetsName(propType, typeName);

                SaveDataProxy.AddLosePropAllType(propType, typeName);
                generatePropDatas.Add(new GeneratePropData() { assetsNameList = new List<string>() { assetsName }, propTypeList = new List<AllPropType>() { propType }, typeList = new List<string>() { typeName } });
            }
        }
        #endregion

        #region 金币购买道具
        /// <summary>
        /// Reads the coin-buy row named after the category and parses its pipe-separated names into
        /// T. Callers pair propList[i] with propPrice[i].
        /// </summary>
        public (List<T>, int[]) GetCoinBuyProp<T>(AllPropType propType)
        {
            string propName = Finder.Get<SettingCoinBuyPropData>(Enum.GetName(typeof(AllPropType), propType)).UseCoinBuyPropName;
            int[] propPrice = Finder.Get<SettingCoinBuyPropData>(Enum.GetName(typeof(AllPropType), propType)).PropCoinNum;
            List<T> propList = new List<T>();
            if(!string.IsNullOrEmpty(propName))
            {
                string[] strList = propName.Split('|');
                for (int i = 0; i < strList.Length; i++)
                {
                    propList.Add((T)Enum.Parse(typeof(T), strList[i]));
                }
            }

            // A count mismatch is only logged as a warning; both arrays are still returned as they
            // are.
            if (propList.Count != propPrice.Length)
            {
                XPI.Log.Warning(string.Format("!!!使用金币购买的道具个数:{0}和道具价值数:{1}不相等，检查表格！！！", propList.Count, propPrice.Length));
            }
            return (propList, propPrice);
        }
        #endregion

        protected override void OnRemoved()
        {
            
        }

        #region 所有枚举类型
        /// <summary>
        /// Values 0 to 8 double as indices into every per-category list in this class; None is -1
        /// and never used as an index.
        /// </summary>
        public enum AllPropType
        {
            None = -1,
            工具 = 0,
            小汽车车壳 = 1,
            卡车车壳 = 2,
            车轮 = 3,
            贴纸 = 4,
            印章 =5,
            刷子 = 6,
            喷漆 = 7,
            其他配件 = 8,
        }


        /// <summary>
        /// Gold spawn style stored on a PosData through SetGold.
        /// </summary>
        public enum GoldShowType
        {
            固定, 计时_1, 计时_2, 依次冒, 一堆,
        }

        public enum GoldDisType
        {
            上升消失,原地消失
        }

        /// <summary>
        /// None comes first, so default(ObstacleType) is None; every other value is a key of
        /// toolResloveObstacleDic.
        /// </summary>
        public enum ObstacleType
        {
            None,
            土堆,
            水坑, 石块,
            木箱,
            火苗,
            喷泉,
            花朵,
            小鸡,小狗,牛,
            垃圾堆,蜘蛛网,破纸,宝箱,
        }

        #endregion

        #region 修改的数据结构
        /// <summary>
        /// Everything the map needs about one generation point: its props, obstacle, gold style and
        /// bound contraption. posName is the key used for de-duplication in GetAppointPropData.
        /// </summary>
        public class PosData
        {

            public PosData(string name) {

                this.posName = name;
            }
            /// <summary>
            /// The three lists are stored by reference, not copied, and are read in parallel: index
            /// j of each describes the same prop.
            /// </summary>
            public void SetProp(string pData, List<string> pList, List<AllPropType> pTypeList, List<string> oneTypeInPTList, string posInMap)
            {
                this.posName = pData;
                posInMapName = posInMap;
                this.propAssetsNameList = pList;
                this.propTypeList = pTypeList;
                this.propNameList = oneTypeInPTList;
            }
            /// <summary>
            /// The empty-string defaults mean the obstacle is not bound to a model or area.
            /// </summary>
            public void SetObstacle(string oName,int oNum,string modleName = "", string areaName = "")
            {
                this.obstacleName = oName;
                this.obstacleNum = oNum;
                this.bindingModle = modleName;
                this.bindingArea = areaName;
            }

            public void SetGold(GoldShowType showType, GoldDisType disType)
            {
                goldShowType = showType;
                goldDisType = disType;
            }
            public void SetBindingContraption(string cName)
            {
                this.contraptionName = cName;
            }


            public string posName;  // 位置
            public List<string> propAssetsNameList; // 道具列表 资源名字
            public List<AllPropType> propTypeList; // 道具类型列表
            public List<string> propNameList; // 具体的名字

            public string posInMapName; //具体道具生成在地图哪个对象上

            public string obstacleName; // 障碍物
            public int obstacleNum; // 障碍物的个数
            public string bindingModle; // 障碍物所绑定的对象；
            public string bindingArea;  // 障碍物所绑定区域

            public string contraptionName;//综合机械名字

            public GoldShowType goldShowType;
            public GoldDisType goldDisType;

            public float guideWeight;//每一个点的引导权重
        }

        /// <summary>
        /// A struct whose fields are list references, so a copy of it shares the same three lists.
        /// The lists are parallel: index j of each describes one prop.
        /// </summary>
        public struct GeneratePropData
        {
            public List<string> assetsNameList; // 道具列表 资源名字
            public List<AllPropType> propTypeList; // 道具类型列表
            public List<string> typeList; // 道具名字
        }
        #endregion
    }
}
