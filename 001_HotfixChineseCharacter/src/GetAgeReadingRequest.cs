/*
 * Describes a GET request to PageCenter/PageData for the page named by routeCode, which defaults
 * to "AgeRead", and also reports the device's overall performance level.
 */
using System.Collections.Generic;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::Age页面中心入口
    ///</summary> 
    public class GetAgeReadingRequest : HttpServerRequestBase
    {
        public string routeCode = "AgeRead";
        
        public override int ID => ("GetAgeReadingRequest").GetHashCode();
        
        public override string Path => "PageCenter/PageData";

        public override bool Get => true;

        public override Dictionary<string, string> Query
        {
            get
            {
                var dic = new Dictionary<string, string>();
                dic.Add("devicePerf", GetDevicePerf());
                dic.Add("routeCode", routeCode);
                return dic;
            }
        }

        /// <summary>
        /// Maps Perf.Overall to a code: High gives "0", Mid "1" and Low "2", and any other value
        /// falls back to "0", the same code as High.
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
