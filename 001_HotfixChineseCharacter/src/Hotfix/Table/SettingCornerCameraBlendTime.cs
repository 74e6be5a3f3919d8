/*
 * Holds one row of a camera blend-time sheet. SetValues reads a text key from the first cell and
 * two floats from the next two cells through Finder. The 22 k constants are the row keys, grouped
 * by the A, B, C and D letters, and RowCount returns that same 22.
 */
using System.Collections.Generic;
// ReSharper disable InconsistentNaming



namespace Hotfix.Table
{
    public class SettingCornerCameraBlendTime : BaseSheet
    {
        public const string kCornerCam_A1 = "CornerCam_A1";
        public const string kCornerCam_A2 = "CornerCam_A2";
        public const string kCornerCam_A3 = "CornerCam_A3";
        public const string kCornerCam_A4 = "CornerCam_A4";
        public const string kCornerCam_A5 = "CornerCam_A5";
        public const string kCornerCam_A6 = "CornerCam_A6";
        public const string kSlopeCornerCam_A1 = "SlopeCornerCam_A1";
        public const string kMoveInZAxisCornerCam_A1 = "MoveInZAxisCornerCam_A1";
        public const string kCornerCam_A7 = "CornerCam_A7";

        public const string kMoveInZAxisCornerCam_B1 = "MoveInZAxisCornerCam_B1";
        public const string kCornerCam_B1 = "CornerCam_B1";
        public const string kCornerCam_B2 = "CornerCam_B2";

        public const string kCornerCam_C1 = "CornerCam_C1";
        public const string kCornerCam_C2 = "CornerCam_C2";
        public const string kCornerCam_C3 = "CornerCam_C3";
        public const string kCornerCam_C4 = "CornerCam_C4";
        public const string kSlopeCornerCam_C1 = "SlopeCornerCam_C1";
        public const string kMoveInZAxisCornerCam_C1 = "MoveInZAxisCornerCam_C1";
        public const string kMoveInZAxisCornerCam_C2 = "MoveInZAxisCornerCam_C2";
        public const string kMoveInZAxisCornerCam_C3 = "MoveInZAxisCornerCam_C3";
        public const string kCornerCam_D1 = "CornerCam_D1";
        public const string kCornerCam_D2 = "CornerCam_D2";
        /// <summary>
        /// EnterTime and ExitTime stay 0 until SetValues runs, while KEY starts as an empty string.
        /// </summary>
        public float EnterTime{ get; private set; }
        public float ExitTime{ get; private set; }


        public int RowCount() => 22;
        public override int PropertyCount() => 3;

        /// <summary>
        /// Cells are read by position, so the sheet's columns must come in the order key, enter
        /// time, exit time. The list needs at least PropertyCount (3) entries, or indexing throws.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            KEY = Finder.ToString(values[0]);
            EnterTime = Finder.ToFloat(values[1]);
            ExitTime = Finder.ToFloat(values[2]);
        }

        public string KEY { get; private set; } = "";

    } // class end
} // namespace end
