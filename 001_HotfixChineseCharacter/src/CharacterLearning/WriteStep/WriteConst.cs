/*
 * Item, flavour, food, fish and fixed-item kinds for the write step, plus animation states for a
 * drink sprite and an ice cream sprite. Every enum here is implicitly numbered from 0 in
 * declaration order, so inserting a member renumbers every member after it.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// 21 items, 奶油 = 0 through 苹果 = 20; 汽水1 and 汽水2 are 8 and 9.
    /// </summary>
    public enum ItemType
    {
        奶油,
        奶粉,
        奶酪,
        巧克力,
        果冻,
        棉花糖,
        棒棒糖,
        橙子,
        汽水1,
        汽水2,
        玩具熊,
        玩具车,
        糖果,
        皮球,
        纸巾,
        西瓜,
        酸奶,
        风车,
        饼干,
        香蕉,
        苹果
    }
    
    public enum FlavorType
    {
        Type1,
        Type2,
        Type3
    }

    public enum EatFoodItemType
    {
        水果,
        辣椒,
        泡泡糖,
        汽水,
        冰淇淋,
        鱼骨头,
        鱼,
    }
    
    /// <summary>
    /// Drink, Drink1 and Drink2 are 5, 6 and 7, and DrinkIdle is 9.
    /// </summary>
    public enum DrinkSpriteAnimType
    {
         FlyIdle,                // 飞行，待机
         Speak,                  // 说话
         Fly,                    // 飞
         DrinkShow,              // 喝饱嘴边展示
         Thirst,                 // 口渴
         Drink, Drink1, Drink2,  // 喝
         WriteFeedBack,          // 写字反馈
         DrinkIdle               // 喝完的待机
    }

    /// <summary>
    /// Happy1 and Happy2 are 3 and 4, and Shiver is last at 6.
    /// </summary>
    public enum IceCreamSpriteAnimType
    {
        Idle,                       // 待机
        Speak,                      // 说话
        Eat,                        // 吃
        Happy1, Happy2,             // 喜悦
        Freeze, Shiver              // 冻得微微抖
    }

    public enum FishType
    {
        鱼,
        海螺,
        乌贼,
        螃蟹,
    }

    
    /// <summary>
    /// Three embroider enums of four items each, every one numbered 0 to 3.
    /// </summary>
    public enum EmbroiderFixedItemType1
    {
        甜甜圈,
        笑脸太阳,
        公主裙,
        小火箭
    }

    public enum EmbroiderFixedItemType2
    {
        坐月亮的兔子,
        抱着爱心的小熊,
        玩具车2,
        机器人2
    }

    public enum EmbroiderFixedItemType3
    {
        小精灵花园,
        小动物野餐,
        宇航员,
        游乐园
    }
    
    public enum MagicLiquidFixedItemType
    {
        恐龙玩偶,
        披风小超人玩偶,
        炫酷摩托车,
        蝴蝶,
        水晶头冠,
        橡皮鸭,
        爆米花,
        多彩气球
    }
}
