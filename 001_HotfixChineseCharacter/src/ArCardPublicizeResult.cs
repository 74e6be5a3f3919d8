/*
 * Parses the AR card promotion page. ArCardPublicizeResult reads its URLs and flags, then passes
 * the raw "marketPosition" and "scanCard" values to ArCardMarketResult and ArCardScanResult. All
 * three classes first normalize their input the same way: a null input or an empty string leaves
 * the defaults, and a non-dictionary value is parsed again as a JSON string.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 宣传页数据
    /// </summary>
    public class ArCardPublicizeResult:IServerResult
    {
        public string picUrl;
        public string videoUrl;
        public string link;
        public int parentVerify;
        public string audioUrl;
        public string opVideoUrl;
        public ArCardMarketResult marketPosition;
        public string startBtnPic;
        public string startBtnVideo;
        public ArCardScanResult scanCard;
        
        public ArCardPublicizeResult(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }
        
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }
            // The value may arrive as a string containing JSON rather than as an object, so it is
            // deserialized before the dictionary is read.
            if (!jsonObject.IsDictionary)
            {
                if (string.IsNullOrEmpty(jsonObject.AsString()))
                {
                    return;
                }
                jsonObject = BBJson.Deserialize(jsonObject.AsString(), null);
            }
            var dic = jsonObject.AsDictionary();
            if (dic == null)
            {
                return;
            }

            // Every key here is read without a presence check, so the page object must carry all
            // of them.
            picUrl = dic["picUrl"].AsString();
            videoUrl = dic["videoUrl"].AsString();
            link = dic["link"].AsString();
            parentVerify = dic["parentVerify"].AsInt();
            audioUrl = dic["audioUrl"].AsString();
            opVideoUrl = dic["opVideoUrl"].AsString();
            // The nested constructors get the raw value and repeat the null, empty-string and
            // string-to-JSON handling, so a sub-object sent as a JSON string still parses.
            marketPosition = new ArCardMarketResult(dic["marketPosition"]);
            startBtnPic = dic["startBtnPic"].AsString();
            startBtnVideo = dic["startBtnVideo"].AsString();
            scanCard = new ArCardScanResult(dic["scanCard"]);
        }
    }
    
    public class ArCardMarketResult:IServerResult
    {
        public string marketPicUrl;
        public string marketVideoUrl;
        public string marketLink;
        public int marketVerify;
        public string marketPopupPic;

        public ArCardMarketResult(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            // A null input leaves all five fields at their defaults.
            if (jsonObject == null)
            {
                return;
            }

            if (!jsonObject.IsDictionary)
            {
                if (string.IsNullOrEmpty(jsonObject.AsString()))
                {
                    return;
                }
                jsonObject = BBJson.Deserialize(jsonObject.AsString(), null);
            }
            var dic = jsonObject.AsDictionary();
            if (dic == null)
            {
                return;
            }
            // All five keys are required once a dictionary is obtained.
            marketPicUrl = dic["marketPicUrl"].AsString();
            marketVideoUrl = dic["marketVideoUrl"].AsString();
            marketLink = dic["marketLink"].AsString();
            marketVerify = dic["marketVerify"].AsInt();
            marketPopupPic = dic["marketPopupPic"].AsString();
        }
    }
    
    public class ArCardScanResult:IServerResult
    {
        public string cardConent;
        public string keyword;
        public string keywordLink;
        
        public ArCardScanResult(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }

            if (!jsonObject.IsDictionary)
            {
                if (string.IsNullOrEmpty(jsonObject.AsString()))
                {
                    return;
                }
                jsonObject = BBJson.Deserialize(jsonObject.AsString(), null);
            }
            var dic = jsonObject.AsDictionary();
            if (dic == null)
            {
                return;
            }
            // The key "cardConent" is matched exactly as written, so the payload must use that
            // spelling.
            cardConent = dic["cardConent"].AsString();
            keyword = dic["keyword"].AsString();
            keywordLink = dic["keywordLink"].AsString();
        }
    }
}
