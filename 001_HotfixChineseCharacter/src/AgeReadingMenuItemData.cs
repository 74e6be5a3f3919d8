/*
 * Parses a menu entry from server JSON: AgeReadingMenuItemData unwraps "fieldData", and
 * AgeReadingMenuItemFieldData reads the texts and icons and builds the nested
 * AgeReadingMenuItemDetailData.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class AgeReadingMenuItemData : IServerResult
    {
        public AgeReadingMenuItemFieldData fieldData;

        public AgeReadingMenuItemData(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            // The fieldData key is read without a presence check.
            fieldData = new AgeReadingMenuItemFieldData(dic["fieldData"]);
        }
    }

    public class AgeReadingMenuItemFieldData : IServerResult
    {
        public string audioUrl;
        public string describe;
        public AgeReadingMenuItemDetailData detailData;
        public string indexIcon;
        public string tabGrayIcon;
        public string tabIcon;
        public string title;
        public string moreAreaID;
        
        public AgeReadingMenuItemFieldData(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            // An empty fieldData object leaves every string null. It still creates an empty
            // detailData, so detailData is set on both paths.
            if (dic.Count == 0)
            {
                detailData = new AgeReadingMenuItemDetailData(null);
                return;
            }

            if (dic.ContainsKey("audioUrl"))
            {
                audioUrl = dic["audioUrl"].AsString();
            }
            // Once the object is non-empty, these keys are required; only audioUrl and moreAreaID
            // are optional.
            describe = dic["describe"].AsString();
            detailData = new AgeReadingMenuItemDetailData(dic["detailData"]);
            indexIcon = dic["indexIcon"].AsString();
            tabGrayIcon = dic["tabGrayIcon"].AsString();
            tabIcon = dic["tabIcon"].AsString();
            title = dic["title"].AsString();
            if (dic.ContainsKey("moreAreaID")) // 更多区域ID
            {
                moreAreaID = dic["moreAreaID"].AsString();
            }
        }
    }

    public class AgeReadingMenuItemDetailData : IServerResult
    {
        public string content;
        public string detailGifUrl;
        public string detailPicUrl;

        public AgeReadingMenuItemDetailData(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            // A null or empty object leaves content and both picture URLs null instead of failing;
            // the empty-fieldData path relies on this by passing null.
            if (jsonObject == null)
            {
                return;
            }
            var dic = jsonObject.AsDictionary();
            if (dic.Count == 0)
            {
                return;
            }
            content = dic["content"].AsString();
            detailGifUrl = dic["detailGifUrl"].AsString();
            detailPicUrl = dic["detailPicUrl"].AsString();
        }
    }
}
