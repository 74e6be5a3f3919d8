/*
 * Level, puzzle and square enums; Puzzle.None is 10, so a default Puzzle is One.
 */
namespace Hotfix.ChineseCharacter.OpenGift
{
    public enum Level
    {
        One, Two
    }
    public enum Puzzle
    {
        One, Two, Three, Four, Five, Six, Seven, Eight, Nine, Ten, None
    }
    public enum SequareTypes
    {
        FlowerSequare, ToastSequare, IceSequare, MilkSequare
    }
}
