/*
 * Names the six prefab paths of the hsmapzhanguobaijia.seg folder, each as a constant and again in
 * prefab.all. Constant names copy the file name with the dot turned into an underscore. Code
 * needing one scene uses a constant, and code walking the folder uses the array.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    public static class hsmapzhanguobaijia_seg
    {
        public static class prefab
        {
            public const string zhanguobaijia_invalley_prefab = "hsmapzhanguobaijia.seg/prefab/zhanguobaijia_invalley.prefab";

            public const string zhanguobaijia_mengzihome_prefab = "hsmapzhanguobaijia.seg/prefab/zhanguobaijia_mengzihome.prefab";

            public const string zhanguobaijia_mews_prefab = "hsmapzhanguobaijia.seg/prefab/zhanguobaijia_mews.prefab";

            public const string zhanguobaijia_outcity_prefab = "hsmapzhanguobaijia.seg/prefab/zhanguobaijia_outcity.prefab";

            public const string zhanguobaijia_outvalley_prefab = "hsmapzhanguobaijia.seg/prefab/zhanguobaijia_outvalley.prefab";

            public const string zhanguobaijia_yard_prefab = "hsmapzhanguobaijia.seg/prefab/zhanguobaijia_yard.prefab";

            /// <summary>
            /// Holds the six strings in the same ascending order as the constants. The literals are
            /// repeated rather than referenced, so a renamed or added file needs matching edits
            /// here and above, and inserting in order shifts later indices.
            /// </summary>
            public static readonly string[] all = new string[] {
                "hsmapzhanguobaijia.seg/prefab/zhanguobaijia_invalley.prefab",
                "hsmapzhanguobaijia.seg/prefab/zhanguobaijia_mengzihome.prefab",
                "hsmapzhanguobaijia.seg/prefab/zhanguobaijia_mews.prefab",
                "hsmapzhanguobaijia.seg/prefab/zhanguobaijia_outcity.prefab",
                "hsmapzhanguobaijia.seg/prefab/zhanguobaijia_outvalley.prefab",
                "hsmapzhanguobaijia.seg/prefab/zhanguobaijia_yard.prefab"
            };
        }

    }
}
