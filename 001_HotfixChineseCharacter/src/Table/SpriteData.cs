/*
 * Holds one sprite row of eight cells. SetValues reads them by position through Finder, keeping
 * ID, Name, Type and Property as strings, Sex and Hp as ints, and the two size values as floats.
 * PropertyCount returns the eight cells consumed. Setters are private, so rows change only through
 * SetValues after construction. The k-prefixed constants repeat, in the same order, the keys
 * declared in SpriteResData; each value is its name without the k.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class SpriteData : BaseSheet
    {
        /// <summary>
        /// Keys combine letter prefixes with numeric suffixes, such as BO01 to BO23 and FB001 to
        /// FB010. They are not sorted, and the suffixes keep their leading zeros, so BO04 and BO4
        /// would be different strings.
        /// </summary>
        public const string kS01 = "S01";
        public const string kS02 = "S02";
        public const string kN01 = "N01";
        public const string kN02 = "N02";
        public const string kN03 = "N03";
        public const string kN04 = "N04";
        public const string kH01 = "H01";
        public const string kH02 = "H02";
        public const string kH04 = "H04";
        public const string kFB003 = "FB003";
        public const string kZ01 = "Z01";
        public const string kBO04 = "BO04";
        public const string kBO21 = "BO21";
        public const string kBO22 = "BO22";
        public const string kT01 = "T01";
        public const string kT02 = "T02";
        public const string kL01 = "L01";
        public const string kL04 = "L04";
        public const string kBO12 = "BO12";
        public const string kFB002 = "FB002";
        public const string kL02 = "L02";
        public const string kL03 = "L03";
        public const string kBO03 = "BO03";
        public const string kSE01 = "SE01";
        public const string kSE02 = "SE02";
        public const string kSE03 = "SE03";
        public const string kSE04 = "SE04";
        public const string kY01 = "Y01";
        public const string kHO01 = "HO01";
        public const string kHO02 = "HO02";
        public const string kBO18 = "BO18";
        public const string kG01 = "G01";
        public const string kG02 = "G02";
        public const string kG03 = "G03";
        public const string kHU01 = "HU01";
        public const string kHU02 = "HU02";
        public const string kHU03 = "HU03";
        public const string kHU04 = "HU04";
        public const string kHU05 = "HU05";
        public const string kNI01 = "NI01";
        public const string kNI02 = "NI02";
        public const string kNI03 = "NI03";
        public const string kNI04 = "NI04";
        public const string kBO15 = "BO15";
        public const string kA01 = "A01";
        public const string kBO08 = "BO08";
        public const string kR01 = "R01";
        public const string kE01 = "E01";
        public const string kE02 = "E02";
        public const string kE03 = "E03";
        public const string kE04 = "E04";
        public const string kE05 = "E05";
        public const string kE06 = "E06";
        public const string kLU01 = "LU01";
        public const string kLU02 = "LU02";
        public const string kLU03 = "LU03";
        public const string kLU04 = "LU04";
        public const string kLU05 = "LU05";
        public const string kB01 = "B01";
        public const string kB02 = "B02";
        public const string kB03 = "B03";
        public const string kB04 = "B04";
        public const string kB05 = "B05";
        public const string kB06 = "B06";
        public const string kB07 = "B07";
        public const string kB08 = "B08";
        public const string kB09 = "B09";
        public const string kB10 = "B10";
        public const string kB11 = "B11";
        public const string kB12 = "B12";
        public const string kB13 = "B13";
        /// <summary>
        /// S00 sits among the B and BO keys rather than next to S01 and S02. Values are matched as
        /// strings, so placement has no effect.
        /// </summary>
        public const string kS00 = "S00";
        public const string kBO01 = "BO01";
        public const string kFB010 = "FB010";
        public const string kBO02 = "BO02";
        public const string kBO06 = "BO06";
        public const string kBO11 = "BO11";
        public const string kBO13 = "BO13";
        public const string kBO17 = "BO17";
        public const string kBO19 = "BO19";
        public const string kBO07 = "BO07";
        public const string kFB007 = "FB007";
        public const string kBO09 = "BO09";
        public const string kBO10 = "BO10";
        public const string kBO05 = "BO05";
        public const string kBO14 = "BO14";
        public const string kFB009 = "FB009";
        public const string kBO16 = "BO16";
        public const string kBO20 = "BO20";
        public const string kFB004 = "FB004";
        public const string kBO23 = "BO23";
        public const string kFB001 = "FB001";
        public const string kFB005 = "FB005";
        public const string kFB006 = "FB006";
        public const string kFB008 = "FB008";

        public string ID {
            get;
            private set;
        } = "";

        public string Name {
            get;
            private set;
        } = "";

        public string Type {
            get;
            private set;
        } = "";

        public string Property {
            get;
            private set;
        } = "";

        /// <summary>
        /// Kept as the raw int from column 4. This class gives its values no meaning and does no
        /// range check.
        /// </summary>
        public int Sex {
            get;
            private set;
        } = default;

        /// <summary>
        /// Parsed from column 5 as an int with no clamping in this class, so a zero or negative
        /// cell reaches callers unchanged.
        /// </summary>
        public int Hp {
            get;
            private set;
        } = default;

        /// <summary>
        /// Both size columns go through ToFloat, so unlike the int columns they can hold fractional
        /// values such as 0.5.
        /// </summary>
        public float RecoverSpriteSize {
            get;
            private set;
        } = default;

        public float StoryCombatSpriteSize {
            get;
            private set;
        } = default;

        /// <summary>
        /// Returns 8, matching the indices 0 to 7 that SetValues reads. Keep both in step when a
        /// column is added.
        /// </summary>
        public override int PropertyCount()
        {
            return 8;
        }
        /// <summary>
        /// values must hold at least eight entries, in the order ID, Name, Type, Property, Sex, Hp,
        /// RecoverSpriteSize, StoryCombatSpriteSize. Extra entries are ignored.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            ID = Finder.ToString(values[0]);
            Name = Finder.ToString(values[1]);
            Type = Finder.ToString(values[2]);
            Property = Finder.ToString(values[3]);
            Sex = Finder.ToInt(values[4]);
            Hp = Finder.ToInt(values[5]);
            RecoverSpriteSize = Finder.ToFloat(values[6]);
            StoryCombatSpriteSize = Finder.ToFloat(values[7]);
        }
    }
}
