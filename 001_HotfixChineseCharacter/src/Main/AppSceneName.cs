namespace Hotfix.ChineseCharacter.Main
{
    /// <summary>
    /// Scene names as the scenes report them (HotfixScene.SceneName, kept in
    /// AppCore.Facade.sceneName).
    /// </summary>
    public static class AppSceneName
    {
        /// <summary>
        /// The history story scene (History/HistoryStoryScene.cs).
        /// </summary>
        public const string HistoryStory = "HistoryStory";
    }
}
