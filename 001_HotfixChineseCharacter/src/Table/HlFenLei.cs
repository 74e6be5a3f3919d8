/*
 * Holds one row of a category sheet. SetValues receives the row's cells as an ordered list of
 * strings and converts them through Finder into a type string, a word array and a voice key.
 * PropertyCount reports how many cells that conversion reads. Every property keeps its empty
 * default until SetValues runs, and only SetValues can change it afterwards, because the setters
 * are private.
 */
using System;
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class HlFenLei : BaseSheet
    {
        /// <summary>
        /// Filled from cell 0 and starts as the empty string, not null. The k-prefixed consts below
        /// have the same text as their identifier without the k. Because they are const, their text
        /// is copied into any code that references them when that code compiles, so editing one
        /// needs those callers rebuilt.
        /// </summary>
        public string TYPE { get; private set; } = "";

        /// <summary>动物</summary>
        public const string k动物 = "动物";
        /// <summary>草字头</summary>
        public const string k草字头 = "草字头";
        /// <summary>方向</summary>
        public const string k方向 = "方向";
        /// <summary>数量</summary>
        public const string k数量 = "数量";
        /// <summary>四季</summary>
        public const string k四季 = "四季";
        /// <summary>广字头</summary>
        public const string k广字头 = "广字头";
        /// <summary>火字旁</summary>
        public const string k火字旁 = "火字旁";
        /// <summary>门字框</summary>
        public const string k门字框 = "门字框";
        /// <summary>四点底</summary>
        public const string k四点底 = "四点底";
        /// <summary>皿字底</summary>
        public const string k皿字底 = "皿字底";
        /// <summary>石字旁</summary>
        public const string k石字旁 = "石字旁";
        /// <summary>提土旁</summary>
        public const string k提土旁 = "提土旁";
        /// <summary>双人旁</summary>
        public const string k双人旁 = "双人旁";
        /// <summary>足字旁</summary>
        public const string k足字旁 = "足字旁";
        /// <summary>三点水</summary>
        public const string k三点水 = "三点水";
        /// <summary>天文气象</summary>
        public const string k天文气象 = "天文气象";
        /// <summary>关系</summary>
        public const string k关系 = "关系";
        /// <summary>口字旁</summary>
        public const string k口字旁 = "口字旁";
        /// <summary>身体类</summary>
        public const string k身体类 = "身体类";
        /// <summary>纺织品</summary>
        public const string k纺织品 = "纺织品";
        /// <summary>王字旁</summary>
        public const string k王字旁 = "王字旁";
        /// <summary>木字旁</summary>
        public const string k木字旁 = "木字旁";

        /// <summary>
        /// Filled from cell 1 by Finder.ToStringArray. It starts as the shared empty array, so
        /// reading it before SetValues gives zero elements rather than null.
        /// </summary>
        public string[] Words { get; private set; } = Array.Empty<string>();

        /// <summary>
        /// Filled from cell 2, the last cell this sheet reads.
        /// </summary>
        public string TypeVoiceKey { get; private set; } = "";

        /// <summary>
        /// Must match the cells SetValues reads: indexes 0, 1 and 2 give 3. A new column needs this
        /// count raised together with a new assignment.
        /// </summary>
        public override int PropertyCount()
        {
            return 3;
        }

        /// <summary>
        /// Cells are read by position, so values must hold at least three entries. If a shorter
        /// list fails at values[1], TYPE has already been overwritten, leaving the row half
        /// updated.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            TYPE = Finder.ToString(values[0]);
            Words = Finder.ToStringArray(values[1], true);
            TypeVoiceKey = Finder.ToString(values[2]);
        }
    }
}
