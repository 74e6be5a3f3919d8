/*
 * Describes a GET request to Audio/PictrueBookDetail for a picture book's playback details,
 * sending the audio ID, a retry flag, a quality choice and the device performance level.
 */
using System.Collections.Generic;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::绘本播放器
    ///</summary> 
    public class GetPictureBookDetailRequest : HttpServerRequestBase
    {
        // 注：Get方法
        public string audioID = "1";
        ///<summary>
        /// describe::重试标志1或0
        ///<summary> 
        public string retry = "1";
        ///<summary>
        /// describe::0：只获取低清，1：只获取高清，2：默认为取清晰度最好的
        ///<summary> 
        public string isHigh = "0";
        public string albumID = "-1";
        
        public override int ID => ("GetPictureBookDetailRequest").GetHashCode();
        
        public override string Path => "Audio/PictrueBookDetail";

        public override bool Get => true;

        /// <summary>
        /// The four entries are rebuilt on each read in the order devicePerf, audioID, retry,
        /// isHigh, with the string fields used unchanged; with the defaults it asks for audio "1"
        /// with retry "1" and isHigh "0".
        /// </summary>
        public override Dictionary<string, string> Query
        {
            get
            {
                var dic = new Dictionary<string, string>();
                dic.Add("devicePerf", GetDevicePerf());
                dic.Add("audioID", audioID);
                dic.Add("retry", retry);
                dic.Add("isHigh", isHigh);
                return dic;
            }
        }
        
        /// <summary>
        /// Uses the same mapping as GetAgeReadingRequest: High "0", Mid "1", Low "2", and anything
        /// else "0".
        /// </summary>
        private string GetDevicePerf()
        {
            switch (Perf.Overall)
            {
                case PerfLevel.High: return "0";
                case PerfLevel.Mid: return "1";
                case PerfLevel.Low: return "2";
                default: return "0";
            }
        }
    }
}
