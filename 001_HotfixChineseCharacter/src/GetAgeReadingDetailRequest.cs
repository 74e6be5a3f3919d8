/*
 * Describes a GET request to PageCenter/AreaData that asks for one area's data for an age tag.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::Age入口级-详情
    ///</summary> 
    public class GetAgeReadingDetailRequest : HttpServerRequestBase
    {
        public string areaID;

        /// <summary>
        /// Defaults to 1 and is sent as its decimal string, so ageTag 3 becomes "3"; areaID is sent
        /// without any check.
        /// </summary>
        public int ageTag = 1;
        public override int ID => ("GetAgeReadingDetailRequest").GetHashCode();
        
        public override string Path => "PageCenter/AreaData";

        public override bool Get => true;

        public override Dictionary<string, string> Query
        {
            get
            {
                var dic = new Dictionary<string, string>();
                dic.Add("areaID", areaID);
                dic.Add("ageTag", ageTag.ToString());
                return dic;
            }
        }
    }
}
