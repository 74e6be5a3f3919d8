/*
 * Seven sprite activity options, with 挑战塔 as the zero default.
 */
namespace Hotfix.ChineseCharacter
{
    public enum SpriteOptionType
    {
        挑战塔,
        精灵之家,
        公园,
        超市,
        衣柜,
        端午节,
        游泳比赛
    }
}
