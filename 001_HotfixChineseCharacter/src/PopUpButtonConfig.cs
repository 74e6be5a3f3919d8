/*
 * Carries the popup button's switch, image address and link. Init turns the switch on, and both
 * the parameterless constructor and Format call it first. The button therefore counts as enabled
 * unless a parsed dictionary supplies buttonSwitch.
 */
using Babybus;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class PopUpButtonConfig : IServerResult
    {
        public bool Switch { get; set; } = false;

        public string PicUrl { get; set; }

        public string Link { get; set; }
        
        private void Init()
        {
            Switch = true;
        }

        public PopUpButtonConfig()
        {
            Init();
        }
        
        public PopUpButtonConfig(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            // Init runs before the early returns. Null input, an empty string, or text that does
            // not yield a dictionary therefore leave Switch true rather than the initializer's
            // false.
            Init();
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

            Switch = jsonDict["buttonSwitch"].AsBool();

            PicUrl = jsonDict["buttonPicUrl"].AsString();

            Link = jsonDict["buttonLink"].AsString();
        }
    }
}
