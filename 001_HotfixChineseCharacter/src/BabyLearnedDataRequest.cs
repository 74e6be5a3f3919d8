/*
 * Describes a GET request to ReportData/GetBabyLearnedData that sends one baby's ID as the BabyID
 * query parameter.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::获取宝宝画像
    ///</summary> 
    public class BabyLearnedDataRequest : HttpServerRequestBase
    {
        public string babyID;
        
        public override int ID => ("BabyLearnedDataRequest").GetHashCode();
        
        public override string Path => "ReportData/GetBabyLearnedData";

        public override bool Get => true;

        /// <summary>
        /// Builds a new dictionary on each read; babyID is added without any check, so a null or
        /// empty ID is passed on as it is.
        /// </summary>
        public override Dictionary<string, string> Query
        {
            get
            {
                var dic = new Dictionary<string, string>();
                dic.Add("BabyID", babyID);
                return dic;
            }
        }
    }
}
