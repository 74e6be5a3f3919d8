using System.Dynamic;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 厨房冰箱食材类型
    /// </summary>
    public enum FridgeFoodType
    {
        /// <summary>
        /// 30311
        /// </summary>
        厨房_冰箱_面粉 = 0,

        /// <summary>
        /// 30317
        /// </summary>
        厨房_冰箱_哈密瓜 = 1,

        /// <summary>
        /// 30318
        /// </summary>
        厨房_冰箱_牛奶 = 2,

        /// <summary>
        /// 30319
        /// </summary>
        厨房_冰箱_虾 = 3,

        /// <summary>
        /// 30320
        /// </summary>
        厨房_冰箱_彩色菠萝 = 4,

        /// <summary>
        /// 30321
        /// </summary>
        厨房_冰箱_芝士 = 5,

        /// <summary>
        /// 30322
        /// </summary>
        厨房_冰箱_火鸡 = 6,

        /// <summary>
        /// 30323
        /// </summary>
        厨房_冰箱_牛肉 = 7,

        /// <summary>
        /// 30324
        /// </summary>
        厨房_冰箱_土豆 = 8,

        /// <summary>
        /// 30325
        /// </summary>
        厨房_冰箱_苹果 = 9,

        /// <summary>
        /// 30326
        /// </summary>
        厨房_冰箱_草莓 = 10,

        /// <summary>
        /// 30327
        /// </summary>
        厨房_冰箱_蓝莓 = 11,

        /// <summary>
        /// 30328
        /// </summary>
        厨房_冰箱_蛋 = 12,

        /// <summary>
        /// 30329
        /// </summary>
        厨房_冰箱_西瓜 = 13,

        /// <summary>
        /// 30330
        /// </summary>
        厨房_冰箱_西红柿 = 14,

        

        /// <summary>
        /// 30382
        /// </summary>
        厨房_冰箱_辣椒 = 15,

        /// <summary>
        /// 30383
        /// </summary>
        厨房_冰箱_黄油 = 16,

        /// <summary>
        /// 30384
        /// </summary>
        厨房_冰箱_鱼 = 17,

        /// <summary>
        /// 30385
        /// </summary>
        厨房_树_蘑菇 = 18,
        
        
        //端午礼品
        厨房_冰箱_端午限定_牛肉粽子 = 19,
        
        /// <summary>
        /// Limited fridge items are 19 to 22. The number in each summary is separate from the enum
        /// value.
        /// </summary>
        厨房_冰箱_端午限定_辣椒粽子 = 20,
        
       厨房_冰箱_端午限定_豆沙粽子 = 21,
       
       厨房_冰箱_端午限定_冰淇淋粽子 = 22,
       
        /// <summary>
        /// 空 is 100, well past the items, so the items can grow without reaching it.
        /// </summary>
        空=100
    }
}
