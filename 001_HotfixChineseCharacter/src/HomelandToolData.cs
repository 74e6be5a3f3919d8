/*
 * Records one homeland tool: its type, its HlToolDes value, and three new flags for the tool in
 * general, on the map, and for showing. Records come from JSON, a copy or explicit values, and
 * UpdateData merges another record in by clearing flags.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class HomelandToolData : IServerResult
    {
        public HlToolType toolType;
        public HlToolDes toolEnum;
        public bool isNewGet;
        public bool isNewGetForMap;
        public bool isNewShow;
        
        public HomelandToolData()
        {
            
        }

        public HomelandToolData(HomelandToolData data)
        {
            toolType = data.toolType;
            toolEnum = data.toolEnum;
            isNewGet = data.isNewGet;
            isNewGetForMap = data.isNewGetForMap;
            isNewShow = data.isNewShow;
        }

        /// <summary>
        /// isNewGet is not set here, so it keeps the default false; only the map and show flags
        /// come from the arguments.
        /// </summary>
        public HomelandToolData(HlToolType tType, HlToolDes tEnum, bool isNGet, bool isNShow)
        {
            toolType = tType;
            toolEnum = tEnum;
            isNewGetForMap = isNGet;
            isNewShow = isNShow;
        }
        
        public HomelandToolData(BBJsonObject obj)
        {
            Format(obj);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            toolType = (HlToolType)dic["toolType"].AsInt();
            toolEnum = (HlToolDes)dic["toolEnum"].AsInt();
            isNewGet = dic["isNewGet"].AsBool();
            // isNewGetForMap is optional in the JSON; when the key is absent, the field keeps its
            // current value, which is false for a new object.
            if (dic.ContainsKey("isNewGetForMap"))
            {
                isNewGetForMap = dic["isNewGetForMap"].AsBool();
            }

            isNewShow = dic["isNewShow"].AsBool();
        }

        /// <summary>
        /// As in the other merge methods, a flag only changes from true to false, and the result
        /// reports whether any flag did.
        /// </summary>
        public bool UpdateData(HomelandToolData data)
        {
            bool hasChange = false;
            if (isNewGet && !data.isNewGet)
            {
                isNewGet = false;
                hasChange = true;
            }
            if (isNewGetForMap && !data.isNewGetForMap)
            {
                isNewGetForMap = false;
                hasChange = true;
            }
            if (isNewShow && !data.isNewShow)
            {
                isNewShow = false;
                hasChange = true;
            }
            return hasChange;
        }
    }

    
}
