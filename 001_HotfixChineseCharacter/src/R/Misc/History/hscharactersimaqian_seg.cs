/*
 * Maps the asset paths of two bundle roots to named string constants, so code can load a prefab or
 * audio clip by identifier instead of typing its path. Each outer static class stands for one root
 * folder ending in .seg, and its nested static classes mirror the subfolders beneath it: prefab,
 * prefab/item, audio/sound and audio/talkingvoice. Every folder class holds one const per file
 * plus an all array of the same paths, for code that wants to walk or preload a whole folder.
 * These classes hold no state beyond these values, and nothing here loads, checks or caches the
 * assets.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// Covers every path under the hscharactersimaqian.seg root. The class name is that root with
    /// its dot turned into an underscore, and hscharactersuiren_seg below follows the same rule, so
    /// another root would get its own sibling class rather than entries in this one.
    /// </summary>
    public static class hscharactersimaqian_seg
    {
        /// <summary>
        /// Holds the prefab files that sit directly in the prefab folder. Files in its item
        /// subfolder live only in the nested item class, so prefab.all on its own never returns
        /// them and code wanting both must read item.all as well.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Each identifier is the file name with its dot changed to an underscore, so
            /// simaqian0102.prefab becomes simaqian0102_prefab. Being const, the string is copied
            /// into any calling assembly at compile time, so changing it here does not change a
            /// caller that is already built until that caller is rebuilt.
            /// </summary>
            public const string simaqian0102_prefab = "hscharactersimaqian.seg/prefab/simaqian0102.prefab";
            public const string simaqian0104_prefab = "hscharactersimaqian.seg/prefab/simaqian0104.prefab";
            public const string simaqian0105_prefab = "hscharactersimaqian.seg/prefab/simaqian0105.prefab";
            public const string simaqian0202_prefab = "hscharactersimaqian.seg/prefab/simaqian0202.prefab";
            public const string simaqian0203_prefab = "hscharactersimaqian.seg/prefab/simaqian0203.prefab";
            public const string simaqian0204_prefab = "hscharactersimaqian.seg/prefab/simaqian0204.prefab";
            public const string simaqian0302_prefab = "hscharactersimaqian.seg/prefab/simaqian0302.prefab";
            public const string simaqian0303_prefab = "hscharactersimaqian.seg/prefab/simaqian0303.prefab";
            public const string simaqian0304_prefab = "hscharactersimaqian.seg/prefab/simaqian0304.prefab";
            public const string simaqian0402_prefab = "hscharactersimaqian.seg/prefab/simaqian0402.prefab";
            public const string simaqian0403_prefab = "hscharactersimaqian.seg/prefab/simaqian0403.prefab";
            public const string simaqian0404_prefab = "hscharactersimaqian.seg/prefab/simaqian0404.prefab";
            public const string simaqian0502_prefab = "hscharactersimaqian.seg/prefab/simaqian0502.prefab";
            public const string simaqian0503_prefab = "hscharactersimaqian.seg/prefab/simaqian0503.prefab";
            /// <summary>
            /// Any file added to this folder needs both a new const and a matching entry in all
            /// below, because all does not refer to these constants.
            /// </summary>
            public const string simaqian0505_prefab = "hscharactersimaqian.seg/prefab/simaqian0505.prefab";

            /// <summary>
            /// Repeats the fifteen paths above as literals rather than naming the constants, so
            /// editing one const leaves this array unchanged unless it is edited too. The field is
            /// readonly but the array is not, so a caller could overwrite an element and every
            /// later reader would see the change. It is built by the class's static initializer on
            /// first use of a static field, and reading a const alone does not trigger that.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "hscharactersimaqian.seg/prefab/simaqian0102.prefab",
                "hscharactersimaqian.seg/prefab/simaqian0104.prefab",
                "hscharactersimaqian.seg/prefab/simaqian0105.prefab",
                "hscharactersimaqian.seg/prefab/simaqian0202.prefab",
                "hscharactersimaqian.seg/prefab/simaqian0203.prefab",
                "hscharactersimaqian.seg/prefab/simaqian0204.prefab",
                "hscharactersimaqian.seg/prefab/simaqian0302.prefab",
                "hscharactersimaqian.seg/prefab/simaqian0303.prefab",
                "hscharactersimaqian.seg/prefab/simaqian0304.prefab",
                "hscharactersimaqian.seg/prefab/simaqian0402.prefab",
                "hscharactersimaqian.seg/prefab/simaqian0403.prefab",
                "hscharactersimaqian.seg/prefab/simaqian0404.prefab",
                "hscharactersimaqian.seg/prefab/simaqian0502.prefab",
                "hscharactersimaqian.seg/prefab/simaqian0503.prefab",
                "hscharactersimaqian.seg/prefab/simaqian0505.prefab",
            };

            /// <summary>
            /// Groups the prefab/item subfolder. Its file names are not ASCII, so each identifier
            /// is an ASCII spelling with a leading underscore instead of the file name itself, and
            /// a text search for the identifier will not find the file name.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// The path must keep the exact characters of the asset's file name, since nothing
                /// here converts or normalises it before it is used.
                /// </summary>
                public const string _zhu_jian_prefab = "hscharactersimaqian.seg/prefab/item/竹简.prefab";
                public const string _zong_zi_prefab = "hscharactersimaqian.seg/prefab/item/粽子.prefab";

                /// <summary>
                /// Lists both item paths in declaration order. It is a separate array from
                /// prefab.all with its own type initializer, so touching one does not build the
                /// other.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "hscharactersimaqian.seg/prefab/item/竹简.prefab",
                    "hscharactersimaqian.seg/prefab/item/粽子.prefab",
                };
            }
        }

        /// <summary>
        /// Has no members of its own, only the sound and talkingvoice folder classes. There is no
        /// audio.all, so code wanting every clip of this root must join sound.all and
        /// talkingvoice.all.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Holds the five clips in audio/sound. Identifiers keep the whole file name with only
            /// the dot replaced: smq0105001.ogg turns into smq0105001_ogg.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// Every path begins with its root folder name, so it stays distinct from a clip
                /// with the same file name under another root.
                /// </summary>
                public const string smq0105001_ogg = "hscharactersimaqian.seg/audio/sound/smq0105001.ogg";
                public const string smq0203001_ogg = "hscharactersimaqian.seg/audio/sound/smq0203001.ogg";
                public const string smq0304002_ogg = "hscharactersimaqian.seg/audio/sound/smq0304002.ogg";
                public const string smq0404001_ogg = "hscharactersimaqian.seg/audio/sound/smq0404001.ogg";
                public const string smq0505001_ogg = "hscharactersimaqian.seg/audio/sound/smq0505001.ogg";

                /// <summary>
                /// The same five paths in the same order as the constants above, kept in step by
                /// hand.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "hscharactersimaqian.seg/audio/sound/smq0105001.ogg",
                    "hscharactersimaqian.seg/audio/sound/smq0203001.ogg",
                    "hscharactersimaqian.seg/audio/sound/smq0304002.ogg",
                    "hscharactersimaqian.seg/audio/sound/smq0404001.ogg",
                    "hscharactersimaqian.seg/audio/sound/smq0505001.ogg",
                };
            }

            /// <summary>
            /// Holds the twenty-nine clips in audio/talkingvoice. These file names contain hyphens,
            /// which cannot appear in a C# identifier, so both the hyphens and the dot become
            /// underscores: db121-2-02.ogg maps to db121_2_02_ogg.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// Two different file names can collapse to one identifier under this mapping, for
                /// example a-b.ogg and a_b.ogg. A file added here must not clash that way, or the
                /// class will not compile because of the duplicate member name.
                /// </summary>
                public const string db121_2_02_ogg = "hscharactersimaqian.seg/audio/talkingvoice/db121-2-02.ogg";
                public const string db121_3_02_ogg = "hscharactersimaqian.seg/audio/talkingvoice/db121-3-02.ogg";
                public const string db121_5_02_ogg = "hscharactersimaqian.seg/audio/talkingvoice/db121-5-02.ogg";
                public const string db122_2_02_ogg = "hscharactersimaqian.seg/audio/talkingvoice/db122-2-02.ogg";
                public const string db122_3_02_ogg = "hscharactersimaqian.seg/audio/talkingvoice/db122-3-02.ogg";
                public const string db123_2_02_ogg = "hscharactersimaqian.seg/audio/talkingvoice/db123-2-02.ogg";
                public const string db124_2_02_ogg = "hscharactersimaqian.seg/audio/talkingvoice/db124-2-02.ogg";
                public const string db124_3_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/db124-3-01.ogg";
                public const string db124_4_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/db124-4-01.ogg";
                public const string db125_4_02_ogg = "hscharactersimaqian.seg/audio/talkingvoice/db125-4-02.ogg";
                /// <summary>
                /// The xdd entries follow all ten db entries, both here and in all below, so the
                /// array splits into a db block at indices 0 to 9 and an xdd block at indices 10 to
                /// 28.
                /// </summary>
                public const string xdd121_1_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd121-1-01.ogg";
                public const string xdd121_2_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd121-2-01.ogg";
                public const string xdd121_3_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd121-3-01.ogg";
                public const string xdd121_5_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd121-5-01.ogg";
                public const string xdd121_5_03_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd121-5-03.ogg";
                public const string xdd122_1_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd122-1-01.ogg";
                public const string xdd122_2_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd122-2-01.ogg";
                public const string xdd122_3_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd122-3-01.ogg";
                public const string xdd122_3_03_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd122-3-03.ogg";
                public const string xdd123_1_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd123-1-01.ogg";
                public const string xdd123_2_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd123-2-01.ogg";
                public const string xdd124_1_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd124-1-01.ogg";
                public const string xdd124_2_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd124-2-01.ogg";
                public const string xdd124_3_02_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd124-3-02.ogg";
                public const string xdd124_4_02_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd124-4-02.ogg";
                public const string xdd125_1_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd125-1-01.ogg";
                public const string xdd125_2_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd125-2-01.ogg";
                public const string xdd125_3_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd125-3-01.ogg";
                public const string xdd125_4_01_ogg = "hscharactersimaqian.seg/audio/talkingvoice/xdd125-4-01.ogg";

                /// <summary>
                /// Holds the twenty-nine paths in the same order as the constants, so index 0 is
                /// db121-2-02.ogg and index 28 is xdd125-4-01.ogg. Code that keeps an index into
                /// this array depends on that order, which shifts whenever an entry is inserted
                /// before it.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "hscharactersimaqian.seg/audio/talkingvoice/db121-2-02.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/db121-3-02.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/db121-5-02.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/db122-2-02.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/db122-3-02.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/db123-2-02.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/db124-2-02.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/db124-3-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/db124-4-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/db125-4-02.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd121-1-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd121-2-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd121-3-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd121-5-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd121-5-03.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd122-1-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd122-2-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd122-3-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd122-3-03.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd123-1-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd123-2-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd124-1-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd124-2-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd124-3-02.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd124-4-02.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd125-1-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd125-2-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd125-3-01.ogg",
                    "hscharactersimaqian.seg/audio/talkingvoice/xdd125-4-01.ogg",
                };
            }
        }
    }

    /// <summary>
    /// Same layout as the class above, for the hscharactersuiren.seg root, with different counts:
    /// sixteen prefabs, three items, seven sounds and twenty-nine talking voice clips.
    /// </summary>
    public static class hscharactersuiren_seg
    {
        /// <summary>
        /// Besides the numbered prefabs, this folder also holds ui_frm_suiren0304.prefab, which
        /// appears both as a const and in all.
        /// </summary>
        public static class prefab
        {
            public const string suiren0102_prefab = "hscharactersuiren.seg/prefab/suiren0102.prefab";
            public const string suiren0103_prefab = "hscharactersuiren.seg/prefab/suiren0103.prefab";
            public const string suiren0104_prefab = "hscharactersuiren.seg/prefab/suiren0104.prefab";
            public const string suiren0202_prefab = "hscharactersuiren.seg/prefab/suiren0202.prefab";
            public const string suiren0203_prefab = "hscharactersuiren.seg/prefab/suiren0203.prefab";
            public const string suiren0205_prefab = "hscharactersuiren.seg/prefab/suiren0205.prefab";
            public const string suiren0302_prefab = "hscharactersuiren.seg/prefab/suiren0302.prefab";
            public const string suiren0303_prefab = "hscharactersuiren.seg/prefab/suiren0303.prefab";
            public const string suiren0304_prefab = "hscharactersuiren.seg/prefab/suiren0304.prefab";
            public const string suiren0402_prefab = "hscharactersuiren.seg/prefab/suiren0402.prefab";
            public const string suiren0403_prefab = "hscharactersuiren.seg/prefab/suiren0403.prefab";
            public const string suiren0404_prefab = "hscharactersuiren.seg/prefab/suiren0404.prefab";
            public const string suiren0502_prefab = "hscharactersuiren.seg/prefab/suiren0502.prefab";
            public const string suiren0503_prefab = "hscharactersuiren.seg/prefab/suiren0503.prefab";
            public const string suiren0504_prefab = "hscharactersuiren.seg/prefab/suiren0504.prefab";
            /// <summary>
            /// The identifier keeps the underscores already in the file name, so
            /// ui_frm_suiren0304.prefab becomes ui_frm_suiren0304_prefab.
            /// </summary>
            public const string ui_frm_suiren0304_prefab = "hscharactersuiren.seg/prefab/ui_frm_suiren0304.prefab";

            /// <summary>
            /// Sixteen paths in declaration order. The ui_frm entry comes last at index 15, after
            /// suiren0504.prefab at index 14.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "hscharactersuiren.seg/prefab/suiren0102.prefab",
                "hscharactersuiren.seg/prefab/suiren0103.prefab",
                "hscharactersuiren.seg/prefab/suiren0104.prefab",
                "hscharactersuiren.seg/prefab/suiren0202.prefab",
                "hscharactersuiren.seg/prefab/suiren0203.prefab",
                "hscharactersuiren.seg/prefab/suiren0205.prefab",
                "hscharactersuiren.seg/prefab/suiren0302.prefab",
                "hscharactersuiren.seg/prefab/suiren0303.prefab",
                "hscharactersuiren.seg/prefab/suiren0304.prefab",
                "hscharactersuiren.seg/prefab/suiren0402.prefab",
                "hscharactersuiren.seg/prefab/suiren0403.prefab",
                "hscharactersuiren.seg/prefab/suiren0404.prefab",
                "hscharactersuiren.seg/prefab/suiren0502.prefab",
                "hscharactersuiren.seg/prefab/suiren0503.prefab",
                "hscharactersuiren.seg/prefab/suiren0504.prefab",
                "hscharactersuiren.seg/prefab/ui_frm_suiren0304.prefab",
            };

            /// <summary>
            /// Three item prefabs with non-ASCII file names, named the same way as the item class
            /// of the first root.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// Like the other item constants, the path keeps the asset's own characters, while
                /// the identifier is ASCII with a leading underscore.
                /// </summary>
                public const string _sao_ba_prefab = "hscharactersuiren.seg/prefab/item/扫把.prefab";
                public const string _mu_tiao_prefab = "hscharactersuiren.seg/prefab/item/木条.prefab";
                public const string _mu_gun_prefab = "hscharactersuiren.seg/prefab/item/木棍.prefab";

                /// <summary>
                /// Three entries, matching the constants above one for one and in the same order.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "hscharactersuiren.seg/prefab/item/扫把.prefab",
                    "hscharactersuiren.seg/prefab/item/木条.prefab",
                    "hscharactersuiren.seg/prefab/item/木棍.prefab",
                };
            }
        }

        /// <summary>
        /// Like the first root's audio class, a container only, with no combined list across its
        /// two subfolders.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Seven clips. These file names contain no hyphens, so only the dot is replaced, as in
            /// srhd0102001.ogg mapping to srhd0102001_ogg.
            /// </summary>
            public static class sound
            {
                public const string srhd0102001_ogg = "hscharactersuiren.seg/audio/sound/srhd0102001.ogg";
                public const string srhd0102002_ogg = "hscharactersuiren.seg/audio/sound/srhd0102002.ogg";
                public const string srhd0205001_ogg = "hscharactersuiren.seg/audio/sound/srhd0205001.ogg";
                public const string srhd0302001_ogg = "hscharactersuiren.seg/audio/sound/srhd0302001.ogg";
                public const string srhd0303002_ogg = "hscharactersuiren.seg/audio/sound/srhd0303002.ogg";
                public const string srhd0304001_ogg = "hscharactersuiren.seg/audio/sound/srhd0304001.ogg";
                public const string srhd0404002_ogg = "hscharactersuiren.seg/audio/sound/srhd0404002.ogg";

                /// <summary>
                /// The same seven paths in the same order as above: index 0 is srhd0102001.ogg and
                /// index 6 is srhd0404002.ogg.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "hscharactersuiren.seg/audio/sound/srhd0102001.ogg",
                    "hscharactersuiren.seg/audio/sound/srhd0102002.ogg",
                    "hscharactersuiren.seg/audio/sound/srhd0205001.ogg",
                    "hscharactersuiren.seg/audio/sound/srhd0302001.ogg",
                    "hscharactersuiren.seg/audio/sound/srhd0303002.ogg",
                    "hscharactersuiren.seg/audio/sound/srhd0304001.ogg",
                    "hscharactersuiren.seg/audio/sound/srhd0404002.ogg",
                };
            }

            /// <summary>
            /// Twenty-nine clips named by the first root's hyphen-to-underscore rule; for example,
            /// xdd30-4-04.ogg maps to xdd30_4_04_ogg.
            /// </summary>
            public static class talkingvoice
            {
                public const string db26_2_02_ogg = "hscharactersuiren.seg/audio/talkingvoice/db26-2-02.ogg";
                public const string db26_3_02_ogg = "hscharactersuiren.seg/audio/talkingvoice/db26-3-02.ogg";
                public const string db26_4_02_ogg = "hscharactersuiren.seg/audio/talkingvoice/db26-4-02.ogg";
                public const string db27_2_02_ogg = "hscharactersuiren.seg/audio/talkingvoice/db27-2-02.ogg";
                public const string db27_4_02_ogg = "hscharactersuiren.seg/audio/talkingvoice/db27-4-02.ogg";
                public const string db28_2_02_ogg = "hscharactersuiren.seg/audio/talkingvoice/db28-2-02.ogg";
                public const string db28_4_01_ogg = "hscharactersuiren.seg/audio/talkingvoice/db28-4-01.ogg";
                public const string db28_4_03_ogg = "hscharactersuiren.seg/audio/talkingvoice/db28-4-03.ogg";
                public const string db30_4_01_ogg = "hscharactersuiren.seg/audio/talkingvoice/db30-4-01.ogg";
                public const string db30_4_03_ogg = "hscharactersuiren.seg/audio/talkingvoice/db30-4-03.ogg";
                /// <summary>
                /// The xdd names start here. In all below they take indices 10 through 28, after
                /// the ten db entries.
                /// </summary>
                public const string xdd26_1_01_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd26-1-01.ogg";
                public const string xdd26_2_01_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd26-2-01.ogg";
                public const string xdd26_2_02_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd26-2-02.ogg";
                public const string xdd26_3_01_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd26-3-01.ogg";
                public const string xdd26_3_03_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd26-3-03.ogg";
                public const string xdd26_4_01_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd26-4-01.ogg";
                public const string xdd27_1_01_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd27-1-01.ogg";
                public const string xdd27_2_01_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd27-2-01.ogg";
                public const string xdd27_2_03_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd27-2-03.ogg";
                public const string xdd27_4_01_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd27-4-01.ogg";
                public const string xdd28_1_01_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd28-1-01.ogg";
                public const string xdd28_2_01_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd28-2-01.ogg";
                public const string xdd28_4_02_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd28-4-02.ogg";
                public const string xdd29_1_01_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd29-1-01.ogg";
                public const string xdd29_2_01_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd29-2-01.ogg";
                public const string xdd30_1_01_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd30-1-01.ogg";
                public const string xdd30_2_01_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd30-2-01.ogg";
                public const string xdd30_4_02_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd30-4-02.ogg";
                public const string xdd30_4_04_ogg = "hscharactersuiren.seg/audio/talkingvoice/xdd30-4-04.ogg";

                /// <summary>
                /// Holds the same twenty-nine paths in the same order as the constants. Every
                /// reader shares this one array instance, so a write to an element by any caller is
                /// seen by all the others.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "hscharactersuiren.seg/audio/talkingvoice/db26-2-02.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/db26-3-02.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/db26-4-02.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/db27-2-02.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/db27-4-02.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/db28-2-02.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/db28-4-01.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/db28-4-03.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/db30-4-01.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/db30-4-03.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd26-1-01.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd26-2-01.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd26-2-02.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd26-3-01.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd26-3-03.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd26-4-01.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd27-1-01.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd27-2-01.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd27-2-03.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd27-4-01.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd28-1-01.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd28-2-01.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd28-4-02.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd29-1-01.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd29-2-01.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd30-1-01.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd30-2-01.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd30-4-02.ogg",
                    "hscharactersuiren.seg/audio/talkingvoice/xdd30-4-04.ogg",
                };
            }
        }
    }
}
