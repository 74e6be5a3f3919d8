/*
 * Builds an activity picture config from server JSON. ActivityPicConfig holds a config ID and a
 * PicConfigData, and PicConfigData holds an ad slot's image, jump link, optional video and two
 * show counts. Both classes accept either a dictionary or a string of JSON text, which they
 * re-parse with BBJson.Deserialize before reading keys. The outer Format parses in two steps: its
 * data entry is itself a JSON string, which is deserialized and handed to the PicConfigData
 * constructor.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class ActivityPicConfig : IServerResult
    {
        public PicConfigData PicData { get; private set; }
        public int ConfigID { get; private set; }
        public ActivityPicConfig(PicConfigData d, int id)
        {
            PicData = d;
            ConfigID = id;
        }
        
        public ActivityPicConfig(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }
        
        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null) return;

            // A value that is not a dictionary is taken as JSON text. Empty text returns early and
            // leaves every property at its default.
            if (!jsonObject.IsDictionary)
            {
                if (string.IsNullOrEmpty(jsonObject.AsString()))
                {
                    return;
                }
                jsonObject = BBJson.Deserialize(jsonObject.AsString());
            }
            var dataDic = jsonObject.AsDictionary();
            if (dataDic == null) return;

            // The data value is read as a string and parsed again, so the payload is JSON encoded
            // inside JSON. configID sits beside it as a plain number.
            PicData = new PicConfigData(BBJson.Deserialize(dataDic["data"].AsString()));
            ConfigID = dataDic["configID"].AsInt();
        }
    }
    
    public class PicConfigData : IServerResult
    {
        /// <summary>
        /// 广告位编码
        /// </summary>
        public string Code { get; private set; }
        public string ImageUrl { get; private set; }
        /// <summary>
        /// 图片链接打开url
        /// </summary>
        public string JumpUrl{ get; private set; }
        public string VideoUrl { get; private set; }
        public int ShowCountNum { get; private set; }
        public int DayShowCountNum { get; private set; }
        public PicConfigData(string code, string imageUrl, string jumpUrl, string videoUrl, int showCount, int dayCount)
        {
            Code = code;
            ImageUrl = imageUrl;
            JumpUrl = jumpUrl;
            VideoUrl = videoUrl;
            ShowCountNum = showCount;
            DayShowCountNum = dayCount;
        }
        
        public PicConfigData(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null) return;

            if (!jsonObject.IsDictionary)
            {
                if (string.IsNullOrEmpty(jsonObject.AsString()))
                {
                    return;
                }
                jsonObject = BBJson.Deserialize(jsonObject.AsString());
            }
            var dataDic = jsonObject.AsDictionary();
            if (dataDic == null) return;

            Code = dataDic["position"].AsString();
            ImageUrl = dataDic["picUrl"].AsString();
            JumpUrl = dataDic["link"].AsString();
            // videoUrl is the only optional key here. When it is absent, VideoUrl stays null, or
            // keeps its value from an earlier Format call on the same object.
            if (dataDic.ContainsKey("videoUrl"))
            {
                VideoUrl = dataDic["videoUrl"].AsString();
            }
            ShowCountNum = dataDic["showCountNum"].AsInt();
            DayShowCountNum = dataDic["dayShowCountNum"].AsInt();
        }
    }
}
