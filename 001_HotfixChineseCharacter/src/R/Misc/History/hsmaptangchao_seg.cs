/*
 * Names the nine prefab paths of the hsmaptangchao.seg folder, each as a constant and again in
 * prefab.all. A caller needing one scene takes its constant, and a caller walking the set takes
 * the array. Constant names copy the file name with the dot turned into an underscore.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    public static class hsmaptangchao_seg
    {
        public static class prefab
        {
            public const string tangchao_deck_prefab = "hsmaptangchao.seg/prefab/tangchao_deck.prefab";

            public const string tangchao_desert_prefab = "hsmaptangchao.seg/prefab/tangchao_desert.prefab";

            /// <summary>
            /// The numeric suffix stays in the name, so "tangchao_indoor1.prefab" becomes
            /// tangchao_indoor1_prefab and indoor2 follows it in sort order.
            /// </summary>
            public const string tangchao_indoor1_prefab = "hsmaptangchao.seg/prefab/tangchao_indoor1.prefab";

            public const string tangchao_indoor2_prefab = "hsmaptangchao.seg/prefab/tangchao_indoor2.prefab";

            public const string tangchao_night_prefab = "hsmaptangchao.seg/prefab/tangchao_night.prefab";

            public const string tangchao_oasis_prefab = "hsmaptangchao.seg/prefab/tangchao_oasis.prefab";

            public const string tangchao_palacebg_prefab = "hsmaptangchao.seg/prefab/tangchao_palacebg.prefab";

            public const string tangchao_stairs_prefab = "hsmaptangchao.seg/prefab/tangchao_stairs.prefab";

            public const string tangchao_yard_prefab = "hsmaptangchao.seg/prefab/tangchao_yard.prefab";

            /// <summary>
            /// Holds the nine strings in the same ascending order as the constants. The literals
            /// are repeated rather than referenced, so a renamed or added prefab needs the same
            /// edit in both places, and an inserted entry shifts later indices.
            /// </summary>
            public static readonly string[] all = new string[] {
                "hsmaptangchao.seg/prefab/tangchao_deck.prefab",
                "hsmaptangchao.seg/prefab/tangchao_desert.prefab",
                "hsmaptangchao.seg/prefab/tangchao_indoor1.prefab",
                "hsmaptangchao.seg/prefab/tangchao_indoor2.prefab",
                "hsmaptangchao.seg/prefab/tangchao_night.prefab",
                "hsmaptangchao.seg/prefab/tangchao_oasis.prefab",
                "hsmaptangchao.seg/prefab/tangchao_palacebg.prefab",
                "hsmaptangchao.seg/prefab/tangchao_stairs.prefab",
                "hsmaptangchao.seg/prefab/tangchao_yard.prefab"
            };
        }

    }
}
