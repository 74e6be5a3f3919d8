/*
 * Base proxy for one kind of saved game data, kept in a local save region and compared with a
 * server copy. A subclass sets its GameDataType through SetStorageDataInfo, which names the region
 * from the sub-app ID, the baby ID and the type. It then opens the region with InitDataSave, which
 * either loads existing data or sets defaults through the virtual hooks. Writes go through
 * SetDataValue, which stores one pending value and sends a notification, and SaveToRegion writes
 * that value later. Hash, change time and checkpoint values on both sides decide whether data is
 * uploaded or downloaded.
 */
using System;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class StorageDataBase : BaseProxy
    {
        /// <summary>
        /// Server-side timestamp and checkpoint, compared with the local ones in the upload and
        /// download checks.
        /// </summary>
        public long serverChangeTime;
        public int serverCheckpoint;
        protected StorageBabyInfoProxy _babyInfoProxy;
        public int localCheckpoint;
        public int localHash;
        public int serverHash;
        private XPI.Save.IRegion dataSave; //本地数据
        /// <summary>
        /// PlayerPrefs key that LocalChangeTime checks for a change time to move into
        /// AppCore.DataSave.
        /// </summary>
        private string oldChangeTimeKey;

        #region SaveSet

        private string fileName; //文件名字
        private string tagName; //标签名字
        private string dataTypeStr; //游戏数据存储类型
        private GameDataType type;

        #endregion

        #region 数据callback

        /// <summary>
        /// Holds at most one pending write between SetDataValue and SaveToRegion.
        /// </summary>
        private SaveInfo saveInfo;

        #endregion

        /// <summary>
        /// On the first read, a value found under the PlayerPrefs key is copied into
        /// AppCore.DataSave under fileName + "time" and the key is deleted, so later reads and
        /// writes use DataSave only.
        /// </summary>
        public int LocalChangeTime
        {
            get
            {
                if (UnityEngine.PlayerPrefs.HasKey(oldChangeTimeKey))
                {
                    var value = UnityEngine.PlayerPrefs.GetInt(oldChangeTimeKey, 0);
                    AppCore.DataSave.IntValue[fileName + "time"] = value;
                    UnityEngine.PlayerPrefs.DeleteKey(oldChangeTimeKey);
                    return value;
                }
                else
                {
                    return AppCore.DataSave.IntValue[fileName + "time"];
                }
            }
            set { AppCore.DataSave.IntValue[fileName + "time"] = value; }
        }

        public int Type
        {
            get { return (int)this.type; }
        }
        
        public bool IsDataNull
        {
            get
            {
                return dataSave == null;
            }
        }

        /// <summary>
        /// Needs _babyInfoProxy from OnRegistered and tagName from SetStorageDataInfo. For example,
        /// sub-app ID 7, baby 12 and tag gamedata give 7_12_gamedata. A type not in the switch
        /// leaves oldChangeTimeKey unchanged.
        /// </summary>
        void SetFileName()
        {
            this.fileName = string.Format($"{AppCore.SubAppID}_{_babyInfoProxy.BabyId}_{tagName}");
            XPI.Log.Info($"设置数据filename: " + fileName);
            switch (type)
            {
                case GameDataType.commondata:
                    this.oldChangeTimeKey = GetUserId() + "commonDatatime";
                    break;
                case GameDataType.gamedata:
                    this.oldChangeTimeKey = GetUserId() + "gameDatatime";
                    break;
                case GameDataType.guidedata:
                    this.oldChangeTimeKey = GetUserId() + "guideDatatime";
                    break;
                case GameDataType.learningdata:
                    this.oldChangeTimeKey = GetUserId() + "learningDatatime";
                    break;
                case GameDataType.homelanddata:
                    this.oldChangeTimeKey = GetUserId() + "homelandDatatime";
                    break;
                case GameDataType.extensiondata:
                    this.oldChangeTimeKey = GetUserId() + "extensionDatatime";
                    break;
                case GameDataType.trainData:
                    this.oldChangeTimeKey = GetUserId() + "trainDatatime";
                    break;
                case GameDataType.connectcoursedata:
                    this.oldChangeTimeKey = GetUserId() + "connectcourseDatatime";
                    break;
            }
        }
        
        /// <summary>
        /// Baby ID 0 is treated as a guest and gets the prefix guest_.
        /// </summary>
        private string GetUserId()
        {
            if (_babyInfoProxy.BabyId == 0)
            {
                return "guest_";
            }

            return _babyInfoProxy.BabyId.ToString() + "_";
        }

        protected void SetStorageDataInfo(GameDataType type)
        {
            this.tagName = type.ToString();
            this.type = type;
            this.dataTypeStr = ((int)type).ToString();
            SetFileName();
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearData(int babyId)
        {
            // For the baby currently chosen, the open region is closed, both checkpoints are reset
            // to 1, and the region, its time entry and the local hash are cleared. For any other
            // baby, only the stored region and time entry, named the same way SetFileName names
            // them, are deleted.
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            if (gameProxy.ChooseBabyId == babyId)
            {
                dataSave?.Dispose();
                localCheckpoint = serverCheckpoint = 1;
                XPI.Save.Provider.DeleteRegion(this.fileName);
                AppCore.DataSave.Delete(this.fileName + "time");
                ClearLocalHash();
            }
            else
            {
                string filename = string.Format($"{AppCore.SubAppID}_{babyId}_{tagName}");
                XPI.Save.Provider.DeleteRegion(filename);
                AppCore.DataSave.Delete(filename + "time");
            }
        }
        

        /// <summary>
        /// 非关键数据，检测是否需要进行上传,上传需要满足以下条件
        /// 1. hash不相同
        /// 2. 本地时间戳不小于服务器时间戳
        /// 3. 服务器关卡数不大于本地关卡数
        /// </summary>
        /// <returns></returns>
        public virtual bool CanUploadData()
        {
            // Example: local hash 5, server hash 7, local time 100, server time 90, server
            // checkpoint 3 and local checkpoint 4 give true. Equal hashes always give false.
            return localHash != serverHash &&
                   LocalChangeTime >= serverChangeTime &&
                   serverCheckpoint <= localCheckpoint;
        }

        /// <summary>
        /// 关键数据，检测是否需要进行上传需要满足一下条件
        /// 1. hash不相同且 本次时间戳不小于服务器时间戳 且服务器关卡数不大于本地关卡数
        /// 2. 或 当前本地关卡数大于服务里数据
        /// </summary>
        /// <returns></returns>
        public virtual bool CanUploadCommonData()
        {
            // Unlike CanUploadData, a higher local checkpoint alone is enough: local 5 against
            // server 4 uploads even when the hashes match.
            return (localHash != serverHash &&
                   LocalChangeTime >= serverChangeTime &&
                   serverCheckpoint <= localCheckpoint) || 
                   localCheckpoint > serverCheckpoint;
        }
        
        /// <summary>
        /// 检测是否需要下载的条件为
        /// 1. 不需要满足hash不同
        /// 2. 时间戳小于服务器时间戳
        /// 3. 且服务器的数据关卡号大于等于本地关卡号
        /// 4. 或 服务器关卡数大于本地
        /// </summary>
        /// <returns></returns>
        public virtual bool CanDownloadData()
        {
            // Example: local time 50, server time 80 and both checkpoints at 3 give true. A higher
            // server checkpoint alone also gives true, whatever the times or hashes.
            return (LocalChangeTime < serverChangeTime && serverCheckpoint >= localCheckpoint) || 
                   serverCheckpoint > localCheckpoint;
        }

        /// <summary>
        /// 更新服务器的hash值
        /// </summary>
        /// <param name="hashInfo"></param>
        public void UpdateHash(GameDataHash hashInfo)
        {
            // Only the server-side values change here; localHash is left as it is.
            serverChangeTime = hashInfo.updatedDate;
            serverHash = Convert.ToInt32(hashInfo.hashValue);
        }
        
        /// <summary>
        /// 更改用户id
        /// </summary>
        /// <param name="isBind">要么绑定baby，要么绑定游客</param>
        public void UpdateUserId(bool isBind, bool isLoadCache = false)
        {
            // Binding moves the data to the baby-specific name. The region under the old name is
            // deleted, the change time and checkpoint are carried over to the name SetFileName
            // builds, and the in-memory data is written into the newly opened region by Save.
            if (isBind)
            {
                XPI.Save.Provider.DeleteRegion(fileName);
                var oldTime = LocalChangeTime;
                var oldCheckPoint = localCheckpoint;
                // Setting the time to 0 before SetFileName zeroes the entry under the old name;
                // the saved value is then written under the new name.
                LocalChangeTime = 0;
                localCheckpoint = 0;
                SetFileName();
                LocalChangeTime = oldTime;
                localCheckpoint = oldCheckPoint;
                ClearLocalHash();
                dataSave = XPI.Save.Regions[fileName];
                dataSave.Encrypt = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").IsEncrypt;
                Save();
            }
            else
            {
                // Without binding, the name is rebuilt and the in-memory data is cleared through
                // the ClearData hook. With isLoadCache, the region for the new name is then opened
                // without auto-saving.
                SetFileName();
                ClearData();
                if (isLoadCache)
                {
                    InitDataSave(false);
                }
            }
        }

        protected void InitDataSave(bool isAutoSave = true)
        {
            // initData stays true only when no region with this fileName exists yet.
            bool initData = true;
            foreach (var regionName in XPI.Save.Regions.RegionNames)
            {
                if (regionName == fileName)
                {
                    initData = false;
                    break;
                }
            }

            var accountProxy = AppCore.Facade.GetProxy<StorageAccountDataProxy>("StorageAccountDataProxy");
            if (accountProxy != null)
            {
                //审核中，如果未登录accountid等于0，且当前本地数据中保存的还是游客数据就清空重新开始数据校验，这样就保证不会有上一个用户的数据
                var nativeProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
                //在审核状态下，未登录状态的时候，且无data缓存的时候，婴儿id为0 说明是游客，可以删除
                if (!initData && accountProxy.AccountId == 0 && nativeProxy.GetAuditState() && _babyInfoProxy.BabyId == 0 && nativeProxy.IsMember())
                {

                    XPI.Save.Provider.DeleteRegion(fileName);
                    AppCore.DataSave.Delete(this.fileName + "time");
                    XPI.Log.Info("bblog 未登录且审核状态下删除数据 " + fileName);
                    initData = true;
                    isAutoSave = false;
                }

                XPI.Log.Info("初始化数据 " + fileName + " 的盐：" + accountProxy.AccountId.ToString());
            }

            dataSave = XPI.Save.Regions[fileName];
            dataSave.Encrypt = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").IsEncrypt;
            // A new or deleted region resets the change time to 0 before InitData fills in
            // defaults; otherwise Load reads the existing region.
            if (initData)
            {
                LocalChangeTime = 0;
                InitData(isAutoSave);
            }
            else
            {
                Load();
            }
        }

        public void CloseDataSave()
        {
            dataSave?.Dispose();
        }

        protected virtual void ClearData()
        {
        }

        protected virtual void InitData(bool isSave)
        {
        }

        public virtual void CheckData()
        {

        }

        protected virtual void Load()
        {
        }

        public virtual void Save()
        {
        }

        public virtual string SerializeString()
        {
            return "";
        }

        //data为XPI支持序列化的器类，可使用自定义POCO
        protected void SetDataValue(Type t, string name, object data)
        {
            // A second call before SaveToRegion replaces the pending value, so only the last one
            // is written.
            this.saveInfo = new SaveInfo(t, name, data);
            AppCore.Facade.SendNotification("appcmd_save_game_data", new object[] { this });
        }

        protected object GetDataValue(Type t, string name)
        {
            // dataSave must already have been opened by InitDataSave or UpdateUserId.
            return dataSave.TValue(t)[name];
        }

        public void SaveToRegion()
        {
            // Does nothing when no value is pending; after writing, the pending value is cleared.
            if (this.saveInfo != null)
            {
                dataSave.TValue(this.saveInfo.t)[this.saveInfo.name] = this.saveInfo.data;
                this.saveInfo = null;
            }
        }

        public string GetRegionName()
        {
            // Returns the name of the pending value, or null when none is pending.
            if (this.saveInfo != null)
            {
                return this.saveInfo.name;
            }

            return null;
        }

        class SaveInfo
        {
            public Type t;
            public string name;
            public object data;

            public SaveInfo(Type t, string name, object data)
            {
                this.t = t;
                this.name = name;
                this.data = data;
            }
        }

        public StorageDataBase(string proxyName) : base(proxyName)
        {
        }

        protected override void OnRegistered()
        {
            // This must run before SetStorageDataInfo, whose SetFileName reads the baby ID from
            // this proxy.
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
        }

        protected override void OnRemoved()
        {
            CloseDataSave();
        }

        public virtual string GetDebugString()
        {
            return string.Format($"ServerChangeTime:{serverChangeTime}+LocalChangeTime:{LocalChangeTime}+")
                + string.Format($"ServerCheckpoint:{serverCheckpoint}+LocalCheckpoint:{localCheckpoint}+")
                + string.Format($"ServerHash:{serverHash}+LocalHash:{localHash}+");
        }

        /// <summary>
        /// Zeroing localHash makes CanUploadData true whenever serverHash is not zero and the time
        /// and checkpoint tests pass.
        /// </summary>
        protected virtual void ClearLocalHash()
        {
            localHash = 0;
        }
    }
}
