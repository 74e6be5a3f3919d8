/*
 * Keeps per-baby settings in the XPI.Save region named by the current baby's save file. Every
 * access goes through DataSave, whose CheckUser drops the open region and all cached records when
 * that file name changes. Three records are kept: LocalBabyConfig (map id and checkpoint),
 * bumper-car data (map-type order, obstacle order and rotation indices) and maze data (map order
 * and play count). Bumper-car data loads lazily through CheckData. Maze data is only loaded by
 * GetSeed, which must run before GetMapIndex. The first-maze flag is kept in
 * StorageGuideDataProxy.
 */
using App.Main;
using Hotfix.ChineseCharacter.StoryMap;
using UnityEngine;
using XPI;
using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter {
    /// <summary>
    /// 保存本地baby信息
    /// </summary>
    public class StorageLocalBabyConfigProxy : BaseProxy {
        public const string NAME = "StorageLocalBabyConfigProxy";
        public const string BUMPERCARNAME = "LearnStepBumperCarProxy";
        public const string MAZENAME = "LearnStepMazeProxy";
        string _fileName;
        XPI.Save.IRegion _dataSave;
        LearnStepBumperCarData _bumperCarData;
         LearnStepMazeData _mazeData;
        private LocalBabyConfig _localBabyConfig;

        /// <summary>
        /// Binds to the current baby's region first, so SpawnSeed runs once after each load or baby
        /// switch.
        /// </summary>
        private void CheckData()
        {
            CheckUser();
            if (_bumperCarData == null)
                SpawnSeed();
        }


        /// <summary>
        /// With saved data, obstacleIndex is advanced with wrap-around (for a length-2 array, 1
        /// goes to 0), so each fresh load starts at the next obstacle. Without saved data, a new
        /// record is created with the three map types reordered by OutOfOrder.
        /// </summary>
        public void SpawnSeed() {
            if (DataSave.Has(BUMPERCARNAME)) {
                _bumperCarData = DataSave.TValue(typeof(LearnStepBumperCarData))[BUMPERCARNAME] as LearnStepBumperCarData ?? new LearnStepBumperCarData();
                int index = _bumperCarData.obstacleIndex;
                _bumperCarData.obstacleIndex = index + 1 > _bumperCarData.obstacleIndexArray.Length - 1 ? 0 : index + 1;
                SaveBumperCar(_bumperCarData);
                return;
            }
            _bumperCarData = new LearnStepBumperCarData();
            LearnStepBumperCarType[] map = new LearnStepBumperCarType[3] { LearnStepBumperCarType.甜品, LearnStepBumperCarType.草地, LearnStepBumperCarType.冰面 };

            map.OutOfOrder();

            _bumperCarData.mapTypes = map;
            SaveBumperCar(_bumperCarData);
        }

        /// <summary>
        /// Advances mapIndex with wrap-around. If that yields the same type as the previous lesson,
        /// it advances once more. Example: types [甜品, 草地, 冰面], mapIndex 2 and last type 甜品 give
        /// index 0 (甜品), which matches, so index 1 (草地) is used.
        /// </summary>
        public void UpdateSave(int lessonId) {
            CheckData();
            int index = _bumperCarData.mapIndex;

            _bumperCarData.mapIndex = index + 1 > _bumperCarData.mapTypes.Length - 1 ? 0 : index + 1;
            if (_bumperCarData.lastMapType == GetBumperCarType(lessonId)) {
                index = _bumperCarData.mapIndex;
                _bumperCarData.mapIndex = index + 1 > _bumperCarData.mapTypes.Length - 1 ? 0 : index + 1;
            }
            int[] obstacles;
            // 草地 gets two obstacle slots and every other type gets three. The chosen order is read
            // from position 0 onward.
            switch (GetBumperCarType(lessonId)) {
                case LearnStepBumperCarType.草地:
                    obstacles = new int[2] { 0, 1 };
                    obstacles.OutOfOrder();
                    break;
                case LearnStepBumperCarType.甜品:
                case LearnStepBumperCarType.冰面:
                default:
                    obstacles = new int[3] { 0, 1, 2 };
                    obstacles.OutOfOrder();
                    break;

            }
            _bumperCarData.obstacleIndexArray = obstacles;
            _bumperCarData.obstacleIndex = 0;
            _bumperCarData.lastMapType = GetBumperCarType(lessonId);
            SaveBumperCar(_bumperCarData);
        }

        /// <summary>
        /// Lessons 2 and 3 have fixed types, and lesson 1 or lower gets 甜品. Only lessons above 3
        /// use the rotation, which needs _bumperCarData to be loaded.
        /// </summary>
        public LearnStepBumperCarType GetBumperCarType(int lessonID) {
            if (lessonID == 2) {
                return LearnStepBumperCarType.冰面;
            }
            else if (lessonID == 3) {
                return LearnStepBumperCarType.草地;
            }
            else if (lessonID <= 3) {
                return LearnStepBumperCarType.甜品;
            }
            return _bumperCarData.mapTypes[_bumperCarData.mapIndex];
        }

        public int GetObstacleSpawnIndex() {
            CheckData();
            // Returns the slot at the current position; SpawnSeed and UpdateSave are the only
            // places that move or reset that position.
            return _bumperCarData.obstacleIndexArray[_bumperCarData.obstacleIndex];
        }
        void SaveBumperCar(LearnStepBumperCarData data) {
            DataSave.TValue(typeof(LearnStepBumperCarData))[BUMPERCARNAME] = data;
        }

        public StorageLocalBabyConfigProxy() : base(NAME) {
        }

        protected override void OnRegistered() {
        }

        protected override void OnRemoved() {
        }

        XPI.Save.IRegion DataSave
        {
            get
            {
                CheckUser();
                return _dataSave;
            }
        }
        void CheckUser()
        {
            // When a different baby's file name appears, the region is disposed and every cached
            // record cleared so the next read reloads from the new baby's region. On the first
            // call no name is held yet, so nothing is cleared.
            if (_fileName.IsNotNullAndEmpty() && !_fileName.Equals(GetFileName()))
            {
                _dataSave?.Dispose();
                _dataSave = null;
                _bumperCarData = null;
                _mazeData = null;
                _localBabyConfig = null;
            }
            _fileName = GetFileName();
            if (_dataSave == null)
                _dataSave = XPI.Save.Regions[_fileName];
        }

        private string GetFileName()
        {
            return Facade.GetProxy<GameProxy>(GameProxy.NAME).GetCurBabyDataSave();
        }

        public int GetCacheMapId()
        {
            CheckLocalConfig();
            return _localBabyConfig.mapId;
        }

        public void SetCacheMapId(int mapId)
        {
            CheckLocalConfig();
            // Skips the write when the value is unchanged.
            if (_localBabyConfig.mapId == mapId)
                return;
            _localBabyConfig.mapId = mapId;
            Save(_localBabyConfig);
        }

        public StoryMapProxy.CheckpointData GetCacheCheckpointData()
        {
            CheckLocalConfig();
            return _localBabyConfig.checkpointData;
        }

        public void SetCacheCheckpointData(StoryMapProxy.CheckpointData checkpointData)
        {
            CheckLocalConfig();
            // Compared by reference for the class type, so assigning an equal but distinct
            // instance still triggers a save.
            if (_localBabyConfig.checkpointData == checkpointData)
                return;
            _localBabyConfig.checkpointData = checkpointData;
            Save(_localBabyConfig);
        }


        private void CheckLocalConfig()
        {
            CheckUser();
            if (_localBabyConfig == null)
                LoadLocalConfig();
        }

        private void LoadLocalConfig()
        {
            if (DataSave.Has(NAME))
            {
                // A stored value that cannot be cast falls back to a new config. Both branches
                // write the result back, so the key exists afterwards.
                _localBabyConfig = DataSave.TValue(typeof(LocalBabyConfig))[NAME] as LocalBabyConfig ?? new LocalBabyConfig();
                Save(_localBabyConfig);
            }
            else
            {
                _localBabyConfig = new LocalBabyConfig();
                Save(_localBabyConfig);
            }
        }

        private void Save(LocalBabyConfig data)
        {
            DataSave.TValue(typeof(LocalBabyConfig))[NAME] = data;
        }

        public bool IsLearnStepFirstMazeEd { 
            get {
                return Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME).IsLearnStepFirstMazeEd;
            }
            set { 
                Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME).IsLearnStepFirstMazeEd = value;
            } 
        }


        public void GetSeed() {
            if (DataSave.Has(MAZENAME)) {
                _mazeData = DataSave.TValue(typeof(LearnStepMazeData))[MAZENAME] as LearnStepMazeData ?? new LearnStepMazeData();
                SaveMaze(_mazeData);
                return;
            }
            _mazeData = new LearnStepMazeData();
            SaveMaze(_mazeData);
        }

        /// <summary>
        /// Before the first maze is done this returns 0 without counting a play. Plays 0 to 5
        /// return the play count itself. After that the shuffled array is walked. Example: index
        /// and lastIndex both 0 match, so now becomes 1, entry 1 is returned, lastIndex becomes 1
        /// and index becomes 2.
        /// </summary>
        public int GetMapIndex() { 
            int index = 0;
            if (!IsLearnStepFirstMazeEd) {
                return index;
            }
            if (_mazeData.playCount < 6) {
                index = _mazeData.playCount;
            }
            else {
                int last = _mazeData.lastIndex;
                int now = _mazeData.index;
                if (_mazeData.mapIndexArray[last] == _mazeData.mapIndexArray[now]) {
                    now = now + 1 > _mazeData.mapIndexArray.Length - 1 ? 0 : now + 1;
                }
                _mazeData.lastIndex = now;
                _mazeData.index = now + 1 > _mazeData.mapIndexArray.Length - 1 ? 0 : now + 1;
                index = _mazeData.mapIndexArray[now];
            }
            _mazeData.playCount++;
            SaveMaze(_mazeData);
            return index;
        }

        /// <summary>
        /// Sets the flag before counting so that the first play takes map 0 and raises playCount to
        /// 1.
        /// </summary>
        public void SaveFirst() {
            IsLearnStepFirstMazeEd = true;
            GetMapIndex();
        }

        void SaveMaze(LearnStepMazeData data) {
            DataSave.TValue(typeof(LearnStepMazeData))[MAZENAME] = data;
        }
    }

    public class LocalBabyConfig
    {
        public int mapId;
        public StoryMapProxy.CheckpointData checkpointData;
    }

public class LearnStepMazeData{
    public int[] mapIndexArray;
    public int index;
    public int lastIndex;
    public int playCount;
    /// <summary>
    /// Starts with the six map ids 0 to 5 reordered by OutOfOrder and all counters at 0.
    /// </summary>
    public LearnStepMazeData() {
        playCount = lastIndex = index = 0;
        mapIndexArray = new int[6] { 0, 1, 2, 3, 4, 5 };
        mapIndexArray.OutOfOrder();
    }

}
}
