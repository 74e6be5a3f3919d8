/*
 * Holds a popup's two video addresses, FirstVideoUrl and VideoUrl, plus the link VideoLink, parsed
 * from an object or a JSON string. SpecialPushConfig.CheckDisplaySwitch treats a popup without
 * pictures as showable only when one of the two addresses is non-empty.
 */
using Babybus;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class PopUpVideoConfig : IServerResult
    {
        public string FirstVideoUrl { get; set; }

        public string VideoUrl { get; set; }

        public string VideoLink { get; set; }

        public PopUpVideoConfig()
        {
        }
        
        public PopUpVideoConfig(BBJsonObject jsonObject)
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

            // The three properties are assigned only once a dictionary was obtained; otherwise
            // they keep null.
            FirstVideoUrl = jsonDict["firstVideoUrl"].AsString();

            VideoUrl = jsonDict["videoUrl"].AsString();

            VideoLink = jsonDict["videoLink"].AsString();
        }
    }
}
