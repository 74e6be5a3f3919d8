using System;
using System.Collections.Generic;
using Babybus.Uno;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class StorageTrainDataProxy : StorageDataBase
    {
        public const string NAME = "StorageTrainDataProxy";

        private StorageCommonDataProxy _commonDataProxy;
        
        private StorageAccountDataProxy _accountDataProxy;
        
        private StorageTrainData _trainData;

        public override void CheckData()
        {
            // Creates defaults when nothing is stored, otherwise loads; does nothing once data is
            // in memory.
            if (_trainData == null)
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
            return BBJson.Serialize(_trainData, null);
        }
        public override int GetHashCode()
        {
            return SerializeString().GetHashCode();
        }
        protected override void Load()
        {
            // A missing or wrongly typed stored value falls back to defaults.
            _trainData = GetDataValue(typeof(StorageTrainData), NAME) as StorageTrainData ??  new StorageTrainData();
            _trainData.CheckData();
            // Baseline hash so an immediate Save does not rewrite unchanged data.
            localHash = GetHashCode();
        }
        
        public override void Save()
        {
            CheckData();
            int tempHash = GetHashCode();
            // Skips writing when the serialized content hash is unchanged since the last load or
            // save.
            if(tempHash == localHash) return;
            XPI.Log.Info("保存TrainData的盐：" + _accountDataProxy.AccountId);
            SetDataValue(typeof(StorageTrainData), NAME, _trainData);
            localHash = tempHash;
            localCheckpoint = _commonDataProxy.CurrentLessonId;
            LocalChangeTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
        }
        public StorageTrainDataProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            base.OnRegistered();
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _accountDataProxy = AppCore.Facade.GetProxy<StorageAccountDataProxy>("StorageAccountDataProxy");
            SetStorageDataInfo(GameDataType.trainData);
        }

        public void Init()
        {
            InitDataSave(true);
        }

        protected override void InitData(bool isSave)
        {
            _trainData = new StorageTrainData();
            if (isSave)
            {
                Save();
            }
        }

        protected override void ClearData()
        {
            _trainData = null;
        }
        
        public void UpdateData(BabyGameDataResult.ServerGameDataStr dataResult)
        {
            CheckData();
            if(dataResult == null || string.IsNullOrEmpty(dataResult.GameDataStr)) return;
            // Unparseable server data falls back to defaults rather than leaving null.
            _trainData = BBJson.Deserialize(dataResult.GameDataStr, null)?.To(typeof(StorageTrainData)) as StorageTrainData ?? new StorageTrainData();
            _trainData.CheckData();
            Save();
            // Save just stamped the current time; this replaces it with the server's change time.
            LocalChangeTime = (int)serverChangeTime;
            int.TryParse(dataResult.HashValue, out serverHash);
        }
        public StorageTrainData TrainData
        {
            get
            {
                CheckData();
                CheckStageData();
                return _trainData;
            }
        }

        /// <summary>
        /// Stored scores keyed by a lesson range of another width are dropped whenever the interval
        /// is not 5, e.g. "3-5/2" spans 3 lessons and is removed once the interval is forced to 5.
        /// </summary>
        private void CheckStageData()
        {
            if(_trainData.stageDistance == 5) return;
            XPI.Log.Info("dev,阶段复习改变，检查以前的成绩", Color.red);
            _trainData.stageDistance = 5;
            _trainData.stageAccuracys ??= new List<string>();
            if (_trainData.stageAccuracys.Count > 0)
            {
                // Walks backwards so RemoveAt does not shift entries not yet visited.
                for (int i = _trainData.stageAccuracys.Count - 1; i >= 0; i--)
                {
                    string[] stageSplit = _trainData.stageAccuracys[i].Split("/");
                    if(stageSplit.Length == 0) continue;
                    string[] checkpointSplit = stageSplit[0].Split("-");
                    // Entries whose range part cannot be parsed as "min-max" are kept untouched.
                    if (checkpointSplit.Length > 1 && int.TryParse(checkpointSplit[0], out int minCheckpoint) && int.TryParse(checkpointSplit[1], out int maxCheckpoint))
                    {
                        if (maxCheckpoint - minCheckpoint + 1 != _trainData.stageDistance)
                        {
                            _trainData.stageAccuracys.RemoveAt(i);
                        }
                    }
                }
                
            }
            // Runs on every read where the interval was not 5, so the reset is persisted and the
            // server is asked to resync.
            Save();
            SendNotification("nativeloginmanagercmds_check_send_game_data");
        }
        public void SetStageAccuracys(int minCheckpoint, int rightSum, bool isSave)
        {
            // Goes through the property so null data is loaded and the interval check runs before
            // the key is built.
            StorageTrainData trainData = TrainData;
            // Keys span stageDistance lessons, e.g. minCheckpoint 6 with distance 5 gives "6-10",
            // stored as "6-10/rightSum".
            string key = $"{minCheckpoint}-{minCheckpoint + trainData.stageDistance - 1}";
            bool isReplace = false;
            for (int i = 0; i < trainData.stageAccuracys.Count; i++)
            {
                // The trailing "/" stops "1-5" from matching a key such as "1-50".
                if (trainData.stageAccuracys[i].StartsWith($"{key}/", StringComparison.Ordinal))
                {
                    isReplace = true;
                    trainData.stageAccuracys[i] = $"{key}/{rightSum}";
                    break;
                }
            }
            if(!isReplace) trainData.stageAccuracys.Add($"{key}/{rightSum}");
            if (isSave)
            {
                Save();
            }
        }
    }
}
