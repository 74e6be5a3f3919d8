/*
 * Supplies fixed asset path strings for one bundle folder. The strings are grouped by nested
 * static classes whose names follow the folder path: prefab, prefab/item, audio/sound and
 * audio/talkingvoice. Each path is a named constant, for code that needs one specific asset, and
 * most groups also repeat their paths in an `all` array, for code that walks the whole group.
 * Nothing here holds state or needs a call order. The one rule is that a constant and its array
 * entry hold the same text, because the arrays repeat the literals instead of referring to the
 * constants.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// The class name is the first path segment with ".seg" written as "_seg", so every
    /// "hscharacterzuchongzhi.seg/..." path belongs here; a path with another first segment goes in
    /// the matching class of this namespace.
    /// </summary>
    public static class hscharacterzuchongzhi_seg
    {
        /// <summary>
        /// Holds the paths directly under the prefab folder; the deeper prefab/item folder has its
        /// own nested class, and its path is kept out of this class's `all` array.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// A constant's name is the file name with its dot turned into an underscore, so
            /// "zuchongzhi0102.prefab" becomes zuchongzhi0102_prefab. Because these are const,
            /// other assemblies copy the text in at compile time, and a changed value reaches them
            /// only after they are rebuilt.
            /// </summary>
            public const string zuchongzhi0102_prefab = "hscharacterzuchongzhi.seg/prefab/zuchongzhi0102.prefab";

            public const string zuchongzhi0103_prefab = "hscharacterzuchongzhi.seg/prefab/zuchongzhi0103.prefab";

            public const string zuchongzhi0104_prefab = "hscharacterzuchongzhi.seg/prefab/zuchongzhi0104.prefab";

            public const string zuchongzhi0202_prefab = "hscharacterzuchongzhi.seg/prefab/zuchongzhi0202.prefab";

            public const string zuchongzhi0203_prefab = "hscharacterzuchongzhi.seg/prefab/zuchongzhi0203.prefab";

            public const string zuchongzhi0205_prefab = "hscharacterzuchongzhi.seg/prefab/zuchongzhi0205.prefab";

            public const string zuchongzhi0302_prefab = "hscharacterzuchongzhi.seg/prefab/zuchongzhi0302.prefab";

            public const string zuchongzhi0303_prefab = "hscharacterzuchongzhi.seg/prefab/zuchongzhi0303.prefab";

            public const string zuchongzhi0304_prefab = "hscharacterzuchongzhi.seg/prefab/zuchongzhi0304.prefab";

            public const string zuchongzhi0402_prefab = "hscharacterzuchongzhi.seg/prefab/zuchongzhi0402.prefab";

            public const string zuchongzhi0403_prefab = "hscharacterzuchongzhi.seg/prefab/zuchongzhi0403.prefab";

            public const string zuchongzhi0404_prefab = "hscharacterzuchongzhi.seg/prefab/zuchongzhi0404.prefab";

            public const string zuchongzhi0502_prefab = "hscharacterzuchongzhi.seg/prefab/zuchongzhi0502.prefab";

            public const string zuchongzhi0503_prefab = "hscharacterzuchongzhi.seg/prefab/zuchongzhi0503.prefab";

            public const string zuchongzhi0504_prefab = "hscharacterzuchongzhi.seg/prefab/zuchongzhi0504.prefab";

            /// <summary>
            /// Holds the same fifteen strings as the fifteen constants above, in the same ascending
            /// name order. Adding or renaming a prefab means editing both the constant and this
            /// array. Inserting an entry in sorted position also shifts the index of every later
            /// entry.
            /// </summary>
            public static readonly string[] all = new string[] {
                "hscharacterzuchongzhi.seg/prefab/zuchongzhi0102.prefab",
                "hscharacterzuchongzhi.seg/prefab/zuchongzhi0103.prefab",
                "hscharacterzuchongzhi.seg/prefab/zuchongzhi0104.prefab",
                "hscharacterzuchongzhi.seg/prefab/zuchongzhi0202.prefab",
                "hscharacterzuchongzhi.seg/prefab/zuchongzhi0203.prefab",
                "hscharacterzuchongzhi.seg/prefab/zuchongzhi0205.prefab",
                "hscharacterzuchongzhi.seg/prefab/zuchongzhi0302.prefab",
                "hscharacterzuchongzhi.seg/prefab/zuchongzhi0303.prefab",
                "hscharacterzuchongzhi.seg/prefab/zuchongzhi0304.prefab",
                "hscharacterzuchongzhi.seg/prefab/zuchongzhi0402.prefab",
                "hscharacterzuchongzhi.seg/prefab/zuchongzhi0403.prefab",
                "hscharacterzuchongzhi.seg/prefab/zuchongzhi0404.prefab",
                "hscharacterzuchongzhi.seg/prefab/zuchongzhi0502.prefab",
                "hscharacterzuchongzhi.seg/prefab/zuchongzhi0503.prefab",
                "hscharacterzuchongzhi.seg/prefab/zuchongzhi0504.prefab"
            };

            /// <summary>
            /// Covers the prefab/item subfolder; it has no `all` array, so code that walks
            /// prefab.all never sees this path.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// The file name is not in Latin letters, so this identifier does not copy it the
                /// way the other constants copy theirs, and it starts with an underscore; look this
                /// asset up by its path string rather than by the identifier.
                /// </summary>
                public const string _shu_prefab = "hscharacterzuchongzhi.seg/prefab/item/书.prefab";
            }
        }

        /// <summary>
        /// audio holds no paths of its own and no `all` array, so listing every audio file means
        /// combining sound.all and talkingvoice.all.
        /// </summary>
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Same naming rule as the prefabs: "zcz0102001.ogg" becomes zcz0102001_ogg.
                /// </summary>
                public const string zcz0102001_ogg = "hscharacterzuchongzhi.seg/audio/sound/zcz0102001.ogg";

                public const string zcz0102002_ogg = "hscharacterzuchongzhi.seg/audio/sound/zcz0102002.ogg";

                public const string zcz0202001_ogg = "hscharacterzuchongzhi.seg/audio/sound/zcz0202001.ogg";

                public const string zcz0402001_ogg = "hscharacterzuchongzhi.seg/audio/sound/zcz0402001.ogg";

                public const string zcz0504001_ogg = "hscharacterzuchongzhi.seg/audio/sound/zcz0504001.ogg";

                /// <summary>
                /// Five entries, matching the five constants one for one and in the same order.
                /// </summary>
                public static readonly string[] all = new string[] {
                    "hscharacterzuchongzhi.seg/audio/sound/zcz0102001.ogg",
                    "hscharacterzuchongzhi.seg/audio/sound/zcz0102002.ogg",
                    "hscharacterzuchongzhi.seg/audio/sound/zcz0202001.ogg",
                    "hscharacterzuchongzhi.seg/audio/sound/zcz0402001.ogg",
                    "hscharacterzuchongzhi.seg/audio/sound/zcz0504001.ogg"
                };
            }

            /// <summary>
            /// Holds the .ogg paths under audio/talkingvoice; these file names contain hyphens,
            /// which the constant names also turn into underscores.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// Applying the rule to "db171-2-02.ogg" turns both hyphens and the dot into
                /// underscores, giving db171_2_02_ogg.
                /// </summary>
                public const string db171_2_02_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/db171-2-02.ogg";

                public const string db171_3_02_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/db171-3-02.ogg";

                public const string db172_2_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/db172-2-01.ogg";

                public const string db173_2_02_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/db173-2-02.ogg";

                public const string db173_3_02_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/db173-3-02.ogg";

                public const string db174_3_02_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/db174-3-02.ogg";

                public const string db174_4_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/db174-4-01.ogg";

                public const string db175_2_02_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/db175-2-02.ogg";

                public const string xdd171_1_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd171-1-01.ogg";

                public const string xdd171_2_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd171-2-01.ogg";

                public const string xdd171_2_03_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd171-2-03.ogg";

                public const string xdd171_3_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd171-3-01.ogg";

                public const string xdd171_3_03_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd171-3-03.ogg";

                public const string xdd172_1_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd172-1-01.ogg";

                public const string xdd172_2_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd172-2-01.ogg";

                public const string xdd173_1_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd173-1-01.ogg";

                public const string xdd173_2_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd173-2-01.ogg";

                public const string xdd173_3_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd173-3-01.ogg";

                public const string xdd173_3_03_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd173-3-03.ogg";

                public const string xdd174_1_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd174-1-01.ogg";

                public const string xdd174_2_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd174-2-01.ogg";

                public const string xdd174_3_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd174-3-01.ogg";

                public const string xdd175_1_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd175-1-01.ogg";

                public const string xdd175_2_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd175-2-01.ogg";

                public const string xdd175_3_02_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd175-3-02.ogg";

                public const string xdd175_4_01_ogg = "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd175-4-01.ogg";

                /// <summary>
                /// Twenty-six entries, eight db names followed by eighteen xdd names, matching the
                /// constants above in text and in ascending order. A file added with a constant but
                /// no array entry, or the reverse, puts the two views of this folder out of step.
                /// </summary>
                public static readonly string[] all = new string[] {
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/db171-2-02.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/db171-3-02.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/db172-2-01.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/db173-2-02.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/db173-3-02.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/db174-3-02.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/db174-4-01.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/db175-2-02.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd171-1-01.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd171-2-01.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd171-2-03.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd171-3-01.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd171-3-03.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd172-1-01.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd172-2-01.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd173-1-01.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd173-2-01.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd173-3-01.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd173-3-03.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd174-1-01.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd174-2-01.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd174-3-01.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd175-1-01.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd175-2-01.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd175-3-02.ogg",
                    "hscharacterzuchongzhi.seg/audio/talkingvoice/xdd175-4-01.ogg"
                };
            }
        }
    }
}
