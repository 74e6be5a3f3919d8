/*
 * Keeps the game's save data in one IRegion, picked by AppCore.SubAppID when the proxy is
 * registered. The data covers coins and tutorial flags, unlocked map areas and charging positions,
 * vehicle records keyed by numeric id strings, unlocked vehicle types, and per-type lists of
 * unlocked, newly shown and lost props. Most members are static and share the static _region, so
 * OnRegistered has to run before any of them is called. List data always follows one pattern: make
 * sure the key exists, copy the stored list with GetDataList, change the copy, then assign it back
 * under the same key. Prop list keys are built from the enum type's name in one shared
 * StringBuilder, with "Lose" added in front or "NeedShowUnlock" added after for the related lists,
 * while the AllPropType switches route string or int input to the matching LoadAssetsDataProxy
 * enum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using static XPI.Save;
namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// Save proxy whose static accessors wrap typed indexers on the region (IntValue, BoolValue,
    /// StringValue, TListValue, TDictValue); the instance methods further down combine those
    /// accessors into bulk unlock and reset operations.
    /// </summary>
    public class SaveDataProxy : BaseProxy
    {
        /// <summary>
        /// Declared with new so it hides the base class constant of the same name; the constructor
        /// passes it to the base as this proxy's name.
        /// </summary>
        public new const String NAME = "SaveProxy";
        //存档
        static IRegion _region;
        /// <summary>
        /// Shared by every call to GetCombineKeyName, which clears and refills it, so a reference
        /// it returns holds a valid key only until the next key is built; callers take ToString or
        /// append right away.
        /// </summary>
        static private StringBuilder _stringBuilder = new StringBuilder();


        /// <summary>
        /// Set from the facade at the start of UnlockAllProp and UnlockNeedFindProp and read only
        /// inside those two methods.
        /// </summary>
        MapItemProxy _mapItemProxy;

        /// <summary>
        /// Cache for IsUnlockBC. Being static, once it becomes true it stays true for the rest of
        /// the process, and none of ResetArea, ResetAllArea or ClearAllData sets it back.
        /// </summary>
        static bool _isBCAreaUnlock = false;
        #region 继承方法
        public SaveDataProxy() : base(NAME)
        {
        }
        protected override void OnRegistered()
        {

            // Every static accessor in this class reads _region, so until this line runs they
            // dereference null and throw NullReferenceException; the region is chosen by the
            // current AppCore.SubAppID.
            _region = Regions[AppCore.SubAppID];
        }
        protected override void OnRemoved()
        {
        }
        #endregion
        #region  存档位置信息

        /// <summary>
        /// 清除所有关卡数据： 应用场景：调试强制刷新当前关卡数据，游戏通关后重置游戏  重置完后  重开进游戏是只有初始数据
        /// </summary>
        public static void ClearAllData()
        {
            // ClearVehicleData writes an empty vehicle dictionary, a null current vehicle id and a
            // false first-car flag, but the loop below then deletes every key, those included, so
            // afterwards every Has check fails until the lazy seeding methods create keys again.
            ClearVehicleData();
            // The keys are copied into a separate list so that Delete does not change the
            // collection being iterated.
            List<string> keys = new List<string>(Utility.ToList<string>(_region.Keys));
            // Walks the snapshot from the end; since it is a copy, the order makes no difference
            // to which keys get deleted.
            for (int i = keys.Count - 1; i >= 0; i--)
            {
                _region.Delete(keys[i]);
            }
        }

        /// <summary>
        /// 获取地图已解锁A、B、C、D四个区域的信息
        /// </summary>
        /// <returns></returns>
        public static List<string> GetUnlockAreasData()
        {
            // Creates an empty list when the key is missing, so GetDataList always reads an
            // existing key; as a side effect, a read on a fresh save writes an empty list into it.
            if (!_region.Has("UnlockAreas"))
            {
                _region.TListValue<string>()["UnlockAreas"] = new List<string>();
            }
            // The returned list is a new copy, so adding to it changes nothing in the save;
            // AddUnlockArea does the write-back.
            return GetDataList<string>("UnlockAreas");
        }
        public static bool ContainAreas(string areaName)
        {
            if (!_region.Has("UnlockAreas"))
            {
                _region.TListValue<string>()["UnlockAreas"] = new List<string>();
            }
            // Same lazy seeding as above; the match uses the list's default string equality, so
            // "AreaB" and "areab" are different areas.
            return GetDataList<string>("UnlockAreas").Contains(areaName);
        }
        /// <summary>
        /// 解锁区域 并存档
        /// </summary>
        /// <param name="area"></param>
        public static void AddUnlockArea(string area)
        {
            // ContainAreas has already made sure the key exists before GetDataList reads it, and a
            // repeated name is ignored, so calling AddUnlockArea("AreaB") twice stores one entry.
            if (!ContainAreas(area))
            {
                List<string> locals_ = GetDataList<string>("UnlockAreas");
                locals_.Add(area);
                // The change is kept only because the whole modified copy is assigned back here;
                // every Add and Remove in this class ends with this same write-back.
                _region.TListValue<string>()["UnlockAreas"] = locals_;
            }
        }
        public static void ResetArea()
        {
            // Replaces the list with an empty one even if the key was missing; the cached result
            // of IsUnlockBC is left as it is.
            _region.TListValue<string>()["UnlockAreas"] = new List<string>();
        }
        public static void AddGuideObstacle(MapItemProxy.ObstacleType obt)
        {
            // Same read-copy, append, write-back pattern as AddUnlockArea, keyed "GuideObstacles";
            // ContainGuideObstacle seeds the key first and filters out duplicates.
            if (!ContainGuideObstacle(obt))
            {
                List<MapItemProxy.ObstacleType> locals_ = GetDataList<MapItemProxy.ObstacleType>("GuideObstacles");
                locals_.Add(obt);
                _region.TListValue<MapItemProxy.ObstacleType>()["GuideObstacles"] = locals_;
            }
        }
        public static void ResetGuideObstacle()
        {
            _region.TListValue<MapItemProxy.ObstacleType>()["GuideObstacles"] = new List<MapItemProxy.ObstacleType>();
        }
        public static bool ContainGuideObstacle(MapItemProxy.ObstacleType obt)
        {
            // Seeds an empty obstacle list on first use so that GetDataList below and in
            // AddGuideObstacle always finds the key.
            if (!_region.Has("GuideObstacles"))
            {
                _region.TListValue<MapItemProxy.ObstacleType>()["GuideObstacles"] = new List<MapItemProxy.ObstacleType>();
            }
            return GetDataList<MapItemProxy.ObstacleType>("GuideObstacles").Contains(obt);
        }

        #endregion

        #region  存档基本属性

        /// <summary>
        /// 玩家当前金币数量
        /// </summary>
        public static int Coins
        {
            get
            {
                // The properties in this region each read and write a single named key through the
                // typed indexer, with no Has check and no validation, so on a missing key they
                // return whatever the indexer yields for it.
                return _region.IntValue["Coins"];
            }
            set
            {
                _region.IntValue["Coins"] = value;
            }
        }

        /// <summary>
        /// 是否是第一次进入升降电梯区  除了调试命令重置其他只进电梯一次
        /// </summary>
        public static bool IsFirstEnterElevator
        {
            get
            {
                return _region.BoolValue["IsFirstEnterElevator"];
            }
            set
            {
                _region.BoolValue["IsFirstEnterElevator"] = value;
            }
        }
        /// <summary>
        /// 进入游戏次数
        /// </summary>
        public static int EnterGameTimes
        {
            get
            {
                return _region.IntValue["EnterGameTimes"];
            }
            set
            {
                _region.IntValue["EnterGameTimes"] = value;
            }
        }

        /// <summary>
        /// 当前车辆ID
        /// </summary>

        public static string CurrentVehicleID
        {
            get
            {
                return _region.StringValue["CurrentVehicleID"];
            }
            set
            {
                // ClearVehicleData writes null straight to this same "CurrentVehicleID" key
                // without going through the property.
                _region.StringValue["CurrentVehicleID"] = value;
            }
        }
        /// <summary>
        /// 是否得到了第一量车 
        /// </summary>
        public static bool IsGetTheFirstCar
        {
            get
            {
                return _region.BoolValue["IsGetTheFirstCar"];
            }
            set
            {
                // ClearVehicleData sets this flag back to false through the setter.
                _region.BoolValue["IsGetTheFirstCar"] = value;
            }
        }
        /// <summary>
        /// 是否学习拖动汽车 
        /// </summary>
        public static bool IsLearnedToDragCar
        {
            get
            {
                return _region.BoolValue["IsLearnedToDragCar"];
            }
            set
            {
                _region.BoolValue["IsLearnedToDragCar"] = value;
            }
        }
        /// <summary>
        /// 是否学习开启装饰工具栏
        /// </summary>
        public static bool IsLearnedToOpenDecorationToolBar
        {
            get
            {
                return _region.BoolValue["IsLearnedToOpenDecorationToolBar"];
            }
            set
            {
                _region.BoolValue["IsLearnedToOpenDecorationToolBar"] = value;
            }
        }
        /// <summary>
        /// 是否学习开启路线引导
        /// </summary>
        public static bool IsLearnedToGuideRoad
        {
            get
            {
                return _region.BoolValue["IsLearnedToGuideRoad"];
            }
            set
            {
                _region.BoolValue["IsLearnedToGuideRoad"] = value;
            }
        }
        /// <summary>
        /// 是否学习如何换装
        /// </summary>
        public static bool IsLearnedToChangeCar
        {
            get
            {
                return _region.BoolValue["IsLearnedToChangeCar"];
            }
            set
            {
                _region.BoolValue["IsLearnedToChangeCar"] = value;
            }
        }

        #endregion
        #region  存档添加获取集合
        /// <summary>
        /// 存储组合key
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="isLose"></param>
        /// <returns></returns>
        private static StringBuilder GetCombineKeyName<T>(bool isLose = false)
        {

            // Clearing first is required because the builder is shared; without it each key would
            // be appended to the previous one.
            _stringBuilder.Clear();
            if (isLose)
            {
                // The "Lose" prefix keeps the lost-item list for a type apart from the unlocked
                // list for the same type.
                _stringBuilder.Append("Lose");
            }
            // Only Type.Name is used, so for ToolType the key is "ToolTypes", or "LoseToolTypes"
            // when isLose is true; two types with the same short name map to the same key.
            _stringBuilder.Append(typeof(T).Name).Append("s");
            // Returns the builder itself rather than a string, so the NeedShowUnlock methods and
            // ResetProp can append to it and get keys such as "ToolTypesNeedShowUnlock".
            return _stringBuilder;
        }

        private static List<T> GetDataList<T>(string keyName)
        {
            // Builds a fresh List<T> on each call, so callers may change the result freely; each
            // stored element is cast to T, which throws InvalidCastException if the element is not
            // a T.
            List<T> list = new List<T>();
            // The key has to exist here; each caller makes sure of that first, either with a Has
            // check that seeds an empty list or with a null check on the indexer.
            IList listRegionProperty = _region.TListValue<T>()[keyName];
            for (int i = 0; i < listRegionProperty.Count; i++)
            {
                list.Add((T)listRegionProperty[i]);
            }
            return list;
        }
        /// <summary>
        /// 是否包含
        /// </summary>
        /// <returns></returns>
        public static bool Contains<T>(T prop, bool isLose = false)
        {
            // Converted to a string at once, since any later key build would overwrite the shared
            // builder.
            string keyName_ = GetCombineKeyName<T>(isLose).ToString();
            if (!_region.Has(keyName_))
            {
                // Seeds an empty list so that a first Contains on a fresh save returns false
                // instead of reading a missing key.
                _region.TListValue<T>()[keyName_] = new List<T>();
            }
            return GetDataList<T>(keyName_).Contains(prop);
        }
        public static bool Contains<T>(T prop, string keyName)
        {
            // Overload with an explicit key, used by the NeedShowUnlock methods whose keys carry
            // the suffix; it seeds the key in the same way.
            if (!_region.Has(keyName))
            {
                _region.TListValue<T>()[keyName] = new List<T>();
            }
            return GetDataList<T>(keyName).Contains(prop);
        }

        public static void AddProp<T>(T prop, bool isNeedShowUnlock = false)
        {
            // The key is captured as a string before Contains rebuilds the same key in the shared
            // builder.
            string keyName_ = GetCombineKeyName<T>().ToString();
            // Contains(prop) uses isLose false and so checks this same key; it also seeds the key,
            // which makes the GetDataList call below safe.
            if (!Contains(prop))
            {
                List<T> locals_ = GetDataList<T>(keyName_);
                locals_.Add(prop);
                _region.TListValue<T>()[keyName_] = locals_;
                // Only a prop that is newly added gets flagged; adding one that already exists
                // does nothing, even when isNeedShowUnlock is true.
                if (isNeedShowUnlock)
                {
                    AddNeedShowUnlockProp(prop);
                }
            }
        }
        public static void RemoveProp<T>(T prop)
        {
            string keyName_ = GetCombineKeyName<T>().ToString();
            // Removing a prop takes it out of the unlocked list and out of its NeedShowUnlock
            // list, but its Lose list is left as it is.
            if (Contains(prop))
            {
                List<T> locals_ = GetDataList<T>(keyName_);
                locals_.Remove(prop);
                _region.TListValue<T>()[keyName_] = locals_;
                RemoveNeedShowUnlockProp(prop);
            }
        }
        public static List<T> GetProps<T>()
        {
            string keyName_ = GetCombineKeyName<T>().ToString();
            // Uses a null check instead of Has and writes nothing, so unlike Contains a read here
            // never creates the key.
            if (_region.TListValue<T>()[keyName_] != null)
            {
                return GetDataList<T>(keyName_);
            }
            else
            {
                return new List<T>();
            }
        }
        public static void ResetProp<T>()
        {
            // Order matters: the first ToString yields "XTypes" and clears that list, then the
            // append turns the same builder into "XTypesNeedShowUnlock" for the second list.
            StringBuilder sb_ = GetCombineKeyName<T>();
            _region.TListValue<T>()[sb_.ToString()] = new List<T>();
            //  resetUnlockInfo
            sb_.Append("NeedShowUnlock");
            // Only the unlocked and NeedShowUnlock lists are reset; the "Lose" list for the type
            // is not touched.
            _region.TListValue<T>()[sb_.ToString()] = new List<T>();
        }

        public static bool IsNeedShowUnlock<T>(T prop)
        {
            StringBuilder sb_ = GetCombineKeyName<T>();
            // For WheelType the key is built as "WheelTypes" followed by "NeedShowUnlock", which
            // gives "WheelTypesNeedShowUnlock".
            sb_.Append("NeedShowUnlock");
            string keyName_ = sb_.ToString();
            // Seeds an empty list, so a prop that was never flagged reads as false and the key now
            // exists.
            if (!_region.Has(keyName_))
            {
                _region.TListValue<T>()[keyName_] = new List<T>();
            }
            return GetDataList<T>(keyName_).Contains(prop);
        }
        public static List<T> GetNeedShowUnlockList<T>()
        {
            StringBuilder sb_ = GetCombineKeyName<T>();
            sb_.Append("NeedShowUnlock");
            string keyName_ = sb_.ToString();
            if (!_region.Has(keyName_))
            {
                _region.TListValue<T>()[keyName_] = new List<T>();
            }
            // Returns a copy; taking a prop out of the list the caller holds does not clear its
            // flag, but RemoveNeedShowUnlockProp does.
            return GetDataList<T>(keyName_);
        }
        public static void AddNeedShowUnlockProp<T>(T prop)
        {
            StringBuilder sb_ = GetCombineKeyName<T>();
            sb_.Append("NeedShowUnlock");
            string keyName_ = sb_.ToString();
            // The string-key overload of Contains seeds the key and blocks duplicates before the
            // copy is extended and written back.
            if (!Contains(prop, keyName_))
            {
                List<T> locals_ = GetDataList<T>(keyName_);
                locals_.Add(prop);
                _region.TListValue<T>()[keyName_] = locals_;
            }
        }

        public static void RemoveNeedShowUnlockProp<T>(T prop)
        {
            StringBuilder sb_ = GetCombineKeyName<T>();
            sb_.Append("NeedShowUnlock");
            string keyName_ = sb_.ToString();
            // Nothing is written unless the prop is present, though Contains may still create an
            // empty list under the key.
            if (Contains(prop, keyName_))
            {
                List<T> locals_ = GetDataList<T>(keyName_);
                locals_.Remove(prop);
                _region.TListValue<T>()[keyName_] = locals_;
            }
        }
        public static void RemoveNeedShowUnlockProp<T>()
        {
            StringBuilder sb_ = GetCombineKeyName<T>();
            sb_.Append("NeedShowUnlock");
            string keyName_ = sb_.ToString();
            // Unlike the other NeedShowUnlock methods, this one only writes when the key already
            // exists, so it never creates the key.
            if (_region.Has(keyName_))
            {
                _region.TListValue<T>()[keyName_] = new List<T>();
            }
        }
        #endregion

        #region  解锁属性存档


        public static void UnlockPriceProp(MapItemProxy.AllPropType propType, int type)
        {
            // The int is cast straight to the target enum, so values that are not defined members
            // are stored as they are; props unlocked this way are not flagged for the unlock
            // display and unlock no vehicle type, unlike AddUnlockProp.
            switch (propType)
            {
                case MapItemProxy.AllPropType.工具:
                    AddProp((LoadAssetsDataProxy.ToolType)type);
                    break;
                case MapItemProxy.AllPropType.小汽车车壳:
                    AddProp((LoadAssetsDataProxy.CarShellType)type);
                    break;
                case MapItemProxy.AllPropType.卡车车壳:
                    AddProp((LoadAssetsDataProxy.TruckShellType)type);
                    break;
                case MapItemProxy.AllPropType.车轮:
                    AddProp((LoadAssetsDataProxy.WheelType)type);
                    break;
                case MapItemProxy.AllPropType.贴纸:
                    AddProp((LoadAssetsDataProxy.DecalType)type);
                    break;
                case MapItemProxy.AllPropType.印章:
                    AddProp((LoadAssetsDataProxy.StampType)type);
                    break;
                case MapItemProxy.AllPropType.刷子:
                    AddProp((LoadAssetsDataProxy.BrushType)type);
                    break;
                case MapItemProxy.AllPropType.喷漆:
                    AddProp((LoadAssetsDataProxy.SprayType)type);
                    break;
                case MapItemProxy.AllPropType.其他配件:
                    AddProp((LoadAssetsDataProxy.OtherPartType)type);
                    break;

                // Any AllPropType value without a case here is ignored and nothing is saved.
                default:
                    break;
            }
        }

        /// <summary>
        /// 解锁属性并存档  分类型存档 同种属性重复添加 会被屏蔽
        /// </summary>
        /// <param name="propType"></param>
        public static void AddUnlockProp(MapItemProxy.AllPropType propType, string propName)
        {
            // Enum.Parse matches member names case-sensitively, also accepts a numeric string as
            // the underlying value, and throws ArgumentException for any other text; every prop
            // added here is flagged NeedShowUnlock.
            switch (propType)
            {
                case MapItemProxy.AllPropType.工具:
                    AddProp((LoadAssetsDataProxy.ToolType)System.Enum.Parse(typeof(LoadAssetsDataProxy.ToolType), propName), true);
                    break;
                case MapItemProxy.AllPropType.小汽车车壳:
                    AddProp((LoadAssetsDataProxy.CarShellType)System.Enum.Parse(typeof(LoadAssetsDataProxy.CarShellType), propName), true);
                    // A car shell also unlocks the 小汽车 vehicle type, and a truck shell unlocks 卡车
                    // below; UnlockVehicleType ignores a type that is already unlocked.
                    UnlockVehicleType(LoadAssetsDataProxy.VehicleType.小汽车);
                    break;
                case MapItemProxy.AllPropType.卡车车壳:
                    AddProp((LoadAssetsDataProxy.TruckShellType)System.Enum.Parse(typeof(LoadAssetsDataProxy.TruckShellType), propName), true);
                    UnlockVehicleType(LoadAssetsDataProxy.VehicleType.卡车);
                    break;
                case MapItemProxy.AllPropType.车轮:
                    AddProp((LoadAssetsDataProxy.WheelType)System.Enum.Parse(typeof(LoadAssetsDataProxy.WheelType), propName), true);
                    break;
                case MapItemProxy.AllPropType.贴纸:
                    AddProp((LoadAssetsDataProxy.DecalType)System.Enum.Parse(typeof(LoadAssetsDataProxy.DecalType), propName), true);
                    break;
                case MapItemProxy.AllPropType.印章:
                    AddProp((LoadAssetsDataProxy.StampType)System.Enum.Parse(typeof(LoadAssetsDataProxy.StampType), propName), true);
                    break;
                case MapItemProxy.AllPropType.刷子:
                    AddProp((LoadAssetsDataProxy.BrushType)System.Enum.Parse(typeof(LoadAssetsDataProxy.BrushType), propName), true);
                    break;
                case MapItemProxy.AllPropType.喷漆:
                    AddProp((LoadAssetsDataProxy.SprayType)System.Enum.Parse(typeof(LoadAssetsDataProxy.SprayType), propName), true);
                    break;
                case MapItemProxy.AllPropType.其他配件:
                    AddProp((LoadAssetsDataProxy.OtherPartType)System.Enum.Parse(typeof(LoadAssetsDataProxy.OtherPartType), propName), true);
                    break;
                default:

                    break;
            }
        }

        /// <summary>
        /// 删除某解锁属性  
        /// </summary>
        ///  <param name="propType"></param>
        public static void RemoveUnlockProp(MapItemProxy.AllPropType propType, string propName)
        {
            // Parses names in the same way as AddUnlockProp; removing a shell does not take back
            // the vehicle type unlocked with it, while RemoveProp also clears the NeedShowUnlock
            // flag.
            switch (propType)
            {
                case MapItemProxy.AllPropType.工具:
                    RemoveProp((LoadAssetsDataProxy.ToolType)System.Enum.Parse(typeof(LoadAssetsDataProxy.ToolType), propName));
                    break;
                case MapItemProxy.AllPropType.小汽车车壳:
                    RemoveProp((LoadAssetsDataProxy.CarShellType)System.Enum.Parse(typeof(LoadAssetsDataProxy.CarShellType), propName));
                    break;
                case MapItemProxy.AllPropType.卡车车壳:
                    RemoveProp((LoadAssetsDataProxy.TruckShellType)System.Enum.Parse(typeof(LoadAssetsDataProxy.TruckShellType), propName));
                    break;
                case MapItemProxy.AllPropType.车轮:
                    RemoveProp((LoadAssetsDataProxy.WheelType)System.Enum.Parse(typeof(LoadAssetsDataProxy.WheelType), propName));
                    break;
                case MapItemProxy.AllPropType.贴纸:
                    RemoveProp((LoadAssetsDataProxy.DecalType)System.Enum.Parse(typeof(LoadAssetsDataProxy.DecalType), propName));
                    break;
                case MapItemProxy.AllPropType.印章:
                    RemoveProp((LoadAssetsDataProxy.StampType)System.Enum.Parse(typeof(LoadAssetsDataProxy.StampType), propName));
                    break;
                case MapItemProxy.AllPropType.刷子:
                    RemoveProp((LoadAssetsDataProxy.BrushType)System.Enum.Parse(typeof(LoadAssetsDataProxy.BrushType), propName));
                    break;
                case MapItemProxy.AllPropType.喷漆:
                    RemoveProp((LoadAssetsDataProxy.SprayType)System.Enum.Parse(typeof(LoadAssetsDataProxy.SprayType), propName));
                    break;
                case MapItemProxy.AllPropType.其他配件:
                    RemoveProp((LoadAssetsDataProxy.OtherPartType)System.Enum.Parse(typeof(LoadAssetsDataProxy.OtherPartType), propName));
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region  车辆数据存档
        /// <summary>
        /// 初始化车辆数据
        /// </summary>
        public static void InitVehicleData()
        {
            // Every vehicle method calls this first, so a dictionary keyed by uid string always
            // exists under "Vehicle" before it is read.
            if (!_region.Has("Vehicle"))
            {
                _region.TDictValue(typeof(GameProxy.VehicleData))["Vehicle"] = new Dictionary<string, GameProxy.VehicleData>();
            }
        }
        /// <summary>
        /// 获取车辆数据
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public static GameProxy.VehicleData GetVehicleData(string uid)
        {
            InitVehicleData();
            // Returns the entry stored for uid and creates no new object here, whereas
            // GetVehicleDataCopy builds one through VehicleData's copy constructor.
            return (GameProxy.VehicleData)_region.TDictValue(typeof(GameProxy.VehicleData))["Vehicle"][uid];
        }

        /// <summary>
        /// 获取车辆数据拷贝
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public static GameProxy.VehicleData GetVehicleDataCopy(string uid)
        {

            InitVehicleData();
            return new GameProxy.VehicleData((GameProxy.VehicleData)_region.TDictValue(typeof(GameProxy.VehicleData))["Vehicle"][uid]);

        }
        /// <summary>
        /// 保存新车辆数据 
        /// </summary>
        /// <param name="newData"></param>
        public static void SaveVehicle(GameProxy.VehicleData newData, bool isSort)
        {
            InitVehicleData();
            // Takes a snapshot of the stored vehicles in the order the stored dictionary's Values
            // enumerates them; the rebuilt dictionary replaces the stored one at the end.
            GameProxy.VehicleData[] values = new GameProxy.VehicleData[_region.TDictValue(typeof(GameProxy.VehicleData))["Vehicle"].Values.Count];
            _region.TDictValue(typeof(GameProxy.VehicleData))["Vehicle"].Values.CopyTo(values, 0);
            Dictionary<string, GameProxy.VehicleData> dic_ = new Dictionary<string, GameProxy.VehicleData>();
            if (isSort)
            {
                // uniId has to parse as an int (Int32.Parse throws FormatException otherwise).
                // When the id is no greater than the vehicle count, the first snapshot entry is
                // moved behind the others: with [v1,v2,v3] and uid "2", the inserts go v2, v3, v1,
                // and then key "2" gets newData.
                if (Int32.Parse(newData.uniId) <= values.Length)
                {
                    for (int i = 1; i < values.Length; i++)
                    {
                        // Add throws ArgumentException on a repeated key, so the stored vehicles
                        // must have distinct uniId values.
                        dic_.Add(values[i].uniId, values[i]);
                    }
                    // values[0] exists only when at least one vehicle is stored; with an empty
                    // store this branch is reached only when the parsed uid is 0 or below.
                    dic_.Add(values[0].uniId, values[0]);
                    // Assigning through the indexer replaces the value when the uid is already
                    // present and adds a new entry when it is not.
                    dic_[newData.uniId] = newData;
                }
                else
                {
                    // An id above the current count keeps the stored order and then adds or
                    // replaces the entry for newData.
                    for (int i = 0; i < values.Length; i++)
                    {
                        dic_.Add(values[i].uniId, values[i]);
                    }
                    dic_[newData.uniId] = newData;
                }
            }
            else
            {
                // Without sorting, the path is the same as the branch above: copy in snapshot
                // order, then add or replace newData.
                for (int i = 0; i < values.Length; i++)
                {
                    dic_.Add(values[i].uniId, values[i]);
                }
                dic_[newData.uniId] = newData;
            }

            // The stored dictionary is replaced as a whole, which is how the new order and newData
            // are saved.
            _region.TDictValue(typeof(GameProxy.VehicleData))["Vehicle"] = dic_;
        }
        /// <summary>
        /// 清除车辆数据
        /// </summary>
        public static void ClearVehicleData()
        {
            // Only resets an existing dictionary, so a fresh save does not gain a "Vehicle" key
            // here.
            if (_region.Has("Vehicle"))
            {
                _region.TDictValue(typeof(GameProxy.VehicleData))["Vehicle"] = new Dictionary<string, GameProxy.VehicleData>();
            }
            _region.StringValue["CurrentVehicleID"] = null;
            IsGetTheFirstCar = false;
        }
        public static string GetNewVehicleID()
        {
            InitVehicleData();
            // Sized from Values.Count, which equals the number of keys; the keys are then copied
            // into it.
            string[] keys = new string[_region.TDictValue(typeof(GameProxy.VehicleData))["Vehicle"].Values.Count];
            _region.TDictValue(typeof(GameProxy.VehicleData))["Vehicle"].Keys.CopyTo(keys, 0);
            List<int> idList_ = new List<int>();
            for (int i = 0; i < keys.Length; i++)
            {
                // Candidate ids are 1 through n, where n is the number of stored vehicles.
                idList_.Add(i + 1);
            }
            for (int i = 0; i < keys.Length; i++)
            {
                // Each key must parse as an int; any id that matches a candidate removes it, and
                // ids above n are simply not in the list.
                int id_ = Int32.Parse(keys[i]);
                if (idList_.Contains(id_))
                {
                    idList_.Remove(id_);
                }
            }
            if (idList_.Count > 0)
            {
                // The candidates stay in ascending order, so this is the smallest free id: stored
                // keys "1","3","4" give candidates [1,2,3], and after removing 1 and 3 the result
                // is "2".
                return idList_[0].ToString();
            }
            else
            {
                // The limit is read from GlobalConfigProxy through the facade on each call.
                int maxID_ = AppCore.Facade.GetProxy<GlobalConfigProxy>("GlobalConfigProxy").VehicleCountLimit;
                // With ids 1..n all taken, the next id would be n+1; if that exceeds the limit
                // (keys "1","2" with limit 2 gives 3 > 2), the uid of the first stored vehicle is
                // returned, so a SaveVehicle with that id replaces it.
                if (keys.Length + 1 > maxID_)
                {

                    GameProxy.VehicleData[] data = new GameProxy.VehicleData[_region.TDictValue(typeof(GameProxy.VehicleData))["Vehicle"].Values.Count];
                    _region.TDictValue(typeof(GameProxy.VehicleData))["Vehicle"].Values.CopyTo(data, 0);
                    return data[0].uniId;
                }
                else
                {
                    // There is still room, so the id is simply one past the count: keys "1","2"
                    // with limit 5 give "3".
                    return (keys.Length + 1).ToString();
                }
            }
        }
        /// <summary>
        /// 车辆数据转数组并倒序排列
        /// </summary>
        /// <returns></returns>
        public static GameProxy.VehicleData[] GetVehiclesAndSort()
        {
            InitVehicleData();
            // Copies the values in the stored dictionary's enumeration order before reversing
            // them.
            GameProxy.VehicleData[] ratnum = new GameProxy.VehicleData[_region.TDictValue(typeof(GameProxy.VehicleData))["Vehicle"].Values.Count];
            _region.TDictValue(typeof(GameProxy.VehicleData))["Vehicle"].Values.CopyTo(ratnum, 0);
            GameProxy.VehicleData[] newRatnum = new GameProxy.VehicleData[ratnum.Length];
            for (var i = 0; i < newRatnum.Length; i++)
            {
                // Index i takes the element from the mirrored position, so [v1,v2,v3] becomes
                // [v3,v2,v1].
                newRatnum[i] = ratnum[newRatnum.Length - 1 - i];
            }
            return newRatnum;
        }

        #endregion
        #region  原汁原味代码修改
        /// <summary>
        /// 是否已经解锁B和C区
        /// </summary>

        public static bool IsUnlockBC()
        {
            // Checks the stored areas again only while the cache is false; once both "AreaB" and
            // "AreaC" have been seen, true is returned without reading the save, even after the
            // areas are reset.
            if (!_isBCAreaUnlock)
            {
                _isBCAreaUnlock = ContainAreas("AreaB") && ContainAreas("AreaC");

            }
            return _isBCAreaUnlock;
        }
        #endregion
        #region  新功能代码  引导障碍物后开启练习模式 设置结束方法

        public static void SetCompleteGuideObstacle(bool isComplete)
        {
            // Stores the flag under "CompleteGuideObstacle".
            _region.BoolValue["CompleteGuideObstacle"] = isComplete;
        }
        /// <summary>
        /// GetCompleteGuideObstacle
        /// </summary>
        public static bool GetCompleteGuideObstacle()
        {
            return true;
        }




        /// <summary>
        /// SetCompleteInstallShellGuide
        /// </summary>
        /// <param name="isComplete"></param>
        public static void SetCompleteInstallShellGuide(bool isComplete)
        {
            _region.BoolValue["CompleteInstallShellGuide"] = isComplete;
        }
        /// <summary>
        /// GetCompleteInstallShellGuide
        /// </summary>
        public static bool GetCompleteInstallShellGuide()
        {
            // The Has check makes a flag that was never set read as false instead of depending on
            // what the indexer returns for a missing key; the two getters below use the same rule.
            if (!_region.Has("CompleteInstallShellGuide"))
            {
                return false;
            }
            return _region.BoolValue["CompleteInstallShellGuide"];
        }

        /// <summary>
        /// SetCompleteInstallWheelGuide
        /// </summary>
        /// <param name="isComplete"></param>
        public static void SetCompleteInstallWheelGuide(bool isComplete)
        {
            _region.BoolValue["CompleteInstallWheelGuide"] = isComplete;
        }
        /// <summary>
        /// GetCompleteInstallWheelGuide
        /// </summary>
        public static bool GetCompleteInstallWheelGuide()
        {
            if (!_region.Has("CompleteInstallWheelGuide"))
            {
                return false;
            }
            return _region.BoolValue["CompleteInstallWheelGuide"];
        }
        /// <summary>
        /// SetCompleteClickNextStepGuide
        /// </summary>
        /// <param name="isComplete"></param>
        public static void SetCompleteClickNextStepGuide(bool isComplete)
        {
            _region.BoolValue["CompleteClickNextStepGuide"] = isComplete;
        }
        /// <summary>
        /// GetCompleteClickNextStepGuide
        /// </summary>
        public static bool GetCompleteClickNextStepGuide()
        {
            if (!_region.Has("CompleteClickNextStepGuide"))
            {
                return false;
            }
            return _region.BoolValue["CompleteClickNextStepGuide"];
        }
        #endregion

        #region  解锁车辆类型

        /// <summary>
        /// 获取车辆是否解锁
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsVehicleTypeUnlocked(LoadAssetsDataProxy.VehicleType type)
        {

            // On a fresh save, 小汽车 is seeded as already unlocked, so that type counts as available
            // before any UnlockVehicleType call.
            if (!_region.Has("UnlockedVehicleTypes"))
            {
                List<LoadAssetsDataProxy.VehicleType> types = new List<LoadAssetsDataProxy.VehicleType>();
                types.Add(LoadAssetsDataProxy.VehicleType.小汽车);
                _region.TListValue<LoadAssetsDataProxy.VehicleType>()["UnlockedVehicleTypes"] = types;
            }
            return GetDataList<LoadAssetsDataProxy.VehicleType>("UnlockedVehicleTypes").Contains(type);
        }

        public static void UnlockVehicleType(LoadAssetsDataProxy.VehicleType type)
        {
            // IsVehicleTypeUnlocked both seeds the list and filters duplicates, so the GetDataList
            // below always finds the key.
            if (!IsVehicleTypeUnlocked(type))
            {
                List<LoadAssetsDataProxy.VehicleType> locals_ = GetDataList<LoadAssetsDataProxy.VehicleType>("UnlockedVehicleTypes");
                locals_.Add(type);
                _region.TListValue<LoadAssetsDataProxy.VehicleType>()["UnlockedVehicleTypes"] = locals_;
            }
        }

        public static List<LoadAssetsDataProxy.VehicleType> GetUnlockVehicleTypes()
        {
            // When the indexer yields null, a new empty list is returned, and unlike
            // IsVehicleTypeUnlocked this method does not seed 小汽车.
            if (_region.TListValue<LoadAssetsDataProxy.VehicleType>()["UnlockedVehicleTypes"] != null)
            {
                return GetDataList<LoadAssetsDataProxy.VehicleType>("UnlockedVehicleTypes");
            }
            else
            {
                return new List<LoadAssetsDataProxy.VehicleType>();
            }
        }

        #endregion

        #region  解锁车辆类型弹框 只显示一次

        public static bool IsShowOverVehicleType(LoadAssetsDataProxy.VehicleType type)
        {

            // Seeds 小汽车 as already shown, so the unlock popup for the default type counts as done
            // on a fresh save.
            if (!_region.Has("ShowOverVehicleTypes"))
            {
                List<LoadAssetsDataProxy.VehicleType> types = new List<LoadAssetsDataProxy.VehicleType>();
                types.Add(LoadAssetsDataProxy.VehicleType.小汽车);
                _region.TListValue<LoadAssetsDataProxy.VehicleType>()["ShowOverVehicleTypes"] = types;

            }
            return GetDataList<LoadAssetsDataProxy.VehicleType>("ShowOverVehicleTypes").Contains(type);
        }

        public static void SetShowOverUnlockVehicleType(LoadAssetsDataProxy.VehicleType type)
        {
            // Records that the popup for this type has been shown, with duplicates filtered by
            // IsShowOverVehicleType.
            if (!IsShowOverVehicleType(type))
            {
                List<LoadAssetsDataProxy.VehicleType> locals_ = GetDataList<LoadAssetsDataProxy.VehicleType>("ShowOverVehicleTypes");
                locals_.Add(type);
                _region.TListValue<LoadAssetsDataProxy.VehicleType>()["ShowOverVehicleTypes"] = locals_;
            }
        }
        public static List<LoadAssetsDataProxy.VehicleType> GetShowOverUnlockVehicleType()
        {
            // Reads without seeding, as GetUnlockVehicleTypes does.
            if (_region.TListValue<LoadAssetsDataProxy.VehicleType>()["ShowOverVehicleTypes"] != null)
            {
                return GetDataList<LoadAssetsDataProxy.VehicleType>("ShowOverVehicleTypes");
            }
            else
            {
                return new List<LoadAssetsDataProxy.VehicleType>();
            }
        }
        /// <summary>
        /// 重置解锁的车辆类型
        /// </summary>
        public static void ResetUnlockAndShowOverVehicleType()
        {
            // Both lists go back to the single 小汽车 entry, which matches what the lazy seeding
            // creates on a fresh save.
            List<LoadAssetsDataProxy.VehicleType> types = new List<LoadAssetsDataProxy.VehicleType>();
            types.Add(LoadAssetsDataProxy.VehicleType.小汽车);
            _region.TListValue<LoadAssetsDataProxy.VehicleType>()["UnlockedVehicleTypes"] = types;
            List<LoadAssetsDataProxy.VehicleType> showOverTypes = new List<LoadAssetsDataProxy.VehicleType>();
            showOverTypes.Add(LoadAssetsDataProxy.VehicleType.小汽车);
            _region.TListValue<LoadAssetsDataProxy.VehicleType>()["ShowOverVehicleTypes"] = showOverTypes;

        }

        #endregion

        #region  存档解锁的 场地绑定的 充电台 纯名字 扩展使用

        /// <summary>
        /// 判断是否存在
        /// </summary>
        /// <param name="posName"></param>
        /// <returns></returns>
        public static bool IsUnLockBindAreaCZFPos(string posName)
        {

            // Seeds an empty list of bound charging positions on first use.
            if (!_region.Has("UnLockAreaBindPos"))
            {
                _region.TListValue<string>()["UnLockAreaBindPos"] = new List<string>();
            }
            // Checks the stored IList directly rather than a GetDataList copy; the match is by
            // exact string.
            return _region.TListValue<string>()["UnLockAreaBindPos"].Contains(posName);


        }
        /// <summary>
        /// 小车解锁场地
        /// </summary>
        /// <param name="posName"></param>
        public static void SetUnlockBindAreaCZFPos(string posName)
        {
            // IsUnLockBindAreaCZFPos makes sure the key exists and filters a position name that is
            // already present before the copy is extended.
            if (!IsUnLockBindAreaCZFPos(posName))
            {
                List<string> locals_ = GetDataList<string>("UnLockAreaBindPos");
                locals_.Add(posName);
                _region.TListValue<string>()["UnLockAreaBindPos"] = locals_;
            }
        }

        /// <summary>
        /// 获取解锁名称
        /// </summary>
        /// <returns></returns>
        public static List<string> GetUnlockBindAreaCZFPos()
        {
            // Reads without seeding; an empty list is returned when the indexer yields null.
            if (_region.TListValue<string>()["UnLockAreaBindPos"] != null)
            {
                return GetDataList<string>("UnLockAreaBindPos");
            }
            else
            {
                return new List<string>();
            }
        }

        #endregion
        #region 丢失属性存档


        /// <summary>
        /// 存储已经寻找到所有属性标记
        /// </summary>
        /// <param name="isComplete"></param>
        public static void SetFindAllProps(bool isComplete)
        {
            // Cleared by ResetAllPropData; nothing shown here sets it to true.
            _region.BoolValue["FindAllProps"] = isComplete;
        }
        /// <summary>
        /// 外界使用获取是否已经寻找到所有属性
        /// </summary>

        public static bool GetFindAllProps()
        {
            // A save that never stored the flag reads as false.
            if (!_region.Has("FindAllProps"))
            {
                return false;
            }
            return _region.BoolValue["FindAllProps"];
        }

        /// <summary>
        /// 添加被丢失属性
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="prop"></param>
        public static void AddLoseProp<T>(T prop)
        {
            // The key carries the "Lose" prefix, for example "LoseWheelTypes", and Contains(prop,
            // true) seeds that key and filters out duplicates.
            string keyName_ = GetCombineKeyName<T>(true).ToString();
            if (!Contains(prop, true))
            {
                List<T> locals_ = GetDataList<T>(keyName_);
                locals_.Add(prop);
                _region.TListValue<T>()[keyName_] = locals_;
            }
        }

        public static List<T> GetLoseProps<T>()
        {
            string keyName_ = GetCombineKeyName<T>(true).ToString();
            // Reads the Lose list without seeding it.
            if (_region.TListValue<T>()[keyName_] != null)
            {
                return GetDataList<T>(keyName_);
            }
            else
            {
                return new List<T>();
            }
        }




        /// <summary>
        /// 重置单类属性
        /// </summary>
        /// <typeparam name="T">泛型类型</typeparam>
        public static void ResetLoseProp<T>()
        {
            // Only the Lose list for T is emptied; the unlocked and NeedShowUnlock lists stay as
            // they are.
            string keyName_ = GetCombineKeyName<T>(true).ToString();
            _region.TListValue<T>()[keyName_] = new List<T>();
        }



        /// <summary>
        /// 重置所有丢失属性数据
        /// </summary>
        public static void ResetAllLosePropData()
        {
            // Each integer from 0 up to the member count minus 1 is cast to AllPropType, so a
            // member whose value lies outside that range is never visited, and a number that
            // matches no case goes to default.
            for (int typeNum_ = 0; typeNum_ < Enum.GetValues(typeof(MapItemProxy.AllPropType)).Length; typeNum_++)
            {
                MapItemProxy.AllPropType propType = (MapItemProxy.AllPropType)typeNum_;
                switch (propType)
                {
                    case MapItemProxy.AllPropType.工具:
                        ResetLoseProp<LoadAssetsDataProxy.ToolType>();
                        break;
                    case MapItemProxy.AllPropType.小汽车车壳:
                        ResetLoseProp<LoadAssetsDataProxy.CarShellType>();
                        break;
                    case MapItemProxy.AllPropType.卡车车壳:
                        ResetLoseProp<LoadAssetsDataProxy.TruckShellType>();
                        break;
                    case MapItemProxy.AllPropType.车轮:
                        ResetLoseProp<LoadAssetsDataProxy.WheelType>();
                        break;
                    case MapItemProxy.AllPropType.贴纸:
                        ResetLoseProp<LoadAssetsDataProxy.DecalType>();

                        break;
                    case MapItemProxy.AllPropType.印章:
                        ResetLoseProp<LoadAssetsDataProxy.StampType>();
                        break;
                    case MapItemProxy.AllPropType.刷子:
                        ResetLoseProp<LoadAssetsDataProxy.BrushType>();

                        break;
                    case MapItemProxy.AllPropType.喷漆:
                        ResetLoseProp<LoadAssetsDataProxy.SprayType>();

                        break;
                    case MapItemProxy.AllPropType.其他配件:

                        ResetLoseProp<LoadAssetsDataProxy.OtherPartType>();
                        break;

                    default:

                        break;
                }
            }
        }

        /// <summary>
        /// 添加丢失属性并存档  分类型存档 同种属性重复添加 会被屏蔽
        /// </summary>
        /// <param name="propType"></param>
        public static void AddLosePropAllType(MapItemProxy.AllPropType propType, string propName)
        {
            // Names parse as in AddUnlockProp; 工具 has no case here, so it goes to default and
            // nothing is recorded.
            switch (propType)
            {
                case MapItemProxy.AllPropType.小汽车车壳:
                    AddLoseProp((LoadAssetsDataProxy.CarShellType)System.Enum.Parse(typeof(LoadAssetsDataProxy.CarShellType), propName));
                    break;
                case MapItemProxy.AllPropType.卡车车壳:
                    AddLoseProp((LoadAssetsDataProxy.TruckShellType)System.Enum.Parse(typeof(LoadAssetsDataProxy.TruckShellType), propName));
                    break;
                case MapItemProxy.AllPropType.车轮:
                    AddLoseProp((LoadAssetsDataProxy.WheelType)System.Enum.Parse(typeof(LoadAssetsDataProxy.WheelType), propName));
                    break;
                case MapItemProxy.AllPropType.贴纸:
                    AddLoseProp((LoadAssetsDataProxy.DecalType)System.Enum.Parse(typeof(LoadAssetsDataProxy.DecalType), propName));
                    break;
                case MapItemProxy.AllPropType.印章:
                    AddLoseProp((LoadAssetsDataProxy.StampType)System.Enum.Parse(typeof(LoadAssetsDataProxy.StampType), propName));
                    break;
                case MapItemProxy.AllPropType.刷子:
                    AddLoseProp((LoadAssetsDataProxy.BrushType)System.Enum.Parse(typeof(LoadAssetsDataProxy.BrushType), propName));
                    break;
                case MapItemProxy.AllPropType.喷漆:
                    AddLoseProp((LoadAssetsDataProxy.SprayType)System.Enum.Parse(typeof(LoadAssetsDataProxy.SprayType), propName));
                    break;
                case MapItemProxy.AllPropType.其他配件:
                    AddLoseProp((LoadAssetsDataProxy.OtherPartType)System.Enum.Parse(typeof(LoadAssetsDataProxy.OtherPartType), propName));
                    break;
                default:
                    break;
            }
        }











        #endregion

        #region  解锁场地 存档解锁全部场地

        /// <summary>
        /// 解锁所有场地
        /// </summary>
        public void UnLockAllArea()
        {
            // Adding an area or position that is already present does nothing, so this can be
            // called repeatedly without duplicating entries.
            AddUnlockArea("AreaA");
            AddUnlockArea("AreaB");
            AddUnlockArea("AreaC");
            AddUnlockArea("AreaD");
            SetUnlockBindAreaCZFPos("A_CZF_1");
            SetUnlockBindAreaCZFPos("A_CZF_2");
            SetUnlockBindAreaCZFPos("C_CZF_1");
        }
        /// <summary>
        /// 重置所有场地
        /// </summary>
        public void ResetAllArea()
        {
            // Clears the area list and the bound charging positions; the unlocked vehicle types
            // and the IsUnlockBC cache stay as they are.
            ResetArea();
            ResetUnlockBindAreaCZFPos();
        }
        /// <summary>
        /// 重置解锁充电开的场地
        /// </summary>
        public void ResetUnlockBindAreaCZFPos()
        {
            // Writes an empty list whether or not the key existed before.
            _region.TListValue<string>()["UnLockAreaBindPos"] = new List<string>();
        }
        #endregion
        #region  解锁所有属性 按需解锁需要寻找的属性

        /// <summary>
        /// 解锁测试场地的所有属性 需要自行封装
        /// </summary>
        public void UnlockAllProp(bool isGameUse = true)
        {
            // The MapItemProxy is looked up again on every call and kept in the field for the loop
            // below.
            _mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
            // Walks the prop types by integer value in the same way as ResetAllLosePropData.
            for (int typeNum_ = 0; typeNum_ < Enum.GetValues(typeof(MapItemProxy.AllPropType)).Length; typeNum_++)
            {
                MapItemProxy.AllPropType propType = (MapItemProxy.AllPropType)typeNum_;

                switch (propType)
                {
                    case MapItemProxy.AllPropType.工具:
                        // With isGameUse true, only the list MapItemProxy exposes for in-game use
                        // is unlocked; with false, every value from Utility.GetEnumTypeValues is.
                        // Either way AddProp is called without the display flag and no vehicle
                        // type is unlocked.
                        if (isGameUse)
                        {
                            UnlockAllOnePropType(_mapItemProxy.gameUseToolType);
                        }
                        else
                        {
                            UnlockAllOnePropType(Utility.GetEnumTypeValues<LoadAssetsDataProxy.ToolType>());

                        }
                        break;
                    case MapItemProxy.AllPropType.小汽车车壳:
                        if (isGameUse)
                        {
                            UnlockAllOnePropType(_mapItemProxy.gameUseCarShellType);
                        }
                        else
                        {
                            UnlockAllOnePropType(Utility.GetEnumTypeValues<LoadAssetsDataProxy.CarShellType>());

                        }
                        break;
                    case MapItemProxy.AllPropType.卡车车壳:
                        if (isGameUse)
                        {
                            UnlockAllOnePropType(_mapItemProxy.gameUseTruckShellType);
                        }
                        else
                        {
                            UnlockAllOnePropType(Utility.GetEnumTypeValues<LoadAssetsDataProxy.TruckShellType>());

                        }
                        break;
                    case MapItemProxy.AllPropType.车轮:

                        if (isGameUse)
                        {
                            UnlockAllOnePropType(_mapItemProxy.gameUseWheelType);
                        }
                        else
                        {
                            UnlockAllOnePropType(Utility.GetEnumTypeValues<LoadAssetsDataProxy.WheelType>());

                        }
                        break;
                    case MapItemProxy.AllPropType.贴纸:

                        if (isGameUse)
                        {
                            UnlockAllOnePropType(_mapItemProxy.gameUseDecalType);
                        }
                        else
                        {
                            UnlockAllOnePropType(Utility.GetEnumTypeValues<LoadAssetsDataProxy.DecalType>());

                        }
                        break;
                    case MapItemProxy.AllPropType.印章:

                        if (isGameUse)
                        {
                            UnlockAllOnePropType(_mapItemProxy.gameUseStampType);
                        }
                        else
                        {
                            UnlockAllOnePropType(Utility.GetEnumTypeValues<LoadAssetsDataProxy.StampType>());

                        }
                        break;
                    case MapItemProxy.AllPropType.刷子:

                        if (isGameUse)
                        {
                            UnlockAllOnePropType(_mapItemProxy.gameUseBrushType);
                        }
                        else
                        {
                            UnlockAllOnePropType(Utility.GetEnumTypeValues<LoadAssetsDataProxy.BrushType>());

                        }
                        break;
                    case MapItemProxy.AllPropType.喷漆:

                        if (isGameUse)
                        {
                            UnlockAllOnePropType(_mapItemProxy.gameUseSprayType);
                        }
                        else
                        {
                            UnlockAllOnePropType(Utility.GetEnumTypeValues<LoadAssetsDataProxy.SprayType>());

                        }
                        break;
                    case MapItemProxy.AllPropType.其他配件:

                        if (isGameUse)
                        {
                            UnlockAllOnePropType(_mapItemProxy.gameUseOtherPartType);
                        }
                        else
                        {
                            UnlockAllOnePropType(Utility.GetEnumTypeValues<LoadAssetsDataProxy.OtherPartType>());

                        }
                        break;
                    default:

                        break;
                }
            }
        }
        /// <summary>
        /// 解锁需要寻找的属性
        /// </summary>
        public void UnlockNeedFindProp()
        {
            // GetNeedFindPropList is invoked before needFindPropList is read in the loop.
            _mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
            _mapItemProxy.GetNeedFindPropList();

            for (int i = 0; i < _mapItemProxy.needFindPropList.Count; i++)
            {

                // The list index is cast to AllPropType, so entry i belongs to the prop type whose
                // value is i; indexes with no matching case go to default.
                MapItemProxy.AllPropType propType = (MapItemProxy.AllPropType)i;

                switch (propType)
                {
                    case MapItemProxy.AllPropType.工具:

                        // Entry i is converted by Utility.ChangeStringToEnumType into a List of
                        // the matching enum, and each element is then added as an unlocked prop.
                        UnlockAllOnePropType(Utility.ChangeStringToEnumType<LoadAssetsDataProxy.ToolType>(_mapItemProxy.needFindPropList[i]));
                        break;
                    case MapItemProxy.AllPropType.小汽车车壳:

                        UnlockAllOnePropType(Utility.ChangeStringToEnumType<LoadAssetsDataProxy.CarShellType>(_mapItemProxy.needFindPropList[i]));
                        break;
                    case MapItemProxy.AllPropType.卡车车壳:

                        UnlockAllOnePropType(Utility.ChangeStringToEnumType<LoadAssetsDataProxy.TruckShellType>(_mapItemProxy.needFindPropList[i]));
                        break;
                    case MapItemProxy.AllPropType.车轮:

                        UnlockAllOnePropType(Utility.ChangeStringToEnumType<LoadAssetsDataProxy.WheelType>(_mapItemProxy.needFindPropList[i]));
                        break;
                    case MapItemProxy.AllPropType.贴纸:
                        UnlockAllOnePropType(Utility.ChangeStringToEnumType<LoadAssetsDataProxy.DecalType>(_mapItemProxy.needFindPropList[i]));
                        break;
                    case MapItemProxy.AllPropType.印章:
                        UnlockAllOnePropType(Utility.ChangeStringToEnumType<LoadAssetsDataProxy.StampType>(_mapItemProxy.needFindPropList[i]));
                        break;
                    case MapItemProxy.AllPropType.刷子:

                        UnlockAllOnePropType(Utility.ChangeStringToEnumType<LoadAssetsDataProxy.BrushType>(_mapItemProxy.needFindPropList[i]));
                        break;
                    case MapItemProxy.AllPropType.喷漆:

                        UnlockAllOnePropType(Utility.ChangeStringToEnumType<LoadAssetsDataProxy.SprayType>(_mapItemProxy.needFindPropList[i]));
                        break;
                    case MapItemProxy.AllPropType.其他配件:

                        UnlockAllOnePropType(Utility.ChangeStringToEnumType<LoadAssetsDataProxy.OtherPartType>(_mapItemProxy.needFindPropList[i]));
                        break;
                    default:

                        break;
                }
            }
        }


        public void UnlockAllOnePropType<T>(List<T> types)
        {
            // Each element goes through AddProp, so props already present are skipped and none is
            // flagged for the unlock display.
            for (int i = 0; i < types.Count; i++)
            {
                AddProp(types[i]);

            }

        }


        /// <summary>
        /// 重置所有属性数据
        /// </summary>
        public void ResetAllPropData()
        {
            // The found-all flag is cleared first; each ResetProp below then empties both the
            // unlocked and NeedShowUnlock lists of one type, and the Lose lists are kept.
            SetFindAllProps(false);
            for (int typeNum_ = 0; typeNum_ < Enum.GetValues(typeof(MapItemProxy.AllPropType)).Length; typeNum_++)
            {
                MapItemProxy.AllPropType propType = (MapItemProxy.AllPropType)typeNum_;

                switch (propType)
                {
                    case MapItemProxy.AllPropType.工具:
                        ResetProp<LoadAssetsDataProxy.ToolType>();
                        break;
                    case MapItemProxy.AllPropType.小汽车车壳:
                        ResetProp<LoadAssetsDataProxy.CarShellType>();
                        break;
                    case MapItemProxy.AllPropType.卡车车壳:
                        ResetProp<LoadAssetsDataProxy.TruckShellType>();
                        break;
                    case MapItemProxy.AllPropType.车轮:
                        ResetProp<LoadAssetsDataProxy.WheelType>();
                        break;
                    case MapItemProxy.AllPropType.贴纸:
                        ResetProp<LoadAssetsDataProxy.DecalType>();
                        break;
                    case MapItemProxy.AllPropType.印章:
                        ResetProp<LoadAssetsDataProxy.StampType>();
                        break;
                    case MapItemProxy.AllPropType.刷子:
                        ResetProp<LoadAssetsDataProxy.BrushType>();
                        break;
                    case MapItemProxy.AllPropType.喷漆:
                        ResetProp<LoadAssetsDataProxy.SprayType>();
                        break;
                    case MapItemProxy.AllPropType.其他配件:
                        ResetProp<LoadAssetsDataProxy.OtherPartType>();
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion
    }
}
