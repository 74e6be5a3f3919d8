/*
 * Lists ten word-card props, from 字卡道具_菠萝 at zero to the skewers.
 */
namespace Hotfix.ChineseCharacter
{
    public enum SceneToolType
    {
        字卡道具_菠萝,
        字卡道具_哈密瓜,
        字卡道具_鱼,
        字卡道具_芝士,
        字卡道具_虾,
        字卡道具_玉米串,
        字卡道具_牛肉串,
        字卡道具_土豆串,
        字卡道具_鸡翅串,
        字卡道具_香肠串,
    }
}
