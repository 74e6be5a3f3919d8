/*
 * Holds one row of a sheet for buying props with coins. SetValues takes the row's cell strings in
 * column order and converts them through Finder into a text key, a name and an int array. The nine
 * k constants are the row keys, and RowCount returns that same nine.
 */
using System;
using System.Collections.Generic;
// ReSharper disable InconsistentNaming


namespace Hotfix.Table
{
    public class SettingCoinBuyPropData : BaseSheet
    {
        public const string k工具 = "工具";
        public const string k小汽车车壳 = "小汽车车壳";
        public const string k卡车车壳 = "卡车车壳";
        public const string k车轮 = "车轮";
        public const string k贴纸 = "贴纸";
        public const string k印章 = "印章";
        public const string k刷子 = "刷子";
        public const string k喷漆 = "喷漆";
        public const string k其他配件 = "其他配件";

        public int RowCount() => 9;
        public override int PropertyCount() => 3;

        public override void SetValues(IReadOnlyList<string> values)
        {
            KEY = Finder.ToString(values[0]);
            UseCoinBuyPropName = Finder.ToString(values[1]);
            // values must hold at least PropertyCount (3) cells, because indexing a shorter list
            // throws. Extra cells are ignored.
            PropCoinNum = Finder.ToIntArray(values[2]);
        }

        public string KEY { get; private set; } = "";

        public string UseCoinBuyPropName { get; private set; } = "";

        public int[] PropCoinNum { get; private set; } = Array.Empty<int>();

    } // class end
} // namespace end
