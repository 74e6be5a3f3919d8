/*
 * Holds one row of a house tool sheet, the widest of these sheets at nineteen positional cells.
 * SetValues converts them through Finder into string and int properties, and PropertyCount returns
 * nineteen to match. Unlike the other sheets, the declaration order differs from the column order:
 * Tag fields are declared before Price but read after it. The k-prefixed consts list known ID
 * texts, each equal to its identifier minus the k.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class HlSpriteHouseTool : BaseSheet
    {
        /// <summary>
        /// Filled from cell 0. The consts below are compile-time strings for this column; changing
        /// one requires rebuilding code that references it.
        /// </summary>
        public string ID { get; private set; } = "";

        /// <summary>厨房_家具_锅</summary>
        public const string k厨房_家具_锅 = "厨房_家具_锅";
        /// <summary>厨房_家具_榨汁机</summary>
        public const string k厨房_家具_榨汁机 = "厨房_家具_榨汁机";
        /// <summary>厨房_家具_冰箱</summary>
        public const string k厨房_家具_冰箱 = "厨房_家具_冰箱";
        /// <summary>厨房_冰箱_西瓜</summary>
        public const string k厨房_冰箱_西瓜 = "厨房_冰箱_西瓜";
        /// <summary>厨房_冰箱_苹果</summary>
        public const string k厨房_冰箱_苹果 = "厨房_冰箱_苹果";
        /// <summary>厨房_冰箱_蓝莓</summary>
        public const string k厨房_冰箱_蓝莓 = "厨房_冰箱_蓝莓";
        /// <summary>厨房_冰箱_哈密瓜</summary>
        public const string k厨房_冰箱_哈密瓜 = "厨房_冰箱_哈密瓜";
        /// <summary>厨房_冰箱_草莓</summary>
        public const string k厨房_冰箱_草莓 = "厨房_冰箱_草莓";
        /// <summary>厨房_冰箱_彩色菠萝</summary>
        public const string k厨房_冰箱_彩色菠萝 = "厨房_冰箱_彩色菠萝";
        /// <summary>厨房_冰箱_牛肉</summary>
        public const string k厨房_冰箱_牛肉 = "厨房_冰箱_牛肉";
        /// <summary>厨房_冰箱_火鸡</summary>
        public const string k厨房_冰箱_火鸡 = "厨房_冰箱_火鸡";
        /// <summary>厨房_冰箱_鱼</summary>
        public const string k厨房_冰箱_鱼 = "厨房_冰箱_鱼";
        /// <summary>厨房_冰箱_虾</summary>
        public const string k厨房_冰箱_虾 = "厨房_冰箱_虾";
        /// <summary>厨房_冰箱_黄油</summary>
        public const string k厨房_冰箱_黄油 = "厨房_冰箱_黄油";
        /// <summary>厨房_冰箱_芝士</summary>
        public const string k厨房_冰箱_芝士 = "厨房_冰箱_芝士";
        /// <summary>厨房_冰箱_牛奶</summary>
        public const string k厨房_冰箱_牛奶 = "厨房_冰箱_牛奶";
        /// <summary>厨房_冰箱_面粉</summary>
        public const string k厨房_冰箱_面粉 = "厨房_冰箱_面粉";
        /// <summary>厨房_冰箱_西红柿</summary>
        public const string k厨房_冰箱_西红柿 = "厨房_冰箱_西红柿";
        /// <summary>厨房_冰箱_辣椒</summary>
        public const string k厨房_冰箱_辣椒 = "厨房_冰箱_辣椒";
        /// <summary>厨房_冰箱_土豆</summary>
        public const string k厨房_冰箱_土豆 = "厨房_冰箱_土豆";
        /// <summary>厨房_冰箱_蛋</summary>
        public const string k厨房_冰箱_蛋 = "厨房_冰箱_蛋";
        /// <summary>厨房_树_蘑菇</summary>
        public const string k厨房_树_蘑菇 = "厨房_树_蘑菇";
        /// <summary>客厅_家具_电视机</summary>
        public const string k客厅_家具_电视机 = "客厅_家具_电视机";
        /// <summary>客厅_家具_茶几</summary>
        public const string k客厅_家具_茶几 = "客厅_家具_茶几";
        /// <summary>客厅_家具_双人沙发</summary>
        public const string k客厅_家具_双人沙发 = "客厅_家具_双人沙发";
        /// <summary>客厅_反馈道具_音乐机</summary>
        public const string k客厅_反馈道具_音乐机 = "客厅_反馈道具_音乐机";
        /// <summary>客厅_反馈道具_花花吊灯</summary>
        public const string k客厅_反馈道具_花花吊灯 = "客厅_反馈道具_花花吊灯";
        /// <summary>客厅_反馈道具_茶壶</summary>
        public const string k客厅_反馈道具_茶壶 = "客厅_反馈道具_茶壶";
        /// <summary>客厅_反馈道具_泡泡机</summary>
        public const string k客厅_反馈道具_泡泡机 = "客厅_反馈道具_泡泡机";
        /// <summary>厕所_家具_厕所</summary>
        public const string k厕所_家具_厕所 = "厕所_家具_厕所";
        /// <summary>洗澡区_家具_浴缸</summary>
        public const string k洗澡区_家具_浴缸 = "洗澡区_家具_浴缸";
        /// <summary>洗澡区_反馈道具_飞机</summary>
        public const string k洗澡区_反馈道具_飞机 = "洗澡区_反馈道具_飞机";
        /// <summary>洗澡区_反馈道具_大象</summary>
        public const string k洗澡区_反馈道具_大象 = "洗澡区_反馈道具_大象";
        /// <summary>洗澡区_反馈道具_鲸鱼</summary>
        public const string k洗澡区_反馈道具_鲸鱼 = "洗澡区_反馈道具_鲸鱼";
        /// <summary>洗澡区_洗澡道具_吹风机</summary>
        public const string k洗澡区_洗澡道具_吹风机 = "洗澡区_洗澡道具_吹风机";
        /// <summary>洗澡区_洗澡道具_毛刷</summary>
        public const string k洗澡区_洗澡道具_毛刷 = "洗澡区_洗澡道具_毛刷";
        /// <summary>洗澡区_洗澡道具_毛巾</summary>
        public const string k洗澡区_洗澡道具_毛巾 = "洗澡区_洗澡道具_毛巾";
        /// <summary>洗澡区_沐浴用品_小鱼肥皂</summary>
        public const string k洗澡区_沐浴用品_小鱼肥皂 = "洗澡区_沐浴用品_小鱼肥皂";
        /// <summary>洗澡区_沐浴用品_奶牛肥皂</summary>
        public const string k洗澡区_沐浴用品_奶牛肥皂 = "洗澡区_沐浴用品_奶牛肥皂";
        /// <summary>洗澡区_沐浴用品_小狗肥皂</summary>
        public const string k洗澡区_沐浴用品_小狗肥皂 = "洗澡区_沐浴用品_小狗肥皂";
        /// <summary>洗澡区_沐浴用品_小兔肥皂</summary>
        public const string k洗澡区_沐浴用品_小兔肥皂 = "洗澡区_沐浴用品_小兔肥皂";
        /// <summary>洗澡区_沐浴用品_狐狸肥皂</summary>
        public const string k洗澡区_沐浴用品_狐狸肥皂 = "洗澡区_沐浴用品_狐狸肥皂";
        /// <summary>洗澡区_沐浴用品_青蛙肥皂</summary>
        public const string k洗澡区_沐浴用品_青蛙肥皂 = "洗澡区_沐浴用品_青蛙肥皂";
        /// <summary>洗澡区_沐浴用品_小鸭肥皂</summary>
        public const string k洗澡区_沐浴用品_小鸭肥皂 = "洗澡区_沐浴用品_小鸭肥皂";
        /// <summary>洗澡区_沐浴用品_长颈鹿肥皂</summary>
        public const string k洗澡区_沐浴用品_长颈鹿肥皂 = "洗澡区_沐浴用品_长颈鹿肥皂";
        /// <summary>洗澡区_沐浴用品_河马肥皂</summary>
        public const string k洗澡区_沐浴用品_河马肥皂 = "洗澡区_沐浴用品_河马肥皂";
        /// <summary>洗澡区_沐浴用品_海豹沐浴露</summary>
        public const string k洗澡区_沐浴用品_海豹沐浴露 = "洗澡区_沐浴用品_海豹沐浴露";
        /// <summary>洗澡区_沐浴用品_鸭子沐浴露</summary>
        public const string k洗澡区_沐浴用品_鸭子沐浴露 = "洗澡区_沐浴用品_鸭子沐浴露";
        /// <summary>洗澡区_沐浴用品_新版小猪沐浴露</summary>
        public const string k洗澡区_沐浴用品_新版小猪沐浴露 = "洗澡区_沐浴用品_新版小猪沐浴露";
        /// <summary>洗澡区_沐浴用品_企鹅沐浴露</summary>
        public const string k洗澡区_沐浴用品_企鹅沐浴露 = "洗澡区_沐浴用品_企鹅沐浴露";
        /// <summary>洗澡区_沐浴用品_章鱼沐浴露</summary>
        public const string k洗澡区_沐浴用品_章鱼沐浴露 = "洗澡区_沐浴用品_章鱼沐浴露";
        /// <summary>卧室_家具_床</summary>
        public const string k卧室_家具_床 = "卧室_家具_床";
        /// <summary>卧室_反馈道具_香薰机</summary>
        public const string k卧室_反馈道具_香薰机 = "卧室_反馈道具_香薰机";
        /// <summary>卧室_反馈道具_蜡烛</summary>
        public const string k卧室_反馈道具_蜡烛 = "卧室_反馈道具_蜡烛";
        /// <summary>卧室_反馈道具_手机</summary>
        public const string k卧室_反馈道具_手机 = "卧室_反馈道具_手机";
        /// <summary>卧室_家具_气球机</summary>
        public const string k卧室_家具_气球机 = "卧室_家具_气球机";
        /// <summary>卧室_家具_衣柜</summary>
        public const string k卧室_家具_衣柜 = "卧室_家具_衣柜";
        /// <summary>玩耍区_家具_种植区</summary>
        public const string k玩耍区_家具_种植区 = "玩耍区_家具_种植区";
        /// <summary>种植区_种植道具_浇水壶</summary>
        public const string k种植区_种植道具_浇水壶 = "种植区_种植道具_浇水壶";
        /// <summary>种植区_种植道具_肥料</summary>
        public const string k种植区_种植道具_肥料 = "种植区_种植道具_肥料";
        /// <summary>种植区_种植道具_剪刀</summary>
        public const string k种植区_种植道具_剪刀 = "种植区_种植道具_剪刀";
        /// <summary>种植区_新家具_种子车</summary>
        public const string k种植区_新家具_种子车 = "种植区_新家具_种子车";
        /// <summary>玩耍区_家具_滑滑梯</summary>
        public const string k玩耍区_家具_滑滑梯 = "玩耍区_家具_滑滑梯";
        /// <summary>玩耍区_玩耍道具_球</summary>
        public const string k玩耍区_玩耍道具_球 = "玩耍区_玩耍道具_球";
        /// <summary>玩耍区_玩耍道具_拳击沙袋</summary>
        public const string k玩耍区_玩耍道具_拳击沙袋 = "玩耍区_玩耍道具_拳击沙袋";
        /// <summary>特殊食物_山楂棒</summary>
        public const string k特殊食物_山楂棒 = "特殊食物_山楂棒";
        /// <summary>特殊食物_鳕鱼肠</summary>
        public const string k特殊食物_鳕鱼肠 = "特殊食物_鳕鱼肠";
        /// <summary>特殊食物_薯条</summary>
        public const string k特殊食物_薯条 = "特殊食物_薯条";
        /// <summary>特殊食物_刨冰</summary>
        public const string k特殊食物_刨冰 = "特殊食物_刨冰";
        /// <summary>特殊食物_洋葱圈</summary>
        public const string k特殊食物_洋葱圈 = "特殊食物_洋葱圈";
        /// <summary>特殊食物_小馒头</summary>
        public const string k特殊食物_小馒头 = "特殊食物_小馒头";
        /// <summary>特殊食物_糖葫芦</summary>
        public const string k特殊食物_糖葫芦 = "特殊食物_糖葫芦";
        /// <summary>种植区_种子道具_玉米</summary>
        public const string k种植区_种子道具_玉米 = "种植区_种子道具_玉米";
        /// <summary>种植区_种子道具_蘑菇</summary>
        public const string k种植区_种子道具_蘑菇 = "种植区_种子道具_蘑菇";
        /// <summary>种植区_种子道具_辣椒</summary>
        public const string k种植区_种子道具_辣椒 = "种植区_种子道具_辣椒";
        /// <summary>种植区_种子道具_西瓜</summary>
        public const string k种植区_种子道具_西瓜 = "种植区_种子道具_西瓜";
        /// <summary>种植区_种子道具_柠檬</summary>
        public const string k种植区_种子道具_柠檬 = "种植区_种子道具_柠檬";
        /// <summary>种植区_种子道具_草莓</summary>
        public const string k种植区_种子道具_草莓 = "种植区_种子道具_草莓";
        /// <summary>厨房_家具_锅_换皮</summary>
        public const string k厨房_家具_锅_换皮 = "厨房_家具_锅_换皮";
        /// <summary>客厅_家具_电视机_换皮</summary>
        public const string k客厅_家具_电视机_换皮 = "客厅_家具_电视机_换皮";
        /// <summary>客厅_反馈道具_音乐机_换皮</summary>
        public const string k客厅_反馈道具_音乐机_换皮 = "客厅_反馈道具_音乐机_换皮";
        /// <summary>厕所_家具_厕所_换皮</summary>
        public const string k厕所_家具_厕所_换皮 = "厕所_家具_厕所_换皮";
        /// <summary>卧室_家具_气球机_换皮</summary>
        public const string k卧室_家具_气球机_换皮 = "卧室_家具_气球机_换皮";
        /// <summary>卧室_家具_滑索</summary>
        public const string k卧室_家具_滑索 = "卧室_家具_滑索";
        /// <summary>玩耍区_玩耍道具_滑板车</summary>
        public const string k玩耍区_玩耍道具_滑板车 = "玩耍区_玩耍道具_滑板车";
        /// <summary>玩耍区_玩耍道具_海洋球</summary>
        public const string k玩耍区_玩耍道具_海洋球 = "玩耍区_玩耍道具_海洋球";

        /// <summary>
        /// Filled from cell 1.
        /// </summary>
        public string Area { get; private set; } = "";

        /// <summary>
        /// Filled from cell 2, directly after Area.
        /// </summary>
        public string FurnitureArea { get; private set; } = "";

        /// <summary>
        /// Declared before Price but filled from cell 6, after Price, ToolGetType and
        /// IsUnlockRepeat in cells 3 to 5. The assignment indexes, not declaration order, decide
        /// which column feeds which property.
        /// </summary>
        public string TagVoiceKey { get; private set; } = "";

        /// <summary>
        /// Filled from cell 7, right after TagVoiceKey.
        /// </summary>
        public string Tag { get; private set; } = "";

        /// <summary>
        /// Filled from cell 3 by Finder.ToInt, ahead of the Tag fields declared above it. It reads
        /// 0 until SetValues runs.
        /// </summary>
        public int Price { get; private set; }

        /// <summary>
        /// Filled from cell 4 as an int.
        /// </summary>
        public int ToolGetType { get; private set; }

        /// <summary>
        /// Filled from cell 5 as an int.
        /// </summary>
        public int IsUnlockRepeat { get; private set; }

        /// <summary>
        /// Filled from cell 8, with ToolName in cell 9.
        /// </summary>
        public string ToolNameVoiceKey { get; private set; } = "";

        public string ToolName { get; private set; } = "";

        /// <summary>
        /// Filled from cell 10, with VoiceContent in cell 11.
        /// </summary>
        public string VoiceKey { get; private set; } = "";

        public string VoiceContent { get; private set; } = "";

        /// <summary>
        /// Filled from cell 12, with the girl variant in cell 13 and MissionContent in cell 14.
        /// </summary>
        public string MissionVoiceKeyBoy { get; private set; } = "";

        public string MissionVoiceKeyGirl { get; private set; } = "";

        public string MissionContent { get; private set; } = "";

        /// <summary>
        /// Filled from cell 15. This column appears only in this sheet and sits between
        /// MissionContent and MissionFinishedType, which pushes the later columns one index past
        /// their positions in HlParkTool.
        /// </summary>
        public int IsVoiceCombine { get; private set; }

        /// <summary>
        /// Filled from cell 16, where HlParkTool uses 14. Copying assignments between sheets
        /// without checking indexes would read the wrong column.
        /// </summary>
        public int MissionFinishedType { get; private set; }

        /// <summary>
        /// Filled from cell 17 as an int.
        /// </summary>
        public int MissionProgressLength { get; private set; }

        /// <summary>
        /// Filled from cell 18, the highest index, which gives a count of 19.
        /// </summary>
        public int Ignore { get; private set; }

        /// <summary>
        /// Indexes 0 through 18 give 19. Keep this equal to the last index in SetValues plus one
        /// when columns change.
        /// </summary>
        public override int PropertyCount()
        {
            return 19;
        }

        /// <summary>
        /// Assignments are listed in column order, not declaration order, so a new column is
        /// easiest to check here. values needs at least 19 entries; a shorter list fails after the
        /// preceding properties are already overwritten.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            // Cell 0 is always the ID, as in every sheet shown.
            ID = Finder.ToString(values[0]);
            Area = Finder.ToString(values[1]);
            FurnitureArea = Finder.ToString(values[2]);
            // Cells 3 to 5 are the int columns read before the tag pair, even though Price is
            // declared after Tag.
            Price = Finder.ToInt(values[3]);
            ToolGetType = Finder.ToInt(values[4]);
            IsUnlockRepeat = Finder.ToInt(values[5]);
            // Cells 6 and 7 are the tag pair, declared earlier in the class than the ints just
            // read.
            TagVoiceKey = Finder.ToString(values[6]);
            Tag = Finder.ToString(values[7]);
            ToolNameVoiceKey = Finder.ToString(values[8]);
            ToolName = Finder.ToString(values[9]);
            VoiceKey = Finder.ToString(values[10]);
            VoiceContent = Finder.ToString(values[11]);
            MissionVoiceKeyBoy = Finder.ToString(values[12]);
            MissionVoiceKeyGirl = Finder.ToString(values[13]);
            MissionContent = Finder.ToString(values[14]);
            // Cell 15 is read as an int and shifts MissionFinishedType and the columns after it by
            // one relative to HlParkTool.
            IsVoiceCombine = Finder.ToInt(values[15]);
            MissionFinishedType = Finder.ToInt(values[16]);
            MissionProgressLength = Finder.ToInt(values[17]);
            // Cell 18 is the final cell; nothing beyond it is read.
            Ignore = Finder.ToInt(values[18]);
        }
    }
}
