/*
 * Models one popup configuration from the server: a module filter, display and fly-in switches, an
 * audio address, and child configs for the button, head tag, video, picture list and long picture.
 * The parameterless constructor gives every child a default instance. The JSON constructor relies
 * on Format, which replaces each child with one parsed from its entry, or with a fresh default
 * when the entry is missing. Each child parses its own slice, so an entry may be a nested object
 * or a string holding JSON.
 */
using System.Collections.Generic;
using App.Main;
using Babybus;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class PopUpConfig : IServerResult
    {
        /// <summary>
        /// 弹窗展示模块，如果为空则默认展示全部类型
        /// </summary>
        public string PopModule { get; set; }

        public bool DisplaySwitch { get; set; } = false;

        public bool FlyInSwitch { get; set; } = false;

        public string AudioUrl { get; set; }

        public PopUpButtonConfig ButtonConfig { get; set; }

        public PopUpHeadTagConfig HeadTagConfig { get; set; }

        public PopUpVideoConfig VideoConfig { get; set; }

        public List<PopUpPictureConfig> PopUpPics { get; set; }

        public PopLongPicConfig LongPicConfig { get; set; }

        public PopUpConfig()
        {
            ButtonConfig = new PopUpButtonConfig();
            HeadTagConfig = new PopUpHeadTagConfig();
            VideoConfig = new PopUpVideoConfig();
            PopUpPics = new List<PopUpPictureConfig>();
            LongPicConfig = new PopLongPicConfig();
        }

        /// <summary>
        /// If Format returns early, the child configs and PopUpPics stay null here, unlike after
        /// the parameterless constructor.
        /// </summary>
        public PopUpConfig(BBJsonObject jsonObject)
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

            PopModule = jsonDict["popModule"].AsString();

            DisplaySwitch = jsonDict["displaySwitch"].AsBool();

            // The key is spelled flyInSwich in the data; changing the spelling here would stop
            // FlyInSwitch from being read.
            FlyInSwitch = jsonDict["flyInSwich"].AsBool();

            AudioUrl = jsonDict["audioUrl"].AsString();

            // A missing popButtonConfig yields a default button whose Switch is true, because that
            // constructor calls Init.
            if (jsonDict.ContainsKey("popButtonConfig"))
            {
                ButtonConfig = new PopUpButtonConfig(jsonDict["popButtonConfig"]);
            }
            else
            {
                ButtonConfig = new PopUpButtonConfig();
            }

            if (jsonDict.ContainsKey("popHeadTag"))
            {
                HeadTagConfig = new PopUpHeadTagConfig(jsonDict["popHeadTag"]);
            }
            else
            {
                HeadTagConfig = new PopUpHeadTagConfig();
            }


            if (jsonDict.ContainsKey("popVideo"))
            {
                VideoConfig = new PopUpVideoConfig(jsonDict["popVideo"]);
            }
            else
            {
                VideoConfig = new PopUpVideoConfig();
            }

            // popUpPics is read without a presence check. A new list is built on every call, so a
            // repeated Format replaces the pictures instead of appending to them, and each element
            // is parsed by its own PopUpPictureConfig.
            var pics = jsonDict["popUpPics"].AsArray();

            PopUpPics = new List<PopUpPictureConfig>();

            for (int i = 0; i < pics.Length; i++)
            {
                PopUpPictureConfig config = new PopUpPictureConfig(pics[i]);
                PopUpPics.Add(config);
            }

            if (jsonDict.ContainsKey("popLongPic"))
            {
                LongPicConfig = new PopLongPicConfig(jsonDict["popLongPic"]);
            }
            else
            {
                LongPicConfig = new PopLongPicConfig();
            }
        }
    }
}
