namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// Bundle roots the history levels build their asset paths from: the story segment's animator
    /// folder and the per-character segments ("hscharacter" plus the name, ".seg").
    /// </summary>
    public static class HistoryRes
    {
        public const string AnimatorPath = "historystory.seg/animator";
        public const string AB_HsCharacterWangXiMeng = "hscharacterwangximeng.seg";
    }
}
