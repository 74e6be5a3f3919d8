/*
 * Parses a notice's text, icon, dynamic icon and link from server JSON, accepting either a
 * dictionary or a string of JSON text.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class NoticeConfig : IServerResult
    {
        public string NoticeContent { get; set; }
        public string NoticeIcon { get; set; }
        public string DynamicIcon { get; set; }
        public string NoticeLink { get; set; }
        
        /// <summary>
        /// Parameterless construction together with the public setters lets callers fill in a
        /// notice by hand.
        /// </summary>
        public NoticeConfig() { }

        public NoticeConfig(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }
        
        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null) return;

            if (!jsonObject.IsDictionary)
            {
                if (string.IsNullOrEmpty(jsonObject.AsString()))
                {
                    return;
                }
                jsonObject = BBJson.Deserialize(jsonObject.AsString());
            }
            var dataDic = jsonObject.AsDictionary();
            if (dataDic == null) return;
            
            // All four keys are read without presence checks once a dictionary exists.
            NoticeContent = dataDic["noticeContent"].AsString();
            NoticeIcon = dataDic["noticeIcon"].AsString();
            DynamicIcon = dataDic["dynamicIcon"].AsString();
            NoticeLink = dataDic["noticeLink"].AsString();
        }
    }
}
