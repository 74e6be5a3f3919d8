namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Checkpoint progress stages; Null is last, at 7, not zero.
    /// </summary>
    public enum StoryCheckpointProgressType
    {
        新字学习,
        听音辨字,
        看字辨音,
        听音组词,
        精灵战斗,
        剧情动画,
        巩固练习,
        Null,
    }
}
