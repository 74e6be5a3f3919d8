/*
 * Names the ten prefab paths of the hsmapxinshiqi.seg folder, each as a constant and again in
 * prefab.all. Constant names copy the file name with its dot turned into an underscore, so
 * "xinshiqi_field.prefab" becomes xinshiqi_field_prefab. Nothing here holds state or needs a call
 * order.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    public static class hsmapxinshiqi_seg
    {
        public static class prefab
        {
            public const string xinshiqi_field_prefab = "hsmapxinshiqi.seg/prefab/xinshiqi_field.prefab";

            public const string xinshiqi_forest1_prefab = "hsmapxinshiqi.seg/prefab/xinshiqi_forest1.prefab";

            public const string xinshiqi_forest2_prefab = "hsmapxinshiqi.seg/prefab/xinshiqi_forest2.prefab";

            public const string xinshiqi_fruitforest_prefab = "hsmapxinshiqi.seg/prefab/xinshiqi_fruitforest.prefab";

            public const string xinshiqi_giant_prefab = "hsmapxinshiqi.seg/prefab/xinshiqi_giant.prefab";

            /// <summary>
            /// Numeric suffixes stay in the constant name exactly as in the file name, as with
            /// gobi2 here and village1 to village3 below.
            /// </summary>
            public const string xinshiqi_gobi2_prefab = "hsmapxinshiqi.seg/prefab/xinshiqi_gobi2.prefab";

            public const string xinshiqi_riverside_prefab = "hsmapxinshiqi.seg/prefab/xinshiqi_riverside.prefab";

            public const string xinshiqi_village1_prefab = "hsmapxinshiqi.seg/prefab/xinshiqi_village1.prefab";

            public const string xinshiqi_village2_prefab = "hsmapxinshiqi.seg/prefab/xinshiqi_village2.prefab";

            public const string xinshiqi_village3_prefab = "hsmapxinshiqi.seg/prefab/xinshiqi_village3.prefab";

            /// <summary>
            /// Holds the ten strings in the same ascending order as the constants.
            /// "xinshiqi_forest2" comes before "xinshiqi_fruitforest" because 'o' sorts before 'r'.
            /// Adding a prefab needs both a constant and an entry here, and an entry inserted in
            /// order shifts the index of every later one.
            /// </summary>
            public static readonly string[] all = new string[] {
                "hsmapxinshiqi.seg/prefab/xinshiqi_field.prefab",
                "hsmapxinshiqi.seg/prefab/xinshiqi_forest1.prefab",
                "hsmapxinshiqi.seg/prefab/xinshiqi_forest2.prefab",
                "hsmapxinshiqi.seg/prefab/xinshiqi_fruitforest.prefab",
                "hsmapxinshiqi.seg/prefab/xinshiqi_giant.prefab",
                "hsmapxinshiqi.seg/prefab/xinshiqi_gobi2.prefab",
                "hsmapxinshiqi.seg/prefab/xinshiqi_riverside.prefab",
                "hsmapxinshiqi.seg/prefab/xinshiqi_village1.prefab",
                "hsmapxinshiqi.seg/prefab/xinshiqi_village2.prefab",
                "hsmapxinshiqi.seg/prefab/xinshiqi_village3.prefab"
            };
        }

    }
}
