/*
 * Builds the GET requests for album pages, screen URLs and play URLs, and parses the JSON replies
 * for album detail items, price info and media or audio search results. Each result class fills
 * itself in its constructor through Format. A result leaves its list null when the expected key or
 * list is missing, and CheckIsNull or CheckHasValue treats that as empty. Price checks combine a
 * PriceInfo time window with its price. The search results offer helpers that trim entries from
 * their lists in place.
 */
using Babybus.Uno;
namespace Hotfix.ChineseCharacter
{
    public class GetAlbumMediaRequest : HttpServerRequestBase
    {
        /// <summary>
        /// The defaults ask for page index 0 with up to 100 entries of album "1". All values are
        /// strings because Query maps strings to strings.
        /// </summary>
        public string albumId = "1";
        public string pageSize = "100";
        public string pageIndex = "0";
        public string supportPublishTypes = "0";
        public override int ID
        {
            get
            {
                return "GetAlbumMediaRequest".GetHashCode();
            }
        }

        public override string Path => "AlbumInfo/GetAlbumMediaInfoPage";
        public override bool Get => true;

        public override System.Collections.Generic.Dictionary<string, string> Query
        {
            get
            {
                System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
                dic.Add("AlbumID", albumId);
                dic.Add("PageSize", pageSize);
                dic.Add("PageIndex", pageIndex);
                // The language pair is always "zh", whatever the fields hold.
                dic.Add("lang", "zh");
                dic.Add("SupportPublishTypes", supportPublishTypes);
                return dic;
            }
        }
    }

    public class GetScreenUrlRequest : HttpServerRequestBase
    {
        public string mediaID;
        public string standardTypes;
        public override int ID
        {
            get
            {
                return "GetScreenUrlRequest".GetHashCode();
            }
        }

        public override string Path => "MediaInfo/GetScreenUrl";
        public override bool Get => true;


        public override System.Collections.Generic.Dictionary<string, string> Query
        {
            get
            {
                System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
                dic.Add("MediaID", mediaID);
                // Retry and level are fixed here, while MediaRequest takes them from its fields;
                // standardTypes is sent under the ScreenType key.
                dic.Add("Retry", "1");
                dic.Add("level", "0");
                dic.Add("lang", "zh");
                dic.Add("ScreenType", standardTypes);
                return dic;
            }
        }
    }

    public class MediaRequest : HttpServerRequestBase
    {
        public string mediaID;
        public string retry;
        public string level;
        /// <summary>
        /// Only resolutionType has a default; mediaID, retry, level and standardTypes stay null
        /// unless they are set.
        /// </summary>
        public string resolutionType = "0";
        public string standardTypes;
        public override int ID
        {
            get
            {
                return "MediaRequest".GetHashCode();
            }
        }

        public override string Path => "MediaInfo/GetPlayUrl";
        public override bool Get => true;

        public override System.Collections.Generic.Dictionary<string, string> Query
        {
            get
            {
                System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
                dic.Add("MediaID", mediaID);
                dic.Add("Retry", retry);
                dic.Add("level", level);
                dic.Add("lang", "zh");
                dic.Add("StandardTypes", standardTypes);
                dic.Add("ResolutionType", resolutionType);
                return dic;
            }
        }
    }

    public class AgeReadingDetailServerResult : IServerResult
    {
        public ArMoreData[] data;

        public AgeReadingDetailServerResult(Babybus.Uno.BBJsonObject obj)
        {
            Format(obj);
        }

        public void Format(Babybus.Uno.BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            // A missing "data" key and a non-list value both leave data null, so CheckIsNull then
            // returns true.
            if (dic.ContainsKey("data"))
            {
                var dataList = dic["data"].AsList();
                if (dataList != null)
                {
                    data = new ArMoreData[dataList.Count];
                    for (int i = 0; i < data.Length; i++)
                    {
                        data[i] = new ArMoreData(dataList[i]);
                    }
                }
            }
        }

        public bool CheckIsNull()
        {
            return data == null || data.Length == 0;
        }
    }
    public class ArMoreData : IServerResult
    {
        public string dataCode;
        public string id;
        public string title;
        public ArMoreFieldData fieldData;

        public ArMoreData(Babybus.Uno.BBJsonObject obj)
        {
            Format(obj);
        }

        public void Format(Babybus.Uno.BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            dataCode = dic["dataCode"].AsString();
            id = dic["id"].AsString();
            title = dic["title"].AsString();
            // fieldData stays null when its key is absent; the other three keys are read
            // unconditionally.
            if (dic.ContainsKey("fieldData"))
            {
                fieldData = new ArMoreFieldData(dic["fieldData"]);
            }
        }
    }

    public class ArMoreFieldData : IServerResult
    {
        public string audioUrl;
        public PriceInfo priceInfo;
        public ArMoreFieldData(Babybus.Uno.BBJsonObject obj)
        {
            Format(obj);
        }

        public void Format(Babybus.Uno.BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            audioUrl = dic["audioUrl"].AsString();
            
            // priceInfo is optional, and without it CheckIsAllPriceInfoFree_Info returns false.
            if (dic.TryGetValue("priceInfo", out var priceInfoJson))
            {
                priceInfo = new PriceInfo(priceInfoJson);
            }
        }
        
        /// <summary>
        /// Reports free when priceType is 1 and the current time lies in [beginTime, endTime), or
        /// when the price is 0 or less. The value from GetCurrentDateTimeInt is multiplied by 1000
        /// before the comparison. For example, with priceType 1, beginTime 2000, endTime 5000 and a
        /// current value of 3 (3000 after scaling), the item counts as free even at price 9. At 6
        /// (6000) the check falls back to the price test.
        /// </summary>
        public bool CheckIsAllPriceInfoFree_Info()
        {
            if (priceInfo == null)
            {
                return false;
            }
            var currentMs = ChineseCharacterUtility.GetCurrentDateTimeInt()*1000;
            if (priceInfo.priceType == 1)
            {
                if (currentMs >= priceInfo.beginTime && currentMs < priceInfo.endTime)
                {
                    return true;
                }
                return priceInfo.price<=0;
            }
            return priceInfo.price<=0;
        }
        
    }
    public class PriceInfo : IServerResult
    {
        public long beginTime;
        public long endTime;
        public int priceType;
        public float price;

        public PriceInfo(Babybus.Uno.BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(Babybus.Uno.BBJsonObject jsonObject)
        {
            // A null jsonObject, or a value that yields no dictionary, leaves all four fields at
            // their default of 0. With those defaults the free check reduces to price 0, which
            // counts as free.
            var dic = jsonObject?.AsDictionary();
            if (dic == null) return;
            // 取值
            beginTime = (long)dic["beginTime"].To(typeof(long));
            endTime = (long)dic["endTime"].To(typeof(long));
            priceType = dic["priceType"].AsInt();
            price = dic["price"].AsFloat();
        }
    }
    
    public class ArSearchMediaServerResult : IServerResult
    {
        public System.Collections.Generic.List<ArSearchMediaData> mediaList;

        public ArSearchMediaServerResult(Babybus.Uno.BBJsonObject obj)
        {
            Format(obj);
        }

        public void Format(Babybus.Uno.BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();

            // mediaList stays null when the key is missing or not a list, and CheckHasValue then
            // returns false.
            if (dic.ContainsKey("mediaList"))
            {
                var dataList = dic["mediaList"].AsList();
                if (dataList != null)
                {
                    mediaList = new System.Collections.Generic.List<ArSearchMediaData>();
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        mediaList.Add(new ArSearchMediaData(dataList[i]));
                    }
                }
            }
        }

        public bool CheckHasValue()
        {
            if (mediaList == null || mediaList.Count == 0)
            {
                return false;
            }

            return true;
        }

        public void RemoveLimitMedia()
        {
        }

        /// <summary>
        /// Drops the final entry and logs its name. It returns false without changing anything when
        /// the list is null or empty, so a caller can loop until it gets false.
        /// </summary>
        public bool RemoveLast()
        {
            if (mediaList == null || mediaList.Count == 0)
            {
                return false;
            }
            XPI.Log.Info("移除："+mediaList[mediaList.Count - 1].name);
            mediaList.RemoveAt(mediaList.Count - 1);
            return true;
        }
    }

    public class ArSearchMediaData : IServerResult
    {
        public string mediaID;
        public string name;
        public string coverUrl;
        public int duration;
        public int isPay;
        public string albumID;
        public string albumName;

        public ArSearchMediaData(Babybus.Uno.BBJsonObject obj)
        {
            Format(obj);
        }

        public void Format(Babybus.Uno.BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            mediaID = dic["mediaID"].AsString();
            name = dic["name"].AsString();
            coverUrl = dic["coverUrl"].AsString();
            duration = dic["duration"].AsInt();
            isPay = dic["isPay"].AsInt();
            albumID = dic["albumID"].AsString();
            albumName = dic["albumName"].AsString();
        }

        /// <summary>
        /// Only an isPay value of exactly 1 counts as needing VIP; any other value returns false.
        /// </summary>
        public bool CheckIsNeedVip()
        {
            if (isPay == 1)
                return true;

            return false;
        }
    }

    public class ArSearchAudioServerResult : IServerResult
    {
        public System.Collections.Generic.List<ArSearchAudioData> audioList;

        public ArSearchAudioServerResult(Babybus.Uno.BBJsonObject obj)
        {
            Format(obj);
        }

        public void Format(Babybus.Uno.BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();

            // audioList stays null when the key is missing or not a list, and CheckHasValue then
            // returns false.
            if (dic.ContainsKey("audioList"))
            {
                var dataList = dic["audioList"].AsList();
                if (dataList != null)
                {
                    audioList = new System.Collections.Generic.List<ArSearchAudioData>();
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        audioList.Add(new ArSearchAudioData(dataList[i]));
                    }
                }
            }
        }

        public bool CheckHasValue()
        {
            if (audioList == null || audioList.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes every entry whose albumID equals a fixed value and whose audioID, converted by
        /// ToInt, is greater than beginLimit. Entries in any other album are always kept. This
        /// method reads audioList without a null check, so it expects a parsed list.
        /// </summary>
        public void RemoveLimitAudio()
        {
            int beginLimit = 2245616;
            // 记录需要删除的作品
            System.Collections.Generic.List<ArSearchAudioData> removeList = new System.Collections.Generic.List<ArSearchAudioData>();
            // 遍历作品
            for (int i = 0; i < audioList.Count; i++)
            {
                if (audioList[i].albumID == "23250" && App.Main.StringExtention.ToInt(audioList[i].audioID, 0) > beginLimit)
                {
                    // 记录需要删除的作品
                    removeList.Add(audioList[i]);
                }
            }

            // Removal runs in a second pass, so the first loop never shrinks the list it is
            // indexing; each removed entry is logged with its album and name.
            for (int j = 0; j < removeList.Count; j++)
            {
                audioList.Remove(removeList[j]);
                XPI.Log.Info("检索结果 移除限定作品：" + removeList[j].albumID + "-" + removeList[j].audioID + ":"+ removeList[j].albumName +  "-" + removeList[j].name);
            }
        }

        /// <summary>
        /// Uses the same contract as the media RemoveLast: it logs and drops the final entry, and
        /// returns false on a null or empty list.
        /// </summary>
        public bool RemoveLast()
        {
            if (audioList == null || audioList.Count == 0)
            {
                return false;
            }
            XPI.Log.Info("移除："+audioList[audioList.Count - 1].name);
            audioList.RemoveAt(audioList.Count - 1);
            return true;
        }
    }

    public class ArSearchAudioData : IServerResult
    {
        public string audioID;
        public string name;
        public string coverUrl;
        public int duration;
        public int isPay;
        public string albumID;
        public string albumName;
        public int audioType;


        public ArSearchAudioData(Babybus.Uno.BBJsonObject obj)
        {
            Format(obj);
        }

        public void Format(Babybus.Uno.BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            audioID = dic["audioID"].AsString();
            name = dic["name"].AsString();
            coverUrl = dic["coverUrl"].AsString();
            duration = dic["duration"].AsInt();
            isPay = dic["isPay"].AsInt();
            albumID = dic["albumID"].AsString();
            audioType = dic["audioType"].AsInt();
            albumName = dic["albumName"].AsString();
        }

        public bool CheckIsNeedVip()
        {
            if (isPay == 1)
                return true;

            return false;
        }
    }
}
