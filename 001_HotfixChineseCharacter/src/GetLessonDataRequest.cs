/*
 * Describes a GET request to GameData/GetCourseTaskData for one baby's course task data.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::获取课程类型的学习数据
    ///</summary> 
    public class GetLessonDataRequest : HttpServerRequestBase
    {
        public int babyID;
        
        public override int ID => ("GetLessonDataRequest").GetHashCode();
        
        public override string Path => "GameData/GetCourseTaskData";

        public override bool Get => true;

        public override Dictionary<string, string> Query
        {
            get
            {
                var dic = new Dictionary<string, string>();
                dic.Add("BabyID", babyID.ToString());
                // The type list is fixed at the comma-separated "1,2,3", so callers cannot narrow
                // it; an unset babyID is sent as "0".
                dic.Add("CourseDataTypeStr", "1,2,3");
                return dic;
            }
        }
    }
}
