/*
 * Describes a GET request to Audio/SearchAudio that searches by keyword and fetches one page of
 * results.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::搜索音频
    ///</summary> 
    public class GetAgeReadingSearchAudioRequest : HttpServerRequestBase
    {
        public string keyWord;
        public int pageIndex;
        /// <summary>
        /// pageIndex starts at 0 and pageSize at 10 unless the caller changes them; both are sent
        /// as decimal strings, so pageIndex 2 becomes "2".
        /// </summary>
        public int pageSize = 10;
        
        public override int ID => ("GetAgeReadingSearchAudioRequest").GetHashCode();
        
        public override string Path => "Audio/SearchAudio";

        public override bool Get => true;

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
