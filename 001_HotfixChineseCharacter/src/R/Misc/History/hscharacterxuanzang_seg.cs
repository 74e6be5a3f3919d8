/*
 * Maps every asset under the hscharacterxuanzang.seg folder to a string constant, so callers can
 * name a prefab or audio clip by identifier instead of retyping its path. The nested static
 * classes follow the folder tree: prefab, prefab/item, audio/sound and audio/talkingvoice each get
 * one class whose constants hold the full relative path with forward slashes. The prefab, sound
 * and talkingvoice classes also carry an all array that lists the same paths again, for code that
 * needs a whole folder at once. No method runs here; the only state is those arrays, which the
 * type initializer creates before the class is first used.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// Serves only as a qualifier. hscharacterxuxiake_seg and hscharacteryuefei_seg in this
    /// namespace repeat the same nested names, so a caller writes
    /// hscharacterxuanzang_seg.prefab.all to pick this set.
    /// </summary>
    public static class hscharacterxuanzang_seg
    {
        /// <summary>
        /// The all array of this class holds only the fifteen top-level prefabs. The path in the
        /// nested item class is outside it, so loading prefab.all alone leaves that item out.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Each identifier is the file name with its dot turned into an underscore, since C#
            /// names cannot hold a dot: xuanzang0102.prefab becomes xuanzang0102_prefab. As a
            /// const, the value is copied into every calling assembly at compile time, so a changed
            /// path reaches only the callers that are rebuilt.
            /// </summary>
            public const string xuanzang0102_prefab = "hscharacterxuanzang.seg/prefab/xuanzang0102.prefab";

            public const string xuanzang0103_prefab = "hscharacterxuanzang.seg/prefab/xuanzang0103.prefab";

            public const string xuanzang0104_prefab = "hscharacterxuanzang.seg/prefab/xuanzang0104.prefab";

            public const string xuanzang0202_prefab = "hscharacterxuanzang.seg/prefab/xuanzang0202.prefab";

            public const string xuanzang0203_prefab = "hscharacterxuanzang.seg/prefab/xuanzang0203.prefab";

            /// <summary>
            /// The numbers are not consecutive: 0203 is followed by 0205 with no 0204, and 0505
            /// follows 0503. A path must therefore come from a constant or from all, never from a
            /// counter.
            /// </summary>
            public const string xuanzang0205_prefab = "hscharacterxuanzang.seg/prefab/xuanzang0205.prefab";

            public const string xuanzang0302_prefab = "hscharacterxuanzang.seg/prefab/xuanzang0302.prefab";

            public const string xuanzang0303_prefab = "hscharacterxuanzang.seg/prefab/xuanzang0303.prefab";

            public const string xuanzang0304_prefab = "hscharacterxuanzang.seg/prefab/xuanzang0304.prefab";

            public const string xuanzang0402_prefab = "hscharacterxuanzang.seg/prefab/xuanzang0402.prefab";

            public const string xuanzang0403_prefab = "hscharacterxuanzang.seg/prefab/xuanzang0403.prefab";

            public const string xuanzang0404_prefab = "hscharacterxuanzang.seg/prefab/xuanzang0404.prefab";

            public const string xuanzang0502_prefab = "hscharacterxuanzang.seg/prefab/xuanzang0502.prefab";

            public const string xuanzang0503_prefab = "hscharacterxuanzang.seg/prefab/xuanzang0503.prefab";

            public const string xuanzang0505_prefab = "hscharacterxuanzang.seg/prefab/xuanzang0505.prefab";

            /// <summary>
            /// Repeats the literals instead of referring to the constants, so adding, renaming or
            /// removing a prefab means editing both lists by hand and keeping declaration order.
            /// readonly fixes only which array the field refers to. The single instance is shared
            /// by every reader, so an element written through it is seen everywhere.
            /// </summary>
            public static readonly string[] all = { 
                "hscharacterxuanzang.seg/prefab/xuanzang0102.prefab",
                "hscharacterxuanzang.seg/prefab/xuanzang0103.prefab",
                "hscharacterxuanzang.seg/prefab/xuanzang0104.prefab",
                "hscharacterxuanzang.seg/prefab/xuanzang0202.prefab",
                "hscharacterxuanzang.seg/prefab/xuanzang0203.prefab",
                "hscharacterxuanzang.seg/prefab/xuanzang0205.prefab",
                "hscharacterxuanzang.seg/prefab/xuanzang0302.prefab",
                "hscharacterxuanzang.seg/prefab/xuanzang0303.prefab",
                "hscharacterxuanzang.seg/prefab/xuanzang0304.prefab",
                "hscharacterxuanzang.seg/prefab/xuanzang0402.prefab",
                "hscharacterxuanzang.seg/prefab/xuanzang0403.prefab",
                "hscharacterxuanzang.seg/prefab/xuanzang0404.prefab",
                "hscharacterxuanzang.seg/prefab/xuanzang0502.prefab",
                "hscharacterxuanzang.seg/prefab/xuanzang0503.prefab",
                "hscharacterxuanzang.seg/prefab/xuanzang0505.prefab"
            };

            /// <summary>
            /// Has one constant and, unlike the sibling path classes, no all array, so this path is
            /// reachable only by naming the constant.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// The file name is in non-ASCII characters while the identifier is plain ASCII, so
                /// the dot-to-underscore rule does not give this name. The literal has to match the
                /// stored file name character for character.
                /// </summary>
                public const string _jing_shu_prefab = "hscharacterxuanzang.seg/prefab/item/经书.prefab";
            }
        }

        /// <summary>
        /// Groups the two audio folders and has no list of its own. Every audio path of this class
        /// is sound.all plus talkingvoice.all, 3 + 25 = 28 entries.
        /// </summary>
        public static class audio
        {
            public static class sound
            {
                public const string xz0103001_ogg = "hscharacterxuanzang.seg/audio/sound/xz0103001.ogg";

                public const string xz0104001_ogg = "hscharacterxuanzang.seg/audio/sound/xz0104001.ogg";

                public const string xz0304001_ogg = "hscharacterxuanzang.seg/audio/sound/xz0304001.ogg";

                public static readonly string[] all = { 
                    "hscharacterxuanzang.seg/audio/sound/xz0103001.ogg",
                    "hscharacterxuanzang.seg/audio/sound/xz0104001.ogg",
                    "hscharacterxuanzang.seg/audio/sound/xz0304001.ogg"
                };
            }

            /// <summary>
            /// Clip names contain hyphens, which identifiers cannot, so each hyphen and the dot
            /// become underscores: db186-2-02.ogg is stored as db186_2_02_ogg.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// The db names come first and the xdd names after, each group sorted by its
                /// numbers. Not every combination exists: there is no db189 entry although
                /// xdd189-1-01 exists. Callers must not build these names from loops.
                /// </summary>
                public const string db186_2_02_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/db186-2-02.ogg";

                public const string db186_3_02_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/db186-3-02.ogg";

                public const string db186_4_02_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/db186-4-02.ogg";

                public const string db187_2_02_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/db187-2-02.ogg";

                public const string db187_4_01_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/db187-4-01.ogg";

                public const string db188_2_02_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/db188-2-02.ogg";

                public const string db188_4_01_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/db188-4-01.ogg";

                public const string db190_2_02_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/db190-2-02.ogg";

                public const string db190_3_01_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/db190-3-01.ogg";

                public const string db190_4_01_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/db190-4-01.ogg";

                public const string xdd186_1_01_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/xdd186-1-01.ogg";

                public const string xdd186_2_01_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/xdd186-2-01.ogg";

                public const string xdd186_2_03_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/xdd186-2-03.ogg";

                public const string xdd186_3_01_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/xdd186-3-01.ogg";

                public const string xdd186_4_01_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/xdd186-4-01.ogg";

                public const string xdd187_1_01_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/xdd187-1-01.ogg";

                public const string xdd187_2_01_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/xdd187-2-01.ogg";

                public const string xdd187_4_02_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/xdd187-4-02.ogg";

                public const string xdd188_1_01_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/xdd188-1-01.ogg";

                public const string xdd188_2_01_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/xdd188-2-01.ogg";

                public const string xdd189_1_01_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/xdd189-1-01.ogg";

                public const string xdd190_1_01_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/xdd190-1-01.ogg";

                public const string xdd190_2_01_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/xdd190-2-01.ogg";

                public const string xdd190_3_02_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/xdd190-3-02.ogg";

                public const string xdd190_4_02_ogg = "hscharacterxuanzang.seg/audio/talkingvoice/xdd190-4-02.ogg";

                /// <summary>
                /// Twenty-five paths, ten db entries then fifteen xdd entries, in the order of the
                /// constants. Any code that picks a clip by index depends on that order.
                /// </summary>
                public static readonly string[] all = { 
                    "hscharacterxuanzang.seg/audio/talkingvoice/db186-2-02.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/db186-3-02.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/db186-4-02.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/db187-2-02.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/db187-4-01.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/db188-2-02.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/db188-4-01.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/db190-2-02.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/db190-3-01.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/db190-4-01.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/xdd186-1-01.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/xdd186-2-01.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/xdd186-2-03.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/xdd186-3-01.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/xdd186-4-01.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/xdd187-1-01.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/xdd187-2-01.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/xdd187-4-02.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/xdd188-1-01.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/xdd188-2-01.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/xdd189-1-01.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/xdd190-1-01.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/xdd190-2-01.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/xdd190-3-02.ogg",
                    "hscharacterxuanzang.seg/audio/talkingvoice/xdd190-4-02.ogg"
                };
            }
        }
    }
}
