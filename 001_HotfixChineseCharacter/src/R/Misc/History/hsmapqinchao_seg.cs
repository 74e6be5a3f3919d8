/*
 * Names the six prefab paths of the hsmapqinchao.seg folder, each as a constant and again in
 * prefab.all. Constant names copy the file name with the dot turned into an underscore.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    public static class hsmapqinchao_seg
    {
        public static class prefab
        {
            public const string qinchao_barrackscamp_prefab = "hsmapqinchao.seg/prefab/qinchao_barrackscamp.prefab";

            public const string qinchao_dam_prefab = "hsmapqinchao.seg/prefab/qinchao_dam.prefab";

            public const string qinchao_forest_prefab = "hsmapqinchao.seg/prefab/qinchao_forest.prefab";

            public const string qinchao_palace_prefab = "hsmapqinchao.seg/prefab/qinchao_palace.prefab";

            /// <summary>
            /// Sorts after qinchao_palace because in "qinchao_palace.prefab" the '.' comes before
            /// the 'b' of "palacebg", and '.' sorts lower.
            /// </summary>
            public const string qinchao_palacebg_prefab = "hsmapqinchao.seg/prefab/qinchao_palacebg.prefab";

            public const string qinchao_track_prefab = "hsmapqinchao.seg/prefab/qinchao_track.prefab";

            /// <summary>
            /// Holds the six strings in the same order as the constants; the literals are repeated,
            /// so an edit to one needs the same edit to the other.
            /// </summary>
            public static readonly string[] all = new string[] {
                "hsmapqinchao.seg/prefab/qinchao_barrackscamp.prefab",
                "hsmapqinchao.seg/prefab/qinchao_dam.prefab",
                "hsmapqinchao.seg/prefab/qinchao_forest.prefab",
                "hsmapqinchao.seg/prefab/qinchao_palace.prefab",
                "hsmapqinchao.seg/prefab/qinchao_palacebg.prefab",
                "hsmapqinchao.seg/prefab/qinchao_track.prefab"
            };
        }

    }
}
