/*
 * Names the sixteen prefab paths of the hsmapmangu.seg folder, each as a constant and again in
 * prefab.all. Code that needs one scene uses a constant, and code that walks every scene uses the
 * array. Every constant name is its file name with the dot turned into an underscore, so
 * "mangu_sea.prefab" becomes mangu_sea_prefab.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    public static class hsmapmangu_seg
    {
        public static class prefab
        {
            /// <summary>
            /// Numeric suffixes such as the 2 in cave2 are part of the file name and carry over
            /// unchanged into the constant name.
            /// </summary>
            public const string mangu_cave2_prefab = "hsmapmangu.seg/prefab/mangu_cave2.prefab";

            public const string mangu_cave3_prefab = "hsmapmangu.seg/prefab/mangu_cave3.prefab";

            public const string mangu_chaosbg_prefab = "hsmapmangu.seg/prefab/mangu_chaosbg.prefab";

            public const string mangu_forest1_prefab = "hsmapmangu.seg/prefab/mangu_forest1.prefab";

            public const string mangu_forest2_prefab = "hsmapmangu.seg/prefab/mangu_forest2.prefab";

            public const string mangu_forest3_prefab = "hsmapmangu.seg/prefab/mangu_forest3.prefab";

            public const string mangu_fourpole_prefab = "hsmapmangu.seg/prefab/mangu_fourpole.prefab";

            public const string mangu_house1_prefab = "hsmapmangu.seg/prefab/mangu_house1.prefab";

            public const string mangu_house2_prefab = "hsmapmangu.seg/prefab/mangu_house2.prefab";

            public const string mangu_nvwasky_prefab = "hsmapmangu.seg/prefab/mangu_nvwasky.prefab";

            public const string mangu_openheaven_prefab = "hsmapmangu.seg/prefab/mangu_openheaven.prefab";

            public const string mangu_sea_prefab = "hsmapmangu.seg/prefab/mangu_sea.prefab";

            public const string mangu_space1_prefab = "hsmapmangu.seg/prefab/mangu_space1.prefab";

            public const string mangu_space2_prefab = "hsmapmangu.seg/prefab/mangu_space2.prefab";

            public const string mangu_space3_prefab = "hsmapmangu.seg/prefab/mangu_space3.prefab";

            public const string mangu_toallthings_prefab = "hsmapmangu.seg/prefab/mangu_toallthings.prefab";

            /// <summary>
            /// Holds the sixteen strings in the same ascending order as the constants. Names are
            /// compared character by character, so "mangu_forest3" comes before "mangu_fourpole":
            /// both start with "fo", and 'r' sorts before 'u'. Adding a prefab means adding both a
            /// constant and an entry here. An entry inserted in sorted position shifts the index of
            /// every later entry.
            /// </summary>
            public static readonly string[] all = new string[] {
                "hsmapmangu.seg/prefab/mangu_cave2.prefab",
                "hsmapmangu.seg/prefab/mangu_cave3.prefab",
                "hsmapmangu.seg/prefab/mangu_chaosbg.prefab",
                "hsmapmangu.seg/prefab/mangu_forest1.prefab",
                "hsmapmangu.seg/prefab/mangu_forest2.prefab",
                "hsmapmangu.seg/prefab/mangu_forest3.prefab",
                "hsmapmangu.seg/prefab/mangu_fourpole.prefab",
                "hsmapmangu.seg/prefab/mangu_house1.prefab",
                "hsmapmangu.seg/prefab/mangu_house2.prefab",
                "hsmapmangu.seg/prefab/mangu_nvwasky.prefab",
                "hsmapmangu.seg/prefab/mangu_openheaven.prefab",
                "hsmapmangu.seg/prefab/mangu_sea.prefab",
                "hsmapmangu.seg/prefab/mangu_space1.prefab",
                "hsmapmangu.seg/prefab/mangu_space2.prefab",
                "hsmapmangu.seg/prefab/mangu_space3.prefab",
                "hsmapmangu.seg/prefab/mangu_toallthings.prefab"
            };
        }

    }
}
