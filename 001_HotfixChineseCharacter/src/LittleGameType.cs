namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 家园小游戏的类型, kept in LittleGameSceneData; the code names no member, so the saved
    /// numbers pass through as they are.
    /// </summary>
    public enum LittleGameType
    {
    }
}
