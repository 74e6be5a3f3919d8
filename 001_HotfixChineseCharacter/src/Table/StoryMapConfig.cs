/*
 * Holds one map row parsed from five cells: MAPID, BeginLessonId and LearningPointCount as ints,
 * and LeftEdge and RightEdge as floats.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class StoryMapConfig : BaseSheet
    {
        public int MAPID { get; private set; }
        public float LeftEdge  { get; private set; }
        public float RightEdge { get; private set; }
        public int BeginLessonId { get; private set; } 
        public int LearningPointCount { get; private set; }
        
        public override int PropertyCount()
        {
            return 5;
        }
        
        /// <summary>
        /// Nothing here checks that LeftEdge is below RightEdge or that the counts are
        /// non-negative. The values are whatever Finder parses from columns 0 to 4, in order.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            MAPID =  Finder.ToInt(values[0]);
            LeftEdge =  Finder.ToFloat(values[1]);
            RightEdge =  Finder.ToFloat(values[2]);
            BeginLessonId =  Finder.ToInt(values[3]);
            LearningPointCount =  Finder.ToInt(values[4]);
        }
    }
}
