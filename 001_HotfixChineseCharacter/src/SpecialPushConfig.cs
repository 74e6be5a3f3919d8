/*
 * Parses a special push popup and decides whether it may be shown. Format reads the device target,
 * display switch, audio, button, video, picture list and display counts. CheckDisplaySwitch then
 * requires a non-zero DisplaySwitch, plus at least one picture or, failing that, a non-empty video
 * address. VideoConfig and PopUpPics are tested for null there because Format can return before
 * setting them.
 */
using System.Collections.Generic;
using Babybus;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class SpecialPushConfig : IServerResult
    {
        /// <summary>
        /// 0支持安卓和iPad  1支持手机端 默认值是0
        /// </summary>
        public int SupportDevice { get; private set; } = 0;

        public int DisplaySwitch { get; set; } = 0;

        public string AudioUrl { get; set; }

        public PopUpButtonConfig ButtonConfig { get; set; } = null;

        public List<PopUpPictureConfig> PopUpPics { get; set; }

        public PopUpVideoConfig VideoConfig { get; set; } = null;

        public int Totaldisplay { get; set; } = 0;

        public int Dailydisplay { get; set; } = 0;

        public SpecialPushConfig(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            // SupportDevice is reset first so that data without supportDevice falls back to 0,
            // even on a reused instance.
            SupportDevice = 0;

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

            var jsonDict = jsonObject?.AsDictionary();

            if (jsonDict == null)
            {
                return;
            }

            if (jsonDict.ContainsKey("supportDevice"))
            {
                SupportDevice = jsonDict["supportDevice"].AsInt();
            }

            // DisplaySwitch is an int here, not a bool as in PopUpConfig. Any non-zero value
            // counts as on in CheckDisplaySwitch.
            DisplaySwitch = jsonDict["displaySwitch"].AsInt();

            AudioUrl = jsonDict["audioUrl"].AsString();

            ButtonConfig = new PopUpButtonConfig(jsonDict["popButtonConfig"]);

            VideoConfig = new PopUpVideoConfig(jsonDict["popVideo"]);

            PopUpPics = new List<PopUpPictureConfig>();

            foreach (var jsonItem in jsonDict["popUpPics"].AsArray())
            {
                PopUpPictureConfig config = new PopUpPictureConfig(jsonItem);
                PopUpPics.Add(config);
            }

            Totaldisplay = jsonDict["totaldisplay"].AsInt();

            Dailydisplay = jsonDict["dailydisplay"].AsInt();
        }

        public bool CheckDisplaySwitch()
        {
            //全局开关
            if (DisplaySwitch == 0)
            {
                return false;
            }

            //视频和图片的检查
            if (PopUpPics == null || PopUpPics.Count == 0)
            {
                if (VideoConfig == null ||
                    (App.Main.StringExtention.IsNullOrEmpty(VideoConfig.FirstVideoUrl) &&
                     App.Main.StringExtention.IsNullOrEmpty(VideoConfig.VideoUrl)))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
