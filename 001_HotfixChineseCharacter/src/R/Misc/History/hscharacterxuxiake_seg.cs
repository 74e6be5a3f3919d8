/*
 * Lists the asset paths stored under hscharacterxuxiake.seg as string constants, with the same
 * nested class names as hscharacterxuanzang_seg. Code that uses only the all arrays can move
 * between the two by changing the outer class name; the single constants carry their own prefixes
 * and differ. Four nested classes hold paths: prefab, prefab/item, audio/sound and
 * audio/talkingvoice, and here all four also expose an all array. Each array duplicates the
 * literals of its own class, so constants and arrays are two copies kept in step by hand. The
 * arrays are built once, when the class is first touched, and are then shared by every caller.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// Holds no members of its own. It scopes the four path classes so they do not clash with the
    /// same-named classes of hscharacterxuanzang_seg and hscharacteryuefei_seg.
    /// </summary>
    public static class hscharacterxuxiake_seg
    {
        /// <summary>
        /// Fifteen prefab paths in the folder root. prefab.all excludes the item subfolder, whose
        /// paths are in item.all.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Names follow the file: drop the folder part and replace the dot, so
            /// xuxiake0102.prefab gives xuxiake0102_prefab. A new file should follow the same rule
            /// so the all list and the constants stay easy to compare.
            /// </summary>
            public const string xuxiake0102_prefab = "hscharacterxuxiake.seg/prefab/xuxiake0102.prefab";

            public const string xuxiake0103_prefab = "hscharacterxuxiake.seg/prefab/xuxiake0103.prefab";

            public const string xuxiake0104_prefab = "hscharacterxuxiake.seg/prefab/xuxiake0104.prefab";

            public const string xuxiake0202_prefab = "hscharacterxuxiake.seg/prefab/xuxiake0202.prefab";

            public const string xuxiake0203_prefab = "hscharacterxuxiake.seg/prefab/xuxiake0203.prefab";

            /// <summary>
            /// Same numbering gaps as in hscharacterxuanzang_seg: 0205 comes after 0203, and the
            /// fifth group ends at 0505 with no 0504, so paths cannot be generated from a counter.
            /// </summary>
            public const string xuxiake0205_prefab = "hscharacterxuxiake.seg/prefab/xuxiake0205.prefab";

            public const string xuxiake0302_prefab = "hscharacterxuxiake.seg/prefab/xuxiake0302.prefab";

            public const string xuxiake0303_prefab = "hscharacterxuxiake.seg/prefab/xuxiake0303.prefab";

            public const string xuxiake0304_prefab = "hscharacterxuxiake.seg/prefab/xuxiake0304.prefab";

            public const string xuxiake0402_prefab = "hscharacterxuxiake.seg/prefab/xuxiake0402.prefab";

            public const string xuxiake0403_prefab = "hscharacterxuxiake.seg/prefab/xuxiake0403.prefab";

            public const string xuxiake0404_prefab = "hscharacterxuxiake.seg/prefab/xuxiake0404.prefab";

            public const string xuxiake0502_prefab = "hscharacterxuxiake.seg/prefab/xuxiake0502.prefab";

            public const string xuxiake0503_prefab = "hscharacterxuxiake.seg/prefab/xuxiake0503.prefab";

            public const string xuxiake0505_prefab = "hscharacterxuxiake.seg/prefab/xuxiake0505.prefab";

            /// <summary>
            /// Fifteen entries matching the constants above in order. Because they are separate
            /// literals, the compiler does not compare them with the constants, so each edit needs
            /// checking against the constant list.
            /// </summary>
            public static readonly string[] all = { 
                "hscharacterxuxiake.seg/prefab/xuxiake0102.prefab",
                "hscharacterxuxiake.seg/prefab/xuxiake0103.prefab",
                "hscharacterxuxiake.seg/prefab/xuxiake0104.prefab",
                "hscharacterxuxiake.seg/prefab/xuxiake0202.prefab",
                "hscharacterxuxiake.seg/prefab/xuxiake0203.prefab",
                "hscharacterxuxiake.seg/prefab/xuxiake0205.prefab",
                "hscharacterxuxiake.seg/prefab/xuxiake0302.prefab",
                "hscharacterxuxiake.seg/prefab/xuxiake0303.prefab",
                "hscharacterxuxiake.seg/prefab/xuxiake0304.prefab",
                "hscharacterxuxiake.seg/prefab/xuxiake0402.prefab",
                "hscharacterxuxiake.seg/prefab/xuxiake0403.prefab",
                "hscharacterxuxiake.seg/prefab/xuxiake0404.prefab",
                "hscharacterxuxiake.seg/prefab/xuxiake0502.prefab",
                "hscharacterxuxiake.seg/prefab/xuxiake0503.prefab",
                "hscharacterxuxiake.seg/prefab/xuxiake0505.prefab"
            };

            /// <summary>
            /// Unlike the item class of hscharacterxuanzang_seg, this one has an all array, so both
            /// item paths can be loaded together.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// Both item file names use non-ASCII characters, and the literals must match those
                /// stored names exactly. The identifiers are ASCII and do not follow the
                /// dot-to-underscore rule.
                /// </summary>
                public const string _shi_tou_prefab = "hscharacterxuxiake.seg/prefab/item/石头.prefab";

                public const string _gao_prefab = "hscharacterxuxiake.seg/prefab/item/镐.prefab";

                /// <summary>
                /// Two entries, in the same order as the two constants.
                /// </summary>
                public static readonly string[] all = { 
                    "hscharacterxuxiake.seg/prefab/item/石头.prefab",
                    "hscharacterxuxiake.seg/prefab/item/镐.prefab"
                };
            }
        }

        /// <summary>
        /// Only a grouping class. The complete audio set of hscharacterxuxiake_seg is sound.all (2)
        /// plus talkingvoice.all (30), 32 paths.
        /// </summary>
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// The identifier comes from the file name by replacing the dot: xxk0404001.ogg
                /// becomes xxk0404001_ogg.
                /// </summary>
                public const string xxk0404001_ogg = "hscharacterxuxiake.seg/audio/sound/xxk0404001.ogg";

                public const string xxk0503001_ogg = "hscharacterxuxiake.seg/audio/sound/xxk0503001.ogg";

                public static readonly string[] all = { 
                    "hscharacterxuxiake.seg/audio/sound/xxk0404001.ogg",
                    "hscharacterxuxiake.seg/audio/sound/xxk0503001.ogg"
                };
            }

            /// <summary>
            /// Thirty clip paths. Hyphens in the file names become underscores in the identifiers
            /// because C# names cannot contain them.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// All twelve db entries are declared before the eighteen xdd entries, and each
                /// group is sorted by its numbers.
                /// </summary>
                public const string db236_2_02_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/db236-2-02.ogg";

                public const string db236_3_02_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/db236-3-02.ogg";

                public const string db237_2_02_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/db237-2-02.ogg";

                public const string db237_5_02_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/db237-5-02.ogg";

                public const string db238_2_02_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/db238-2-02.ogg";

                public const string db238_4_02_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/db238-4-02.ogg";

                /// <summary>
                /// Names do not form a full grid: db238 has 4-02 and 4-04 but no 3 entry, and db237
                /// jumps from 2 to 5. Code must not assemble clip names by looping over the
                /// numbers.
                /// </summary>
                public const string db238_4_04_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/db238-4-04.ogg";

                public const string db239_2_02_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/db239-2-02.ogg";

                public const string db240_2_02_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/db240-2-02.ogg";

                public const string db240_3_02_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/db240-3-02.ogg";

                public const string db240_4_02_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/db240-4-02.ogg";

                public const string db240_5_02_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/db240-5-02.ogg";

                public const string xdd236_1_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd236-1-01.ogg";

                public const string xdd236_2_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd236-2-01.ogg";

                public const string xdd236_3_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd236-3-01.ogg";

                public const string xdd237_1_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd237-1-01.ogg";

                public const string xdd237_2_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd237-2-01.ogg";

                public const string xdd237_5_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd237-5-01.ogg";

                public const string xdd238_1_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd238-1-01.ogg";

                public const string xdd238_2_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd238-2-01.ogg";

                public const string xdd238_4_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd238-4-01.ogg";

                /// <summary>
                /// Within 238-4 the xdd names take 01 and 03 while the db names take 02 and 04. Yet
                /// all lists every db entry before any xdd one, so index order in all does not
                /// follow those numbers.
                /// </summary>
                public const string xdd238_4_03_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd238-4-03.ogg";

                public const string xdd239_1_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd239-1-01.ogg";

                public const string xdd239_2_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd239-2-01.ogg";

                public const string xdd240_1_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd240-1-01.ogg";

                public const string xdd240_2_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd240-2-01.ogg";

                public const string xdd240_3_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd240-3-01.ogg";

                public const string xdd240_4_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd240-4-01.ogg";

                public const string xdd240_5_01_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd240-5-01.ogg";

                public const string xdd240_5_03_ogg = "hscharacterxuxiake.seg/audio/talkingvoice/xdd240-5-03.ogg";

                /// <summary>
                /// The same thirty paths as the constants, db group first. Code that holds an index
                /// into this shared list relies on that order staying put.
                /// </summary>
                public static readonly string[] all = { 
                    "hscharacterxuxiake.seg/audio/talkingvoice/db236-2-02.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/db236-3-02.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/db237-2-02.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/db237-5-02.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/db238-2-02.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/db238-4-02.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/db238-4-04.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/db239-2-02.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/db240-2-02.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/db240-3-02.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/db240-4-02.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/db240-5-02.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd236-1-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd236-2-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd236-3-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd237-1-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd237-2-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd237-5-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd238-1-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd238-2-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd238-4-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd238-4-03.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd239-1-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd239-2-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd240-1-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd240-2-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd240-3-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd240-4-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd240-5-01.ogg",
                    "hscharacterxuxiake.seg/audio/talkingvoice/xdd240-5-03.ogg"
                };
            }
        }
    }
}
