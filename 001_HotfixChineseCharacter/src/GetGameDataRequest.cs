/*
 * Describes a GET request to GameData/GetBabyGameDataList for a baby's game learning data,
 * filtered by a data-type string.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::获取游戏课程类型的学习数据
    ///</summary> 
    public class GetGameDataRequest : HttpServerRequestBase
    {
        public string babyID;
        /// <summary>
        /// Passed through as given: its format is left to the caller and the server, and null is
        /// not filtered out.
        /// </summary>
        public string getDataTypeStr;
        
        public override int ID => ("GetGameDataRequest").GetHashCode();
        
        public override string Path => "GameData/GetBabyGameDataList";

        public override bool Get => true;

        public override Dictionary<string, string> Query
        {
            get
            {
                var dic = new Dictionary<string, string>();
                dic.Add("BabyID", babyID);
                dic.Add("GetDataTypeStr", getDataTypeStr);
                return dic;
            }
        }
    }
}
