/*
 * Holds the car's shared runtime state: flags, transforms, the animator, speed, navmesh refresh
 * intervals and sound asset keys that other code reads and writes. On registration it builds four
 * texture save paths under the app's persistent data folder for the current sub-app. It then
 * fetches GameProxy and calls UpdateCurrentCarInfo, which sets the speed and the intervals and
 * then picks sound keys from the current vehicle type. Every sound method reads _gameProxy, so
 * none of them may run before OnRegistered.
 */
using Babybus.Uno;
using UnityEngine;
using XPI;

namespace Hotfix.VehicleWorld
{
    public class CarProxy : BaseProxy
    {
        /// <summary>
        /// The new keyword hides BaseProxy's NAME; this value is passed to the base constructor as
        /// the proxy's registration name.
        /// </summary>
        public new const string NAME = "CarProxy";
        public const string CARNAME = "Car";
        public const int CARMAPLAYER = 10;

        public bool isTestUpdateMesh;
        public bool isTestUpdateMeshCrash;
        public bool isCarFalling;
        public bool isCarRebounding;
        public bool isCarInteractive;
        public bool isInObstacle;
        public bool isTransfering;
        public Transform carTrans;
        public Transform animTrans;
        public Animator carAnimator;
        public int climbState;
        public float carNormalSpeed;
        public SimpleEvent moved;
        public SimpleEvent stopMove;

        public float updateNavMeshInterval = 0.5f;
        public string CarTexSavePath { get; private set; }
        public string CarDecorationTexSavePath { get; private set; }
        public string CarDecalTexSavePath { get; private set; }
        public string CarSprayAreaTexSavePath { get; private set; }

        public int moveCarMode = 1; //1:直走 2:左转 3:右转

        /// <summary>
        /// These defaults equal the non-pool branch of UpdateCurrentCarInfo, which overwrites all
        /// three on registration.
        /// </summary>
        public int uphillUpdateMeshInterval = 40; //上坡道平面刷新navmesh频率
        public int planeUpdateMeshInterval = 30; //平地刷新navmesh频率
        public int downhillUpdateMeshInterval = 15; //下坡道平面刷新navmesh频率

        /// <summary>
        /// Assigned only in OnRegistered; until then any sound method dereferences null.
        /// </summary>
        private GameProxy _gameProxy;
        
        /// <summary>
        /// These keys stay null until SetCarSound meets 小汽车 or 卡车; the other vehicle types leave
        /// them as they were.
        /// </summary>
        public string carMoveSoundKey;
        public string carSpeedUpSoundKey;
        public string carSlowDownSoundKey;
        public string carStopSoundKey;
        public string carLiftUpSoundKey;//车升起音效
        public string carFallDownSoundKey;//车下落音效

        public CarProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            // Each path sits under a folder named by the sub-app ID, so sub-apps keep separate
            // texture sets; the paths are only composed here, and no directory is created.
            CarTexSavePath = Application.persistentDataPath + "/" + AppCore.SubAppID + "/CarTex";
            CarDecorationTexSavePath = Application.persistentDataPath + "/" + AppCore.SubAppID + "/DecorationTex";
            CarDecalTexSavePath = Application.persistentDataPath + "/" + AppCore.SubAppID + "/DecalTex";
            CarSprayAreaTexSavePath = Application.persistentDataPath + "/" + AppCore.SubAppID + "/SprayAreaTex";
            // Must come before UpdateCurrentCarInfo, because SetCarSound reads _gameProxy.
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            UpdateCurrentCarInfo();
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// 获得眩晕音效KEY
        /// </summary>
        public string GetCarDizzySoundKey()
        {
            // Needs CurVehicleData set, because there is no null guard here; only 小汽车 and 卡车 map
            // to a path, and every other type falls through to null.
            var carType = _gameProxy.CurVehicleData.type;
            switch (carType)
            {
                case LoadAssetsDataProxy.VehicleType.小汽车:
                    return "vehicleworld/audio/sound/charactersound/sfxs6999004.ogg";
                case LoadAssetsDataProxy.VehicleType.卡车:
                    return "vehicleworld/audio/sound/charactersound/sfxs6999008.ogg";
                default:
                    break;
            }

            return null;
        }
        
        //获得换车整备音效
        public string GetCarChangeShowSoundKey()
        {
            var carType = _gameProxy.CurVehicleData.type;
            switch (carType)
            {
                case LoadAssetsDataProxy.VehicleType.小汽车:
                    return "vehicleworld/audio/sound/charactersound/sfxs6999027.ogg";
                case LoadAssetsDataProxy.VehicleType.卡车:
                    return "vehicleworld/audio/sound/charactersound/sfxs6999028.ogg";
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// This returns a charactersound clip, which differs from carSpeedUpSoundKey: SetCarSound
        /// fills that field from the common folder.
        /// </summary>
        public string GetCarSpeedUpSoundKey()
        {
            var carType = _gameProxy.CurVehicleData.type;
            switch (carType)
            {
                case LoadAssetsDataProxy.VehicleType.小汽车:
                    return "vehicleworld/audio/sound/charactersound/sfxs6999025.ogg";
                case LoadAssetsDataProxy.VehicleType.卡车:
                    return "vehicleworld/audio/sound/charactersound/sfxs6999026.ogg";
                default:
                    break;
            }
            return null;
        }
        public void UpdateCurrentCarInfo()
        {
            // The speed is reset to 4.4 on every call, discarding any change made elsewhere since
            // the last refresh.
            carNormalSpeed = 4.4f;
            var globalConfigProxy = AppCore.Facade.GetProxy<GlobalConfigProxy>("GlobalConfigProxy");
            // Pool devices get 27/23/10 for uphill/plane/downhill; all others get 40/30/15.
            if (globalConfigProxy.IsPoolDevice)
            {
                uphillUpdateMeshInterval = 27;
                planeUpdateMeshInterval = 23;
                downhillUpdateMeshInterval = 10;
            }
            else
            {
                uphillUpdateMeshInterval = 40;
                planeUpdateMeshInterval = 30;
                downhillUpdateMeshInterval = 15;
            }
            // Called last so the sound keys match whatever vehicle is current at refresh time.
            SetCarSound();
        }
        //设置车的声音
        public void SetCarSound()
        {
            // With no current vehicle it returns early, and the keys keep their previous values.
            if (_gameProxy.CurVehicleData == null) return;
            var carType = _gameProxy.CurVehicleData.type;
            switch (carType)
            {
                case LoadAssetsDataProxy.VehicleType.小汽车:
                    carMoveSoundKey = "vehicleworld/audio/sound/common/sfxs6900010.ogg";
                    carSlowDownSoundKey = "vehicleworld/audio/sound/common/sfxs6900011.ogg";
                    carSpeedUpSoundKey = "vehicleworld/audio/sound/common/sfxs6900012.ogg";
                    carStopSoundKey = "vehicleworld/audio/sound/common/sfxs6900013.ogg";
                    carLiftUpSoundKey = "vehicleworld/audio/sound/common/sfxs6900014.ogg";
                    carFallDownSoundKey = "vehicleworld/audio/sound/common/sfxs6900015.ogg";
                    break;
                case LoadAssetsDataProxy.VehicleType.卡车:
                    carMoveSoundKey = "vehicleworld/audio/sound/common/sfxs6900020.ogg";
                    carSlowDownSoundKey = "vehicleworld/audio/sound/common/sfxs6900021.ogg";
                    carSpeedUpSoundKey = "vehicleworld/audio/sound/common/sfxs6900022.ogg";
                    carStopSoundKey = "vehicleworld/audio/sound/common/sfxs6900023.ogg";
                    carLiftUpSoundKey = "vehicleworld/audio/sound/common/sfxs6900024.ogg";
                    carFallDownSoundKey = "vehicleworld/audio/sound/common/sfxs6900025.ogg";
                    break;
                // These types assign nothing, so after switching from a 卡车 to one of them the
                // truck's sound keys remain in place.
                case LoadAssetsDataProxy.VehicleType.面包车:
                    break;
                case LoadAssetsDataProxy.VehicleType.赛车:
                    break;
                case LoadAssetsDataProxy.VehicleType.武装车:
                    break;
                case LoadAssetsDataProxy.VehicleType.火车头:
                    break;
                case LoadAssetsDataProxy.VehicleType.工程车:
                    break;
            }
        }
    }
}
