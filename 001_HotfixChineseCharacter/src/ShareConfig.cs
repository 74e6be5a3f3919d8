/*
 * Parses one share module's settings: share pictures, a button image and video, reward amounts, an
 * H5 link, narration audio and a nested push popup. Format overwrites a property only when its key
 * is present, so values the server leaves out keep whatever the constructor set. The two
 * constructors start from different defaults. The parameterless one creates an empty picture list,
 * a default PushPopConfig and PictureType 1. The JSON one leaves PushPopConfig null and
 * PictureType 0 unless the data supply them.
 */
using System.Collections.Generic;
using Babybus;
using Babybus.Uno;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class ShareConfig : IServerResult
    {
        /// <summary>
        /// 分享模块，不为空且不存在时默认为LY，存在CB
        /// </summary>
        public string ShareModule { get; set; } = null;

        public List<string> SharePicUrls { get; set; } = null;

        public int PictureType { get; set; }

        public string ShareButtonPicUrl { get; set; } = null;

        public string ButtonVideoUrl { get; set; } = null;

        public int RewardConfig { get; set; } = 0;
        
        public int FirstReward { get; set; } = 0;
        
        public int RenewalReward { get; set; } = 0;

        public string H5LinkUrl { get; set; } = null;

        public string NarrationAudio { get; set; } = null;
        public PushPopConfig PushPopConfig { get; set; }

        public ShareConfig()
        {
            SharePicUrls = new List<string>();
            PushPopConfig = new PushPopConfig();
            PictureType = 1;
        }

        public ShareConfig(BBJsonObject jsonObject)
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

            // shareModule is read before the reward fields because their log messages are prefixed
            // with ShareModule.
            if (jsonDict.ContainsKey("shareModule"))
            {
                ShareModule = jsonDict["shareModule"].AsString();
            }

            if (jsonDict.ContainsKey("shareButtonPicUrl"))
            {
                ShareButtonPicUrl = jsonDict["shareButtonPicUrl"].AsString();
            }

            if (jsonDict.ContainsKey("buttonVideoUrl"))
            {
                ButtonVideoUrl = jsonDict["buttonVideoUrl"].AsString();
            }

            // A reward key that is present but holds an empty string is logged and stored as 0;
            // otherwise its value is read as an integer. An absent key leaves the current value, 0
            // by default. The same rule applies to firstReward and renewalReward below.
            if (jsonDict.ContainsKey("rewardConfig"))
            {
                if (App.Main.StringExtention.IsNullOrEmpty(jsonDict["rewardConfig"].AsString()))
                {
                    Log.Info(ShareModule+"-----奖励配置为空");
                    RewardConfig = 0;
                }
                else
                {
                    RewardConfig = jsonDict["rewardConfig"].AsInt();
                }
            }
            if (jsonDict.ContainsKey("firstReward"))
            {
                if (App.Main.StringExtention.IsNullOrEmpty(jsonDict["firstReward"].AsString()))
                {
                    Log.Info(ShareModule+"-----首次奖励配置为空");
                    FirstReward = 0;
                }
                else
                {
                    FirstReward = jsonDict["firstReward"].AsInt();
                }
            }
            if (jsonDict.ContainsKey("renewalReward"))
            {
                if (App.Main.StringExtention.IsNullOrEmpty(jsonDict["renewalReward"].AsString()))
                {
                    Log.Info(ShareModule+"-----续费奖励配置为空");
                    RenewalReward = 0;
                }
                else
                {
                    RenewalReward = jsonDict["renewalReward"].AsInt();
                }
            }

            // sharePicUrl is split on "$", so "a$b" becomes two URLs and an empty string becomes
            // one empty entry. A missing or null value is read as an empty string.
            string picUrles = jsonDict.ContainsKey("sharePicUrl") ? jsonDict["sharePicUrl"].AsString() : null;

            var utls = (picUrles ?? "").Split("$");

            // The list is rebuilt on every call that reaches this point, replacing any earlier
            // pictures. Without sharePicUrl it therefore holds exactly one empty string.
            SharePicUrls = new List<string>();

            for (int i = 0; i < utls.Length; i++)
            {
                SharePicUrls.Add(utls[i]);
            }

            if (jsonDict.ContainsKey("pictureType"))
            {
                PictureType = jsonDict["pictureType"].AsInt();
            }

            // Without pushPopConfig, PushPopConfig keeps its previous value: a default instance
            // after the parameterless constructor, or null after the JSON one.
            if (jsonDict.ContainsKey("pushPopConfig"))
            {
                PushPopConfig = new PushPopConfig(jsonDict["pushPopConfig"]);
            }

            if (jsonDict.ContainsKey("h5LinkUrl"))
            {
                this.H5LinkUrl = jsonDict["h5LinkUrl"].AsString();
            }

            if (jsonDict.ContainsKey("narrationAudio"))
            {
                this.NarrationAudio = jsonDict["narrationAudio"].AsString();
            }
        }
    }
}
