/*
 * Holds shared runtime state: the current screen state, coins, guide flags and the player's
 * vehicles. Vehicles are stored through SaveDataProxy. VehicleDataDic is a cache rebuilt from
 * SaveDataProxy.GetVehiclesAndSort on registration and after every save or current-vehicle change,
 * and two readers build it lazily if it is still null. SetGameState records the previous state
 * before UpdateGameState acts on it, and entering Map, Garage or DIY sends a notification. coinNum
 * is loaded from save by InitCoinNum and written back only by SaveCoinNum.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class GameProxy : BaseProxy
    {
        /// <summary>
        /// Only Map, Garage and DIY trigger any action in UpdateGameState.
        /// </summary>
        public enum GameSate
        {
            None,
            Welcome,
            Map,
            Garage,
            DIY,
            Loading
        }

        public new const string NAME = "GameProxy";
        public const string GAMEREADY = "GameReady";
        public bool isLoading;
        public int coinNum;
        public bool isInGuideFirst;
        public Texture selectTex;
        public LoadAssetsDataProxy.ToolType targeteToolType;
        public MapItemProxy.ObstacleType targetObstacleType;
        public bool isGetTheFirstCar;
        public bool isNeedPlayGetFirstCar;
        public bool isQuickAssemble;
        public bool isEnterGarage;
        public bool isGuideDiyNewCar;
        public bool isEnterFormCarport;
        public GameSate gameState;
        public GameSate lastGameState;
        public bool isMapBackToPlay;
        /// <summary>
        /// Counts Map entries that did not come from Welcome, capped at 1000 in UpdateGameState.
        /// </summary>
        public int backToMapCount;

        /// <summary>
        /// Set only through SetFieldOfView; nothing else in this class reads it.
        /// </summary>
        public float FieldOfView { get; private set; }

        public void SetFieldOfView(float value)
        {
            FieldOfView = value;
        }

        public VehicleData CurVehicleData { get; set; }
        public string SelectVehicleID { get; set; }
        public Dictionary<string, VehicleData> VehicleDataDic { get; private set; }

        public GameProxy() : base(NAME) { }

        /// <summary>
        /// Order matters here: the vehicle cache is built before its count is checked. If the save
        /// says the first car was received but no vehicles exist, the saved flag is rewritten
        /// false, so isGetTheFirstCar ends false and isNeedPlayGetFirstCar true.
        /// </summary>
        protected override void OnRegistered()
        {
            gameState = GameSate.None;
            isMapBackToPlay = true;
            UpdateAllVehicleData();
            if (VehicleDataDic.Count < 1)
                SaveDataProxy.IsGetTheFirstCar = false;
            isGetTheFirstCar = SaveDataProxy.IsGetTheFirstCar;
            isNeedPlayGetFirstCar = !isGetTheFirstCar;
            SelectVehicleID = null;
            string currVid = SaveDataProxy.CurrentVehicleID;
            // A null or empty saved id leaves CurVehicleData as it is, which is null on first
            // registration.
            if (currVid != null && "" != currVid)
            {
                CurVehicleData = SaveDataProxy.GetVehicleData(currVid);
                if (CurVehicleData == null)
                {
                    // With a missing record the method stops here and CurVehicleData stays null.
                    XPI.Log.Error("数据有误, 当前车id没有了, 清除车数据后重启");
                    return;
                }

                // A null list becomes empty so decal code can add to it without a null check; the
                // parameterless VehicleData constructor leaves decals null.
                if (CurVehicleData.decals == null)
                {
                    CurVehicleData.decals = new List<DecalInfo>();
                }
                else
                {
                    // Otherwise CurVehicleData gets a new list with the same elements. DecalInfo
                    // is a struct, so elements are copied by value, and changes here don't reach
                    // the list object GetVehicleData returned.
                    var decals = new List<DecalInfo>(CurVehicleData.decals);
                    CurVehicleData.decals = decals;
                }
            }
        }

        protected override void OnRemoved() { }

        public void SetGetFirstCar()
        {
            SaveDataProxy.IsGetTheFirstCar = true;
            isGetTheFirstCar = true;
        }

        /// <summary>
        /// lastGameState must be captured before the overwrite, because the Map branch of
        /// UpdateGameState checks it. Setting the same state twice makes lastGameState equal to it.
        /// </summary>
        public void SetGameState(GameSate gs)
        {
            lastGameState = gameState;
            gameState = gs;
            UpdateGameState();
        }

        public void InitCoinNum()
        {
            coinNum = SaveDataProxy.Coins;
            SendNotification("appcmd_init_coin");
        }

        public void SaveCoinNum()
        {
            SaveDataProxy.Coins = coinNum;
        }

        /// <summary>
        /// Map resets quick assembly and the target tool, then counts the return unless it came
        /// from Welcome. Garage to Map raises backToMapCount by 1; Welcome to Map leaves it
        /// unchanged. None, Welcome and Loading send nothing.
        /// </summary>
        private void UpdateGameState()
        {
            switch (gameState)
            {
                case GameSate.Map:
                    isQuickAssemble = false;
                    targeteToolType = LoadAssetsDataProxy.ToolType.None;
                    if (lastGameState != GameSate.Welcome)
                    {
                        backToMapCount++;
                        if (backToMapCount > 1000)
                            backToMapCount = 1000;
                    }
                    SendNotification("vehicleworldcmds_enter_map");
                    break;
                case GameSate.Garage:
                    SendNotification("vehicleworldcmds_enter_garage");
                    break;
                case GameSate.DIY:
                    SendNotification("vehicleworldcmds_enter_diy");
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the cache after saving, so VehicleDataDic matches what was stored.
        /// </summary>
        public void SaveVehicleData(VehicleData data, bool isSort)
        {
            SaveDataProxy.SaveVehicle(data, isSort);
            UpdateAllVehicleData();
        }

        /// <summary>
        /// Replaces the dictionary with a new one on each call, so anyone holding the old
        /// dictionary keeps stale data. Dictionary.Add throws if two saved vehicles share a uniId.
        /// </summary>
        public void UpdateAllVehicleData()
        {
            VehicleDataDic = new Dictionary<string, VehicleData>();
            var vehicles = SaveDataProxy.GetVehiclesAndSort();
            if (vehicles != null)
                for (var j = 0; j < vehicles.Length; j++)
                    VehicleDataDic.Add(vehicles[j].uniId, vehicles[j]);
        }

        /// <summary>
        /// Builds the cache only if it was never built; returns a new list, so callers can change
        /// it without touching the cache.
        /// </summary>
        public List<string> GetAllVehicleIds()
        {
            if (VehicleDataDic == null)
            {
                VehicleDataDic = new Dictionary<string, VehicleData>();
                var vehicles = SaveDataProxy.GetVehiclesAndSort();
                if (vehicles != null)
                    for (var j = 0; j < vehicles.Length; j++)
                        VehicleDataDic.Add(vehicles[j].uniId, vehicles[j]);
            }

            return new List<string>(VehicleDataDic.Keys);
        }

        public void SetSelectVehicle(string id)
        {
            SelectVehicleID = id;
        }

        /// <summary>
        /// Same lazy build. An unknown id gives null, but a null id throws from ContainsKey.
        /// </summary>
        public VehicleData GetVehicleDataById(string id)
        {
            if (VehicleDataDic == null)
            {
                VehicleDataDic = new Dictionary<string, VehicleData>();
                var vehicles = SaveDataProxy.GetVehiclesAndSort();
                if (vehicles != null)
                    for (var j = 0; j < vehicles.Length; j++)
                        VehicleDataDic.Add(vehicles[j].uniId, vehicles[j]);
            }

            return VehicleDataDic.ContainsKey(id) ? VehicleDataDic[id] : null;
        }

        /// <summary>
        /// vd must not be null, since its uniId is read at once. The id is stored before the
        /// notification is sent, and the cache is rebuilt last.
        /// </summary>
        public void SetCurrentVehicleData(VehicleData vd)
        {
            CurVehicleData = vd;
            SaveDataProxy.CurrentVehicleID = CurVehicleData.uniId;
            SendNotification("appcmd_update_currrent_car_info");
            UpdateAllVehicleData();
        }

        /// <summary>
        /// True when some vehicle other than the current one carries tool tp. It needs both
        /// VehicleDataDic and CurVehicleData set, since neither is null-checked here.
        /// </summary>
        public bool HasToolVehicle(LoadAssetsDataProxy.ToolType tp)
        {
            var vehicles = new List<VehicleData>(VehicleDataDic.Values);
            for (var i = 0; i < vehicles.Count; i++)
                if (vehicles[i].uniId != CurVehicleData.uniId)
                    if (vehicles[i].tool == tp)
                        return true;
            return false;
        }

        public void AddGuideObstacle(MapItemProxy.ObstacleType type)
        {
            SaveDataProxy.AddGuideObstacle(type);
        }

        public bool IsGuideObstacleType(MapItemProxy.ObstacleType type)
        {
            return SaveDataProxy.ContainGuideObstacle(type);
        }

        public class VehicleData
        {
            public string uniId;
            public LoadAssetsDataProxy.VehicleType type;
            public MapItemProxy.AllPropType shellType;
            public int shell;
            public LoadAssetsDataProxy.WheelType wheel;
            public LoadAssetsDataProxy.ToolType tool;
            public LoadAssetsDataProxy.OtherPartType otherPart;
            public List<DecalInfo> decals;
            public int newLevel;
            public bool isShowed;

            /// <summary>
            /// Leaves uniId and decals null; shell starts at -1, and tool, wheel and otherPart
            /// start at None.
            /// </summary>
            public VehicleData()
            {
                shell = -1;
                tool = LoadAssetsDataProxy.ToolType.None;
                wheel = LoadAssetsDataProxy.WheelType.None;
                otherPart = LoadAssetsDataProxy.OtherPartType.None;
                isShowed = false;
            }

            /// <summary>
            /// Unlike the parameterless form, also creates an empty decal list.
            /// </summary>
            public VehicleData(string id)
            {
                uniId = id;
                decals = new List<DecalInfo>();
                shell = -1;
                tool = LoadAssetsDataProxy.ToolType.None;
                wheel = LoadAssetsDataProxy.WheelType.None;
                otherPart = LoadAssetsDataProxy.OtherPartType.None;
                isShowed = false;
            }

            /// <summary>
            /// The copy shares data.decals, the same list object, and does not carry over newLevel,
            /// which stays 0. shellType is derived from type: 小汽车 gives 小汽车车壳, 卡车 gives 卡车车壳, and
            /// other types leave the default value.
            /// </summary>
            public VehicleData(VehicleData data)
            {
                uniId = data.uniId;
                decals = data.decals;
                shell = data.shell;
                tool = data.tool;
                wheel = data.wheel;
                otherPart = data.otherPart;
                isShowed = data.isShowed;
                type = data.type;
                switch (type)
                {
                    case LoadAssetsDataProxy.VehicleType.小汽车:
                        shellType = MapItemProxy.AllPropType.小汽车车壳;
                        break;
                    case LoadAssetsDataProxy.VehicleType.卡车:
                        shellType = MapItemProxy.AllPropType.卡车车壳;
                        break;
                }
            }
        }
        
        /// <summary>
        /// A value type, so copying a list of these copies every decal's fields.
        /// </summary>
        public struct DecalInfo
        {
            public int type;
            public float uvX;
            public float uvY;
            public Vector3 rot;
        }
    }
}
