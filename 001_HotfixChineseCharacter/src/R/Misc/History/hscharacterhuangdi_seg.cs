/*
 * Maps the asset paths under the hscharacterhuangdi.seg root to C# string constants. The constants
 * sit in nested static classes whose nesting follows the folders in each path: prefab,
 * prefab.item, audio.sound and audio.talkingvoice. Each value is the full relative path including
 * its extension. Each identifier is the file name with '.' and '-' turned into '_', so
 * db11-3-01.ogg becomes db11_3_01_ogg. Each of those four leaf classes also has an all array that
 * repeats its own constants in declaration order, so a whole folder can be walked without naming
 * every file.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// 自动生成
    /// 不要直接修改此脚本
    /// </summary>
    public static class hscharacterhuangdi_seg
    {
        /// <summary>
        /// Holds the paths directly inside the prefab folder: fifteen huangdiNNNN prefabs plus
        /// ui_frm_huangdi0504_prefab, sixteen in all. The all array lists those same sixteen. The
        /// numbers have gaps, for example 0202 is followed by 0204 with no 0203, so these paths
        /// cannot be produced by counting. Because the fields are const, their strings are copied
        /// into calling code when that code is compiled. A changed value therefore reaches another
        /// assembly only after that assembly is rebuilt. This all covers only this folder and
        /// leaves out the item subfolder below.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/huangdi0102.prefab
            /// </summary>
            public const string huangdi0102_prefab = "hscharacterhuangdi.seg/prefab/huangdi0102.prefab";
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/huangdi0103.prefab
            /// </summary>
            public const string huangdi0103_prefab = "hscharacterhuangdi.seg/prefab/huangdi0103.prefab";
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/huangdi0104.prefab
            /// </summary>
            public const string huangdi0104_prefab = "hscharacterhuangdi.seg/prefab/huangdi0104.prefab";
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/huangdi0202.prefab
            /// </summary>
            public const string huangdi0202_prefab = "hscharacterhuangdi.seg/prefab/huangdi0202.prefab";
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/huangdi0204.prefab
            /// </summary>
            public const string huangdi0204_prefab = "hscharacterhuangdi.seg/prefab/huangdi0204.prefab";
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/huangdi0205.prefab
            /// </summary>
            public const string huangdi0205_prefab = "hscharacterhuangdi.seg/prefab/huangdi0205.prefab";
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/huangdi0302.prefab
            /// </summary>
            public const string huangdi0302_prefab = "hscharacterhuangdi.seg/prefab/huangdi0302.prefab";
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/huangdi0303.prefab
            /// </summary>
            public const string huangdi0303_prefab = "hscharacterhuangdi.seg/prefab/huangdi0303.prefab";
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/huangdi0304.prefab
            /// </summary>
            public const string huangdi0304_prefab = "hscharacterhuangdi.seg/prefab/huangdi0304.prefab";
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/huangdi0402.prefab
            /// </summary>
            public const string huangdi0402_prefab = "hscharacterhuangdi.seg/prefab/huangdi0402.prefab";
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/huangdi0403.prefab
            /// </summary>
            public const string huangdi0403_prefab = "hscharacterhuangdi.seg/prefab/huangdi0403.prefab";
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/huangdi0404.prefab
            /// </summary>
            public const string huangdi0404_prefab = "hscharacterhuangdi.seg/prefab/huangdi0404.prefab";
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/huangdi0502.prefab
            /// </summary>
            public const string huangdi0502_prefab = "hscharacterhuangdi.seg/prefab/huangdi0502.prefab";
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/huangdi0503.prefab
            /// </summary>
            public const string huangdi0503_prefab = "hscharacterhuangdi.seg/prefab/huangdi0503.prefab";
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/huangdi0504.prefab
            /// </summary>
            public const string huangdi0504_prefab = "hscharacterhuangdi.seg/prefab/huangdi0504.prefab";
            /// <summary>
            /// hscharacterhuangdi.seg/prefab/ui_frm_huangdi0504.prefab
            /// </summary>
            public const string ui_frm_huangdi0504_prefab = "hscharacterhuangdi.seg/prefab/ui_frm_huangdi0504.prefab";

            /// <summary>
            /// 包含本段下所有资源的全路径
            /// </summary>
            public static readonly string[] all =
            {
                huangdi0102_prefab,
                huangdi0103_prefab,
                huangdi0104_prefab,
                huangdi0202_prefab,
                huangdi0204_prefab,
                huangdi0205_prefab,
                huangdi0302_prefab,
                huangdi0303_prefab,
                huangdi0304_prefab,
                huangdi0402_prefab,
                huangdi0403_prefab,
                huangdi0404_prefab,
                huangdi0502_prefab,
                huangdi0503_prefab,
                huangdi0504_prefab,
                ui_frm_huangdi0504_prefab,
            };
            /// <summary>
            /// Prefabs from the item subfolder, whose file names are Chinese. Each identifier is
            /// the pinyin of the name, with syllables joined by '_', a leading '_' and the
            /// extension appended, so 石块.prefab gives _shi_kuai_prefab. The value keeps the
            /// original Chinese file name, so the string, not the identifier, is what names the
            /// asset. This all has three entries and is a separate array from prefab.all.
            /// Enumerating every prefab under this root therefore means reading both arrays, 16 + 3
            /// = 19 paths.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// hscharacterhuangdi.seg/prefab/item/棍子.prefab
                /// </summary>
                public const string _gun_zi_prefab = "hscharacterhuangdi.seg/prefab/item/棍子.prefab";
                /// <summary>
                /// hscharacterhuangdi.seg/prefab/item/石块.prefab
                /// </summary>
                public const string _shi_kuai_prefab = "hscharacterhuangdi.seg/prefab/item/石块.prefab";
                /// <summary>
                /// hscharacterhuangdi.seg/prefab/item/石头.prefab
                /// </summary>
                public const string _shi_tou_prefab = "hscharacterhuangdi.seg/prefab/item/石头.prefab";
                /// <summary>
                /// 包含本段下所有资源的全路径
                /// </summary>
                public static readonly string[] all =
                {
                    _gun_zi_prefab,
                    _shi_kuai_prefab,
                    _shi_tou_prefab,
                };
            }
        }
        /// <summary>
        /// Groups the two audio folders and holds no constant or all array of its own. Listing
        /// every clip under this root takes sound.all (14) plus talkingvoice.all (26), 40 paths in
        /// total. Both child folders hold .ogg files; the extension stays in each value and becomes
        /// the _ogg suffix of each identifier.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Fourteen clip paths, each named hdhd plus seven digits. The all array repeats them
            /// in the same order, so all[0] is hdhd0104001_ogg and all[13] is hdhd0504002_ogg.
            /// Inserting a constant in the middle of all shifts every later index, which matters
            /// wherever a position is kept instead of a path. Reading a const field does not run
            /// this class's static initialization, because the value is inlined. The all array is
            /// built no later than its first read, and every reader shares that one instance. Its
            /// reference is readonly, but its slots are writable.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// hscharacterhuangdi.seg/audio/sound/hdhd0104001.ogg
                /// </summary>
                public const string hdhd0104001_ogg = "hscharacterhuangdi.seg/audio/sound/hdhd0104001.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/sound/hdhd0104002.ogg
                /// </summary>
                public const string hdhd0104002_ogg = "hscharacterhuangdi.seg/audio/sound/hdhd0104002.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/sound/hdhd0204001.ogg
                /// </summary>
                public const string hdhd0204001_ogg = "hscharacterhuangdi.seg/audio/sound/hdhd0204001.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/sound/hdhd0204002.ogg
                /// </summary>
                public const string hdhd0204002_ogg = "hscharacterhuangdi.seg/audio/sound/hdhd0204002.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/sound/hdhd0204003.ogg
                /// </summary>
                public const string hdhd0204003_ogg = "hscharacterhuangdi.seg/audio/sound/hdhd0204003.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/sound/hdhd0302001.ogg
                /// </summary>
                public const string hdhd0302001_ogg = "hscharacterhuangdi.seg/audio/sound/hdhd0302001.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/sound/hdhd0304001.ogg
                /// </summary>
                public const string hdhd0304001_ogg = "hscharacterhuangdi.seg/audio/sound/hdhd0304001.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/sound/hdhd0304002.ogg
                /// </summary>
                public const string hdhd0304002_ogg = "hscharacterhuangdi.seg/audio/sound/hdhd0304002.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/sound/hdhd0403001.ogg
                /// </summary>
                public const string hdhd0403001_ogg = "hscharacterhuangdi.seg/audio/sound/hdhd0403001.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/sound/hdhd0403002.ogg
                /// </summary>
                public const string hdhd0403002_ogg = "hscharacterhuangdi.seg/audio/sound/hdhd0403002.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/sound/hdhd0404001.ogg
                /// </summary>
                public const string hdhd0404001_ogg = "hscharacterhuangdi.seg/audio/sound/hdhd0404001.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/sound/hdhd0404002.ogg
                /// </summary>
                public const string hdhd0404002_ogg = "hscharacterhuangdi.seg/audio/sound/hdhd0404002.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/sound/hdhd0504001.ogg
                /// </summary>
                public const string hdhd0504001_ogg = "hscharacterhuangdi.seg/audio/sound/hdhd0504001.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/sound/hdhd0504002.ogg
                /// </summary>
                public const string hdhd0504002_ogg = "hscharacterhuangdi.seg/audio/sound/hdhd0504002.ogg";

                /// <summary>
                /// 包含本段下所有资源的全路径
                /// </summary>
                public static readonly string[] all =
                {
                    hdhd0104001_ogg,
                    hdhd0104002_ogg,
                    hdhd0204001_ogg,
                    hdhd0204002_ogg,
                    hdhd0204003_ogg,
                    hdhd0302001_ogg,
                    hdhd0304001_ogg,
                    hdhd0304002_ogg,
                    hdhd0403001_ogg,
                    hdhd0403002_ogg,
                    hdhd0404001_ogg,
                    hdhd0404002_ogg,
                    hdhd0504001_ogg,
                    hdhd0504002_ogg,
                };
            }
            /// <summary>
            /// Voice-line paths in two families, db and xdd. Each name is the prefix, a number,
            /// then two '-'-separated parts, with '-' mapped to '_' in the identifier:
            /// db12-3-02.ogg becomes db12_3_02_ogg. There are eight db files and eighteen xdd
            /// files, and all lists the 26 in declaration order with the db files first, so all[8]
            /// is xdd11_1_01_ogg. The two families do not pair one to one: db has no 13 entry,
            /// while xdd has 13-1-01 and 13-2-01. A db path therefore cannot be derived from an xdd
            /// path by swapping the prefix.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/db11-3-01.ogg
                /// </summary>
                public const string db11_3_01_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/db11-3-01.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/db12-2-02.ogg
                /// </summary>
                public const string db12_2_02_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/db12-2-02.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/db12-3-02.ogg
                /// </summary>
                public const string db12_3_02_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/db12-3-02.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/db14-2-02.ogg
                /// </summary>
                public const string db14_2_02_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/db14-2-02.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/db14-3-02.ogg
                /// </summary>
                public const string db14_3_02_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/db14-3-02.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/db14-4-01.ogg
                /// </summary>
                public const string db14_4_01_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/db14-4-01.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/db15-2-02.ogg
                /// </summary>
                public const string db15_2_02_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/db15-2-02.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/db15-4-02.ogg
                /// </summary>
                public const string db15_4_02_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/db15-4-02.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd11-1-01.ogg
                /// </summary>
                public const string xdd11_1_01_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd11-1-01.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd11-2-01.ogg
                /// </summary>
                public const string xdd11_2_01_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd11-2-01.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd11-3-02.ogg
                /// </summary>
                public const string xdd11_3_02_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd11-3-02.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd12-1-01.ogg
                /// </summary>
                public const string xdd12_1_01_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd12-1-01.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd12-2-01.ogg
                /// </summary>
                public const string xdd12_2_01_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd12-2-01.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd12-3-01.ogg
                /// </summary>
                public const string xdd12_3_01_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd12-3-01.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd12-3-03.ogg
                /// </summary>
                public const string xdd12_3_03_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd12-3-03.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd13-1-01.ogg
                /// </summary>
                public const string xdd13_1_01_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd13-1-01.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd13-2-01.ogg
                /// </summary>
                public const string xdd13_2_01_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd13-2-01.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd14-1-01.ogg
                /// </summary>
                public const string xdd14_1_01_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd14-1-01.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd14-2-01.ogg
                /// </summary>
                public const string xdd14_2_01_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd14-2-01.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd14-3-01.ogg
                /// </summary>
                public const string xdd14_3_01_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd14-3-01.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd14-3-03.ogg
                /// </summary>
                public const string xdd14_3_03_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd14-3-03.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd14-4-02.ogg
                /// </summary>
                public const string xdd14_4_02_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd14-4-02.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd15-1-01.ogg
                /// </summary>
                public const string xdd15_1_01_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd15-1-01.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd15-2-01.ogg
                /// </summary>
                public const string xdd15_2_01_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd15-2-01.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd15-4-01.ogg
                /// </summary>
                public const string xdd15_4_01_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd15-4-01.ogg";
                /// <summary>
                /// hscharacterhuangdi.seg/audio/talkingvoice/xdd15-4-03.ogg
                /// </summary>
                public const string xdd15_4_03_ogg = "hscharacterhuangdi.seg/audio/talkingvoice/xdd15-4-03.ogg";

                /// <summary>
                /// 包含本段下所有资源的全路径
                /// </summary>
                public static readonly string[] all =
                {
                    db11_3_01_ogg,
                    db12_2_02_ogg,
                    db12_3_02_ogg,
                    db14_2_02_ogg,
                    db14_3_02_ogg,
                    db14_4_01_ogg,
                    db15_2_02_ogg,
                    db15_4_02_ogg,
                    xdd11_1_01_ogg,
                    xdd11_2_01_ogg,
                    xdd11_3_02_ogg,
                    xdd12_1_01_ogg,
                    xdd12_2_01_ogg,
                    xdd12_3_01_ogg,
                    xdd12_3_03_ogg,
                    xdd13_1_01_ogg,
                    xdd13_2_01_ogg,
                    xdd14_1_01_ogg,
                    xdd14_2_01_ogg,
                    xdd14_3_01_ogg,
                    xdd14_3_03_ogg,
                    xdd14_4_02_ogg,
                    xdd15_1_01_ogg,
                    xdd15_2_01_ogg,
                    xdd15_4_01_ogg,
                    xdd15_4_03_ogg,
                };
            }
        }
    }
}
