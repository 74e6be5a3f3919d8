/*
 * Reads the mall switch, link and video address from a JSON value that is either a dictionary or a
 * string holding JSON. A key that is absent leaves its property unchanged. ShopMallWidget reads
 * Enable to decide whether to show its mall entry at all.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class MallConfig : IServerResult
    {
        public bool Enable { get; private set; }
        public string Url { get; private set; }
        public string VideoUrl { get; private set; }
        public MallConfig(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }
        
        public void AddCheat()
        {
            Enable = true;
            
            Url = "https://h5.beta.toyland.example/mall/index";
            VideoUrl = "https://picfile.toyland.example/AppConfig/Files/20240522/bddb0b96da404c28b2af07404ed97441.m4v";
        }

        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }
            // A value that is not a dictionary is treated as serialized JSON text, and an empty
            // string leaves every property as it was.
            if (!jsonObject.IsDictionary)
            {
                if (string.IsNullOrEmpty(jsonObject.AsString()))
                {
                    return;
                }

                jsonObject = BBJson.Deserialize(jsonObject.AsString());
            }

            var dictionary = jsonObject.AsDictionary();
            if (dictionary == null)
            {
                return;
            }

            if (dictionary.ContainsKey("enable"))
            {
                Enable = dictionary["enable"].AsBool();
            }

            if (dictionary.ContainsKey("url"))
            {
                Url = dictionary["url"].AsString();
            }
            
            // An enabled mall without a url gets a fixed fallback value, so OnClickShopMall still
            // finds a non-empty link to open.
            if (Enable && string.IsNullOrEmpty(Url))
            {
                Url = "ShoppingMall";
            }

            if(dictionary.ContainsKey("videoUrl"))
            {
                VideoUrl = dictionary["videoUrl"].AsString();
            }
        }
    }
}
