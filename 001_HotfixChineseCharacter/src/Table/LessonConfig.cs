/*
 * Holds one lesson row, filled either from five sheet cells through SetValues or directly through
 * the four-argument constructor.
 */
using System;
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class LessonConfig : BaseSheet
    {
        public int ID { get; private set; }
        public string LessonType { get; private set; }= "";
        public string[] Words { get; private set; } = Array.Empty<string>();
        
        public string BgmKey { get; private set; } = "";
        public string Classify { get; private set; } = "";

        public LessonConfig()
        {
        }

        /// <summary>
        /// Leaves Classify at its empty default. It stores the caller's array reference as Words,
        /// so later changes the caller makes to that array show through Words.
        /// </summary>
        public LessonConfig(int id, string type, string[] words, string bgm)
        {
            ID = id;
            LessonType = type;
            Words = words;
            BgmKey = bgm;
        }

        public override int PropertyCount()
        {
            return 5;
        }

        /// <summary>
        /// Column 2 is split into Words. Column 4 fills Classify, the one value the constructor
        /// cannot set.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            ID = Finder.ToInt(values[0]);
            LessonType = Finder.ToString(values[1]);
            Words = Finder.ToStringArray(values[2],true);
            BgmKey = Finder.ToString(values[3]);
            Classify = Finder.ToString(values[4]);
        }
    }
}
