/*
 * Describes a request to GameData/SetBabyGameCommonData that uploads a baby's common data, hash
 * value, update time and skip-word data in one body.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::上传宝宝通用数据
    ///</summary> 
    public class GameCommonDataRequest : HttpServerRequestBase
    {
        public int babyID;
        public Dictionary<string, object> dic;
        public string hashValue;
        public int timeStamp;
        public Dictionary<string, object> skipDic;
        
        public override int ID => ("GameCommonDataRequest").GetHashCode();
        
        public override string Path => "GameData/SetBabyGameCommonData";

        public override Dictionary<string, object> Body
        {
            get
            {
                var dic = new Dictionary<string, object>();
                dic.Add("BabyID", babyID);
                // The local dic hides the field, so this.dic is needed to reach the caller's
                // common-data dictionary; all five keys are always added, even when a value is
                // null.
                dic.Add("CommonData",this.dic);
                dic.Add("HashValue",hashValue);
                dic.Add("DataUpdatedTime",timeStamp);
                dic.Add("BabySkipWordData",skipDic);
                return dic;
            }
        }
    }
}
