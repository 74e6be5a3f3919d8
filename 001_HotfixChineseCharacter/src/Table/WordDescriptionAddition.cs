/*
 * Holds a WORD along with a string list and a float list, each parsed from one cell. PropertyCount
 * reports the three cells SetValues reads.
 */
using System;
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class WordDescriptionAddition : BaseSheet
    {
        public string WORD { get; private set; }= "";

        
        public string[] WordList { get; private set; }= Array.Empty<string>();
        
        public float[] TimeList { get; private set; }= Array.Empty<float>();

        public override int PropertyCount()
        {
            return 3;
        }
        
        /// <summary>
        /// Both arrays are parsed with false as the second argument, where every other array column
        /// in these tables passes true. WordList and TimeList come from separate cells, so nothing
        /// checks that their lengths match.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            WORD = Finder.ToString(values[0]);
            WordList = Finder.ToStringArray(values[1],false);
            TimeList = Finder.ToFloatArray(values[2],false);
        }
    }
}
