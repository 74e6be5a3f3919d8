/*
 * Turns a content item's server JSON into typed fields and answers whether that item or its album
 * must be bought. AgeReadingContentItemFieldData.Format reads each key only if present, so missing
 * keys keep their initializer values. It also splits coverDynamicImg into a URL and an md5, caps
 * the two counts at 100, and builds the nested price and album objects. The check methods compare
 * the current time, scaled by 1000, against the half-open window [beginTime, endTime) of priceInfo
 * or albumPriceInfo. When there is no nested price info, CheckIsNeedVip falls back to the flat
 * price and refPrice fields.
 */
using System.Collections.Generic;
using App.Main;
using Babybus.Uno;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class AgeReadingContentItemFieldData : IServerResult
    {
        /// <summary>
        /// Stays 1 unless the payload carries setType.
        /// </summary>
        public int setType = 1;
        public string coverDynamicImg;
        public string md5;
        public string coverImg;
        public int isBackData;
        public string summary;
        public string albumID;

        public string mediaID;
        public string audioID;

        public int audioType;
        /// <summary>
        /// -1 marks "not supplied", because Format overwrites the value only when the key exists.
        /// </summary>
        public int mediaCount = -1;
        public int audioCount = -1;
        public int albumSwitch;
        public AgeReadingAlbumConfig albumConfig;

        public float price;
        public int refPrice;
        public AgeReadingItemFieldDataPriceInfo priceInfo;
        public AgeReadingItemFieldDataAlbumPriceInfo albumPriceInfo;

        public AgeReadingContentItemFieldData()
        {
        }

        public AgeReadingContentItemFieldData(BBJsonObject jsonObject) 
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            IDictionary<string, BBJsonObject> dic = jsonObject.AsDictionary();
            if(dic.ContainsKey("coverDynamicImg"))
            {
                // Splits the value into a path and a query part, e.g. "a.mp4?Md5Value=abc" gives
                // coverDynamicImg "a.mp4" and md5 "abc"; any third segment is ignored.
                string[] strArr = dic["coverDynamicImg"].AsString().Split('?');
                if (strArr.Length > 0)
                {
                    coverDynamicImg = strArr[0];
                }

                if (strArr.Length > 1)
                {
                    // Removing the prefix leaves only the hash; a second segment without the
                    // prefix is kept as it is.
                    md5 = strArr[1].Replace("Md5Value=", "");
                }
                
                if (!string.IsNullOrEmpty(coverDynamicImg))
                {
                    Log.Info("当前视频路径：" + coverDynamicImg + " md5:" + md5, Color.green);
                }
            }
            if(dic.ContainsKey("coverImg"))
                coverImg = dic["coverImg"].AsString();
            if(dic.ContainsKey("isBackData"))
                isBackData = dic["isBackData"].AsInt();
            if(dic.ContainsKey("summary"))
                summary = dic["summary"].AsString();
            if(dic.ContainsKey("setType"))
                setType = dic["setType"].AsInt();
            if(dic.ContainsKey("albumID"))
                albumID = dic["albumID"].AsString();
            if(dic.ContainsKey("mediaID"))
                mediaID = dic["mediaID"].AsString();
            if(dic.ContainsKey("audioID"))
                audioID = dic["audioID"].AsString();

            if(dic.ContainsKey("audioType"))
                audioType = dic["audioType"].AsInt();
            if(dic.ContainsKey("mediaCount"))
            {
                mediaCount = dic["mediaCount"].AsInt();
                // Only an upper cap is applied: 250 becomes 100, while negative values pass
                // through unchanged.
                if (mediaCount > 100)
                {
                    mediaCount = 100;
                }
            }
            if(dic.ContainsKey("audioCount"))
            {
                audioCount = dic["audioCount"].AsInt();
                if (audioCount > 100)
                {
                    audioCount = 100;
                }
            }
            
            if (dic.ContainsKey("albumSwitch"))
                albumSwitch = dic["albumSwitch"].AsInt();

            // albumSwitch is tested after its own parse, and albumConfig is then read without a
            // key check, so a payload with albumSwitch 1 must include albumConfig.
            if (albumSwitch == 1)
            {
                albumConfig = new AgeReadingAlbumConfig(dic["albumConfig"]);
            }

            if(dic.ContainsKey("refPrice"))
                refPrice = dic["refPrice"].AsInt();
            if(dic.ContainsKey("price"))
                price = dic["price"].AsFloat();
            if(dic.ContainsKey("priceInfo"))
                priceInfo = new AgeReadingItemFieldDataPriceInfo( dic["priceInfo"]);
            if(dic.ContainsKey("albumPriceInfo"))
                albumPriceInfo = new AgeReadingItemFieldDataAlbumPriceInfo( dic["albumPriceInfo"]);
        }

        /// <summary>
        /// Without priceInfo, the item needs purchase if either refPrice or price is positive; with
        /// priceInfo, only priceInfo decides and the flat fields are ignored.
        /// </summary>
        public bool CheckIsNeedVip()
        {
            if (priceInfo == null)
            {
                return refPrice > 0 || price > 0;
            }

            // The current time value is multiplied by 1000 so it can be compared with beginTime
            // and endTime, which are expected in that scaled unit.
            long time = ChineseCharacterUtility.GetCurrentDateTimeInt() * 1000;
            // For priceType 1 the item is free inside the window; the start is inclusive and the
            // end exclusive, so with begin 1000 and end 2000, a time of 2000 falls back to the
            // price test. Other priceType values go straight to that test.
            if (priceInfo.priceType == 1)
            {
                if (time >= priceInfo.beginTime && time < priceInfo.endTime)
                {
                    return false;
                }

                return priceInfo.price > 0;
            }
            
            return priceInfo.price > 0;
        }
        
        /// <summary>
        /// Reports true when albumPriceInfo makes the album free, either inside a type-1 window or
        /// at a price of 0 or less. Missing albumPriceInfo yields false, not a fallback to the flat
        /// prices.
        /// </summary>
        public bool CheckIsAllPriceInfoFree_info()
        {
            if (albumPriceInfo == null)
            {
                return false;
            }
            
            long time = ChineseCharacterUtility.GetCurrentDateTimeInt() * 1000;
            if (albumPriceInfo.priceType == 1)
            {
                if (time >= albumPriceInfo.beginTime && time < albumPriceInfo.endTime)
                {
                    return true;
                }

                return albumPriceInfo.price <= 0;
            }
            
            return albumPriceInfo.price <= 0;
        }
        
        /// <summary>
        /// Uses the same rule on priceInfo. For a non-null priceInfo it is the negation of
        /// CheckIsNeedVip, but it returns false when priceInfo is null.
        /// </summary>
        public bool CheckIsAllPriceInfoFree_Album()
        {
            if (priceInfo == null)
            {
                return false;
            }
            
            long time = ChineseCharacterUtility.GetCurrentDateTimeInt() * 1000;
            if (priceInfo.priceType == 1)
            {
                if (time >= priceInfo.beginTime && time < priceInfo.endTime)
                {
                    return true;
                }

                return priceInfo.price <= 0;
            }
            
            return priceInfo.price <= 0;
        }
        
        /// <summary>
        /// An entry counts as an album only when it names neither a media item nor an audio item.
        /// </summary>
        public bool CheckIsAlbum()
        {
            return StringExtention.IsNullOrEmpty(mediaID) && StringExtention.IsNullOrEmpty(audioID);
        }
    }

    /// <summary>
    /// 商品的单价信息
    /// </summary>
    public class AgeReadingItemFieldDataPriceInfo : IServerResult
    {
        /// <summary>
        /// Keys absent from the payload leave these fields at 0, so a missing priceType takes the
        /// plain price path in the checks.
        /// </summary>
        public long  beginTime;
        public long endTime;
        public int priceType; //priceType；priceType=1 ; 有活动价，活动时间外需要购买 2 绘本价格
        public float price;

        public AgeReadingItemFieldDataPriceInfo(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            if (dic .ContainsKey ("beginTime"))
            {
                // The value is converted with To(typeof(long)) and cast, rather than read as an
                // int, so it can hold values beyond the int range.
                beginTime = (long)dic ["beginTime"].To(typeof (long));
            }

            if (dic .ContainsKey ("endTime"))
            {
                endTime = (long)dic ["endTime"].To(typeof (long));
            }
            if (dic .ContainsKey ("priceType"))
            {
                priceType = dic ["priceType"].AsInt ();
            }
            if (dic .ContainsKey ("price"))
            {
                price = dic ["price"].AsFloat ();
            }
        }
    }

    /// <summary>
    /// 专辑单价信息
    /// </summary>
    public class AgeReadingItemFieldDataAlbumPriceInfo : IServerResult
    {
        /// <summary>
        /// Parses exactly like AgeReadingItemFieldDataPriceInfo; this type fills albumPriceInfo,
        /// which CheckIsAllPriceInfoFree_info reads.
        /// </summary>
        public long  beginTime;
        public long endTime;
        public int priceType; //priceType；priceType=1 ; 有活动价，活动时间外需要购买 2 绘本价格
        public float price;

        public AgeReadingItemFieldDataAlbumPriceInfo(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            if (dic .ContainsKey ("beginTime"))
            {
                beginTime = (long)dic ["beginTime"].To(typeof (long));
            }

            if (dic .ContainsKey ("endTime"))
            {
                endTime = (long)dic ["endTime"].To(typeof (long));
            }
            if (dic .ContainsKey ("priceType"))
            {
                priceType = dic ["priceType"].AsInt ();
            }
            if (dic .ContainsKey ("price"))
            {
                price = dic ["price"].AsFloat ();
            }
        }
    }
    
    /// <summary>
    /// 专辑信息
    /// </summary>
    public class AgeReadingAlbumConfig : IServerResult
    {
        public string albumContent;
        public string albumPicUrl;
        public string albumTitle;

        public AgeReadingAlbumConfig(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();

            // All three keys are read without presence checks, so the albumConfig object must
            // carry each of them.
            albumContent = dic["albumContent"].AsString();
            albumPicUrl = dic["albumPicUrl"].AsString();
            albumTitle = dic["albumTitle"].AsString();
        }
    }
}
