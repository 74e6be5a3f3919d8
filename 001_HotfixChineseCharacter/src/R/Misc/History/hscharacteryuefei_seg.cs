/*
 * Collects the asset paths under hscharacteryuefei.seg as string constants and, for each folder,
 * an all array that lists them again. The shape follows the other two classes in this namespace,
 * with prefab holding an item subclass and audio holding sound and talkingvoice. The contents
 * differ, though: the prefab numbers, the six items and the clip lists belong to this class alone.
 * Callers read a constant to reach one file or an all array to walk a folder. The arrays are
 * created by the type initializer on first use and then shared, and nothing here loads or checks a
 * file.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// Only a container for the nested path classes. Its name tells this set apart from
    /// hscharacterxuanzang_seg and hscharacterxuxiake_seg, whose nested classes have the same
    /// names.
    /// </summary>
    public static class hscharacteryuefei_seg
    {
        /// <summary>
        /// Fifteen top-level prefab paths. The six item prefabs live in the nested item class and
        /// are not part of prefab.all.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Identifier rule: the file name with the dot replaced by an underscore, so
            /// yuefei0102.prefab gives yuefei0102_prefab. As consts, these values are compiled into
            /// callers, so changing a path requires rebuilding those callers.
            /// </summary>
            public const string yuefei0102_prefab = "hscharacteryuefei.seg/prefab/yuefei0102.prefab";

            public const string yuefei0103_prefab = "hscharacteryuefei.seg/prefab/yuefei0103.prefab";

            public const string yuefei0104_prefab = "hscharacteryuefei.seg/prefab/yuefei0104.prefab";

            public const string yuefei0202_prefab = "hscharacteryuefei.seg/prefab/yuefei0202.prefab";

            /// <summary>
            /// Here the second group runs 0202, 0204, 0205 with no 0203, unlike the other two
            /// classes. Shared code cannot assume the same suffixes exist in every set.
            /// </summary>
            public const string yuefei0204_prefab = "hscharacteryuefei.seg/prefab/yuefei0204.prefab";

            public const string yuefei0205_prefab = "hscharacteryuefei.seg/prefab/yuefei0205.prefab";

            public const string yuefei0302_prefab = "hscharacteryuefei.seg/prefab/yuefei0302.prefab";

            public const string yuefei0303_prefab = "hscharacteryuefei.seg/prefab/yuefei0303.prefab";

            public const string yuefei0304_prefab = "hscharacteryuefei.seg/prefab/yuefei0304.prefab";

            public const string yuefei0402_prefab = "hscharacteryuefei.seg/prefab/yuefei0402.prefab";

            public const string yuefei0403_prefab = "hscharacteryuefei.seg/prefab/yuefei0403.prefab";

            public const string yuefei0404_prefab = "hscharacteryuefei.seg/prefab/yuefei0404.prefab";

            public const string yuefei0502_prefab = "hscharacteryuefei.seg/prefab/yuefei0502.prefab";

            public const string yuefei0503_prefab = "hscharacteryuefei.seg/prefab/yuefei0503.prefab";

            /// <summary>
            /// The last group ends at 0504, whereas hscharacterxuanzang_seg and
            /// hscharacterxuxiake_seg end at 0505. A loop written for their names would miss this
            /// file and ask for one that is absent.
            /// </summary>
            public const string yuefei0504_prefab = "hscharacteryuefei.seg/prefab/yuefei0504.prefab";

            /// <summary>
            /// Fifteen literals in declaration order, separate from the constants above, so any
            /// change to a prefab has to be made in both places.
            /// </summary>
            public static readonly string[] all = { 
                "hscharacteryuefei.seg/prefab/yuefei0102.prefab",
                "hscharacteryuefei.seg/prefab/yuefei0103.prefab",
                "hscharacteryuefei.seg/prefab/yuefei0104.prefab",
                "hscharacteryuefei.seg/prefab/yuefei0202.prefab",
                "hscharacteryuefei.seg/prefab/yuefei0204.prefab",
                "hscharacteryuefei.seg/prefab/yuefei0205.prefab",
                "hscharacteryuefei.seg/prefab/yuefei0302.prefab",
                "hscharacteryuefei.seg/prefab/yuefei0303.prefab",
                "hscharacteryuefei.seg/prefab/yuefei0304.prefab",
                "hscharacteryuefei.seg/prefab/yuefei0402.prefab",
                "hscharacteryuefei.seg/prefab/yuefei0403.prefab",
                "hscharacteryuefei.seg/prefab/yuefei0404.prefab",
                "hscharacteryuefei.seg/prefab/yuefei0502.prefab",
                "hscharacteryuefei.seg/prefab/yuefei0503.prefab",
                "hscharacteryuefei.seg/prefab/yuefei0504.prefab"
            };

            /// <summary>
            /// Six item paths, the largest item set of the three classes in this namespace, with an
            /// all array of its own.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// All six item file names are non-ASCII, and the ASCII identifiers are not
                /// produced by the dot-to-underscore rule. The literal must match the stored name
                /// exactly, and renaming the identifier does not change the path.
                /// </summary>
                public const string _mu_qiang_prefab = "hscharacteryuefei.seg/prefab/item/木枪.prefab";

                public const string _mao_bi_prefab = "hscharacteryuefei.seg/prefab/item/毛笔.prefab";

                public const string _huo_qiu_che_prefab = "hscharacteryuefei.seg/prefab/item/火球车.prefab";

                public const string _huo_jian_prefab = "hscharacteryuefei.seg/prefab/item/火箭.prefab";

                public const string _dun_pai_prefab = "hscharacteryuefei.seg/prefab/item/盾牌.prefab";

                public const string _dao_cao_prefab = "hscharacteryuefei.seg/prefab/item/稻草.prefab";

                /// <summary>
                /// Six entries in the same order as the item constants.
                /// </summary>
                public static readonly string[] all = { 
                    "hscharacteryuefei.seg/prefab/item/木枪.prefab",
                    "hscharacteryuefei.seg/prefab/item/毛笔.prefab",
                    "hscharacteryuefei.seg/prefab/item/火球车.prefab",
                    "hscharacteryuefei.seg/prefab/item/火箭.prefab",
                    "hscharacteryuefei.seg/prefab/item/盾牌.prefab",
                    "hscharacteryuefei.seg/prefab/item/稻草.prefab"
                };
            }
        }

        /// <summary>
        /// Grouping class only. The full audio set here is sound.all (13) plus talkingvoice.all
        /// (22), 35 paths.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Thirteen paths whose file names are yf followed by nine digits, declared in
            /// ascending numeric order.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// yf0102001.ogg becomes yf0102001_ogg; only the dot needs replacing, as these
                /// names contain no hyphen.
                /// </summary>
                public const string yf0102001_ogg = "hscharacteryuefei.seg/audio/sound/yf0102001.ogg";

                public const string yf0102002_ogg = "hscharacteryuefei.seg/audio/sound/yf0102002.ogg";

                public const string yf0103001_ogg = "hscharacteryuefei.seg/audio/sound/yf0103001.ogg";

                public const string yf0204001_ogg = "hscharacteryuefei.seg/audio/sound/yf0204001.ogg";

                public const string yf0302001_ogg = "hscharacteryuefei.seg/audio/sound/yf0302001.ogg";

                public const string yf0303001_ogg = "hscharacteryuefei.seg/audio/sound/yf0303001.ogg";

                public const string yf0303002_ogg = "hscharacteryuefei.seg/audio/sound/yf0303002.ogg";

                public const string yf0304001_ogg = "hscharacteryuefei.seg/audio/sound/yf0304001.ogg";

                public const string yf0402001_ogg = "hscharacteryuefei.seg/audio/sound/yf0402001.ogg";

                public const string yf0403001_ogg = "hscharacteryuefei.seg/audio/sound/yf0403001.ogg";

                public const string yf0403002_ogg = "hscharacteryuefei.seg/audio/sound/yf0403002.ogg";

                public const string yf0404001_ogg = "hscharacteryuefei.seg/audio/sound/yf0404001.ogg";

                /// <summary>
                /// The last three digits count up from 001 within each four-digit group: 0102, 0303
                /// and 0403 have 001 and 002, and the others have only 001. Names cannot be guessed
                /// from a pattern.
                /// </summary>
                public const string yf0505001_ogg = "hscharacteryuefei.seg/audio/sound/yf0505001.ogg";

                /// <summary>
                /// Thirteen entries mirroring the constants in order.
                /// </summary>
                public static readonly string[] all = { 
                    "hscharacteryuefei.seg/audio/sound/yf0102001.ogg",
                    "hscharacteryuefei.seg/audio/sound/yf0102002.ogg",
                    "hscharacteryuefei.seg/audio/sound/yf0103001.ogg",
                    "hscharacteryuefei.seg/audio/sound/yf0204001.ogg",
                    "hscharacteryuefei.seg/audio/sound/yf0302001.ogg",
                    "hscharacteryuefei.seg/audio/sound/yf0303001.ogg",
                    "hscharacteryuefei.seg/audio/sound/yf0303002.ogg",
                    "hscharacteryuefei.seg/audio/sound/yf0304001.ogg",
                    "hscharacteryuefei.seg/audio/sound/yf0402001.ogg",
                    "hscharacteryuefei.seg/audio/sound/yf0403001.ogg",
                    "hscharacteryuefei.seg/audio/sound/yf0403002.ogg",
                    "hscharacteryuefei.seg/audio/sound/yf0404001.ogg",
                    "hscharacteryuefei.seg/audio/sound/yf0505001.ogg"
                };
            }

            /// <summary>
            /// Twenty-two clip paths. Each hyphen and the dot in the file name become underscores
            /// in the identifier.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// The eight db entries precede the fourteen xdd entries, each group sorted by its
                /// numbers, and the all list keeps that order.
                /// </summary>
                public const string db211_2_02_ogg = "hscharacteryuefei.seg/audio/talkingvoice/db211-2-02.ogg";

                public const string db212_2_02_ogg = "hscharacteryuefei.seg/audio/talkingvoice/db212-2-02.ogg";

                public const string db213_2_02_ogg = "hscharacteryuefei.seg/audio/talkingvoice/db213-2-02.ogg";

                public const string db213_4_02_ogg = "hscharacteryuefei.seg/audio/talkingvoice/db213-4-02.ogg";

                public const string db215_2_02_ogg = "hscharacteryuefei.seg/audio/talkingvoice/db215-2-02.ogg";

                public const string db215_3_01_ogg = "hscharacteryuefei.seg/audio/talkingvoice/db215-3-01.ogg";

                /// <summary>
                /// db215-3 has 01 and 03, while xdd215-3 has only 02. Entries are not paired one to
                /// one, so code must not derive a db name from an xdd name or the reverse.
                /// </summary>
                public const string db215_3_03_ogg = "hscharacteryuefei.seg/audio/talkingvoice/db215-3-03.ogg";

                public const string db215_4_01_ogg = "hscharacteryuefei.seg/audio/talkingvoice/db215-4-01.ogg";

                public const string xdd211_1_01_ogg = "hscharacteryuefei.seg/audio/talkingvoice/xdd211-1-01.ogg";

                public const string xdd211_2_01_ogg = "hscharacteryuefei.seg/audio/talkingvoice/xdd211-2-01.ogg";

                public const string xdd211_2_03_ogg = "hscharacteryuefei.seg/audio/talkingvoice/xdd211-2-03.ogg";

                public const string xdd212_1_01_ogg = "hscharacteryuefei.seg/audio/talkingvoice/xdd212-1-01.ogg";

                public const string xdd212_2_01_ogg = "hscharacteryuefei.seg/audio/talkingvoice/xdd212-2-01.ogg";

                public const string xdd213_1_01_ogg = "hscharacteryuefei.seg/audio/talkingvoice/xdd213-1-01.ogg";

                public const string xdd213_2_01_ogg = "hscharacteryuefei.seg/audio/talkingvoice/xdd213-2-01.ogg";

                public const string xdd213_4_01_ogg = "hscharacteryuefei.seg/audio/talkingvoice/xdd213-4-01.ogg";

                /// <summary>
                /// This path has no db214 counterpart, another number that exists in one group
                /// only.
                /// </summary>
                public const string xdd214_1_01_ogg = "hscharacteryuefei.seg/audio/talkingvoice/xdd214-1-01.ogg";

                public const string xdd215_1_01_ogg = "hscharacteryuefei.seg/audio/talkingvoice/xdd215-1-01.ogg";

                public const string xdd215_2_01_ogg = "hscharacteryuefei.seg/audio/talkingvoice/xdd215-2-01.ogg";

                public const string xdd215_3_02_ogg = "hscharacteryuefei.seg/audio/talkingvoice/xdd215-3-02.ogg";

                public const string xdd215_4_02_ogg = "hscharacteryuefei.seg/audio/talkingvoice/xdd215-4-02.ogg";

                /// <summary>
                /// Last xdd entry. The number 215-5 appears only here, as there is no db215-5 path.
                /// </summary>
                public const string xdd215_5_01_ogg = "hscharacteryuefei.seg/audio/talkingvoice/xdd215-5-01.ogg";

                /// <summary>
                /// Twenty-two paths, db group first, in the same order as the constants. Code that
                /// indexes into this array relies on that order.
                /// </summary>
                public static readonly string[] all = { 
                    "hscharacteryuefei.seg/audio/talkingvoice/db211-2-02.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/db212-2-02.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/db213-2-02.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/db213-4-02.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/db215-2-02.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/db215-3-01.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/db215-3-03.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/db215-4-01.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/xdd211-1-01.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/xdd211-2-01.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/xdd211-2-03.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/xdd212-1-01.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/xdd212-2-01.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/xdd213-1-01.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/xdd213-2-01.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/xdd213-4-01.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/xdd214-1-01.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/xdd215-1-01.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/xdd215-2-01.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/xdd215-3-02.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/xdd215-4-02.ogg",
                    "hscharacteryuefei.seg/audio/talkingvoice/xdd215-5-01.ogg"
                };
            }
        }
    }
}
