/*
 * Holds a publicity banner configuration: text, colour, a scroll flag, a background image, an
 * optional video and display limits. It is parsed from a JSON object or a string containing JSON.
 * Format maps server keys onto differently named fields and leaves everything unset when no
 * dictionary is obtained.
 */
using Babybus;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class VipPublicizeConfig : IServerResult
    {
        public string info;
        public string color;
        public bool isRoll;
        public string backGroundUrl;
        public string videoUrl;
        public string picUrl;
        public int totalNum;
        public int dailyNum;

        public VipPublicizeConfig()
        {
        }
        
        public VipPublicizeConfig(BBJsonObject jsonObject)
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

            var jsonDict = jsonObject.AsDictionary();

            if (jsonDict == null)
            {
                return;
            }

            // Mapping: text goes to info, scroll to isRoll, bgImage to backGroundUrl, totalCount
            // to totalNum and dayCount to dailyNum. Only videoUrl is guarded by ContainsKey, so
            // without that key videoUrl keeps its previous value.
            info = jsonDict["text"].AsString();
            isRoll = jsonDict["scroll"].AsBool();
            backGroundUrl = jsonDict["bgImage"].AsString();
            color = jsonDict["color"].AsString();
            totalNum = jsonDict["totalCount"].AsInt();
            dailyNum = jsonDict["dayCount"].AsInt();  
            if (jsonDict.ContainsKey("videoUrl"))
            {
                videoUrl = jsonDict["videoUrl"].AsString();
            }

        }
    }
}
