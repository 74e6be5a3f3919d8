/*
 * Holds one tool row: SetValues takes a list of six cell strings and converts each one by its
 * position, through Finder, into the typed properties. PropertyCount returns that same six, so the
 * two methods must change together when a column is added or moved. All setters are private, so
 * after construction SetValues is the only way the shown code changes a row. Each constant's value
 * is its own name without the leading k.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class HlToolData : BaseSheet
    {
        /// <summary>
        /// These are compile-time string constants, so their declaration order has no effect. For
        /// example, 球1_01 is declared before 球1_03, which is before 球1_02; only the string values
        /// matter.
        /// </summary>
        public const string k蛋糕店_甜甜圈_1 = "蛋糕店_甜甜圈_1";
        public const string k蛋糕店_甜甜圈_2 = "蛋糕店_甜甜圈_2";
        public const string k蛋糕店_甜甜圈_3 = "蛋糕店_甜甜圈_3";
        public const string k蛋糕店_甜甜圈_4 = "蛋糕店_甜甜圈_4";
        public const string k蛋糕店_甜甜圈_5 = "蛋糕店_甜甜圈_5";
        public const string k蛋糕店_甜甜圈_6 = "蛋糕店_甜甜圈_6";
        public const string k蛋糕店_甜甜圈_7 = "蛋糕店_甜甜圈_7";
        public const string k蛋糕店_甜甜圈_8 = "蛋糕店_甜甜圈_8";
        public const string k蛋糕店_甜甜圈_9 = "蛋糕店_甜甜圈_9";
        public const string k蛋糕店_甜甜圈_10 = "蛋糕店_甜甜圈_10";
        public const string k糖果乐园_球1_01 = "糖果乐园_球1_01";
        public const string k糖果乐园_球1_03 = "糖果乐园_球1_03";
        public const string k糖果乐园_球1_02 = "糖果乐园_球1_02";
        public const string k糖果乐园_球2_02 = "糖果乐园_球2_02";
        public const string k糖果乐园_球2_03 = "糖果乐园_球2_03";
        public const string k糖果乐园_球2_01 = "糖果乐园_球2_01";
        public const string k糖果乐园_球3_01 = "糖果乐园_球3_01";
        public const string k糖果乐园_球3_02 = "糖果乐园_球3_02";
        public const string k糖果乐园_球3_03 = "糖果乐园_球3_03";
        public const string k糖果乐园_球4_02 = "糖果乐园_球4_02";
        public const string k糖果乐园_球4_03 = "糖果乐园_球4_03";
        public const string k糖果乐园_球4_01 = "糖果乐园_球4_01";
        public const string k糖果乐园_球5_03 = "糖果乐园_球5_03";
        public const string k糖果乐园_球5_01 = "糖果乐园_球5_01";
        public const string k糖果乐园_球5_02 = "糖果乐园_球5_02";

        /// <summary>
        /// Starts as an empty string rather than null, so an instance that SetValues never filled
        /// still returns a non-null ID.
        /// </summary>
        public string ID {
            get;
            private set;
        } = "";

        public string ToolType {
            get;
            private set;
        } = "";

        public int Price {
            get;
            private set;
        } = default;

        public string ToolName {
            get;
            private set;
        } = "";

        public bool IsGiftTool {
            get;
            private set;
        } = default;

        public string ToolNameVoiceKey {
            get;
            private set;
        } = "";

        public override int PropertyCount()
        {
            return 6;
        }
        /// <summary>
        /// Reads values by fixed index. Column 2 is parsed as an int for Price and column 4 as a
        /// bool for IsGiftTool. values needs at least six entries, and any extra entries are
        /// ignored.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            ID = Finder.ToString(values[0]);
            ToolType = Finder.ToString(values[1]);
            Price = Finder.ToInt(values[2]);
            ToolName = Finder.ToString(values[3]);
            IsGiftTool = Finder.ToBool(values[4]);
            ToolNameVoiceKey = Finder.ToString(values[5]);
        }
    }
}
