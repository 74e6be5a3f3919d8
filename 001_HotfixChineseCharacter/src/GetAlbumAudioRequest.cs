/*
 * Describes a GET request to AlbumInfo/GetAlbumAudioInfoPage that lists one page of an album's
 * audio.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::专辑下音频列表
    ///</summary> 
    public class GetAlbumAudioRequest : HttpServerRequestBase
    {
        /// <summary>
        /// All three values are kept as strings and sent unchanged; left at their defaults, they
        /// ask for page "0" of album "1" with page size "100".
        /// </summary>
        public string albumId = "1";
         public string pageSize = "100";
         public string pageIndex = "0";
        
        public override int ID => ("GetAlbumAudioRequest").GetHashCode();
        
        public override string Path => "AlbumInfo/GetAlbumAudioInfoPage";

        public override bool Get => true;

        public override Dictionary<string, string> Query
        {
            get
            {
                var dic = new Dictionary<string,string>();
						dic.Add("AlbumID",albumId);
						dic.Add("PageSize",pageSize);
						dic.Add("PageIndex",pageIndex);
						return dic;
            }
        }
    }
}
