/*
 * Parses a self-help list. SelfHelpConfig reads the helpList array and builds one HelpConfig per
 * element, each holding a name, a picture URL and a help link. Both levels accept a dictionary or
 * a string of JSON text and re-parse the string before reading keys, so list elements may
 * themselves be JSON text.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class SelfHelpConfig : IServerResult
    {
        public HelpConfig[] configList;
        
        /// <summary>
        /// Parameterless construction leaves configList null until Format finds a list.
        /// </summary>
        public SelfHelpConfig() { }
        
        public SelfHelpConfig(BBJsonObject jsonObject)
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

            // A null list leaves configList null rather than empty, so readers must check for
            // null. A list of n elements gives an array of n entries, in the same order.
            var list = dataDic["helpList"].AsList();
            if (list != null)
            {
                configList = new HelpConfig[list.Count];
                for (int i = 0; i < configList.Length; i++)
                {
                    configList[i] = new HelpConfig(list[i]);
                }
            }
        }
    }
    public class HelpConfig : IServerResult
    {
        public string Name { get; set; }
        public string PicUrl { get; set; }
        public string HelpLink { get; set; }
        
        public HelpConfig() { }

        public HelpConfig(BBJsonObject jsonObject)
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
            
            // All three keys are read without ContainsKey checks once a dictionary exists.
            Name = dataDic["name"].AsString();
            PicUrl = dataDic["picUrl"].AsString();
            HelpLink = dataDic["helpLink"].AsString();
        }
    }
}
