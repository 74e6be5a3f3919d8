/*
 * Describes one row of a table that has a numeric key followed by 19 text columns, and names key
 * strings for rows the program refers to. Sheet<T> creates the row object through its
 * parameterless constructor. It then checks PropertyCount against the table's column count and
 * calls SetValues with the cells in column order. The k-constants are plain text keys for
 * Finder.Get<Localization>(string), which matches a row's first cell exactly.
 */
using System;
using System.Collections.Generic;
using XPI;

namespace Hotfix.Table
{
    public class Localization : BaseSheet
    {
        /// <summary>
        /// Each value is the first-cell text of a row. Because that text is numeric,
        /// Finder.Get&lt;Localization&gt;(int) with the same number also finds the row.
        /// </summary>
        public const string k100001 = "100001";
        public const string k100002 = "100002";
        public const string k100003 = "100003";
        public const string k100004 = "100004";
        public const string k100005 = "100005";
        public const string k100006 = "100006";
        public const string k100007 = "100007";
        public const string k100008 = "100008";
        public const string k100009 = "100009";
        public const string k100010 = "100010";
        public const string k200001 = "200001";
        public const string k200002 = "200002";
        public const string k200003 = "200003";
        public const string k200004 = "200004";
        public const string k200005 = "200005";
        public const string k200006 = "200006";
        public const string k200007 = "200007";
        public const string k200008 = "200008";
        public const string k200009 = "200009";
        public const string k200010 = "200010";
        public const string k200011 = "200011";
        public const string k200012 = "200012";
        public const string k200013 = "200013";
        public const string k200014 = "200014";
        public const string k200015 = "200015";
        public const string k200016 = "200016";
        public const string k200017 = "200017";
        public const string k200018 = "200018";
        public const string k300001 = "300001";
        public const string k300002 = "300002";
        public const string k300003 = "300003";
        public const string k300004 = "300004";
        public const string k300005 = "300005";
        public const string k300006 = "300006";
        public const string k300007 = "300007";
        public const string k400001 = "400001";
        public const string k500001 = "500001";
        public const string k600001 = "600001";
        public const string k600002 = "600002";
        public const string k600003 = "600003";
        public const string k700001 = "700001";
        public const string k700002 = "700002";
        public const string k700003 = "700003";
        public const string k700004 = "700004";


        /// <summary>
        /// Parsed with ToUInt, so an empty first cell gives 0, and a negative one throws when the
        /// row is first built.
        /// </summary>
        public uint KEY { get; private set; }
        /// <summary>
        /// Each text column starts as an empty string and stays non-null after SetValues, because
        /// Finder.ToString turns null or empty cells into string.Empty.
        /// </summary>
        public String ZH { get; private set; } = "";
        public String ZHT { get; private set; } = "";
        public String EN { get; private set; } = "";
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
        /// Must equal both the table's column count and the number of values read in SetValues; on
        /// a mismatch Create logs an error and the row becomes null.
        /// </summary>
        public override int PropertyCount()
        {
            return 20;
        }

        public override void SetValues(IReadOnlyList<string> values)
        {
            // values is read by position, so the table's column order must match: index 0 is the
            // key, and 1 to 19 go to the properties in the order declared above.
            KEY = Finder.ToUInt(values[0]);
            ZH = Finder.ToString(values[1]);
            ZHT = Finder.ToString(values[2]);
            EN = Finder.ToString(values[3]);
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
