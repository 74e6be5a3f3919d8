/*
 * Describes one row of a table keyed by text, with 19 further text columns, plus one key constant
 * whose value has the form of an asset path. Sheet<T> builds each row, checking PropertyCount
 * against the column count before calling SetValues with the cells in order.
 */
using System;
using System.Collections.Generic;
using XPI;

namespace Hotfix.Table
{
    public class Voice : BaseSheet
    {
        /// <summary>
        /// Pass this to Finder.Get&lt;Voice&gt;(string), which needs the first-cell text to match
        /// this value exactly, including letter case.
        /// </summary>
        public const string kVHZTY00001 = "_com/audio/voice/vhzty00001.ogg";
        public String KEY { get; private set; } = "";
        public String ZH { get; private set; } = "";
        public String EN { get; private set; } = "";
        public String ZHT { get; private set; } = "";
        public String JA { get; private set; } = "";
        public String FR { get; private set; } = "";
        public String RU { get; private set; } = "";
        public String KO { get; private set; } = "";
        public String AR { get; private set; } = "";
        public String PT { get; private set; } = "";
        public String ES { get; private set; } = "";
        public String VI { get; private set; } = "";
        public String ID { get; private set; } = "";
        public String TH { get; private set; } = "";
        public String DE { get; private set; } = "";
        public String HI { get; private set; } = "";
        public String IT { get; private set; } = "";
        public String MS { get; private set; } = "";
        public String PL { get; private set; } = "";
        public String TR { get; private set; } = "";

        /// <summary>
        /// Twenty columns: the key plus 19 text columns.
        /// </summary>
        public override int PropertyCount()
        {
            return 20;
        }

        public override void SetValues(IReadOnlyList<string> values)
        {
            // Column order here differs from Localization: index 2 is read into EN and index 3
            // into ZHT, so the two tables do not share one column layout.
            KEY = Finder.ToString(values[0]);
            ZH = Finder.ToString(values[1]);
            EN = Finder.ToString(values[2]);
            ZHT = Finder.ToString(values[3]);
            JA = Finder.ToString(values[4]);
            FR = Finder.ToString(values[5]);
            RU = Finder.ToString(values[6]);
            KO = Finder.ToString(values[7]);
            AR = Finder.ToString(values[8]);
            PT = Finder.ToString(values[9]);
            ES = Finder.ToString(values[10]);
            VI = Finder.ToString(values[11]);
            ID = Finder.ToString(values[12]);
            TH = Finder.ToString(values[13]);
            DE = Finder.ToString(values[14]);
            HI = Finder.ToString(values[15]);
            IT = Finder.ToString(values[16]);
            MS = Finder.ToString(values[17]);
            PL = Finder.ToString(values[18]);
            TR = Finder.ToString(values[19]);
        }
    }
}
