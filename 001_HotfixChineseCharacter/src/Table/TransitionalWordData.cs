/*
 * Holds one row linking the WORD string in column 0 to an int Lesson from column 1. The two
 * default to an empty string and zero until SetValues runs.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class TransitionalWordData : BaseSheet
    {
        public string WORD { get; private set; }= "";
        
        public int Lesson { get; private set; }= default;

        public override int PropertyCount()
        {
            return 2;
        }
        
        public override void SetValues(IReadOnlyList<string> values)
        {
            WORD = Finder.ToString(values[0]);
            Lesson = Finder.ToInt(values[1]);
        }
    }
}
