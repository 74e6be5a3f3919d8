/*
 * Describes a GET request to AudioInfo/GetAudioInfo that fetches the details of one audio item
 * within an album.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::音频详情
    ///</summary> 
    public class GetAudioInfoRequest : HttpServerRequestBase
    {
        public string audioID;
        public string albumID;
        
        public override int ID => ("GetAudioInfoRequest").GetHashCode();
        
        public override string Path => "AudioInfo/GetAudioInfo";

        public override bool Get => true;

        /// <summary>
        /// Both IDs are added without checks, so an unset albumID is sent as a null AlbumID entry.
        /// </summary>
        public override Dictionary<string, string> Query
        {
            get
            {
                var dic = new Dictionary<string, string>();
                dic.Add("AudioID", audioID);
                dic.Add("AlbumID", albumID);
                return dic;
            }
        }
    }
}
