namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// The wrong answer (counted from 1, after WrongCountWithoutGuide) from which a click guide
    /// also points at the right answer; compared as an int.
    /// </summary>
    public enum WrongCountWithGuide
    {
        THIRD = 3,
    }
}
