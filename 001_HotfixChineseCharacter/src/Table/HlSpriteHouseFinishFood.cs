/*
 * Holds one row of a finished food sheet: an ID, three descriptive strings, a voice key and an int
 * flag read from six positional cells. SetValues does the conversion through Finder, and
 * PropertyCount reports six so the reader and the count agree. The k-prefixed consts list known ID
 * texts, each equal to its identifier minus the k.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class HlSpriteHouseFinishFood : BaseSheet
    {
        /// <summary>
        /// Filled from cell 0. The consts below hold texts of this column; as consts, their values
        /// are compiled into any referencing code.
        /// </summary>
        public string ID { get; private set; } = "";

        /// <summary>牛排</summary>
        public const string k牛排 = "牛排";
        /// <summary>糖拌西红柿</summary>
        public const string k糖拌西红柿 = "糖拌西红柿";
        /// <summary>炖苹果</summary>
        public const string k炖苹果 = "炖苹果";
        /// <summary>烤鸡</summary>
        public const string k烤鸡 = "烤鸡";
        /// <summary>烤辣椒</summary>
        public const string k烤辣椒 = "烤辣椒";
        /// <summary>煎蛋</summary>
        public const string k煎蛋 = "煎蛋";
        /// <summary>油焖大虾</summary>
        public const string k油焖大虾 = "油焖大虾";
        /// <summary>好多鱼</summary>
        public const string k好多鱼 = "好多鱼";
        /// <summary>冰糖草莓</summary>
        public const string k冰糖草莓 = "冰糖草莓";
        /// <summary>西瓜果冻</summary>
        public const string k西瓜果冻 = "西瓜果冻";
        /// <summary>哈密瓜棒冰</summary>
        public const string k哈密瓜棒冰 = "哈密瓜棒冰";
        /// <summary>彩色菠萝派</summary>
        public const string k彩色菠萝派 = "彩色菠萝派";
        /// <summary>牛奶布丁</summary>
        public const string k牛奶布丁 = "牛奶布丁";
        /// <summary>薯片</summary>
        public const string k薯片 = "薯片";
        /// <summary>蘑古力</summary>
        public const string k蘑古力 = "蘑古力";
        /// <summary>西红柿炒蛋</summary>
        public const string k西红柿炒蛋 = "西红柿炒蛋";
        /// <summary>炒虾仁</summary>
        public const string k炒虾仁 = "炒虾仁";
        /// <summary>串串</summary>
        public const string k串串 = "串串";
        /// <summary>奶香丸子汤</summary>
        public const string k奶香丸子汤 = "奶香丸子汤";
        /// <summary>汉堡</summary>
        public const string k汉堡 = "汉堡";
        /// <summary>芝士牛肉饼</summary>
        public const string k芝士牛肉饼 = "芝士牛肉饼";
        /// <summary>芝士虾</summary>
        public const string k芝士虾 = "芝士虾";
        /// <summary>小蛋糕</summary>
        public const string k小蛋糕 = "小蛋糕";
        /// <summary>蛋挞</summary>
        public const string k蛋挞 = "蛋挞";
        /// <summary>麻辣烫</summary>
        public const string k麻辣烫 = "麻辣烫";
        /// <summary>苹果派</summary>
        public const string k苹果派 = "苹果派";
        /// <summary>哈密瓜奶油蛋糕</summary>
        public const string k哈密瓜奶油蛋糕 = "哈密瓜奶油蛋糕";
        /// <summary>蓝莓饼干</summary>
        public const string k蓝莓饼干 = "蓝莓饼干";
        /// <summary>草莓蛋糕</summary>
        public const string k草莓蛋糕 = "草莓蛋糕";
        /// <summary>豪华水果沙拉</summary>
        public const string k豪华水果沙拉 = "豪华水果沙拉";
        /// <summary>蔬菜大杂烩</summary>
        public const string k蔬菜大杂烩 = "蔬菜大杂烩";
        /// <summary>肉肉大乱炖</summary>
        public const string k肉肉大乱炖 = "肉肉大乱炖";
        /// <summary>水果沙拉</summary>
        public const string k水果沙拉 = "水果沙拉";
        /// <summary>大杂烩</summary>
        public const string k大杂烩 = "大杂烩";
        /// <summary>大乱炖</summary>
        public const string k大乱炖 = "大乱炖";
        /// <summary>牛肉粽子</summary>
        public const string k牛肉粽子 = "牛肉粽子";
        /// <summary>辣椒粽子</summary>
        public const string k辣椒粽子 = "辣椒粽子";
        /// <summary>豆沙粽子</summary>
        public const string k豆沙粽子 = "豆沙粽子";
        /// <summary>冰淇淋粽子</summary>
        public const string k冰淇淋粽子 = "冰淇淋粽子";
        /// <summary>粽子拼盘</summary>
        public const string k粽子拼盘 = "粽子拼盘";

        /// <summary>
        /// Filled from cell 1; the empty string, not null, until SetValues runs.
        /// </summary>
        public string FoodType { get; private set; } = "";

        /// <summary>
        /// Filled from cell 2 as a single string. Unlike Words or ToolPart elsewhere, it is not
        /// split into an array here.
        /// </summary>
        public string FoodIngredients { get; private set; } = "";

        /// <summary>
        /// Filled from cell 3, paired with VoiceContent in cell 4.
        /// </summary>
        public string VoiceKey { get; private set; } = "";

        public string VoiceContent { get; private set; } = "";

        /// <summary>
        /// Filled from cell 5 by Finder.ToInt, the only int in this sheet. It reads 0 before
        /// SetValues.
        /// </summary>
        public int IsShowInBook { get; private set; }

        /// <summary>
        /// Indexes 0 through 5 give 6. A new column needs this raised along with a matching
        /// assignment.
        /// </summary>
        public override int PropertyCount()
        {
            return 6;
        }

        /// <summary>
        /// At least six entries are required. A short list fails at the first missing index, after
        /// earlier properties have already been replaced.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            ID = Finder.ToString(values[0]);
            FoodType = Finder.ToString(values[1]);
            FoodIngredients = Finder.ToString(values[2]);
            VoiceKey = Finder.ToString(values[3]);
            VoiceContent = Finder.ToString(values[4]);
            IsShowInBook = Finder.ToInt(values[5]);
        }
    }
}
