/*
 * Names the nineteen prefab paths and two material paths of the hsmapzhuizhu.seg folder. The
 * prefab class has constants for each scene plus an `all` array of the same strings. The
 * material/melt class does the same for the two .mat files. The arrays repeat the literals instead
 * of referring to the constants, so the two views stay in step only if both are edited together.
 * Nothing here holds state or needs a call order.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// The class name is the folder's first path segment with ".seg" written as "_seg"; paths with
    /// another first segment belong in other classes of this namespace.
    /// </summary>
    public static class hsmapzhuizhu_seg
    {
        public static class prefab
        {
            public const string zhuizhu_cave_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_cave.prefab";

            public const string zhuizhu_desert_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_desert.prefab";

            public const string zhuizhu_field_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_field.prefab";

            public const string zhuizhu_forest_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_forest.prefab";

            public const string zhuizhu_gobi_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_gobi.prefab";

            public const string zhuizhu_hill_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_hill.prefab";

            public const string zhuizhu_movehill_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_movehill.prefab";

            public const string zhuizhu_peachforest_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_peachforest.prefab";

            public const string zhuizhu_peachstream_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_peachstream.prefab";

            public const string zhuizhu_riverside_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_riverside.prefab";

            public const string zhuizhu_sea_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_sea.prefab";

            public const string zhuizhu_sky_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_sky.prefab";

            public const string zhuizhu_snow1_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_snow1.prefab";

            public const string zhuizhu_snow2_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_snow2.prefab";

            public const string zhuizhu_space_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_space.prefab";

            public const string zhuizhu_street1_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_street1.prefab";

            public const string zhuizhu_street2_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_street2.prefab";

            public const string zhuizhu_streetchunqiu_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_streetchunqiu.prefab";

            public const string zhuizhu_yard_prefab = "hsmapzhuizhu.seg/prefab/zhuizhu_yard.prefab";

            /// <summary>
            /// Holds the nineteen prefab strings in the same ascending order as the constants.
            /// "zhuizhu_peachforest" precedes "zhuizhu_peachstream" because 'f' sorts before 's'.
            /// "zhuizhu_street2" precedes "zhuizhu_streetchunqiu" because '2' sorts before 'c'.
            /// Adding a scene needs both a constant and an entry here, and inserting an entry in
            /// order shifts every later index.
            /// </summary>
            public static readonly string[] all = new string[] {
                "hsmapzhuizhu.seg/prefab/zhuizhu_cave.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_desert.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_field.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_forest.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_gobi.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_hill.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_movehill.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_peachforest.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_peachstream.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_riverside.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_sea.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_sky.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_snow1.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_snow2.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_space.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_street1.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_street2.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_streetchunqiu.prefab",
                "hsmapzhuizhu.seg/prefab/zhuizhu_yard.prefab"
            };
        }

        /// <summary>
        /// material holds no paths of its own and no `all` array, so walking every material means
        /// going through each nested class such as melt.
        /// </summary>
        public static class material
        {

            /// <summary>
            /// Covers the material/melt subfolder and its .mat files, each as a constant and again
            /// in this class's `all`.
            /// </summary>
            public static class melt
            {
                /// <summary>
                /// The .mat file names are not in Latin letters, so these identifiers do not copy
                /// them the way the prefab constants copy theirs, and they start with an
                /// underscore; look these assets up by the path string rather than by the
                /// identifier.
                /// </summary>
                public const string _xiao_ya_bi_rong_hua_mat = "hsmapzhuizhu.seg/material/melt/小崖壁融化.mat";

                public const string _xue_di_rong_hua_mat = "hsmapzhuizhu.seg/material/melt/雪地融化.mat";

                /// <summary>
                /// Holds the same two strings in the same order as the two constants above; an edit
                /// to either path must be made in both places.
                /// </summary>
                public static readonly string[] all = new string[] {
                    "hsmapzhuizhu.seg/material/melt/小崖壁融化.mat",
                    "hsmapzhuizhu.seg/material/melt/雪地融化.mat"
                };
            }
        }
    }
}
