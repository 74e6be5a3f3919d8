namespace Hotfix.ChineseCharacter.WordTable
{
    /// <summary>
    /// Assets the word table scene waits for before it counts as loaded; each path is also the
    /// argument of the load-finish notice sent for it.
    /// </summary>
    public static class WBResPath
    {
        public const string WtBackButton = BackButtonWidget.AB;
        public const string WtHadLearnSprite = "_segment/ui/字表/已学习底板.png";
        public const string WtWrongWordSprite = "_segment/ui/字表/错字底板.png";
        public const string WtSkipWordSprite = "_segment/ui/字表/跳过底板.png";
    }
}
