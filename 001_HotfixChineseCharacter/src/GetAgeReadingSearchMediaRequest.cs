/*
 * Describes a GET request to Media/SearchMedia that sends a keyword plus paging values for one
 * page of media results.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::搜索媒体
    ///</summary> 
    public class GetAgeReadingSearchMediaRequest : HttpServerRequestBase
    {
        public string keyWord;
        public int pageIndex;
        public int pageSize = 10;
        
        public override int ID => ("GetAgeReadingSearchMediaRequest").GetHashCode();
        
        public override string Path => "Media/SearchMedia";

        public override bool Get => true;

        /// <summary>
        /// Built fresh on every read; keyWord is sent without any check, and with the defaults the
        /// query carries pageIndex "0" and pageSize "10".
        /// </summary>
        public override Dictionary<string, string> Query
        {
            get
            {
                var dic = new Dictionary<string, string>();
                dic.Add("keyWord", keyWord);
                dic.Add("pageIndex", pageIndex.ToString());
                dic.Add("pageSize", pageSize.ToString());
                return dic;
            }
        }
    }
}
