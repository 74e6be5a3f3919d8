/*
 * Holds the course id and poetry text for the current connecting-courses lesson and looks up that
 * course's table row on request.
 */
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter
{
    public class ConnectingCoursesPoetryProxy: BaseProxy
    {
        public new const string NAME = "ConnectingCoursesPoetryProxy";
        public int curCourseId;
        public string poetryname;
        public string[] settlementText;

        public ConnectingCoursesData GetCourseData()
        {
            // Reads the row for curCourseId, so curCourseId must be set before this is called.
            return Finder.Get<ConnectingCoursesData>(curCourseId);
        }
        
        public ConnectingCoursesPoetryProxy() : base(NAME) { }

        protected override void OnRegistered()
        {
            
        }

        protected override void OnRemoved()
        {
        }
    }
}
