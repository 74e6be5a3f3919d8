/*
 * Describes a long-picture popup as an on/off switch, a list of picture addresses and a link,
 * parsed by Format from a JSON object or from a string containing JSON. PopUpConfig creates one
 * from its popLongPic entry, or a default one when that entry is absent.
 */
using System;
using Babybus;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class PopLongPicConfig : IServerResult
    {
        public bool ShowSwitch { get; set; } = false;

        public string[] LongPics { get; set; } = null;
        
        public string LongPicLink { get; set; }

        public PopLongPicConfig()
        {
        }
        
        public PopLongPicConfig(BBJsonObject jsonObject)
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

            ShowSwitch = jsonDict["showSwitch"].AsBool();

            string longPics = jsonDict["longPics"].AsString();

            // The addresses arrive as one string joined by '$', so "a.png$b.png" gives two
            // entries. An empty or null string leaves LongPics unchanged, which is null unless it
            // was set before.
            if (!string.IsNullOrEmpty(longPics))
            {
                LongPics = longPics.Split('$');
            }
            
            LongPicLink = jsonDict["longPicLink"].AsString();
        }
    }
}
