/*
 * Holds one suit row: SetValues parses six cells by position into a string ID, an int Mapid and
 * four further strings, and PropertyCount returns the six cells it reads. Setters are private, so
 * rows change only through SetValues. The constants give code named access to particular key
 * strings; each value equals its name without the k.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class RoleSuits : BaseSheet
    {
        /// <summary>
        /// The first eight keys are bare names. Every later key joins one of five of those names
        /// (智慧, 勇士, 狭者, 闪电, 雷光) with a color segment after an underscore, such as 智慧_淡蓝.
        /// </summary>
        public const string k勇敢 = "勇敢";
        public const string k坚毅 = "坚毅";
        public const string k无畏 = "无畏";
        public const string k智慧 = "智慧";
        public const string k勇士 = "勇士";
        public const string k狭者 = "狭者";
        public const string k闪电 = "闪电";
        public const string k雷光 = "雷光";
        public const string k智慧_淡蓝 = "智慧_淡蓝";
        public const string k勇士_橙 = "勇士_橙";
        public const string k狭者_白 = "狭者_白";
        public const string k闪电_橙 = "闪电_橙";
        public const string k雷光_淡蓝 = "雷光_淡蓝";
        public const string k智慧_粉 = "智慧_粉";
        public const string k勇士_红 = "勇士_红";
        public const string k狭者_粉 = "狭者_粉";
        public const string k闪电_粉 = "闪电_粉";
        public const string k雷光_橙 = "雷光_橙";
        public const string k智慧_紫 = "智慧_紫";
        public const string k勇士_绿 = "勇士_绿";
        public const string k狭者_紫 = "狭者_紫";
        public const string k闪电_紫 = "闪电_紫";
        public const string k雷光_粉 = "雷光_粉";
        public const string k智慧_红 = "智慧_红";
        public const string k勇士_蓝 = "勇士_蓝";
        public const string k狭者_红 = "狭者_红";
        public const string k闪电_红 = "闪电_红";
        public const string k雷光_紫 = "雷光_紫";
        public const string k智慧_绿 = "智慧_绿";
        public const string k勇士_青 = "勇士_青";
        public const string k狭者_绿 = "狭者_绿";
        public const string k闪电_绿 = "闪电_绿";
        public const string k雷光_红 = "雷光_红";
        public const string k智慧_蓝 = "智慧_蓝";
        public const string k勇士_黄 = "勇士_黄";
        public const string k狭者_蓝 = "狭者_蓝";
        public const string k闪电_青 = "闪电_青";
        public const string k雷光_绿 = "雷光_绿";
        public const string k狭者_黄 = "狭者_黄";
        public const string k闪电_黄 = "闪电_黄";
        public const string k雷光_黄 = "雷光_黄";

        public string ID {
            get;
            private set;
        } = "";

        /// <summary>
        /// Mapid is the only column this class parses as a number; it comes from column 1 as an
        /// int, while ID stays a string.
        /// </summary>
        public int Mapid {
            get;
            private set;
        } = default;

        public string Color {
            get;
            private set;
        } = "";

        public string SuitName {
            get;
            private set;
        } = "";

        public string SoundID {
            get;
            private set;
        } = "";

        public string SuitEffect {
            get;
            private set;
        } = "";

        /// <summary>
        /// Returns 6, matching the indices 0 to 5 that SetValues reads. Keep the two in step when
        /// adding a column.
        /// </summary>
        public override int PropertyCount()
        {
            return 6;
        }
        /// <summary>
        /// The order is fixed: 0 ID, 1 Mapid, 2 Color, 3 SuitName, 4 SoundID, 5 SuitEffect. values
        /// needs at least six entries.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            ID = Finder.ToString(values[0]);
            Mapid = Finder.ToInt(values[1]);
            Color = Finder.ToString(values[2]);
            SuitName = Finder.ToString(values[3]);
            SoundID = Finder.ToString(values[4]);
            SuitEffect = Finder.ToString(values[5]);
        }
    }
}
