/*
 * Describes a request to User/ClearBabyData whose body carries the babys string under the BabyIDs
 * key.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::清除宝宝数据
    ///</summary> 
    public class ClearBabyDataRequest : HttpServerRequestBase
    {
        public string babys;
        
        public override int ID => ("ClearBabyDataRequest").GetHashCode();
        
        public override string Path => "User/ClearBabyData";

        /// <summary>
        /// babys goes in as one string, not split into a list, and the body is rebuilt on every
        /// read.
        /// </summary>
        public override Dictionary<string, object> Body
        {
            get
            {
                var dic = new Dictionary<string, object>();
                dic.Add("BabyIDs", babys);
                return dic;

            }
        }
     }
}
