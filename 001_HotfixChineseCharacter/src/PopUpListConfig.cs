/*
 * Parses popup list settings: a supportDevice number, and a list of PopUpConfig entries built one
 * per element of the popUpList array, in order.
 */
using System.Collections.Generic;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class PopUpListConfig : IServerResult
    {
        public int SupportDevice { get; private set; }
        public List<PopUpConfig> PopUpList {get;set;}

        public PopUpListConfig(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            // Resets both properties first. Any early return therefore leaves SupportDevice at 0
            // and an empty, non-null list, and repeated Format calls do not accumulate entries.
            SupportDevice = 0;
            PopUpList = new List<PopUpConfig>();
            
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
            
            if (dataDic.ContainsKey("supportDevice"))
            {
                SupportDevice = dataDic["supportDevice"].AsInt();
            }
            
            // supportDevice is optional, but popUpList is read without a presence check.
            var list = dataDic["popUpList"].AsArray();
            foreach (var value in list)
            {
                var  config = new PopUpConfig(value);
                PopUpList.Add(config);
            }
        }
    }
}
