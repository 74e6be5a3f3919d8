/*
 * Corner, edge and centre positions an item can snap to, with values counting up from zero in
 * declaration order.
 */
namespace Hotfix.ChineseCharacter
{
    public enum AdsorbType
    {
        LeftTop,
        LeftDown,
        RightTop,
        RightDown,
        LeftCenter,
        RightCenter,
        CenterTop,
        CenterDown,

        // 双少年游戏中使用的吸附枚举
        TopLeft, // 左上
        TopRight, // 右上
        DownLeft, // 左下
        DownRight, // 右下
    }
}
