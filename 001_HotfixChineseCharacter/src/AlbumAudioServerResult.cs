/*
 * Parses album audio data. AlbumAudioServerResult turns the "albumAudioData" list into
 * AlbumAudioData entries and answers lookups by audioID with a linear scan. Each AlbumAudioData
 * chooses a cover URL, decides purchase need from AudioPriceInfo or its flat audioPrice, and
 * extracts keywords from subTitle. AudioDownloadData and AudioInfoData parse separate payloads
 * that give download URLs with an md5 and length, and lyric and name-sound URLs.
 */
using System.Collections.Generic;
using App.Main;
using Babybus.Uno;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class AlbumAudioServerResult:IServerResult
    {
        public AlbumAudioData[] albumAudioData;

        public AlbumAudioServerResult(BBJsonObject obj)
        {
            Format(obj);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            // A null dictionary leaves albumAudioData null.
            if (dic == null)
            {
                return;
            }
            // The albumAudioData key is read without a presence check; only a null list is
            // guarded.
            IList<BBJsonObject> temp = dic["albumAudioData"].AsList();
            if (temp!=null)
            {
                albumAudioData = new AlbumAudioData[temp.Count];
                for(int i = 0; i < albumAudioData.Length; i++)
                {
                    albumAudioData[i] = new AlbumAudioData(temp[i]);
                }
            }
        }

        /// <summary>
        /// 获取目标id菜单音乐
        /// </summary>
        /// <param name="audioId"></param>
        /// <returns></returns>
        public AlbumAudioData GetTargetAudioData(string audioId)
        {
            // The first entry with a matching audioID wins, so later duplicates are never
            // returned; no match gives null.
            for(int i = 0; i < albumAudioData.Length; i++)
            {
                if (albumAudioData[i].audioID == audioId)
                {
                    return albumAudioData[i];
                }
            }

            return null;
        }
        
        /// <summary>
        /// An id that is not in the list is treated as not needing purchase.
        /// </summary>
        public bool CheckTargetIdIsNeedVip(string id)
        {
            for(int i = 0; i < albumAudioData.Length; i++)
            {
                if (albumAudioData[i].audioID == id)
                {
                    return albumAudioData[i].CheckIsNeedVip();
                }
            }

            return false;
        }
    }
    
    public class AlbumAudioData:IServerResult
    {
        public string audioID;
        public string audioName;
        public string coverUrl;
        
        public string coverListUrl;
        public int audioPrice;
        public AudioPriceInfo audioPriceInfo;
        public string subTitle;

        public string GetCoverUrl()
        {
            // Prefers coverListUrl when it is non-empty and otherwise falls back to coverUrl.
            if (!StringExtention.IsNotNullAndEmpty(coverListUrl))
            {
                return coverUrl;
            }

            return coverListUrl;
        }
        
        public AlbumAudioData(BBJsonObject obj)
        {
            Format(obj);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject?.AsDictionary();
            if (dic == null)
            {
                return;
            }
            audioID = dic["audioID"].AsString();
            audioName = dic["audioName"].AsString();
            coverUrl = dic["coverUrl"].AsString();
            if (dic.ContainsKey("coverListUrl"))
            {
                coverListUrl = dic["coverListUrl"].AsString();
            }
            audioPrice = dic["audioPrice"].AsInt();
            // TryGetValue leaves audioPriceInfo null when the key is absent, which makes
            // CheckIsNeedVip use the integer audioPrice.
            if(dic.TryGetValue("audioPriceInfo", out var audioPriceInfoTemp))
            {
                audioPriceInfo = new AudioPriceInfo(audioPriceInfoTemp);
            }
            if (dic.ContainsKey("subTitle"))
            {
                subTitle = dic["subTitle"].AsString();
            }
        }
        
        /// <summary>
        /// Uses the same rule as the other price checks: free inside a type-1 window [beginTime,
        /// endTime) on the time scaled by 1000, otherwise a positive price means purchase.
        /// </summary>
        public bool CheckIsNeedVip()
        {
            if (audioPriceInfo == null)
            {
                return audioPrice > 0;
            }

            long time = ChineseCharacterUtility.GetCurrentDateTimeInt() * 1000;
            if (audioPriceInfo.priceType == 1)
            {
                if (time >= audioPriceInfo.beginTime && time < audioPriceInfo.endTime)
                {
                    return false;
                }

                return audioPriceInfo.price > 0;
            }
            
            return audioPriceInfo.price > 0;
        }
        
        /// <summary>
        /// Splits subTitle on "、" and drops the first segment: "x、a、b" gives ["a", "b"]. A single
        /// segment, or an empty subTitle, gives null instead of an empty array.
        /// </summary>
        public string[] GetKeyWord()
        {
            if (StringExtention.IsNullOrEmpty(subTitle))
            {
                return null;
                
            }
            var keyWord = subTitle.Split("、");
            if (keyWord.Length > 1)
            {
                string[] result = new string[keyWord.Length - 1];
                for (int i = 1; i < keyWord.Length; i++)
                {
                    result[i-1] = keyWord[i];
                    Log.Info("获取音频："+audioName+" 关键字："+result[i-1]);
                }

                return result;
            }
            else
            {
                return null;
            }
        }
    }
    
    public class AudioPriceInfo:IServerResult
    {
        public long  beginTime;
        public long endTime;
        public int priceType; //priceType；priceType=1 ; 有活动价，活动时间外需要购买 2 绘本价格
        public float price;

        public AudioPriceInfo(BBJsonObject jsonObject)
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
            // With a non-null dictionary, all four keys are required.
            beginTime = (long)dic["beginTime"].To(typeof (long));
            endTime = (long)dic["endTime"].To(typeof (long));
            priceType = dic["priceType"].AsInt();
            price = dic["price"].AsFloat();
        }
    }
    
    public class AudioDownloadData:IServerResult
    {
        public string[] urlList;
        public string fileMD5;
        public long fileLength;
        public AudioDownloadData(BBJsonObject jsonObject)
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
            var urls = dic["urlList"].AsList();
            // The array keeps the server's order and length; urlList itself is read without a
            // presence check.
            urlList = new string[urls.Count];
            for (int i = 0; i < urlList.Length; i++)
            {
                urlList[i] = urls[i].AsString();
            }

            fileMD5 = dic["fileMD5"].AsString();
            fileLength = (long) dic["fileLength"].To(typeof(long));
        }
    }
    
    public class AudioInfoData:IServerResult
    {
        public string lrcUrl;
        public string nameSoundUrl;
        public AudioInfoData(BBJsonObject jsonObject)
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

            // When the payload wraps its fields in "audioInfo", Format calls itself on the inner
            // object, so the wrapped and flat shapes fill the same two fields.
            if (dic.ContainsKey("audioInfo"))
            {
                Format(dic["audioInfo"]);
            }
            else
            {
                lrcUrl = dic["lrcUrl"].AsString();
                nameSoundUrl = dic["nameSoundUrl"].AsString();
            }
        }
    }
}
