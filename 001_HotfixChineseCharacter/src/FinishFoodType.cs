/*
 * Finished dish ids in three explicit bands: ordinary dishes from 0 to 34, failed and special
 * foods from 100, and holiday dumplings from 108.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 厨房制作完成的食物枚举类型
    /// </summary>
    public enum FinishFoodType
    {
        //普通
        串串 = 0,
        冰糖草莓 = 1,
        哈密瓜棒冰 = 2,
        炒虾仁 = 3,
        哈密瓜奶油蛋糕 = 4,
        奶香丸子汤 = 5,
        好多鱼 = 6,
        小蛋糕 = 7,
        彩色菠萝派 = 8,
        水果沙拉 = 9,
        汉堡 = 10,
        油焖大虾 = 11,
        炖苹果 = 12,
        烤辣椒 = 13,
        烤鸡 = 14,
        煎蛋 = 15,
        牛奶布丁 = 16,
        牛排 = 17,
        糖拌西红柿 = 18,
        芝士牛肉饼 = 19,
        芝士虾 = 20,
        苹果派 = 21,
        草莓蛋糕 = 22,
        蘑古力 = 23,
        蓝莓饼干 = 24,
        薯片 = 25,
        蛋挞 = 26,
        西瓜果冻 =27,
        西红柿炒蛋 =28,
        豪华水果沙拉 = 29,
        麻辣烫 = 30,
        肉肉大乱炖 = 31,
        蔬菜大杂烩 = 32,
        大乱炖 = 33,
        大杂烩 =34,
        //特殊
        糊掉的食物 = 100,
        /// <summary>
        /// Special foods follow 糊掉的食物 at 100 and run from 101 to 107, so this band stays contiguous
        /// with the holiday dumplings that start at 108.
        /// </summary>
        特殊食物_山楂棒 = 101,
        特殊食物_鳕鱼肠 =102,
        特殊食物_薯条 =103,
        特殊食物_刨冰 =104,
        特殊食物_洋葱圈 =105,
        特殊食物_小馒头 =106,
        特殊食物_糖葫芦 =107,
        //端午限定
        牛肉粽子 = 108,
        辣椒粽子 = 109,
        豆沙粽子 = 110,
        冰淇淋粽子 = 111,
        粽子拼盘 = 112,

    }
}
