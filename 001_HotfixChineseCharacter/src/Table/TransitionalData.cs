/*
 * Holds one row pairing an int ID with two word arrays, OlderWords and NewWords, each split from a
 * single cell.
 */
using System;
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class TransitionalData : BaseSheet
    {

        public int ID { get; private set; }= default;
        
        public string[] OlderWords { get; private set; } = Array.Empty<string>();

        public string[] NewWords { get; private set; } = Array.Empty<string>();

        public override int PropertyCount()
        {
            return 3;
        }
        
        /// <summary>
        /// The two arrays are parsed independently, so their lengths can differ. Both start as
        /// empty arrays, never null, before SetValues runs.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            ID = Finder.ToInt(values[0]);
            OlderWords = Finder.ToStringArray(values[1],true);
            NewWords = Finder.ToStringArray(values[2],true);
        }
    }
}
