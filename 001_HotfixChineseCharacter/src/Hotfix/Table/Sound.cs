/*
 * Describes a one-column table whose only cell is a text key, and lists key constants whose values
 * equal their own names. Rows are looked up by that text through Finder.Get<Sound>(string).
 */
using System;
using System.Collections.Generic;
using XPI;

namespace Hotfix.Table
{
    public class Sound : BaseSheet
    {
        public const string kBGMJJ006 = "kBGMJJ006";
        public const string kBGMJJ007 = "kBGMJJ007";
        public const string kSfx0102001 = "kSfx0102001";
        public const string kSfx0102002 = "kSfx0102002";
        public const string kSfx0102003 = "kSfx0102003";
        public const string kSfx0102004 = "kSfx0102004";
        public const string kSfx0104003 = "kSfx0104003";
        public const string kSfx0104004 = "kSfx0104004";
        public const string kSfx0106001 = "kSfx0106001";
        public const string kSfx0106002 = "kSfx0106002";
        public const string kSfx0106003_1 = "kSfx0106003_1";
        public const string kSfx0106003_2 = "kSfx0106003_2";
        public const string kSfx0106003_3 = "kSfx0106003_3";
        public const string kSfx0106005 = "kSfx0106005";
        public const string kSfx0106006 = "kSfx0106006";
        public const string kSfx0106007 = "kSfx0106007";
        public const string kSfx0108005 = "kSfx0108005";
        public const string kSfx0108006 = "kSfx0108006";
        public const string kSfx0108008 = "kSfx0108008";
        public const string kSfx0108014 = "kSfx0108014";
        public const string kSfx0108015 = "kSfx0108015";

        public String KEY { get; private set; } = "";
        /// <summary>
        /// With one column this is 1; a table with more columns makes Create return null for every
        /// row.
        /// </summary>
        public override int PropertyCount()
        {
            return 1;
        }

        public override void SetValues(IReadOnlyList<string> values)
        {
            // A key such as kSfx0102001 does not parse as an integer, so Sheet.Append gives such a
            // row a numeric id taken from the count of rows before it.
            KEY = Finder.ToString(values[0]);
        }
    }
}
