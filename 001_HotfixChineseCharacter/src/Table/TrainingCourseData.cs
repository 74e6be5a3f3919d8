/*
 * Holds one training course row: SetValues parses six cells by position into ID, CName, RoomType,
 * CourseIndex, GameType and Order.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class TrainingCourseData : BaseSheet
    {
        public int ID { get; private set; }
        public string CName { get; private set; }  = "";
        public string RoomType { get; private set; }  = "";
        public int CourseIndex { get; private set; } 
        public string GameType { get; private set; }  = "";
        
        /// <summary>
        /// 该课程的顺序
        /// </summary>
        public int Order { get; private set; } 

        public override int PropertyCount()
        {
            return 6;
        }
        
        /// <summary>
        /// CourseIndex comes from column 3 and Order from column 5. They are separate cells, so
        /// neither is derived from the other or from ID.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            ID = Finder.ToInt(values[0]);
            CName =  Finder.ToString(values[1]);
            RoomType =  Finder.ToString(values[2]);
            CourseIndex = Finder.ToInt(values[3]);
            GameType =  Finder.ToString(values[4]);
            Order =  Finder.ToInt(values[5]);
        }
    }
}
