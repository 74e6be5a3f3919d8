namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// Values sent as the "select" field of the level-restriction event
    /// (SharjahEventProxy.SendLevelRestrictions): the button the user pressed on the learned-limit
    /// window.
    /// </summary>
    public static class SharjahDataSend
    {
        public const string 去设置 = "去设置";
        public const string 关闭 = "关闭";
    }
}
