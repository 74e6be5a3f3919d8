/*
 * Holds one row of a sheet with an unsigned key, an unsigned UnLockNum and three text fields:
 * PropName, PropType and PosData. SetValues reads the five cells by position through Finder, so
 * the list needs at least PropertyCount (5) entries.
 */
using System.Collections.Generic;
// ReSharper disable InconsistentNaming

namespace Hotfix.Table
{
    public class SettingUnLockToolCondition : BaseSheet
    {
        /// <summary>
        /// There are fifteen key constants, which matches RowCount. No constants exist for 9 or 13.
        /// </summary>
        public const string k0 = "0";
        public const string k1 = "1";
        public const string k2 = "2";
        public const string k3 = "3";
        public const string k4 = "4";
        public const string k5 = "5";
        public const string k6 = "6";
        public const string k7 = "7";
        public const string k8 = "8";


        public const string k10 = "10";
        public const string k11 = "11";
        public const string k12 = "12";


        public const string k14 = "14";
        public const string k15 = "15";
        public const string k16 = "16";


        /// <summary>
        /// KEY and UnLockNum are 0 until SetValues runs. The three text fields start as empty
        /// strings.
        /// </summary>
        public uint KEY { get; private set; }

        public uint UnLockNum{ get; private set; }

        public int RowCount() => 15;
        public override int PropertyCount() => 5;

        public override void SetValues(IReadOnlyList<string> values)
        {
            // KEY & UnLockNum
            {
                KEY = Finder.ToUInt(values[0]);
                UnLockNum = Finder.ToUInt(values[1]);
            }
            // PropName, PropType, PosData
            PropName = Finder.ToString(values[2]);
            PropType = Finder.ToString(values[3]);
            PosData = Finder.ToString(values[4]);
        }

        public string PropName{ get; private set; } = "";

        public string PropType{ get; private set; } = "";

        public string PosData{ get; private set; } = "";
    } // class end
} // namespace end
