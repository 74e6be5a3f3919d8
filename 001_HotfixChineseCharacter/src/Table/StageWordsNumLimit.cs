/*
 * Holds one row that ties a grade, given both as the int GRADEINT and as the text Grade, to a
 * checkpoint range and a Words string.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class StageWordsNumLimit : BaseSheet
    {
        public string Grade { get; private set; } = "";

        public int MinCheckpoint { get; private set; } = default;

        public int MaxCheckpoint { get; private set; } = default;
        
        public string Words { get; private set; } = "";
        
        public int GRADEINT { get; private set; } = default;
        
        public string GetWords(int grade)
        {
            return Words;
        }

        public override int PropertyCount()
        {
            return 5;
        }
        
        /// <summary>
        /// Column 0 fills GRADEINT, which is declared last, and column 1 fills Grade. Cell order
        /// follows these reads rather than the declarations, so MinCheckpoint and MaxCheckpoint
        /// come from columns 2 and 3.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            GRADEINT = Finder.ToInt(values[0]);
            Grade = Finder.ToString(values[1]);
            MinCheckpoint = Finder.ToInt(values[2]);
            MaxCheckpoint = Finder.ToInt(values[3]);
            Words = Finder.ToString(values[4]);
        }
    }
}
