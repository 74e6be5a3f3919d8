/*
 * Describes a GET request to GameData/GetCourseDataList that fetches course-type learning data for
 * one baby.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::获取课程类型的学习数据，跟画像那边会合到一起
    ///</summary> 
    public class GetCourseDataRequest : HttpServerRequestBase
    {
        public int babyID;
        
        public override int ID => ("GetCourseDataRequest").GetHashCode();
        
        public override string Path => "GameData/GetCourseDataList";

        public override bool Get => true;

        public override Dictionary<string, string> Query
        {
            get
            {
                var dic = new Dictionary<string, string>();
                // babyID is an int, so an unset field is sent as "0" rather than being left out.
                dic.Add("BabyID", babyID.ToString());
                return dic;
            }
        }
    }
}
