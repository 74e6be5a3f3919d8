/*
 * Parses a user's stored game data from a response that nests everything under "userGameData". The
 * "gameDataList" entries become ServerGameDataStr records, each holding a data string, a HashType,
 * a hash value and an update time. An optional "gameCommonData" dictionary becomes
 * ServerCommonData. GetGameDataResult returns the first record whose HashType equals the requested
 * type.
 */
using System;
using Babybus.Uno;
using XPI;

namespace Hotfix.ChineseCharacter 
{
    /// <summary>
    /// 游戏数据
    /// </summary>
    public class BabyGameDataResult:IServerResult
    {
        public ServerGameDataStr[] gameDataList;
        public ServerCommonData gameCommonData;

        public BabyGameDataResult(BBJsonObject obj)
        {
            Format(obj);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            if (dic == null)
            {
                return;
            }

            // Without "userGameData", both gameDataList and gameCommonData stay null.
            if (!dic.ContainsKey("userGameData"))
            {
                return;
            }
            dic = dic["userGameData"].AsDictionary();
            if (dic == null)
            {
                return;
            }

            // gameDataList is set only when the key exists and the list is non-null.
            if (dic.ContainsKey("gameDataList"))
            {
                var gameDatas =  dic["gameDataList"].AsList();
                if (gameDatas!=null)
                {
                    gameDataList = new ServerGameDataStr[gameDatas.Count];
                    for(int i = 0; i < gameDataList.Length; i++)
                    {
                        gameDataList[i] = new ServerGameDataStr(gameDatas[i]);
                    }
                }
            }

            // gameCommonData is built only when the value is a dictionary; any other shape leaves
            // it null.
            if (dic.ContainsKey("gameCommonData") && dic["gameCommonData"].IsDictionary)
            {
                gameCommonData =new ServerCommonData(dic["gameCommonData"]);
            }
        }
        
        public ServerGameDataStr GetGameDataResult(int type)
        {
            // Returns null both when no list was parsed and when no entry matches.
            if (gameDataList == null)
            {
                return null;
            }
            for (int i = 0; i < gameDataList.Length; i++)
            {
                if (gameDataList[i].HashType == type)
                {
                    return gameDataList[i];
                }
            }
            return null;
        }

        public class ServerGameDataStr:IServerResult
        {
            /// <summary>
            /// 数据
            /// </summary>
            public string GameDataStr { get; private set; }

            /// <summary>
            /// 缓存文件的类型
            /// </summary>
            public int HashType { get; private set; }

            /// <summary>
            /// hash名
            /// </summary>
            public string HashValue { get; private set; }

            /// <summary>
            /// 游戏数据更新时间
            /// </summary>
            public long  DataUpdatedTime { get; private set; }

            /// <summary>
            /// Builds a record directly, without JSON; the int time parameter widens to the long
            /// property.
            /// </summary>
            public ServerGameDataStr(string dataStr, int type, string hash, int time)
            {
                GameDataStr = dataStr;
                HashType = type;
                HashValue = hash;
                DataUpdatedTime = time;
            }
            
            public ServerGameDataStr(BBJsonObject obj)
            {
                Format(obj);
            }
            
            public void Format(BBJsonObject jsonObject)
            {
                var dic = jsonObject.AsDictionary();
                if (dic == null)
                {
                    return;
                }

                // If a key fails partway, the fields assigned before the failure keep their values
                // and the rest stay default; the error is logged and not rethrown.
                try
                {
                    GameDataStr = dic["gameDataStr"].AsString();
                    HashType = dic["hashType"].AsInt();
                    HashValue = dic["hashValue"].AsString();
                    // The update time is converted with To(typeof(long)) and cast, so values
                    // beyond the int range survive.
                    DataUpdatedTime = (long)dic["dataUpdatedTime"].To(typeof(long));
                }
                catch (Exception e)
                {
                    Log.Error(e.Message);
                }
            }
        }

        public class ServerCommonData:IServerResult
        {
            public StorageCommonData commonData;
            public string hashValue;
            public long dataUpdatedTime;

            public ServerCommonData(BBJsonObject obj)
            {
                Format(obj);
            }
            
            public void Format(BBJsonObject jsonObject)
            {
                var dic = jsonObject.AsDictionary();
                // There are no guards here; BabyGameDataResult constructs this only after checking
                // that the value is a dictionary, and all three keys must be present.
                commonData = new StorageCommonData(dic["commonData"]);
                hashValue = dic["hashValue"].AsString();
                dataUpdatedTime = (long)dic["dataUpdatedTime"].To(typeof(long));
            }
        }
    }
}
