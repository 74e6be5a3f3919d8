/*
 * Holds one row of a festival tool sheet. SetValues turns fifteen positional string cells into
 * strings, a string array and ints through Finder, and PropertyCount reports that count. The
 * k-prefixed consts list known ID texts, each identical to its identifier minus the k. Declaration
 * order here follows column order, but the indexes in SetValues are what bind a property to a
 * cell.
 */
using System;
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class HlFestivalTool : BaseSheet
    {
        /// <summary>
        /// Filled from cell 0. The consts that follow hold texts for this column and, being const,
        /// are compiled into any code that references them.
        /// </summary>
        public string ID { get; private set; } = "";

        /// <summary>
        /// Filled from cell 1; the empty string until SetValues runs.
        /// </summary>
        public string HolidayBelong { get; private set; } = "";

        public string SceneBelong { get; private set; } = "";

        /// <summary>
        /// Filled from cell 3, after HolidayBelong and SceneBelong in cells 1 and 2.
        /// </summary>
        public string FurnitureArea { get; private set; } = "";

        /// <summary>衣柜_帽子_帽子_端午限定_粽子帽子</summary>
        public const string k衣柜_帽子_帽子_端午限定_粽子帽子 = "衣柜_帽子_帽子_端午限定_粽子帽子";
        /// <summary>衣柜_帽子_帽子_端午限定_艾草花环</summary>
        public const string k衣柜_帽子_帽子_端午限定_艾草花环 = "衣柜_帽子_帽子_端午限定_艾草花环";
        /// <summary>衣柜_贴贴纸_贴纸_端午限定_龙舟贴贴纸</summary>
        public const string k衣柜_贴贴纸_贴纸_端午限定_龙舟贴贴纸 = "衣柜_贴贴纸_贴纸_端午限定_龙舟贴贴纸";
        /// <summary>厨房_冰箱_端午限定_牛肉粽子</summary>
        public const string k厨房_冰箱_端午限定_牛肉粽子 = "厨房_冰箱_端午限定_牛肉粽子";
        /// <summary>厨房_冰箱_端午限定_辣椒粽子</summary>
        public const string k厨房_冰箱_端午限定_辣椒粽子 = "厨房_冰箱_端午限定_辣椒粽子";
        /// <summary>厨房_冰箱_端午限定_豆沙粽子</summary>
        public const string k厨房_冰箱_端午限定_豆沙粽子 = "厨房_冰箱_端午限定_豆沙粽子";
        /// <summary>厨房_冰箱_端午限定_冰淇淋粽子</summary>
        public const string k厨房_冰箱_端午限定_冰淇淋粽子 = "厨房_冰箱_端午限定_冰淇淋粽子";
        /// <summary>卫生间_洗澡道具_端午限定_沐兰汤</summary>
        public const string k卫生间_洗澡道具_端午限定_沐兰汤 = "卫生间_洗澡道具_端午限定_沐兰汤";
        /// <summary>超市_食物_端午限定__牛肉粽子</summary>
        public const string k超市_食物_端午限定__牛肉粽子 = "超市_食物_端午限定__牛肉粽子";
        /// <summary>超市_食物_端午限定__辣椒粽子</summary>
        public const string k超市_食物_端午限定__辣椒粽子 = "超市_食物_端午限定__辣椒粽子";
        /// <summary>超市_食物_端午限定__豆沙粽子</summary>
        public const string k超市_食物_端午限定__豆沙粽子 = "超市_食物_端午限定__豆沙粽子";
        /// <summary>超市_食物_端午限定__冰淇淋粽子</summary>
        public const string k超市_食物_端午限定__冰淇淋粽子 = "超市_食物_端午限定__冰淇淋粽子";
        /// <summary>衣柜_帽子_头套_游泳比赛_彩色发套</summary>
        public const string k衣柜_帽子_头套_游泳比赛_彩色发套 = "衣柜_帽子_头套_游泳比赛_彩色发套";
        /// <summary>衣柜_贴贴纸_贴纸_游泳比赛_恐龙贴纸</summary>
        public const string k衣柜_贴贴纸_贴纸_游泳比赛_恐龙贴纸 = "衣柜_贴贴纸_贴纸_游泳比赛_恐龙贴纸";
        /// <summary>衣柜_帽子_头套_游泳比赛_奶茶头套</summary>
        public const string k衣柜_帽子_头套_游泳比赛_奶茶头套 = "衣柜_帽子_头套_游泳比赛_奶茶头套";
        /// <summary>衣柜_帽子_发夹_游泳比赛_蛋糕发夹</summary>
        public const string k衣柜_帽子_发夹_游泳比赛_蛋糕发夹 = "衣柜_帽子_发夹_游泳比赛_蛋糕发夹";
        /// <summary>衣柜_贴贴纸_贴纸_游泳比赛_花花贴纸</summary>
        public const string k衣柜_贴贴纸_贴纸_游泳比赛_花花贴纸 = "衣柜_贴贴纸_贴纸_游泳比赛_花花贴纸";
        /// <summary>衣柜_帽子_帽子_游泳比赛_鸡腿帽子</summary>
        public const string k衣柜_帽子_帽子_游泳比赛_鸡腿帽子 = "衣柜_帽子_帽子_游泳比赛_鸡腿帽子";
        /// <summary>衣柜_贴贴纸_贴纸_游泳比赛_小鸡贴纸</summary>
        public const string k衣柜_贴贴纸_贴纸_游泳比赛_小鸡贴纸 = "衣柜_贴贴纸_贴纸_游泳比赛_小鸡贴纸";
        /// <summary>衣柜_帽子_发夹_游泳比赛_太阳发夹</summary>
        public const string k衣柜_帽子_发夹_游泳比赛_太阳发夹 = "衣柜_帽子_发夹_游泳比赛_太阳发夹";
        /// <summary>衣柜_帽子_帽子_游泳比赛_小猪帽子</summary>
        public const string k衣柜_帽子_帽子_游泳比赛_小猪帽子 = "衣柜_帽子_帽子_游泳比赛_小猪帽子";
        /// <summary>衣柜_贴贴纸_贴纸_游泳比赛_胡萝卜贴纸</summary>
        public const string k衣柜_贴贴纸_贴纸_游泳比赛_胡萝卜贴纸 = "衣柜_贴贴纸_贴纸_游泳比赛_胡萝卜贴纸";

        /// <summary>
        /// Filled from cell 4 by Finder.ToStringArray, with the same true flag HlFenLei passes for
        /// its Words. It starts as the shared empty array, never null.
        /// </summary>
        public string[] ToolPart { get; private set; } = Array.Empty<string>();

        public string ToolPosType { get; private set; } = "";

        /// <summary>
        /// Filled from cell 6 by Finder.ToInt. Like every int here, it reads 0 until SetValues
        /// runs, so a zero can mean either a parsed 0 or a row not yet loaded.
        /// </summary>
        public int Price { get; private set; }

        /// <summary>
        /// Filled from cell 7, directly after Price.
        /// </summary>
        public int VirtualPrice { get; private set; }

        /// <summary>
        /// Filled from cell 8 as an int.
        /// </summary>
        public int ToolGetType { get; private set; }

        /// <summary>
        /// Filled from cell 9 as an int.
        /// </summary>
        public int IsUnlockRepeat { get; private set; }

        /// <summary>
        /// Filled from cell 10 and paired with TooShowName in cell 11; the names are used as they
        /// stand.
        /// </summary>
        public string TooShowVoiceKey { get; private set; } = "";

        public string TooShowName { get; private set; } = "";

        /// <summary>
        /// Filled from cell 12, before ToolName in cell 13.
        /// </summary>
        public string ToolNameVoiceKey { get; private set; } = "";

        public string ToolName { get; private set; } = "";

        /// <summary>
        /// Filled from cell 14, the highest index read, which is why PropertyCount returns 15.
        /// </summary>
        public int Ignore { get; private set; }

        /// <summary>
        /// Indexes 0 through 14 give 15. Adding a column means raising this and appending an
        /// assignment at index 15.
        /// </summary>
        public override int PropertyCount()
        {
            return 15;
        }

        /// <summary>
        /// Reads cells strictly by index, so values needs at least 15 entries. A short list fails
        /// partway through, after the earlier properties have already been replaced.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            ID = Finder.ToString(values[0]);
            HolidayBelong = Finder.ToString(values[1]);
            SceneBelong = Finder.ToString(values[2]);
            FurnitureArea = Finder.ToString(values[3]);
            ToolPart = Finder.ToStringArray(values[4], true);
            ToolPosType = Finder.ToString(values[5]);
            Price = Finder.ToInt(values[6]);
            VirtualPrice = Finder.ToInt(values[7]);
            ToolGetType = Finder.ToInt(values[8]);
            IsUnlockRepeat = Finder.ToInt(values[9]);
            TooShowVoiceKey = Finder.ToString(values[10]);
            TooShowName = Finder.ToString(values[11]);
            ToolNameVoiceKey = Finder.ToString(values[12]);
            ToolName = Finder.ToString(values[13]);
            Ignore = Finder.ToInt(values[14]);
        }
    }
}
