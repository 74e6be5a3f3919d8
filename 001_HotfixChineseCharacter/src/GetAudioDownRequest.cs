/*
 * Describes a GET request to AudioInfo/GetDownUrl that asks again for an audio item's download
 * address.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::重新获取音频可下载地址
    ///</summary> 
    public class GetAudioDownRequest : HttpServerRequestBase
    {
        public string audioID;
        
        public override int ID => ("GetAudioDownRequest").GetHashCode();
        
        public override string Path => "AudioInfo/GetDownUrl";

        public override bool Get => true;

        public override Dictionary<string, string> Query
        {
            get
            {
                var dic = new Dictionary<string, string>();
                dic.Add("AudioID", audioID);
                // Retry is always sent as "1", so only the audio ID differs from one instance to
                // another.
                dic.Add("Retry", "1");
                return dic;
            }
        }
    }
}
