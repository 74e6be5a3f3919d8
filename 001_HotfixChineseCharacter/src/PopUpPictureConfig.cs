/*
 * Holds one popup picture as an image address plus a link. PopUpConfig and SpecialPushConfig
 * create one for each element of their popUpPics arrays. Format accepts an object or a JSON
 * string, and leaves both properties null when nothing yields a dictionary.
 */
using Babybus;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class PopUpPictureConfig : IServerResult
    {
        public string PicUrl { get; set; }

        public string Link { get; set; }

        public PopUpPictureConfig()
        {
        }
        
        public PopUpPictureConfig(BBJsonObject jsonObject)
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

            PicUrl = jsonDict["picUrl"].AsString();

            Link = jsonDict["link"].AsString();
        }
    }
}
