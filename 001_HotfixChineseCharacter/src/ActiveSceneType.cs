/*
 * Names the scenes the app can be active in, numbered implicitly from zero in the order they are
 * declared.
 */
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 场景
    /// </summary>
    public enum ActiveSceneType
    {
        开场动画,
        学习阶段,
        家长指南,
        家长中心,
        汉字复习,
        课外拓展,
        识字表,
        大地图,
        新字教学,
        新字巩固,
        测试,
        boss,
        精灵之家,
        挑战塔,
        糖果店,
        蛋糕店,
        精灵岛主场景,

        客服中心,

        公园,
        超市,
        词句应用,
    }
}
