/*
 * Parses the message push popup used by the share settings. ShareConfig builds one from its
 * pushPopConfig entry, or keeps the default instance made by its parameterless constructor. Format
 * accepts a JSON object or a string holding JSON, and fills the four properties from picUrl,
 * buttonSwitch, buttonPicUrl and link.
 */
using Babybus;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 消息推送弹窗
    /// </summary>
    public class PushPopConfig : IServerResult
    {
        /// <summary>
        /// 背景图片
        /// </summary>
        public string PicUrl { get; set; }

        /// <summary>
        /// 按钮开关
        /// </summary>
        public bool ButtonSwitch { get; set; } = false;

        /// <summary>
        /// 按钮图片
        /// </summary>
        public string ButtonPicUrl { get; set; }

        /// <summary>
        /// 按钮跳转链接
        /// </summary>
        public string Link { get; set; }

        public PushPopConfig()
        {
        }

        public PushPopConfig(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            // On null or empty input, or input that yields no dictionary, nothing is assigned, so
            // ButtonSwitch stays false. There is no Init here, unlike PopUpButtonConfig.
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

            ButtonSwitch = jsonDict["buttonSwitch"].AsBool();

            ButtonPicUrl = jsonDict["buttonPicUrl"].AsString();

            Link = jsonDict["link"].AsString();
        }
    }
}
