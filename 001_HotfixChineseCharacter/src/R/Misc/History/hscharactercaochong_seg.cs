/*
 * Maps every asset file of the hscharactercaochong.seg folder to a string constant, with nested
 * static classes that mirror its folders: prefab, prefab/item, audio/sound and audio/talkingvoice.
 * Each path is the outer class name with its underscore turned into a dot, then the folder chain,
 * then the file name with its extension, joined by forward slashes. Every leaf folder class pairs
 * its named constants with an all array that repeats the same literals in the same order. Callers
 * can pick one asset by name or walk a whole folder. The classes hold nothing but these values,
 * and they need no call order.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// Has no members of its own besides the nested folder classes, so an asset is reached by
    /// chaining them, for example hscharactercaochong_seg.audio.talkingvoice.db151_2_02_ogg.
    /// </summary>
    public static class hscharactercaochong_seg
    {
        /// <summary>
        /// Covers only the top-level files of the prefab folder; the item subfolder below has its
        /// own constants and its own all array, so code that loops over prefab.all sees 15 paths
        /// and never the two item prefabs.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Constant names follow the file name with the dot before the extension replaced by an
            /// underscore, so caochong0102.prefab becomes caochong0102_prefab. Because these are
            /// const, their text is copied into each calling assembly at compile time, and reading
            /// them never runs this class's static initialization; a changed path reaches callers
            /// only once they are rebuilt.
            /// </summary>
            public const string caochong0102_prefab = "hscharactercaochong.seg/prefab/caochong0102.prefab";
            public const string caochong0103_prefab = "hscharactercaochong.seg/prefab/caochong0103.prefab";
            public const string caochong0104_prefab = "hscharactercaochong.seg/prefab/caochong0104.prefab";
            public const string caochong0202_prefab = "hscharactercaochong.seg/prefab/caochong0202.prefab";
            public const string caochong0204_prefab = "hscharactercaochong.seg/prefab/caochong0204.prefab";
            public const string caochong0205_prefab = "hscharactercaochong.seg/prefab/caochong0205.prefab";
            public const string caochong0302_prefab = "hscharactercaochong.seg/prefab/caochong0302.prefab";
            public const string caochong0303_prefab = "hscharactercaochong.seg/prefab/caochong0303.prefab";
            public const string caochong0304_prefab = "hscharactercaochong.seg/prefab/caochong0304.prefab";
            public const string caochong0402_prefab = "hscharactercaochong.seg/prefab/caochong0402.prefab";
            public const string caochong0403_prefab = "hscharactercaochong.seg/prefab/caochong0403.prefab";
            public const string caochong0404_prefab = "hscharactercaochong.seg/prefab/caochong0404.prefab";
            public const string caochong0502_prefab = "hscharactercaochong.seg/prefab/caochong0502.prefab";
            public const string caochong0503_prefab = "hscharactercaochong.seg/prefab/caochong0503.prefab";
            public const string caochong0505_prefab = "hscharactercaochong.seg/prefab/caochong0505.prefab";


            /// <summary>
            /// Repeats the 15 paths above as separate literals instead of referencing the
            /// constants, so adding, renaming or removing a prefab means editing both the constant
            /// and this list, keeping the same ascending file-name order and count. The array is
            /// built by static field initialization before its first use; readonly fixes only the
            /// reference, so an element assigned by any caller is what every later reader sees.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "hscharactercaochong.seg/prefab/caochong0102.prefab",
                "hscharactercaochong.seg/prefab/caochong0103.prefab",
                "hscharactercaochong.seg/prefab/caochong0104.prefab",
                "hscharactercaochong.seg/prefab/caochong0202.prefab",
                "hscharactercaochong.seg/prefab/caochong0204.prefab",
                "hscharactercaochong.seg/prefab/caochong0205.prefab",
                "hscharactercaochong.seg/prefab/caochong0302.prefab",
                "hscharactercaochong.seg/prefab/caochong0303.prefab",
                "hscharactercaochong.seg/prefab/caochong0304.prefab",
                "hscharactercaochong.seg/prefab/caochong0402.prefab",
                "hscharactercaochong.seg/prefab/caochong0403.prefab",
                "hscharactercaochong.seg/prefab/caochong0404.prefab",
                "hscharactercaochong.seg/prefab/caochong0502.prefab",
                "hscharactercaochong.seg/prefab/caochong0503.prefab",
                "hscharactercaochong.seg/prefab/caochong0505.prefab",
            };
          
            /// <summary>
            /// Nested inside prefab, so callers write prefab.item, matching the prefab/item folder
            /// in the paths.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// File names in this folder are not plain ASCII, so the identifier is not a
                /// character-for-character copy of the file name as elsewhere: it starts with an
                /// underscore and ends with _prefab, while the string keeps the original name.
                /// Lookups that compare paths must use this string exactly, because the file name
                /// cannot be recovered from the identifier.
                /// </summary>
                public const string _shu_prefab = "hscharactercaochong.seg/prefab/item/书.prefab";

                public const string _shi_tou_prefab = "hscharactercaochong.seg/prefab/item/石头.prefab";


                /// <summary>
                /// Lists only the two item prefabs, in the same order as the constants above.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "hscharactercaochong.seg/prefab/item/书.prefab",
                    "hscharactercaochong.seg/prefab/item/石头.prefab",
                };
            }
        }
        /// <summary>
        /// Groups two audio folders and has no all array of its own; collecting every audio path
        /// means joining sound.all and talkingvoice.all, 9 plus 36 entries for 45 in total.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// The one bl file comes first and the eight cc files follow, which is plain ascending
            /// file-name order, and the all array below keeps that order.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// The identifier keeps every digit of the file name, so bl0104001.ogg becomes
                /// bl0104001_ogg; a new sound named the same way stays predictable for callers.
                /// </summary>
                public const string bl0104001_ogg = "hscharactercaochong.seg/audio/sound/bl0104001.ogg";

                public const string cc0103001_ogg = "hscharactercaochong.seg/audio/sound/cc0103001.ogg";

                public const string cc0205002_ogg = "hscharactercaochong.seg/audio/sound/cc0205002.ogg";

                public const string cc0205003_ogg = "hscharactercaochong.seg/audio/sound/cc0205003.ogg";

                public const string cc0303001_ogg = "hscharactercaochong.seg/audio/sound/cc0303001.ogg";

                public const string cc0303002_ogg = "hscharactercaochong.seg/audio/sound/cc0303002.ogg";

                public const string cc0403001_ogg = "hscharactercaochong.seg/audio/sound/cc0403001.ogg";

                public const string cc0403002_ogg = "hscharactercaochong.seg/audio/sound/cc0403002.ogg";

                public const string cc0503001_ogg = "hscharactercaochong.seg/audio/sound/cc0503001.ogg";


                /// <summary>
                /// Holds the nine sound paths in constant order; if an entry is added here without
                /// a matching constant, or the reverse, nothing in this code detects the mismatch.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "hscharactercaochong.seg/audio/sound/bl0104001.ogg",
                    "hscharactercaochong.seg/audio/sound/cc0103001.ogg",
                    "hscharactercaochong.seg/audio/sound/cc0205002.ogg",
                    "hscharactercaochong.seg/audio/sound/cc0205003.ogg",
                    "hscharactercaochong.seg/audio/sound/cc0303001.ogg",
                    "hscharactercaochong.seg/audio/sound/cc0303002.ogg",
                    "hscharactercaochong.seg/audio/sound/cc0403001.ogg",
                    "hscharactercaochong.seg/audio/sound/cc0403002.ogg",
                    "hscharactercaochong.seg/audio/sound/cc0503001.ogg",
                };
            }
            /// <summary>
            /// Contains two families of file names, db and xdd, each followed by three
            /// dash-separated numeric fields; the 36 constants list the 15 db files first and then
            /// the 21 xdd files.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// Dashes cannot appear in C# identifiers, so each dash becomes an underscore along
                /// with the extension dot: db151-2-02.ogg turns into db151_2_02_ogg. The string
                /// keeps the dashes, so a path must not be rebuilt from the identifier by swapping
                /// underscores back: that would give db151-2-02-ogg, with the extension dot lost.
                /// </summary>
                public const string db151_2_02_ogg = "hscharactercaochong.seg/audio/talkingvoice/db151-2-02.ogg";

                public const string db151_3_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/db151-3-01.ogg";

                public const string db151_3_03_ogg = "hscharactercaochong.seg/audio/talkingvoice/db151-3-03.ogg";

                public const string db152_2_02_ogg = "hscharactercaochong.seg/audio/talkingvoice/db152-2-02.ogg";

                public const string db152_4_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/db152-4-01.ogg";

                public const string db152_4_03_ogg = "hscharactercaochong.seg/audio/talkingvoice/db152-4-03.ogg";

                public const string db152_5_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/db152-5-01.ogg";

                public const string db152_5_03_ogg = "hscharactercaochong.seg/audio/talkingvoice/db152-5-03.ogg";

                public const string db153_2_02_ogg = "hscharactercaochong.seg/audio/talkingvoice/db153-2-02.ogg";

                public const string db153_4_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/db153-4-01.ogg";

                public const string db154_2_02_ogg = "hscharactercaochong.seg/audio/talkingvoice/db154-2-02.ogg";

                public const string db154_4_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/db154-4-01.ogg";

                public const string db155_3_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/db155-3-01.ogg";

                public const string db155_4_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/db155-4-01.ogg";

                public const string db155_5_02_ogg = "hscharactercaochong.seg/audio/talkingvoice/db155-5-02.ogg";

                public const string xdd151_1_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd151-1-01.ogg";

                public const string xdd151_2_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd151-2-01.ogg";

                public const string xdd151_3_02_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd151-3-02.ogg";

                public const string xdd151_3_04_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd151-3-04.ogg";

                public const string xdd152_1_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd152-1-01.ogg";

                public const string xdd152_2_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd152-2-01.ogg";

                public const string xdd152_4_02_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd152-4-02.ogg";

                public const string xdd152_5_02_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd152-5-02.ogg";

                public const string xdd153_1_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd153-1-01.ogg";

                public const string xdd153_2_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd153-2-01.ogg";

                public const string xdd153_2_03_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd153-2-03.ogg";

                public const string xdd153_4_02_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd153-4-02.ogg";

                public const string xdd154_1_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd154-1-01.ogg";

                public const string xdd154_2_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd154-2-01.ogg";

                public const string xdd154_4_02_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd154-4-02.ogg";

                public const string xdd155_1_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd155-1-01.ogg";

                public const string xdd155_2_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd155-2-01.ogg";

                public const string xdd155_3_02_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd155-3-02.ogg";

                public const string xdd155_4_02_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd155-4-02.ogg";

                public const string xdd155_5_01_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd155-5-01.ogg";

                public const string xdd155_5_03_ogg = "hscharactercaochong.seg/audio/talkingvoice/xdd155-5-03.ogg";


                /// <summary>
                /// Holds all 36 voice paths, db entries before xdd entries and each family in
                /// ascending numeric order, matching the constants above one for one.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    "hscharactercaochong.seg/audio/talkingvoice/db151-2-02.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/db151-3-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/db151-3-03.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/db152-2-02.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/db152-4-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/db152-4-03.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/db152-5-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/db152-5-03.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/db153-2-02.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/db153-4-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/db154-2-02.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/db154-4-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/db155-3-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/db155-4-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/db155-5-02.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd151-1-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd151-2-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd151-3-02.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd151-3-04.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd152-1-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd152-2-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd152-4-02.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd152-5-02.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd153-1-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd153-2-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd153-2-03.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd153-4-02.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd154-1-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd154-2-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd154-4-02.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd155-1-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd155-2-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd155-3-02.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd155-4-02.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd155-5-01.ogg",
                    "hscharactercaochong.seg/audio/talkingvoice/xdd155-5-03.ogg",
                };
            }

        }
    }
}
