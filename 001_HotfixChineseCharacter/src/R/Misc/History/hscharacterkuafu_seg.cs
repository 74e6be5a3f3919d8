/*
 * Holds the relative paths of two asset groups, each group a static class whose nested classes
 * follow the folder path inside its string. Each folder class pairs one const string per file with
 * a static readonly all array that repeats the same literals in the same order, so callers can
 * pick a single asset by name or walk a whole folder. No method reads or checks these values here.
 * Any change to a file's name or location needs the const and its all entry edited together, since
 * the array does not refer to the consts.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History {

    /// <summary>
    /// Root for every path that starts with hscharacterkuafu.seg/. The class name writes the dot in
    /// that prefix as an underscore, because a dot cannot appear in a C# identifier.
    /// </summary>
    public static class hscharacterkuafu_seg {
        /// <summary>
        /// Maps to the hscharacterkuafu.seg/prefab/ folder: fifteen top-level prefab constants,
        /// listed again in all, plus a nested item class for the item subfolder.
        /// </summary>
        public static class prefab {
            /// <summary>
            /// Constant names come from the file name with each dot turned into an underscore, so
            /// kuafu0102.prefab becomes kuafu0102_prefab. Being const, the value is copied into the
            /// code that uses it when that code is compiled, so a changed path reaches a caller
            /// only after the caller is rebuilt too.
            /// </summary>
            public const string kuafu0102_prefab = "hscharacterkuafu.seg/prefab/kuafu0102.prefab";
            public const string kuafu0103_prefab = "hscharacterkuafu.seg/prefab/kuafu0103.prefab";
            public const string kuafu0104_prefab = "hscharacterkuafu.seg/prefab/kuafu0104.prefab";
            public const string kuafu0202_prefab = "hscharacterkuafu.seg/prefab/kuafu0202.prefab";
            public const string kuafu0203_prefab = "hscharacterkuafu.seg/prefab/kuafu0203.prefab";
            public const string kuafu0205_prefab = "hscharacterkuafu.seg/prefab/kuafu0205.prefab";
            public const string kuafu0302_prefab = "hscharacterkuafu.seg/prefab/kuafu0302.prefab";
            public const string kuafu0303_prefab = "hscharacterkuafu.seg/prefab/kuafu0303.prefab";
            public const string kuafu0304_prefab = "hscharacterkuafu.seg/prefab/kuafu0304.prefab";
            public const string kuafu0402_prefab = "hscharacterkuafu.seg/prefab/kuafu0402.prefab";
            public const string kuafu0403_prefab = "hscharacterkuafu.seg/prefab/kuafu0403.prefab";
            public const string kuafu0404_prefab = "hscharacterkuafu.seg/prefab/kuafu0404.prefab";
            public const string kuafu0502_prefab = "hscharacterkuafu.seg/prefab/kuafu0502.prefab";
            public const string kuafu0503_prefab = "hscharacterkuafu.seg/prefab/kuafu0503.prefab";
            public const string kuafu0505_prefab = "hscharacterkuafu.seg/prefab/kuafu0505.prefab";
            /// <summary>
            /// Holds the same fifteen literals as the consts above, in ascending file-name order.
            /// The field is readonly, so it always points to this array, but its elements can still
            /// be overwritten at run time, and every reader shares that one array. The item
            /// subfolder path is not in this list.
            /// </summary>
            public static readonly string[] all = new string[] {
                "hscharacterkuafu.seg/prefab/kuafu0102.prefab",
                "hscharacterkuafu.seg/prefab/kuafu0103.prefab",
                "hscharacterkuafu.seg/prefab/kuafu0104.prefab",
                "hscharacterkuafu.seg/prefab/kuafu0202.prefab",
                "hscharacterkuafu.seg/prefab/kuafu0203.prefab",
                "hscharacterkuafu.seg/prefab/kuafu0205.prefab",
                "hscharacterkuafu.seg/prefab/kuafu0302.prefab",
                "hscharacterkuafu.seg/prefab/kuafu0303.prefab",
                "hscharacterkuafu.seg/prefab/kuafu0304.prefab",
                "hscharacterkuafu.seg/prefab/kuafu0402.prefab",
                "hscharacterkuafu.seg/prefab/kuafu0403.prefab",
                "hscharacterkuafu.seg/prefab/kuafu0404.prefab",
                "hscharacterkuafu.seg/prefab/kuafu0502.prefab",
                "hscharacterkuafu.seg/prefab/kuafu0503.prefab",
                "hscharacterkuafu.seg/prefab/kuafu0505.prefab",
            };
            /// <summary>
            /// Maps to hscharacterkuafu.seg/prefab/item/. Its one path has no all array, so code
            /// that walks prefab.all never meets it, and it is reached only through its constant.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// The file name is not ASCII, so the constant uses an underscore-led name instead
                /// of copying the file name. The literal must keep the exact characters of the file
                /// name for the path to match.
                /// </summary>
                public const string _shi_tou_prefab = "hscharacterkuafu.seg/prefab/item/石头.prefab";
            }
        }
        /// <summary>
        /// Groups the audio folders of this segment. It has no members of its own, only the sound
        /// and talkingvoice classes, each mapping to one subfolder under
        /// hscharacterkuafu.seg/audio/.
        /// </summary>
        public static class audio {
            /// <summary>
            /// Maps to hscharacterkuafu.seg/audio/sound/. It has five .ogg constants, and all lists
            /// the same five in the same order.
            /// </summary>
            public static class sound {
                /// <summary>
                /// Name built from the file name by swapping the dot before the extension for an
                /// underscore: kfhd0104001.ogg becomes kfhd0104001_ogg.
                /// </summary>
                public const string kfhd0104001_ogg = "hscharacterkuafu.seg/audio/sound/kfhd0104001.ogg";
                public const string kfhd0303001_ogg = "hscharacterkuafu.seg/audio/sound/kfhd0303001.ogg";
                public const string kfhd0303002_ogg = "hscharacterkuafu.seg/audio/sound/kfhd0303002.ogg";
                public const string kfhd0404001_ogg = "hscharacterkuafu.seg/audio/sound/kfhd0404001.ogg";
                public const string kfhd0404002_ogg = "hscharacterkuafu.seg/audio/sound/kfhd0404002.ogg";
                /// <summary>
                /// Repeats the five sound paths as separate literals rather than naming the consts,
                /// so adding, renaming or removing a sound means editing both places.
                /// </summary>
                public static readonly string[] all = new string[] {
                    "hscharacterkuafu.seg/audio/sound/kfhd0104001.ogg",
                    "hscharacterkuafu.seg/audio/sound/kfhd0303001.ogg",
                    "hscharacterkuafu.seg/audio/sound/kfhd0303002.ogg",
                    "hscharacterkuafu.seg/audio/sound/kfhd0404001.ogg",
                    "hscharacterkuafu.seg/audio/sound/kfhd0404002.ogg",
                };
            }
            /// <summary>
            /// Maps to hscharacterkuafu.seg/audio/talkingvoice/. It has twenty-nine .ogg constants,
            /// the db entries first and then the xdd entries, each run ascending by file name.
            /// </summary>
            public static class talkingvoice {
                /// <summary>
                /// Hyphens in these file names are also not allowed in identifiers, so both hyphens
                /// and the dot become underscores: db36-2-02.ogg turns into db36_2_02_ogg. Keep the
                /// literal's hyphens, since the path string, not the constant name, must match the
                /// file.
                /// </summary>
                public const string db36_2_02_ogg = "hscharacterkuafu.seg/audio/talkingvoice/db36-2-02.ogg";
                public const string db36_3_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/db36-3-01.ogg";
                public const string db36_4_02_ogg = "hscharacterkuafu.seg/audio/talkingvoice/db36-4-02.ogg";
                public const string db37_2_02_ogg = "hscharacterkuafu.seg/audio/talkingvoice/db37-2-02.ogg";
                public const string db38_2_02_ogg = "hscharacterkuafu.seg/audio/talkingvoice/db38-2-02.ogg";
                public const string db38_3_02_ogg = "hscharacterkuafu.seg/audio/talkingvoice/db38-3-02.ogg";
                public const string db38_4_02_ogg = "hscharacterkuafu.seg/audio/talkingvoice/db38-4-02.ogg";
                public const string db39_2_02_ogg = "hscharacterkuafu.seg/audio/talkingvoice/db39-2-02.ogg";
                public const string db39_3_02_ogg = "hscharacterkuafu.seg/audio/talkingvoice/db39-3-02.ogg";
                public const string db39_4_02_ogg = "hscharacterkuafu.seg/audio/talkingvoice/db39-4-02.ogg";
                public const string db40_2_02_ogg = "hscharacterkuafu.seg/audio/talkingvoice/db40-2-02.ogg";
                public const string xdd36_1_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd36-1-01.ogg";
                public const string xdd36_2_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd36-2-01.ogg";
                public const string xdd36_2_03_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd36-2-03.ogg";
                public const string xdd36_4_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd36-4-01.ogg";
                public const string xdd37_1_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd37-1-01.ogg";
                public const string xdd37_2_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd37-2-01.ogg";
                public const string xdd37_2_03_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd37-2-03.ogg";
                public const string xdd38_1_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd38-1-01.ogg";
                public const string xdd38_2_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd38-2-01.ogg";
                public const string xdd38_3_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd38-3-01.ogg";
                public const string xdd38_4_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd38-4-01.ogg";
                public const string xdd39_1_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd39-1-01.ogg";
                public const string xdd39_2_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd39-2-01.ogg";
                public const string xdd39_3_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd39-3-01.ogg";
                public const string xdd39_4_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd39-4-01.ogg";
                public const string xdd39_4_03_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd39-4-03.ogg";
                public const string xdd40_1_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd40-1-01.ogg";
                public const string xdd40_2_01_ogg = "hscharacterkuafu.seg/audio/talkingvoice/xdd40-2-01.ogg";
                /// <summary>
                /// Lists all twenty-nine talkingvoice paths in the order the constants are
                /// declared. An entry left out here can still be loaded by its constant but is
                /// skipped by any loop over all.
                /// </summary>
                public static readonly string[] all = new string[] {
                    "hscharacterkuafu.seg/audio/talkingvoice/db36-2-02.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/db36-3-01.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/db36-4-02.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/db37-2-02.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/db38-2-02.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/db38-3-02.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/db38-4-02.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/db39-2-02.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/db39-3-02.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/db39-4-02.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/db40-2-02.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd36-1-01.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd36-2-01.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd36-2-03.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd36-4-01.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd37-1-01.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd37-2-01.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd37-2-03.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd38-1-01.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd38-2-01.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd38-3-01.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd38-4-01.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd39-1-01.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd39-2-01.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd39-3-01.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd39-4-01.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd39-4-03.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd40-1-01.ogg",
                    "hscharacterkuafu.seg/audio/talkingvoice/xdd40-2-01.ogg",
                };
            }
        }
    }
    /// <summary>
    /// Second root, for paths starting with hscharacterleizu.seg/. It has the same prefab, item,
    /// audio.sound and audio.talkingvoice layout as the class above, so code written against one
    /// can use the other by changing only the root name.
    /// </summary>
    public static class hscharacterleizu_seg {
        /// <summary>
        /// Maps to hscharacterleizu.seg/prefab/: sixteen top-level prefab constants plus an item
        /// subfolder class. Unlike the first root, its item class also has an all array.
        /// </summary>
        public static class prefab {
            public const string leizu0102_prefab = "hscharacterleizu.seg/prefab/leizu0102.prefab";
            public const string leizu0103_prefab = "hscharacterleizu.seg/prefab/leizu0103.prefab";
            public const string leizu0104_prefab = "hscharacterleizu.seg/prefab/leizu0104.prefab";
            public const string leizu0202_prefab = "hscharacterleizu.seg/prefab/leizu0202.prefab";
            public const string leizu0204_prefab = "hscharacterleizu.seg/prefab/leizu0204.prefab";
            public const string leizu0205_prefab = "hscharacterleizu.seg/prefab/leizu0205.prefab";
            public const string leizu0302_prefab = "hscharacterleizu.seg/prefab/leizu0302.prefab";
            public const string leizu0303_prefab = "hscharacterleizu.seg/prefab/leizu0303.prefab";
            public const string leizu0304_prefab = "hscharacterleizu.seg/prefab/leizu0304.prefab";
            public const string leizu0402_prefab = "hscharacterleizu.seg/prefab/leizu0402.prefab";
            public const string leizu0403_prefab = "hscharacterleizu.seg/prefab/leizu0403.prefab";
            public const string leizu0404_prefab = "hscharacterleizu.seg/prefab/leizu0404.prefab";
            public const string leizu0502_prefab = "hscharacterleizu.seg/prefab/leizu0502.prefab";
            public const string leizu0504_prefab = "hscharacterleizu.seg/prefab/leizu0504.prefab";
            public const string leizu0505_prefab = "hscharacterleizu.seg/prefab/leizu0505.prefab";
            /// <summary>
            /// Only prefab here whose name begins with ui_frm_ rather than the segment name. It
            /// still sits in the same prefab folder and is included in all below.
            /// </summary>
            public const string ui_frm_leizu0404_prefab = "hscharacterleizu.seg/prefab/ui_frm_leizu0404.prefab";
            /// <summary>
            /// Sixteen literals, matching the sixteen consts above in ascending order, so
            /// ui_frm_leizu0404.prefab sorts after every leizu entry. The two item paths are not in
            /// this list and are reached through item.all.
            /// </summary>
            public static readonly string[] all = new string[] {
                "hscharacterleizu.seg/prefab/leizu0102.prefab",
                "hscharacterleizu.seg/prefab/leizu0103.prefab",
                "hscharacterleizu.seg/prefab/leizu0104.prefab",
                "hscharacterleizu.seg/prefab/leizu0202.prefab",
                "hscharacterleizu.seg/prefab/leizu0204.prefab",
                "hscharacterleizu.seg/prefab/leizu0205.prefab",
                "hscharacterleizu.seg/prefab/leizu0302.prefab",
                "hscharacterleizu.seg/prefab/leizu0303.prefab",
                "hscharacterleizu.seg/prefab/leizu0304.prefab",
                "hscharacterleizu.seg/prefab/leizu0402.prefab",
                "hscharacterleizu.seg/prefab/leizu0403.prefab",
                "hscharacterleizu.seg/prefab/leizu0404.prefab",
                "hscharacterleizu.seg/prefab/leizu0502.prefab",
                "hscharacterleizu.seg/prefab/leizu0504.prefab",
                "hscharacterleizu.seg/prefab/leizu0505.prefab",
                "hscharacterleizu.seg/prefab/ui_frm_leizu0404.prefab",
            };
            /// <summary>
            /// Maps to hscharacterleizu.seg/prefab/item/. It keeps the same const-plus-all pattern
            /// as the other folder classes, here with two entries.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// As with the first root's item, a non-ASCII file name is given an underscore-led
                /// identifier, while the literal keeps the original characters so the path still
                /// matches the file.
                /// </summary>
                public const string _shua_zi_prefab = "hscharacterleizu.seg/prefab/item/刷子.prefab";
                public const string _jian_dao_prefab = "hscharacterleizu.seg/prefab/item/剪刀.prefab";
                /// <summary>
                /// Both item paths in declaration order. It is a separate array from prefab.all, so
                /// a caller that wants every prefab of this segment must read both arrays.
                /// </summary>
                public static readonly string[] all = new string[] {
                    "hscharacterleizu.seg/prefab/item/刷子.prefab",
                    "hscharacterleizu.seg/prefab/item/剪刀.prefab",
                };
            }
        }
        /// <summary>
        /// Groups this segment's audio folders, each under hscharacterleizu.seg/audio/, in the same
        /// way as the first root's audio class.
        /// </summary>
        public static class audio {
            /// <summary>
            /// Maps to hscharacterleizu.seg/audio/sound/. It has thirteen .ogg constants, each
            /// named by replacing the dot with an underscore, so lzhd0102001.ogg becomes
            /// lzhd0102001_ogg.
            /// </summary>
            public static class sound {
                public const string lzhd0102001_ogg = "hscharacterleizu.seg/audio/sound/lzhd0102001.ogg";
                public const string lzhd0103001_ogg = "hscharacterleizu.seg/audio/sound/lzhd0103001.ogg";
                public const string lzhd0104001_ogg = "hscharacterleizu.seg/audio/sound/lzhd0104001.ogg";
                public const string lzhd0104002_ogg = "hscharacterleizu.seg/audio/sound/lzhd0104002.ogg";
                public const string lzhd0205001_ogg = "hscharacterleizu.seg/audio/sound/lzhd0205001.ogg";
                public const string lzhd0205002_ogg = "hscharacterleizu.seg/audio/sound/lzhd0205002.ogg";
                public const string lzhd0302001_ogg = "hscharacterleizu.seg/audio/sound/lzhd0302001.ogg";
                public const string lzhd0303001_ogg = "hscharacterleizu.seg/audio/sound/lzhd0303001.ogg";
                public const string lzhd0303002_ogg = "hscharacterleizu.seg/audio/sound/lzhd0303002.ogg";
                public const string lzhd0402001_ogg = "hscharacterleizu.seg/audio/sound/lzhd0402001.ogg";
                public const string lzhd0403001_ogg = "hscharacterleizu.seg/audio/sound/lzhd0403001.ogg";
                public const string lzhd0404001_ogg = "hscharacterleizu.seg/audio/sound/lzhd0404001.ogg";
                public const string lzhd0505001_ogg = "hscharacterleizu.seg/audio/sound/lzhd0505001.ogg";
                /// <summary>
                /// The thirteen sound literals in the same ascending order as the consts. Because
                /// the values are typed out again instead of referring to the consts, the two lists
                /// can only be kept equal by editing them by hand.
                /// </summary>
                public static readonly string[] all = new string[] {
                    "hscharacterleizu.seg/audio/sound/lzhd0102001.ogg",
                    "hscharacterleizu.seg/audio/sound/lzhd0103001.ogg",
                    "hscharacterleizu.seg/audio/sound/lzhd0104001.ogg",
                    "hscharacterleizu.seg/audio/sound/lzhd0104002.ogg",
                    "hscharacterleizu.seg/audio/sound/lzhd0205001.ogg",
                    "hscharacterleizu.seg/audio/sound/lzhd0205002.ogg",
                    "hscharacterleizu.seg/audio/sound/lzhd0302001.ogg",
                    "hscharacterleizu.seg/audio/sound/lzhd0303001.ogg",
                    "hscharacterleizu.seg/audio/sound/lzhd0303002.ogg",
                    "hscharacterleizu.seg/audio/sound/lzhd0402001.ogg",
                    "hscharacterleizu.seg/audio/sound/lzhd0403001.ogg",
                    "hscharacterleizu.seg/audio/sound/lzhd0404001.ogg",
                    "hscharacterleizu.seg/audio/sound/lzhd0505001.ogg",
                };
            }
            /// <summary>
            /// Maps to hscharacterleizu.seg/audio/talkingvoice/. It has thirty .ogg constants, ten
            /// db files followed by twenty xdd files, named with hyphens and dots turned into
            /// underscores.
            /// </summary>
            public static class talkingvoice {
                /// <summary>
                /// Example of the naming rule here: db31-2-02.ogg becomes db31_2_02_ogg. Two
                /// different files could only share a constant name if they differed just by a
                /// hyphen or a dot in the same place, and the compiler would then reject the
                /// duplicate.
                /// </summary>
                public const string db31_2_02_ogg = "hscharacterleizu.seg/audio/talkingvoice/db31-2-02.ogg";
                public const string db31_3_02_ogg = "hscharacterleizu.seg/audio/talkingvoice/db31-3-02.ogg";
                public const string db32_2_02_ogg = "hscharacterleizu.seg/audio/talkingvoice/db32-2-02.ogg";
                public const string db33_2_02_ogg = "hscharacterleizu.seg/audio/talkingvoice/db33-2-02.ogg";
                public const string db33_3_02_ogg = "hscharacterleizu.seg/audio/talkingvoice/db33-3-02.ogg";
                public const string db34_2_02_ogg = "hscharacterleizu.seg/audio/talkingvoice/db34-2-02.ogg";
                public const string db34_3_02_ogg = "hscharacterleizu.seg/audio/talkingvoice/db34-3-02.ogg";
                public const string db34_4_02_ogg = "hscharacterleizu.seg/audio/talkingvoice/db34-4-02.ogg";
                public const string db35_2_02_ogg = "hscharacterleizu.seg/audio/talkingvoice/db35-2-02.ogg";
                public const string db35_3_02_ogg = "hscharacterleizu.seg/audio/talkingvoice/db35-3-02.ogg";
                public const string xdd31_1_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd31-1-01.ogg";
                public const string xdd31_2_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd31-2-01.ogg";
                public const string xdd31_2_03_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd31-2-03.ogg";
                public const string xdd31_3_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd31-3-01.ogg";
                public const string xdd31_3_03_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd31-3-03.ogg";
                public const string xdd31_4_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd31-4-01.ogg";
                public const string xdd32_1_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd32-1-01.ogg";
                public const string xdd32_2_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd32-2-01.ogg";
                public const string xdd32_4_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd32-4-01.ogg";
                public const string xdd32_4_03_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd32-4-03.ogg";
                public const string xdd33_1_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd33-1-01.ogg";
                public const string xdd33_2_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd33-2-01.ogg";
                public const string xdd33_3_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd33-3-01.ogg";
                public const string xdd34_1_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd34-1-01.ogg";
                public const string xdd34_2_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd34-2-01.ogg";
                public const string xdd34_3_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd34-3-01.ogg";
                public const string xdd34_4_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd34-4-01.ogg";
                public const string xdd35_1_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd35-1-01.ogg";
                public const string xdd35_2_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd35-2-01.ogg";
                public const string xdd35_3_01_ogg = "hscharacterleizu.seg/audio/talkingvoice/xdd35-3-01.ogg";
                /// <summary>
                /// Holds all thirty talkingvoice paths in declaration order. As with the other all
                /// arrays, the array instance is fixed but its slots are writable, and it is built
                /// once when this nested class's static fields are first initialized.
                /// </summary>
                public static readonly string[] all = new string[] {
                    "hscharacterleizu.seg/audio/talkingvoice/db31-2-02.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/db31-3-02.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/db32-2-02.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/db33-2-02.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/db33-3-02.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/db34-2-02.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/db34-3-02.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/db34-4-02.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/db35-2-02.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/db35-3-02.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd31-1-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd31-2-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd31-2-03.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd31-3-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd31-3-03.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd31-4-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd32-1-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd32-2-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd32-4-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd32-4-03.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd33-1-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd33-2-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd33-3-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd34-1-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd34-2-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd34-3-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd34-4-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd35-1-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd35-2-01.ogg",
                    "hscharacterleizu.seg/audio/talkingvoice/xdd35-3-01.ogg",
                };
            }
        }
    }
}
