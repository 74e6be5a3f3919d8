/*
 * Maps every asset file of the hscharactercheyin.seg folder to a string constant, with the same
 * layout as hscharactercaochong_seg: prefab with a nested item folder, and audio split into sound
 * and talkingvoice. Each leaf folder class offers named constants for picking one asset and an all
 * array holding the same paths in the same order for walking the folder. Paths join the folder
 * name, the folder chain and the file name with forward slashes. Nothing here changes at run time,
 * and no call order is needed.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// Shares its namespace with hscharactercaochong_seg but not its paths: every string here
    /// starts with hscharactercheyin.seg, so the two tables never name the same file even where
    /// their nested class names match.
    /// </summary>
    public static class hscharactercheyin_seg
    {
        /// <summary>
        /// The 15 top-level prefabs here use the cheyin prefix; prefab.all leaves out the three
        /// item prefabs, which appear only in item.all.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Each constant name is the file name with the extension dot turned into an
            /// underscore, so cheyin0102.prefab gives cheyin0102_prefab. The numbers skip values,
            /// for example cheyin0203 is followed by cheyin0205 with no cheyin0204, so callers must
            /// not build names or paths by counting upward; use the listed constants or all.
            /// </summary>
            public const string cheyin0102_prefab = "hscharactercheyin.seg/prefab/cheyin0102.prefab";
            public const string cheyin0103_prefab = "hscharactercheyin.seg/prefab/cheyin0103.prefab";
            public const string cheyin0104_prefab = "hscharactercheyin.seg/prefab/cheyin0104.prefab";
            public const string cheyin0202_prefab = "hscharactercheyin.seg/prefab/cheyin0202.prefab";
            public const string cheyin0203_prefab = "hscharactercheyin.seg/prefab/cheyin0203.prefab";
            public const string cheyin0205_prefab = "hscharactercheyin.seg/prefab/cheyin0205.prefab";
            public const string cheyin0302_prefab = "hscharactercheyin.seg/prefab/cheyin0302.prefab";
            public const string cheyin0303_prefab = "hscharactercheyin.seg/prefab/cheyin0303.prefab";
            public const string cheyin0304_prefab = "hscharactercheyin.seg/prefab/cheyin0304.prefab";
            public const string cheyin0402_prefab = "hscharactercheyin.seg/prefab/cheyin0402.prefab";
            public const string cheyin0403_prefab = "hscharactercheyin.seg/prefab/cheyin0403.prefab";
            public const string cheyin0404_prefab = "hscharactercheyin.seg/prefab/cheyin0404.prefab";
            public const string cheyin0502_prefab = "hscharactercheyin.seg/prefab/cheyin0502.prefab";
            public const string cheyin0503_prefab = "hscharactercheyin.seg/prefab/cheyin0503.prefab";
            public const string cheyin0504_prefab = "hscharactercheyin.seg/prefab/cheyin0504.prefab";


            /// <summary>
            /// Duplicates the 15 constant strings as literals in the same order, so an edit to one
            /// path must be made in both places. As a static readonly field, the array is created
            /// once, during this class's static initialization, whereas the constants are inlined
            /// into callers at compile time.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "hscharactercheyin.seg/prefab/cheyin0102.prefab",
                "hscharactercheyin.seg/prefab/cheyin0103.prefab",
                "hscharactercheyin.seg/prefab/cheyin0104.prefab",
                "hscharactercheyin.seg/prefab/cheyin0202.prefab",
                "hscharactercheyin.seg/prefab/cheyin0203.prefab",
                "hscharactercheyin.seg/prefab/cheyin0205.prefab",
                "hscharactercheyin.seg/prefab/cheyin0302.prefab",
                "hscharactercheyin.seg/prefab/cheyin0303.prefab",
                "hscharactercheyin.seg/prefab/cheyin0304.prefab",
                "hscharactercheyin.seg/prefab/cheyin0402.prefab",
                "hscharactercheyin.seg/prefab/cheyin0403.prefab",
                "hscharactercheyin.seg/prefab/cheyin0404.prefab",
                "hscharactercheyin.seg/prefab/cheyin0502.prefab",
                "hscharactercheyin.seg/prefab/cheyin0503.prefab",
                "hscharactercheyin.seg/prefab/cheyin0504.prefab",
            };
          
            /// <summary>
            /// Sits under prefab and maps to the prefab/item folder; it holds three prefabs, one
            /// more than the item folder of hscharactercaochong_seg.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// The file names here are Chinese characters, so the identifier is a separate
                /// ASCII name with a leading underscore rather than a direct copy; the string keeps
                /// the real file name, and any path comparison must match that exact text.
                /// </summary>
                public const string _jian_dao_prefab = "hscharactercheyin.seg/prefab/item/剪刀.prefab";

                public const string _wang_prefab = "hscharactercheyin.seg/prefab/item/网.prefab";

                public const string _ma_bian_prefab = "hscharactercheyin.seg/prefab/item/马鞭.prefab";


                /// <summary>
                /// Three entries, in the order the constants are declared.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "hscharactercheyin.seg/prefab/item/剪刀.prefab",
                    "hscharactercheyin.seg/prefab/item/网.prefab",
                    "hscharactercheyin.seg/prefab/item/马鞭.prefab",
                };
            }
        }
        /// <summary>
        /// Has no all array; the complete audio list for this table is sound.all followed by
        /// talkingvoice.all, 19 and 20 paths, 39 in total.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Every file name here is cy followed by seven digits, and the number of files per
            /// leading group varies: cy0104 has 001 to 003, cy0203 has only 001, and cy0205 starts
            /// at 002, so neither counts nor starting numbers can be assumed.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// The constant name equals the file name with .ogg written as _ogg, so
                /// cy0104001.ogg is cy0104001_ogg.
                /// </summary>
                public const string cy0104001_ogg = "hscharactercheyin.seg/audio/sound/cy0104001.ogg";

                public const string cy0104002_ogg = "hscharactercheyin.seg/audio/sound/cy0104002.ogg";

                public const string cy0104003_ogg = "hscharactercheyin.seg/audio/sound/cy0104003.ogg";

                public const string cy0202001_ogg = "hscharactercheyin.seg/audio/sound/cy0202001.ogg";

                public const string cy0202002_ogg = "hscharactercheyin.seg/audio/sound/cy0202002.ogg";

                public const string cy0203001_ogg = "hscharactercheyin.seg/audio/sound/cy0203001.ogg";

                public const string cy0205002_ogg = "hscharactercheyin.seg/audio/sound/cy0205002.ogg";

                public const string cy0205003_ogg = "hscharactercheyin.seg/audio/sound/cy0205003.ogg";

                public const string cy0205004_ogg = "hscharactercheyin.seg/audio/sound/cy0205004.ogg";

                public const string cy0302001_ogg = "hscharactercheyin.seg/audio/sound/cy0302001.ogg";

                public const string cy0303001_ogg = "hscharactercheyin.seg/audio/sound/cy0303001.ogg";

                public const string cy0304001_ogg = "hscharactercheyin.seg/audio/sound/cy0304001.ogg";

                public const string cy0304002_ogg = "hscharactercheyin.seg/audio/sound/cy0304002.ogg";

                public const string cy0402001_ogg = "hscharactercheyin.seg/audio/sound/cy0402001.ogg";

                public const string cy0402002_ogg = "hscharactercheyin.seg/audio/sound/cy0402002.ogg";

                public const string cy0404001_ogg = "hscharactercheyin.seg/audio/sound/cy0404001.ogg";

                public const string cy0404002_ogg = "hscharactercheyin.seg/audio/sound/cy0404002.ogg";

                public const string cy0503001_ogg = "hscharactercheyin.seg/audio/sound/cy0503001.ogg";

                public const string cy0503002_ogg = "hscharactercheyin.seg/audio/sound/cy0503002.ogg";


                /// <summary>
                /// Lists the 19 sound paths in the declared order of the constants, which is
                /// ascending by file name.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "hscharactercheyin.seg/audio/sound/cy0104001.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0104002.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0104003.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0202001.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0202002.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0203001.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0205002.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0205003.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0205004.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0302001.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0303001.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0304001.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0304002.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0402001.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0402002.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0404001.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0404002.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0503001.ogg",
                    "hscharactercheyin.seg/audio/sound/cy0503002.ogg",
                };
            }
            /// <summary>
            /// Holds 5 db files and 15 xdd files, with every db entry first; each name has three
            /// dash-separated numbers after its prefix.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// Each dash and the extension dot become underscores in the identifier, so
                /// db162-5-02.ogg becomes db162_5_02_ogg. The reverse mapping is ambiguous, because
                /// turning every underscore back into a dash would also turn the extension dot into
                /// one, so paths are taken from the string values.
                /// </summary>
                public const string db162_5_02_ogg = "hscharactercheyin.seg/audio/talkingvoice/db162-5-02.ogg";

                public const string db163_4_02_ogg = "hscharactercheyin.seg/audio/talkingvoice/db163-4-02.ogg";

                public const string db165_3_01_ogg = "hscharactercheyin.seg/audio/talkingvoice/db165-3-01.ogg";

                public const string db165_4_01_ogg = "hscharactercheyin.seg/audio/talkingvoice/db165-4-01.ogg";

                public const string db165_5_02_ogg = "hscharactercheyin.seg/audio/talkingvoice/db165-5-02.ogg";

                public const string xdd161_1_01_ogg = "hscharactercheyin.seg/audio/talkingvoice/xdd161-1-01.ogg";

                public const string xdd161_2_01_ogg = "hscharactercheyin.seg/audio/talkingvoice/xdd161-2-01.ogg";

                public const string xdd162_1_01_ogg = "hscharactercheyin.seg/audio/talkingvoice/xdd162-1-01.ogg";

                public const string xdd162_2_01_ogg = "hscharactercheyin.seg/audio/talkingvoice/xdd162-2-01.ogg";

                public const string xdd162_5_01_ogg = "hscharactercheyin.seg/audio/talkingvoice/xdd162-5-01.ogg";

                public const string xdd163_1_01_ogg = "hscharactercheyin.seg/audio/talkingvoice/xdd163-1-01.ogg";

                public const string xdd163_2_01_ogg = "hscharactercheyin.seg/audio/talkingvoice/xdd163-2-01.ogg";

                public const string xdd163_4_01_ogg = "hscharactercheyin.seg/audio/talkingvoice/xdd163-4-01.ogg";

                public const string xdd163_4_03_ogg = "hscharactercheyin.seg/audio/talkingvoice/xdd163-4-03.ogg";

                public const string xdd164_1_01_ogg = "hscharactercheyin.seg/audio/talkingvoice/xdd164-1-01.ogg";

                public const string xdd164_2_01_ogg = "hscharactercheyin.seg/audio/talkingvoice/xdd164-2-01.ogg";

                public const string xdd165_1_01_ogg = "hscharactercheyin.seg/audio/talkingvoice/xdd165-1-01.ogg";

                public const string xdd165_2_01_ogg = "hscharactercheyin.seg/audio/talkingvoice/xdd165-2-01.ogg";

                public const string xdd165_4_02_ogg = "hscharactercheyin.seg/audio/talkingvoice/xdd165-4-02.ogg";

                public const string xdd165_5_01_ogg = "hscharactercheyin.seg/audio/talkingvoice/xdd165-5-01.ogg";


                /// <summary>
                /// Contains the 20 voice paths, db before xdd, in the same order as the constants;
                /// this list and the constants must be kept in step whenever a voice file is added,
                /// renamed or removed.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "hscharactercheyin.seg/audio/talkingvoice/db162-5-02.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/db163-4-02.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/db165-3-01.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/db165-4-01.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/db165-5-02.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/xdd161-1-01.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/xdd161-2-01.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/xdd162-1-01.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/xdd162-2-01.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/xdd162-5-01.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/xdd163-1-01.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/xdd163-2-01.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/xdd163-4-01.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/xdd163-4-03.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/xdd164-1-01.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/xdd164-2-01.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/xdd165-1-01.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/xdd165-2-01.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/xdd165-4-02.ogg",
                    "hscharactercheyin.seg/audio/talkingvoice/xdd165-5-01.ogg",
                };
            }

        }
    }
}
