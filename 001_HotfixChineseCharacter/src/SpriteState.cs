/*
 * Sprite poses: default, or sitting with or without a progress bar.
 */
namespace Hotfix.ChineseCharacter
{
    public enum SpriteState
    {
        默认,//0
        坐着无进度条,
        坐着进度条,
    }
}
