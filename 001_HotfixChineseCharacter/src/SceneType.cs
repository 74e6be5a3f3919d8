/*
 * Lists the game scenes, and gives each one a Chinese display name through DescriptionAttribute
 * from System.ComponentModel. Null is -1, so MagicPotion_ocean starts at 0 and UnderSeaFish ends
 * at 13.
 */
using System.ComponentModel;
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Null sits below zero, so it never matches a real scene value.
    /// </summary>
    public enum SceneType
    {
        /// <summary>
        /// No test scene chosen yet; below the saved values.
        /// </summary>
        Null = -1,
        [Description("打怪_海底")]
        MagicPotion_ocean,//0
        [Description("打怪_草地")]
        MagicPotion_grass,
        [Description("打怪_点心世界")]
        MagicPotion_dessert,
        [Description("找兔子_玩具城")]
        FindRabbit_toy,
        [Description("找兔子_甜品世界")]
        FindRabbit_dessert,
        [Description("找兔子_魔法花园")]
        FindRabbit_park,
        [Description("打地精")]
        CatchGoblin,
        [Description("烤串")]
        Skewers,//烤串
        [Description("钓鱼")]
        CatchFish,//钓鱼
        [Description("冰淇淋")]
        IceCreamMechine,// 冰淇淋
        [Description("开车_微观赛道")]
        DrivingCar_small,
        [Description("开车_烟花赛道")]
        DrivingCar_firework,
        [Description("开车_沙漠赛道")]
        DrivingCar_dessert,
        [Description("海底抓鱼")]
        UnderSeaFish,//海底抓鱼
    }
}
