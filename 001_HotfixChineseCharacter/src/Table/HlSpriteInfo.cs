/*
 * Holds one row of a sprite info sheet: an ID followed by six string cells for effect names,
 * effect positions, a description and an icon grouping. SetValues copies the seven positional
 * cells through Finder.ToString, with no numeric or array conversion, and PropertyCount reports
 * seven so the two stay in step. The k-prefixed consts list known ID texts, each equal to its
 * identifier minus the k. Every property starts empty and only SetValues changes it afterwards.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class HlSpriteInfo : BaseSheet
    {
        /// <summary>
        /// Filled from cell 0. The consts below are compile-time strings whose text matches their
        /// identifier minus the k. Because they are const, referencing code holds a copy, so
        /// renaming a value here does not reach already built callers.
        /// </summary>
        public string ID { get; private set; } = "";

        /// <summary>S01</summary>
        public const string kS01 = "S01";
        /// <summary>S02</summary>
        public const string kS02 = "S02";
        /// <summary>N01</summary>
        public const string kN01 = "N01";
        /// <summary>N02</summary>
        public const string kN02 = "N02";
        /// <summary>N03</summary>
        public const string kN03 = "N03";
        /// <summary>N04</summary>
        public const string kN04 = "N04";
        /// <summary>H01</summary>
        public const string kH01 = "H01";
        /// <summary>H02</summary>
        public const string kH02 = "H02";
        /// <summary>H04</summary>
        public const string kH04 = "H04";
        /// <summary>FB003</summary>
        public const string kFB003 = "FB003";
        /// <summary>Z01</summary>
        public const string kZ01 = "Z01";
        /// <summary>BO04</summary>
        public const string kBO04 = "BO04";
        /// <summary>BO21</summary>
        public const string kBO21 = "BO21";
        /// <summary>BO22</summary>
        public const string kBO22 = "BO22";
        /// <summary>T01</summary>
        public const string kT01 = "T01";
        /// <summary>T02</summary>
        public const string kT02 = "T02";
        /// <summary>L01</summary>
        public const string kL01 = "L01";
        /// <summary>L04</summary>
        public const string kL04 = "L04";
        /// <summary>BO12</summary>
        public const string kBO12 = "BO12";
        /// <summary>FB002</summary>
        public const string kFB002 = "FB002";
        /// <summary>L02</summary>
        public const string kL02 = "L02";
        /// <summary>L03</summary>
        public const string kL03 = "L03";
        /// <summary>BO03</summary>
        public const string kBO03 = "BO03";
        /// <summary>SE01</summary>
        public const string kSE01 = "SE01";
        /// <summary>SE02</summary>
        public const string kSE02 = "SE02";
        /// <summary>SE03</summary>
        public const string kSE03 = "SE03";
        /// <summary>SE04</summary>
        public const string kSE04 = "SE04";
        /// <summary>Y01</summary>
        public const string kY01 = "Y01";
        /// <summary>HO01</summary>
        public const string kHO01 = "HO01";
        /// <summary>HO02</summary>
        public const string kHO02 = "HO02";
        /// <summary>BO18</summary>
        public const string kBO18 = "BO18";
        /// <summary>G01</summary>
        public const string kG01 = "G01";
        /// <summary>G02</summary>
        public const string kG02 = "G02";
        /// <summary>G03</summary>
        public const string kG03 = "G03";
        /// <summary>HU01</summary>
        public const string kHU01 = "HU01";
        /// <summary>HU02</summary>
        public const string kHU02 = "HU02";
        /// <summary>HU03</summary>
        public const string kHU03 = "HU03";
        /// <summary>HU04</summary>
        public const string kHU04 = "HU04";
        /// <summary>HU05</summary>
        public const string kHU05 = "HU05";
        /// <summary>NI01</summary>
        public const string kNI01 = "NI01";
        /// <summary>NI02</summary>
        public const string kNI02 = "NI02";
        /// <summary>NI03</summary>
        public const string kNI03 = "NI03";
        /// <summary>NI04</summary>
        public const string kNI04 = "NI04";
        /// <summary>BO15</summary>
        public const string kBO15 = "BO15";
        /// <summary>A01</summary>
        public const string kA01 = "A01";
        /// <summary>BO08</summary>
        public const string kBO08 = "BO08";
        /// <summary>R01</summary>
        public const string kR01 = "R01";
        /// <summary>E01</summary>
        public const string kE01 = "E01";
        /// <summary>E02</summary>
        public const string kE02 = "E02";
        /// <summary>E03</summary>
        public const string kE03 = "E03";
        /// <summary>E04</summary>
        public const string kE04 = "E04";
        /// <summary>E05</summary>
        public const string kE05 = "E05";
        /// <summary>E06</summary>
        public const string kE06 = "E06";
        /// <summary>LU01</summary>
        public const string kLU01 = "LU01";
        /// <summary>LU02</summary>
        public const string kLU02 = "LU02";
        /// <summary>LU03</summary>
        public const string kLU03 = "LU03";
        /// <summary>LU04</summary>
        public const string kLU04 = "LU04";
        /// <summary>LU05</summary>
        public const string kLU05 = "LU05";
        /// <summary>B01</summary>
        public const string kB01 = "B01";
        /// <summary>B02</summary>
        public const string kB02 = "B02";
        /// <summary>B03</summary>
        public const string kB03 = "B03";
        /// <summary>B04</summary>
        public const string kB04 = "B04";
        /// <summary>B05</summary>
        public const string kB05 = "B05";
        /// <summary>B06</summary>
        public const string kB06 = "B06";
        /// <summary>B07</summary>
        public const string kB07 = "B07";
        /// <summary>B08</summary>
        public const string kB08 = "B08";
        /// <summary>B09</summary>
        public const string kB09 = "B09";
        /// <summary>B10</summary>
        public const string kB10 = "B10";
        /// <summary>B11</summary>
        public const string kB11 = "B11";
        /// <summary>B12</summary>
        public const string kB12 = "B12";
        /// <summary>B13</summary>
        public const string kB13 = "B13";
        /// <summary>S00</summary>
        public const string kS00 = "S00";
        /// <summary>BO01</summary>
        public const string kBO01 = "BO01";
        /// <summary>FB010</summary>
        public const string kFB010 = "FB010";
        /// <summary>BO02</summary>
        public const string kBO02 = "BO02";
        /// <summary>BO06</summary>
        public const string kBO06 = "BO06";
        /// <summary>BO11</summary>
        public const string kBO11 = "BO11";
        /// <summary>BO13</summary>
        public const string kBO13 = "BO13";
        /// <summary>BO17</summary>
        public const string kBO17 = "BO17";
        /// <summary>BO19</summary>
        public const string kBO19 = "BO19";
        /// <summary>BO07</summary>
        public const string kBO07 = "BO07";
        /// <summary>FB007</summary>
        public const string kFB007 = "FB007";
        /// <summary>BO09</summary>
        public const string kBO09 = "BO09";
        /// <summary>BO10</summary>
        public const string kBO10 = "BO10";
        /// <summary>BO05</summary>
        public const string kBO05 = "BO05";
        /// <summary>BO14</summary>
        public const string kBO14 = "BO14";
        /// <summary>FB009</summary>
        public const string kFB009 = "FB009";
        /// <summary>BO16</summary>
        public const string kBO16 = "BO16";
        /// <summary>BO20</summary>
        public const string kBO20 = "BO20";
        /// <summary>FB004</summary>
        public const string kFB004 = "FB004";
        /// <summary>BO23</summary>
        public const string kBO23 = "BO23";
        /// <summary>FB001</summary>
        public const string kFB001 = "FB001";
        /// <summary>FB005</summary>
        public const string kFB005 = "FB005";
        /// <summary>FB006</summary>
        public const string kFB006 = "FB006";
        /// <summary>FB008</summary>
        public const string kFB008 = "FB008";

        /// <summary>
        /// Filled from cell 1. It keeps the empty string when SetValues has not run, never null.
        /// </summary>
        public string WashEffectName { get; private set; } = "";

        /// <summary>
        /// Filled from cell 2. The three position-name properties are declared in the order fire,
        /// ice, wash and read from cells 2, 3 and 4 in that same order.
        /// </summary>
        public string FireEffectPosName { get; private set; } = "";

        /// <summary>
        /// Filled from cell 3, between the fire and wash position names.
        /// </summary>
        public string IceEffectPosName { get; private set; } = "";

        /// <summary>
        /// Filled from cell 4. It is separate from WashEffectName in cell 1, so the effect and its
        /// position come from different columns.
        /// </summary>
        public string WashEffectPosName { get; private set; } = "";

        /// <summary>
        /// Filled from cell 5 as a plain string.
        /// </summary>
        public string SpriteDescribe { get; private set; } = "";

        /// <summary>
        /// Filled from cell 6, the highest index read, which is why PropertyCount returns 7.
        /// </summary>
        public string SpriteIconBelong { get; private set; } = "";

        /// <summary>
        /// Indexes 0 through 6 give 7. A new column needs this raised and an assignment at index 7
        /// added.
        /// </summary>
        public override int PropertyCount()
        {
            return 7;
        }

        /// <summary>
        /// Every cell goes through Finder.ToString, so this sheet has no int parsing to fail on.
        /// values still needs at least seven entries, or the indexer fails after the earlier
        /// properties are set.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            // ID is written first, so a short list still leaves ID replaced even if a later read
            // fails.
            ID = Finder.ToString(values[0]);
            WashEffectName = Finder.ToString(values[1]);
            FireEffectPosName = Finder.ToString(values[2]);
            IceEffectPosName = Finder.ToString(values[3]);
            WashEffectPosName = Finder.ToString(values[4]);
            SpriteDescribe = Finder.ToString(values[5]);
            // The last read uses index 6, matching the count of 7 from PropertyCount.
            SpriteIconBelong = Finder.ToString(values[6]);
        }
    }
}
