/*
 * None comes last at 4, so default(Direction) is Up, not None.
 */
namespace Hotfix.ChineseCharacter.OpenGift
{
    public enum Direction
    {
        Up,
        Down,
        Left,
        Right,
        None,
    }
}
