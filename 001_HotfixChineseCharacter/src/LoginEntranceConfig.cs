/*
 * Holds the login entrance text and background image address, read from a server JSON object or
 * JSON string. The parameterless constructor leaves both fields null, and Format fills them once
 * the input yields a dictionary.
 */
using Babybus;
using Babybus.Uno;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class LoginEntranceConfig : IServerResult
    {
        public string info;
        public string backGroundUrl;

        public LoginEntranceConfig()
        {
        }
        
        public LoginEntranceConfig(BBJsonObject jsonObject)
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

            // Server keys differ from the field names: content goes to info and backgroundPic goes
            // to backGroundUrl. Neither key is checked with ContainsKey first.
            info = jsonDict["content"].AsString();
            backGroundUrl = jsonDict["backgroundPic"].AsString();

        }
    }
}
