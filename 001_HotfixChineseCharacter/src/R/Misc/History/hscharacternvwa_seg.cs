/*
 * Gives compile-time path constants for the prefabs and .ogg clips of a second bundle folder, laid
 * out the same way as the class before it. The nested static classes follow the folders prefab,
 * prefab/item, audio/sound and audio/talkingvoice, and each has its own all array that collects
 * only its own paths. Nothing here is computed or changed at run time apart from filling those
 * arrays once when the type is first used.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// Every value here begins with hscharacternvwa.seg, so paths from this class and from the one
    /// before it never overlap, even where their subfolder names match.
    /// </summary>
    public static class hscharacternvwa_seg
    {
        /// <summary>
        /// Holds paths directly under the prefab subfolder. The paths under prefab/item live in the
        /// nested item class and its separate list.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// The identifier is the file name with its extension dot changed to an underscore, so
            /// nvwa0102.prefab becomes nvwa0102_prefab. As a const, its value is compiled into each
            /// caller, so callers must be rebuilt to see any change.
            /// </summary>
            public const string nvwa0102_prefab = "hscharacternvwa.seg/prefab/nvwa0102.prefab";
            public const string nvwa0103_prefab = "hscharacternvwa.seg/prefab/nvwa0103.prefab";
            public const string nvwa0104_prefab = "hscharacternvwa.seg/prefab/nvwa0104.prefab";
            public const string nvwa0202_prefab = "hscharacternvwa.seg/prefab/nvwa0202.prefab";
            public const string nvwa0203_prefab = "hscharacternvwa.seg/prefab/nvwa0203.prefab";
            public const string nvwa0205_prefab = "hscharacternvwa.seg/prefab/nvwa0205.prefab";
            public const string nvwa0302_prefab = "hscharacternvwa.seg/prefab/nvwa0302.prefab";
            public const string nvwa0303_prefab = "hscharacternvwa.seg/prefab/nvwa0303.prefab";
            public const string nvwa0304_prefab = "hscharacternvwa.seg/prefab/nvwa0304.prefab";
            public const string nvwa0402_prefab = "hscharacternvwa.seg/prefab/nvwa0402.prefab";
            public const string nvwa0403_prefab = "hscharacternvwa.seg/prefab/nvwa0403.prefab";
            public const string nvwa0404_prefab = "hscharacternvwa.seg/prefab/nvwa0404.prefab";
            public const string nvwa0502_prefab = "hscharacternvwa.seg/prefab/nvwa0502.prefab";
            public const string nvwa0503_prefab = "hscharacternvwa.seg/prefab/nvwa0503.prefab";
            public const string nvwa0505_prefab = "hscharacternvwa.seg/prefab/nvwa0505.prefab";
            /// <summary>
            /// This is the only ui_frm entry in this folder, and it is listed after the numbered
            /// prefabs.
            /// </summary>
            public const string ui_frm_nvwa0505_prefab = "hscharacternvwa.seg/prefab/ui_frm_nvwa0505.prefab";
            /// <summary>
            /// Lists the 16 constants above in declaration order and leaves out the 2 under item. A
            /// folder-wide load has to use both arrays. The array's elements can be reassigned even
            /// though the field is readonly, and any change is seen by every reader.
            /// </summary>
            public static readonly string[] all = {
                nvwa0102_prefab,
                nvwa0103_prefab,
                nvwa0104_prefab,
                nvwa0202_prefab,
                nvwa0203_prefab,
                nvwa0205_prefab,
                nvwa0302_prefab,
                nvwa0303_prefab,
                nvwa0304_prefab,
                nvwa0402_prefab,
                nvwa0403_prefab,
                nvwa0404_prefab,
                nvwa0502_prefab,
                nvwa0503_prefab,
                nvwa0505_prefab,
                ui_frm_nvwa0505_prefab,
            };

            /// <summary>
            /// Holds paths under prefab/item. The file names are not in ASCII, so the identifiers
            /// are ASCII spellings with a leading underscore.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// The path keeps the file's own characters. Only the identifier is ASCII, and
                /// changing one does not change the other.
                /// </summary>
                public const string _tu_dui_prefab = "hscharacternvwa.seg/prefab/item/土堆.prefab";
                public const string _shui_tong_prefab = "hscharacternvwa.seg/prefab/item/水桶.prefab";
                /// <summary>
                /// Lists the 2 item paths in declaration order, apart from prefab.all.
                /// </summary>
                public static readonly string[] all = {
                    _tu_dui_prefab,
                    _shui_tong_prefab,
                };

            }
        }

        /// <summary>
        /// Has no all array of its own, so gathering every clip means reading both sound.all and
        /// talkingvoice.all.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Holds the .ogg paths under audio/sound.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// Follows the same naming rule as in prefab, so nwhd0103001.ogg becomes
                /// nwhd0103001_ogg.
                /// </summary>
                public const string nwhd0103001_ogg = "hscharacternvwa.seg/audio/sound/nwhd0103001.ogg";
                public const string nwhd0103002_ogg = "hscharacternvwa.seg/audio/sound/nwhd0103002.ogg";
                public const string nwhd0203001_ogg = "hscharacternvwa.seg/audio/sound/nwhd0203001.ogg";
                public const string nwhd0203002_ogg = "hscharacternvwa.seg/audio/sound/nwhd0203002.ogg";
                public const string nwhd0303001_ogg = "hscharacternvwa.seg/audio/sound/nwhd0303001.ogg";
                public const string nwhd0304001_ogg = "hscharacternvwa.seg/audio/sound/nwhd0304001.ogg";
                public const string nwhd0403001_ogg = "hscharacternvwa.seg/audio/sound/nwhd0403001.ogg";
                public const string nwhd0502001_ogg = "hscharacternvwa.seg/audio/sound/nwhd0502001.ogg";
                public const string nwhd0502004_ogg = "hscharacternvwa.seg/audio/sound/nwhd0502004.ogg";
                public const string nwhd0505001_ogg = "hscharacternvwa.seg/audio/sound/nwhd0505001.ogg";
                public const string nwhd0505002_ogg = "hscharacternvwa.seg/audio/sound/nwhd0505002.ogg";
                /// <summary>
                /// Lists the 11 sound constants in declaration order, which also matches the
                /// ascending order of their names.
                /// </summary>
                public static readonly string[] all = {
                    nwhd0103001_ogg,
                    nwhd0103002_ogg,
                    nwhd0203001_ogg,
                    nwhd0203002_ogg,
                    nwhd0303001_ogg,
                    nwhd0304001_ogg,
                    nwhd0403001_ogg,
                    nwhd0502001_ogg,
                    nwhd0502004_ogg,
                    nwhd0505001_ogg,
                    nwhd0505002_ogg,
                };

            }
            /// <summary>
            /// Holds paths under audio/talkingvoice. The file names contain hyphens, and since
            /// identifiers cannot contain them, both the hyphens and the extension dot are written
            /// as underscores.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// For example, db10-2-02.ogg gives db10_2_02_ogg. The string keeps the hyphens and
                /// is what has to match the file.
                /// </summary>
                public const string db10_2_02_ogg = "hscharacternvwa.seg/audio/talkingvoice/db10-2-02.ogg";
                public const string db10_3_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/db10-3-01.ogg";
                public const string db10_4_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/db10-4-01.ogg";
                public const string db10_4_03_ogg = "hscharacternvwa.seg/audio/talkingvoice/db10-4-03.ogg";
                /// <summary>
                /// Ordering is by text, not by number, so db10 comes before db6 because the
                /// character 1 sorts before 6.
                /// </summary>
                public const string db6_2_02_ogg = "hscharacternvwa.seg/audio/talkingvoice/db6-2-02.ogg";
                public const string db6_3_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/db6-3-01.ogg";
                public const string db6_4_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/db6-4-01.ogg";
                public const string db7_2_02_ogg = "hscharacternvwa.seg/audio/talkingvoice/db7-2-02.ogg";
                public const string db7_5_02_ogg = "hscharacternvwa.seg/audio/talkingvoice/db7-5-02.ogg";
                public const string db7_5_04_ogg = "hscharacternvwa.seg/audio/talkingvoice/db7-5-04.ogg";
                public const string db8_2_02_ogg = "hscharacternvwa.seg/audio/talkingvoice/db8-2-02.ogg";
                public const string db8_3_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/db8-3-01.ogg";
                public const string db8_4_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/db8-4-01.ogg";
                public const string db9_2_02_ogg = "hscharacternvwa.seg/audio/talkingvoice/db9-2-02.ogg";
                /// <summary>
                /// The xdd group follows the db group in both the constants and the array, with
                /// db10 and xdd10 each placed ahead of the single-digit entries.
                /// </summary>
                public const string xdd10_1_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd10-1-01.ogg";
                public const string xdd10_2_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd10-2-01.ogg";
                public const string xdd10_3_02_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd10-3-02.ogg";
                public const string xdd10_4_02_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd10-4-02.ogg";
                public const string xdd6_1_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd6-1-01.ogg";
                public const string xdd6_2_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd6-2-01.ogg";
                public const string xdd6_3_02_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd6-3-02.ogg";
                public const string xdd6_4_02_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd6-4-02.ogg";
                public const string xdd7_1_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd7-1-01.ogg";
                public const string xdd7_2_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd7-2-01.ogg";
                public const string xdd7_5_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd7-5-01.ogg";
                public const string xdd7_5_03_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd7-5-03.ogg";
                public const string xdd8_1_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd8-1-01.ogg";
                public const string xdd8_2_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd8-2-01.ogg";
                public const string xdd8_3_02_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd8-3-02.ogg";
                public const string xdd8_4_02_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd8-4-02.ogg";
                public const string xdd9_1_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd9-1-01.ogg";
                public const string xdd9_2_01_ogg = "hscharacternvwa.seg/audio/talkingvoice/xdd9-2-01.ogg";
                /// <summary>
                /// Lists the 32 talking-voice constants, 14 db and 18 xdd, in declaration order. A
                /// constant added above but not here can still be used by name but is skipped by
                /// any code that iterates the array.
                /// </summary>
                public static readonly string[] all = {
                    db10_2_02_ogg,
                    db10_3_01_ogg,
                    db10_4_01_ogg,
                    db10_4_03_ogg,
                    db6_2_02_ogg,
                    db6_3_01_ogg,
                    db6_4_01_ogg,
                    db7_2_02_ogg,
                    db7_5_02_ogg,
                    db7_5_04_ogg,
                    db8_2_02_ogg,
                    db8_3_01_ogg,
                    db8_4_01_ogg,
                    db9_2_02_ogg,
                    xdd10_1_01_ogg,
                    xdd10_2_01_ogg,
                    xdd10_3_02_ogg,
                    xdd10_4_02_ogg,
                    xdd6_1_01_ogg,
                    xdd6_2_01_ogg,
                    xdd6_3_02_ogg,
                    xdd6_4_02_ogg,
                    xdd7_1_01_ogg,
                    xdd7_2_01_ogg,
                    xdd7_5_01_ogg,
                    xdd7_5_03_ogg,
                    xdd8_1_01_ogg,
                    xdd8_2_01_ogg,
                    xdd8_3_02_ogg,
                    xdd8_4_02_ogg,
                    xdd9_1_01_ogg,
                    xdd9_2_01_ogg,
                };

            }
        }
    }
}
