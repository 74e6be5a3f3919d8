/*
 * Parses album video data. AlbumMediaServerResult turns the "albumMediaData" list into
 * AlbumMediaData entries and looks up purchase need by mediaID. Each entry keeps a single resolved
 * cover URL and decides purchase need from MediaPriceInfo's time window, or from its flat
 * mediaPrice when that object is absent.
 */
using System.Collections.Generic;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 专辑  数据
    /// </summary>
    public class AlbumMediaServerResult:IServerResult
    {
        public AlbumMediaData[] albumMediaData;

        public AlbumMediaServerResult(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            // Null input or a null dictionary leaves albumMediaData null.
            var dic = jsonObject?.AsDictionary();
            if (dic == null)
            {
                return;
            }
            IList<BBJsonObject> temp = dic["albumMediaData"].AsList();
            if (temp!=null)
            {
                albumMediaData = new AlbumMediaData[temp.Count];
                for(int i = 0; i < albumMediaData.Length; i++)
                {
                    albumMediaData[i] = new AlbumMediaData(temp[i]);
                }
            }
            
        }

        public bool CheckTargetIdIsNeedVip(string id)
        {
            // Scans in list order; the first matching mediaID decides, and an unknown id returns
            // false.
            for(int i = 0; i < albumMediaData.Length; i++)
            {
                if (albumMediaData[i].mediaID == id)
                {
                    return albumMediaData[i].CheckIsNeedVip();
                }
            }

            return false;
        }
    }
    
    /// <summary>
    /// 专辑  数据
    /// </summary>
    public class AlbumMediaData:IServerResult
    {
        public string mediaID;
        public string name;
        public string coverUrl;
        public float mediaPrice;
        public MediaPriceInfo mediaPriceInfo;
        public AlbumMediaData(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject?.AsDictionary();
            if (dic == null)
            {
                return;
            }
            mediaID = dic["mediaID"].AsString();
            name = dic["name"].AsString();
            // coverUrl ends up holding coverListUrl when that is present and non-empty; otherwise,
            // including when the key exists but is empty, it holds the payload's coverUrl.
            if (dic.ContainsKey("coverListUrl"))
            {
                coverUrl = dic["coverListUrl"].AsString();
                if (string.IsNullOrEmpty(coverUrl))
                {
                    coverUrl = dic["coverUrl"].AsString();
                }
            }
            else
            {
                coverUrl = dic["coverUrl"].AsString();
            }
            // Here the flat price is read as a float, unlike the integer audioPrice of audio
            // entries.
            mediaPrice = dic["mediaPrice"].AsFloat();
            if(dic.TryGetValue("mediaPriceInfo", out var mediaPriceInfoTemp))
            {
                mediaPriceInfo = new MediaPriceInfo(mediaPriceInfoTemp);
            }
        }

        /// <summary>
        /// Free inside a priceType 1 window (begin inclusive, end exclusive, against the time
        /// scaled by 1000); otherwise a positive price means purchase.
        /// </summary>
        public bool CheckIsNeedVip()
        {
            if (mediaPriceInfo == null)
            {
                return mediaPrice > 0;
            }

            long time = ChineseCharacterUtility.GetCurrentDateTimeInt() * 1000;
            if (mediaPriceInfo.priceType == 1)
            {
                if (time >= mediaPriceInfo.beginTime && time < mediaPriceInfo.endTime)
                {
                    return false;
                }

                return mediaPriceInfo.price > 0;
            }
            
            return mediaPriceInfo.price > 0;
        }
    }

    public class MediaPriceInfo:IServerResult
    {
        public long  beginTime;
        public long endTime;
        public int priceType; //priceType；priceType=1 ; 有活动价，活动时间外需要购买 2 绘本价格
        public float price;

        public MediaPriceInfo(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }
        
         public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject?.AsDictionary();
            if (dic == null)
            {
                return;
            }
            // All four keys are required once a dictionary is present.
            beginTime = (long)dic["beginTime"].To(typeof (long));
            endTime = (long)dic["endTime"].To(typeof (long));
            priceType = dic["priceType"].AsInt();
            price = dic["price"].AsFloat();
        }
    }

}
