/*
 * Holds a sentence from column 0 together with two arrays: Fragments as strings from column 1 and
 * IsOptions as ints from column 2.
 */
using System;
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class SentenceFragment : BaseSheet
    {
        public string SENTENCE { get; private set; }= "";
        public string[] Fragments{ get; private set; }= Array.Empty<string>();
        public int[] IsOptions{ get; private set; }= Array.Empty<int>();

        public override int PropertyCount()
        {
            return 3;
        }
        /// <summary>
        /// The two arrays come from separate cells, and nothing here checks that their lengths
        /// match.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            SENTENCE = Finder.ToString(values[0]);
            Fragments = Finder.ToStringArray(values[1],true);
            IsOptions = Finder.ToIntArray(values[2],true);
        }
    }
}
