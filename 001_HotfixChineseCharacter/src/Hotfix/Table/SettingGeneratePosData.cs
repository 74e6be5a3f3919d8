/*
 * Holds one row of a sheet that joins a text key to eight more text fields, from GoldType through
 * ConstraptionType. SetValues copies nine cell strings through Finder into these properties in a
 * fixed column order. The k constants list the 88 row keys in four groups by leading letter, and
 * RowCount returns that same 88. Each constant's value is its own name without the k prefix, so a
 * key read from a row can be compared with them directly.
 */
using System.Collections.Generic;
// ReSharper disable InconsistentNaming


namespace Hotfix.Table
{
    public class SettingGeneratePosData : BaseSheet
    {
        /// <summary>
        /// There are 37 keys starting with A. The QF run has no 9, so it goes 1 to 8 and then 10.
        /// The DR and DF runs share one number sequence from 1 to 11.
        /// </summary>
        public const string kA_QF_1 = "A_QF_1";
        public const string kA_QF_2 = "A_QF_2";
        public const string kA_QF_3 = "A_QF_3";
        public const string kA_QF_4 = "A_QF_4";
        public const string kA_QF_5 = "A_QF_5";
        public const string kA_QF_6 = "A_QF_6";
        public const string kA_QF_7 = "A_QF_7";
        public const string kA_QF_8 = "A_QF_8";
        public const string kA_QF_10 = "A_QF_10";
        public const string kA_QR_1 = "A_QR_1";
        public const string kA_QR_2 = "A_QR_2";
        public const string kA_QR_3 = "A_QR_3";
        public const string kA_QR_4 = "A_QR_4";
        public const string kA_QR_5 = "A_QR_5";
        public const string kA_QR_6 = "A_QR_6";
        public const string kA_QR_7 = "A_QR_7";
        public const string kA_QR_8 = "A_QR_8";
        public const string kA_QR_9 = "A_QR_9";
        public const string kA_QR_10 = "A_QR_10";
        public const string kA_DR_1 = "A_DR_1";
        public const string kA_DR_2 = "A_DR_2";
        public const string kA_DR_3 = "A_DR_3";
        public const string kA_DR_4 = "A_DR_4";
        public const string kA_DF_5 = "A_DF_5";
        public const string kA_DF_6 = "A_DF_6";
        public const string kA_DR_7 = "A_DR_7";
        public const string kA_DR_8 = "A_DR_8";
        public const string kA_DR_9 = "A_DR_9";
        public const string kA_DR_10 = "A_DR_10";
        public const string kA_DF_11 = "A_DF_11";
        public const string kA_ZF_1 = "A_ZF_1";
        public const string kA_ZR_1 = "A_ZR_1";
        public const string kA_ZR_2 = "A_ZR_2";
        public const string kA_ZR_3 = "A_ZR_3";
        public const string kA_CZF_1 = "A_CZF_1";
        public const string kA_CZF_2 = "A_CZF_2";
        public const string kA_CZR_1 = "A_CZR_1";

        /// <summary>
        /// There are 13 keys starting with B.
        /// </summary>
        public const string kB_QF_1 = "B_QF_1";
        public const string kB_QF_2 = "B_QF_2";
        public const string kB_QF_3 = "B_QF_3";
        public const string kB_QR_1 = "B_QR_1";
        public const string kB_QR_2 = "B_QR_2";
        public const string kB_QR_3 = "B_QR_3";
        public const string kB_DR_1 = "B_DR_1";
        public const string kB_DF_2 = "B_DF_2";
        public const string kB_ZF_1 = "B_ZF_1";
        public const string kB_ZF_2 = "B_ZF_2";
        public const string kB_ZR_1 = "B_ZR_1";
        public const string kB_ZR_2 = "B_ZR_2";
        public const string kB_CZR_1 = "B_CZR_1";

        /// <summary>
        /// There are 23 keys starting with C.
        /// </summary>
        public const string kC_QF_1 = "C_QF_1";
        public const string kC_QF_2 = "C_QF_2";
        public const string kC_QF_3 = "C_QF_3";
        public const string kC_QF_4 = "C_QF_4";
        public const string kC_QF_5 = "C_QF_5";
        public const string kC_QF_6 = "C_QF_6";
        public const string kC_QF_7 = "C_QF_7";
        public const string kC_QF_8 = "C_QF_8";
        public const string kC_QR_1 = "C_QR_1";
        public const string kC_QR_2 = "C_QR_2";
        public const string kC_QR_3 = "C_QR_3";
        public const string kC_QR_4 = "C_QR_4";
        public const string kC_DR_1 = "C_DR_1";
        public const string kC_DF_2 = "C_DF_2";
        public const string kC_DR_3 = "C_DR_3";
        public const string kC_DR_4 = "C_DR_4";
        public const string kC_DR_5 = "C_DR_5";
        public const string kC_ZF_1 = "C_ZF_1";
        public const string kC_ZF_2 = "C_ZF_2";
        public const string kC_ZR_1 = "C_ZR_1";
        public const string kC_ZR_2 = "C_ZR_2";
        public const string kC_CZF_1 = "C_CZF_1";
        public const string kC_CZR_1 = "C_CZR_1";

        /// <summary>
        /// There are 15 keys starting with D. Together with A's 37, B's 13 and C's 23, they make
        /// the 88 that RowCount returns.
        /// </summary>
        public const string kD_QF_1 = "D_QF_1";
        public const string kD_QF_2 = "D_QF_2";
        public const string kD_QF_3 = "D_QF_3";
        public const string kD_QF_4 = "D_QF_4";
        public const string kD_QF_5 = "D_QF_5";
        public const string kD_QR_1 = "D_QR_1";
        public const string kD_QR_2 = "D_QR_2";
        public const string kD_QR_3 = "D_QR_3";
        public const string kD_QR_4 = "D_QR_4";
        public const string kD_QR_5 = "D_QR_5";
        public const string kD_DR_1 = "D_DR_1";
        public const string kD_DR_2 = "D_DR_2";
        public const string kD_DR_3 = "D_DR_3";
        public const string kD_ZF_1 = "D_ZF_1";
        public const string kD_ZR_1 = "D_ZR_1";

        /// <summary>
        /// Equals the number of key constants above (37 + 13 + 23 + 15 = 88), so the constants and
        /// this count must be changed together.
        /// </summary>
        public int RowCount() => 88;
        public override int PropertyCount() => 9;

        /// <summary>
        /// values is indexed 0 through 8 with no length check. It must hold at least PropertyCount
        /// (9) cells in the order shown, or the indexing throws. Cells past the ninth are ignored.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            // Each column goes through Finder.ToString and is kept as text. No column is turned
            // into a number or an enum here, so any such conversion happens wherever these
            // properties are read.
            KEY = Finder.ToString(values[0]);
            GoldType = Finder.ToString(values[1]);
            GoldDisType = Finder.ToString(values[2]);
            ObstacleType = Finder.ToString(values[3]);
            DealObsToolType = Finder.ToString(values[4]);
            ObstacleModelName = Finder.ToString(values[5]);
            AreaModelName = Finder.ToString(values[6]);
            PosInMapName = Finder.ToString(values[7]);
            ConstraptionType = Finder.ToString(values[8]);
        }

        /// <summary>
        /// Every property starts as an empty string. A row whose SetValues has not run therefore
        /// reads as empty text rather than null.
        /// </summary>
        public string KEY { get; private set; } = "";

        public string GoldType { get; private set; } = "";

        public string GoldDisType { get; private set; } = "";

        public string ObstacleType { get; private set; } = "";

        public string DealObsToolType { get; private set; } = "";

        public string ObstacleModelName { get; private set; } = "";
        
        public string AreaModelName { get; private set; } = "";

        public string PosInMapName { get; private set; } = "";
        
        public string ConstraptionType { get; private set; } = "";

    } // class end
} // namespace end
