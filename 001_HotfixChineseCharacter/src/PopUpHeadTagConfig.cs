/*
 * Holds the popup head tag's switch and image address. Init switches the tag on, both in the
 * parameterless constructor and at the start of Format. The tag is therefore enabled until a
 * parsed dictionary supplies headTagSwitch.
 */
using Babybus;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class PopUpHeadTagConfig : IServerResult
    {
        public bool Switch { get; set; } = false;

        public string PicUrl { get; set; }

        private void Init()
        {
            Switch = true;
        }
        
        public PopUpHeadTagConfig()
        {
            Init();
        }
        
        public PopUpHeadTagConfig(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            // Calling Init first means a null, empty or non-dictionary input keeps Switch true,
            // not false.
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

            Switch = jsonDict["headTagSwitch"].AsBool();

            PicUrl = jsonDict["headTagPicUrl"].AsString();
        }
    }
}
