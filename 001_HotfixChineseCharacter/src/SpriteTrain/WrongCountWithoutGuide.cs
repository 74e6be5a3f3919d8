namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// Wrong answers counted from 1 (SpriteTrainBaseSceneMediator._currentWrongCount) that only
    /// play an error line; compared as ints.
    /// </summary>
    public enum WrongCountWithoutGuide
    {
        FIRST = 1,
        SECOND = 2,
    }
}
