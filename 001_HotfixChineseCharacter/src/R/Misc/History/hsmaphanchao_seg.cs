/*
 * Names the three prefab paths of the hsmaphanchao.seg folder as constants and repeats them in
 * prefab.all, so callers can also loop over the whole set.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    public static class hsmaphanchao_seg
    {
        public static class prefab
        {
            public const string hanchao_barracks_prefab = "hsmaphanchao.seg/prefab/hanchao_barracks.prefab";

            public const string hanchao_collapsinghouses_prefab = "hsmaphanchao.seg/prefab/hanchao_collapsinghouses.prefab";

            public const string hanchao_desertvillage_prefab = "hsmaphanchao.seg/prefab/hanchao_desertvillage.prefab";

            /// <summary>
            /// Holds the same three strings in the same order as the constants, so an edit to one
            /// needs the same edit to the other.
            /// </summary>
            public static readonly string[] all = new string[] {
                "hsmaphanchao.seg/prefab/hanchao_barracks.prefab",
                "hsmaphanchao.seg/prefab/hanchao_collapsinghouses.prefab",
                "hsmaphanchao.seg/prefab/hanchao_desertvillage.prefab"
            };
        }

    }
}
