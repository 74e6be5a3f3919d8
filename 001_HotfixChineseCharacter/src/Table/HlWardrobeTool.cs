/*
 * Represents one wardrobe row of twelve columns. SetValues turns a list of cell strings into typed
 * properties by fixed position, using Finder to parse strings, ints and one string array.
 * PropertyCount reports the twelve cells that method consumes. All properties have private
 * setters, so after construction SetValues is the only way the shown code changes them. The
 * k-prefixed constants are string keys whose values equal their names minus the prefix, grouped by
 * the segment between the underscores.
 */
using System;
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class HlWardrobeTool : BaseSheet
    {
        /// <summary>
        /// Keys of one group are not all contiguous. For example, 帽子10 to 帽子16 come after the 贴贴纸
        /// keys. This makes no difference, because constants carry no order.
        /// </summary>
        public const string k衣柜_帽子_帽子1 = "衣柜_帽子_帽子1";
        public const string k衣柜_帽子_帽子2 = "衣柜_帽子_帽子2";
        public const string k衣柜_帽子_帽子3 = "衣柜_帽子_帽子3";
        public const string k衣柜_帽子_帽子4 = "衣柜_帽子_帽子4";
        public const string k衣柜_帽子_帽子5 = "衣柜_帽子_帽子5";
        public const string k衣柜_帽子_帽子6 = "衣柜_帽子_帽子6";
        public const string k衣柜_帽子_帽子7 = "衣柜_帽子_帽子7";
        public const string k衣柜_帽子_帽子8 = "衣柜_帽子_帽子8";
        public const string k衣柜_帽子_帽子9 = "衣柜_帽子_帽子9";
        public const string k衣柜_贴贴纸_贴纸1 = "衣柜_贴贴纸_贴纸1";
        public const string k衣柜_贴贴纸_贴纸2 = "衣柜_贴贴纸_贴纸2";
        public const string k衣柜_贴贴纸_贴纸3 = "衣柜_贴贴纸_贴纸3";
        public const string k衣柜_贴贴纸_贴纸4 = "衣柜_贴贴纸_贴纸4";
        public const string k衣柜_贴贴纸_贴纸5 = "衣柜_贴贴纸_贴纸5";
        public const string k衣柜_贴贴纸_贴纸6 = "衣柜_贴贴纸_贴纸6";
        public const string k衣柜_贴贴纸_贴纸7 = "衣柜_贴贴纸_贴纸7";
        public const string k衣柜_贴贴纸_贴纸8 = "衣柜_贴贴纸_贴纸8";
        public const string k衣柜_贴贴纸_贴纸9 = "衣柜_贴贴纸_贴纸9";
        public const string k衣柜_贴贴纸_贴纸10 = "衣柜_贴贴纸_贴纸10";
        public const string k衣柜_贴贴纸_贴纸11 = "衣柜_贴贴纸_贴纸11";
        public const string k衣柜_帽子_帽子10 = "衣柜_帽子_帽子10";
        public const string k衣柜_帽子_帽子11 = "衣柜_帽子_帽子11";
        public const string k衣柜_帽子_帽子12 = "衣柜_帽子_帽子12";
        public const string k衣柜_帽子_帽子13 = "衣柜_帽子_帽子13";
        public const string k衣柜_帽子_帽子14 = "衣柜_帽子_帽子14";
        public const string k衣柜_帽子_帽子15 = "衣柜_帽子_帽子15";
        public const string k衣柜_帽子_帽子16 = "衣柜_帽子_帽子16";
        public const string k衣柜_皇冠_皇冠1 = "衣柜_皇冠_皇冠1";
        public const string k衣柜_皇冠_皇冠2 = "衣柜_皇冠_皇冠2";
        public const string k衣柜_皇冠_皇冠3 = "衣柜_皇冠_皇冠3";
        public const string k衣柜_皇冠_皇冠4 = "衣柜_皇冠_皇冠4";
        public const string k衣柜_皇冠_皇冠5 = "衣柜_皇冠_皇冠5";
        public const string k衣柜_皇冠_皇冠6 = "衣柜_皇冠_皇冠6";
        public const string k衣柜_皇冠_皇冠7 = "衣柜_皇冠_皇冠7";
        public const string k衣柜_花圈_花圈1 = "衣柜_花圈_花圈1";
        public const string k衣柜_花圈_花圈2 = "衣柜_花圈_花圈2";
        public const string k衣柜_花圈_花圈3 = "衣柜_花圈_花圈3";
        public const string k衣柜_花圈_花圈4 = "衣柜_花圈_花圈4";
        public const string k衣柜_花圈_花圈5 = "衣柜_花圈_花圈5";
        public const string k衣柜_花圈_花圈6 = "衣柜_花圈_花圈6";
        public const string k衣柜_花圈_花圈7 = "衣柜_花圈_花圈7";
        public const string k衣柜_花圈_花圈8 = "衣柜_花圈_花圈8";
        /// <summary>
        /// The 面具 keys appear under two different middle segments: 1–3 and 5–7 use 帽子面具, while 4
        /// and 8 use 面具. Code that builds a key from a group name must use the segment each
        /// constant actually has.
        /// </summary>
        public const string k衣柜_帽子面具_面具1 = "衣柜_帽子面具_面具1";
        public const string k衣柜_帽子面具_面具2 = "衣柜_帽子面具_面具2";
        public const string k衣柜_帽子面具_面具3 = "衣柜_帽子面具_面具3";
        public const string k衣柜_帽子面具_面具5 = "衣柜_帽子面具_面具5";
        public const string k衣柜_帽子面具_面具6 = "衣柜_帽子面具_面具6";
        public const string k衣柜_帽子面具_面具7 = "衣柜_帽子面具_面具7";
        public const string k衣柜_眼镜_眼镜1 = "衣柜_眼镜_眼镜1";
        public const string k衣柜_眼镜_眼镜2 = "衣柜_眼镜_眼镜2";
        public const string k衣柜_眼镜_眼镜3 = "衣柜_眼镜_眼镜3";
        public const string k衣柜_眼镜_眼镜4 = "衣柜_眼镜_眼镜4";
        public const string k衣柜_眼镜_眼镜5 = "衣柜_眼镜_眼镜5";
        public const string k衣柜_眼镜_眼镜6 = "衣柜_眼镜_眼镜6";
        public const string k衣柜_眼镜_眼镜7 = "衣柜_眼镜_眼镜7";
        public const string k衣柜_眼镜_眼镜8 = "衣柜_眼镜_眼镜8";
        public const string k衣柜_面具_面具4 = "衣柜_面具_面具4";
        public const string k衣柜_面具_面具8 = "衣柜_面具_面具8";
        public const string k衣柜_贴贴纸_贴纸15 = "衣柜_贴贴纸_贴纸15";
        public const string k衣柜_贴贴纸_贴纸16 = "衣柜_贴贴纸_贴纸16";

        public string ID {
            get;
            private set;
        } = "";

        public string FurnitureArea {
            get;
            private set;
        } = "";

        /// <summary>
        /// Defaults to an empty array rather than null, so callers can iterate ToolPart on an
        /// instance that was never filled.
        /// </summary>
        public string[] ToolPart {
            get;
            private set;
        } = Array.Empty<string>();

        public string ToolPosType {
            get;
            private set;
        } = "";

        public int Price {
            get;
            private set;
        } = default;

        /// <summary>
        /// Kept as the plain int parsed from column 5. This class does no range check, so any
        /// number the sheet holds reaches callers unchanged.
        /// </summary>
        public int ToolGetType {
            get;
            private set;
        } = default;

        /// <summary>
        /// Parsed with ToInt rather than ToBool, unlike IsGiftTool in HlToolData, so it holds a
        /// number rather than true or false.
        /// </summary>
        public int IsUnlockRepeat {
            get;
            private set;
        } = default;

        /// <summary>
        /// Filled from column 7, separate from ToolNameVoiceKey in column 9. The TooShow pair and
        /// the Tool pair come from different cells, and neither is derived from the other.
        /// </summary>
        public string TooShowVoiceKey {
            get;
            private set;
        } = "";

        public string TooShowName {
            get;
            private set;
        } = "";

        public string ToolNameVoiceKey {
            get;
            private set;
        } = "";

        public string ToolName {
            get;
            private set;
        } = "";

        public int Ignore {
            get;
            private set;
        } = default;

        /// <summary>
        /// Must equal the number of indices SetValues reads, 0 through 11. Adding a column means
        /// raising this count and adding the matching read together.
        /// </summary>
        public override int PropertyCount()
        {
            return 12;
        }
        /// <summary>
        /// Columns map by position: 0 ID, 1 FurnitureArea, 2 ToolPart, 3 ToolPosType, 4 Price, 5
        /// ToolGetType, 6 IsUnlockRepeat, 7 TooShowVoiceKey, 8 TooShowName, 9 ToolNameVoiceKey, 10
        /// ToolName, 11 Ignore. Inserting a sheet column shifts every later index.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            ID = Finder.ToString(values[0]);
            FurnitureArea = Finder.ToString(values[1]);
            // The single cell in column 2 becomes a whole array through ToStringArray with true as
            // its second argument. LessonConfig, SentenceFragment and TransitionalData pass the
            // same flag.
            ToolPart = Finder.ToStringArray(values[2],true);
            ToolPosType = Finder.ToString(values[3]);
            Price = Finder.ToInt(values[4]);
            ToolGetType = Finder.ToInt(values[5]);
            IsUnlockRepeat = Finder.ToInt(values[6]);
            TooShowVoiceKey = Finder.ToString(values[7]);
            TooShowName = Finder.ToString(values[8]);
            ToolNameVoiceKey = Finder.ToString(values[9]);
            ToolName = Finder.ToString(values[10]);
            Ignore = Finder.ToInt(values[11]);
        }
    }
}
