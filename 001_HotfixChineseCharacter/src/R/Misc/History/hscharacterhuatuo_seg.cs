/*
 * Maps the asset paths under the hscharacterhuatuo.seg root to string constants. The constants sit
 * in nested static classes that follow the folders of each path: prefab, prefab.item, audio.sound
 * and audio.talkingvoice. Each identifier is the file name with '.' and '-' replaced by '_', so
 * db146-2-02.ogg becomes db146_2_02_ogg, and each value keeps the full relative path and
 * extension. prefab, audio.sound and audio.talkingvoice each add an all array that repeats their
 * constants in declaration order; prefab.item has no such array. The layout matches
 * hscharacterhuangdi_seg, but the file numbers and counts differ.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// 自动生成
    /// 不要直接修改此脚本
    /// </summary>
    public static class hscharacterhuatuo_seg
    {
        /// <summary>
        /// Fifteen huatuoNNNN prefab paths, and all lists the same fifteen in the same order. The
        /// sequence has gaps: 0303 is missing between 0302 and 0304, and there is no 0205. Unlike
        /// the huangdi prefab class, there is no ui_frm entry, so one character's prefab list
        /// cannot be turned into the other's by swapping the name. Because all is static readonly,
        /// the array reference cannot be replaced, but its slots can be written, and every reader
        /// shares the one instance. It covers only this folder, not the item subfolder.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// hscharacterhuatuo.seg/prefab/huatuo0102.prefab
            /// </summary>
            public const string huatuo0102_prefab = "hscharacterhuatuo.seg/prefab/huatuo0102.prefab";
            /// <summary>
            /// hscharacterhuatuo.seg/prefab/huatuo0103.prefab
            /// </summary>
            public const string huatuo0103_prefab = "hscharacterhuatuo.seg/prefab/huatuo0103.prefab";
            /// <summary>
            /// hscharacterhuatuo.seg/prefab/huatuo0104.prefab
            /// </summary>
            public const string huatuo0104_prefab = "hscharacterhuatuo.seg/prefab/huatuo0104.prefab";
            /// <summary>
            /// hscharacterhuatuo.seg/prefab/huatuo0202.prefab
            /// </summary>
            public const string huatuo0202_prefab = "hscharacterhuatuo.seg/prefab/huatuo0202.prefab";
            /// <summary>
            /// hscharacterhuatuo.seg/prefab/huatuo0203.prefab
            /// </summary>
            public const string huatuo0203_prefab = "hscharacterhuatuo.seg/prefab/huatuo0203.prefab";
            /// <summary>
            /// hscharacterhuatuo.seg/prefab/huatuo0204.prefab
            /// </summary>
            public const string huatuo0204_prefab = "hscharacterhuatuo.seg/prefab/huatuo0204.prefab";
            /// <summary>
            /// hscharacterhuatuo.seg/prefab/huatuo0302.prefab
            /// </summary>
            public const string huatuo0302_prefab = "hscharacterhuatuo.seg/prefab/huatuo0302.prefab";
            /// <summary>
            /// hscharacterhuatuo.seg/prefab/huatuo0304.prefab
            /// </summary>
            public const string huatuo0304_prefab = "hscharacterhuatuo.seg/prefab/huatuo0304.prefab";
            /// <summary>
            /// hscharacterhuatuo.seg/prefab/huatuo0305.prefab
            /// </summary>
            public const string huatuo0305_prefab = "hscharacterhuatuo.seg/prefab/huatuo0305.prefab";
            /// <summary>
            /// hscharacterhuatuo.seg/prefab/huatuo0402.prefab
            /// </summary>
            public const string huatuo0402_prefab = "hscharacterhuatuo.seg/prefab/huatuo0402.prefab";
            /// <summary>
            /// hscharacterhuatuo.seg/prefab/huatuo0403.prefab
            /// </summary>
            public const string huatuo0403_prefab = "hscharacterhuatuo.seg/prefab/huatuo0403.prefab";
            /// <summary>
            /// hscharacterhuatuo.seg/prefab/huatuo0404.prefab
            /// </summary>
            public const string huatuo0404_prefab = "hscharacterhuatuo.seg/prefab/huatuo0404.prefab";
            /// <summary>
            /// hscharacterhuatuo.seg/prefab/huatuo0502.prefab
            /// </summary>
            public const string huatuo0502_prefab = "hscharacterhuatuo.seg/prefab/huatuo0502.prefab";
            /// <summary>
            /// hscharacterhuatuo.seg/prefab/huatuo0503.prefab
            /// </summary>
            public const string huatuo0503_prefab = "hscharacterhuatuo.seg/prefab/huatuo0503.prefab";
            /// <summary>
            /// hscharacterhuatuo.seg/prefab/huatuo0504.prefab
            /// </summary>
            public const string huatuo0504_prefab = "hscharacterhuatuo.seg/prefab/huatuo0504.prefab";

            /// <summary>
            /// 包含本段下所有资源的全路径
            /// </summary>
            public static readonly string[] all =
            {
                huatuo0102_prefab,
                huatuo0103_prefab,
                huatuo0104_prefab,
                huatuo0202_prefab,
                huatuo0203_prefab,
                huatuo0204_prefab,
                huatuo0302_prefab,
                huatuo0304_prefab,
                huatuo0305_prefab,
                huatuo0402_prefab,
                huatuo0403_prefab,
                huatuo0404_prefab,
                huatuo0502_prefab,
                huatuo0503_prefab,
                huatuo0504_prefab,
            };
            /// <summary>
            /// Holds one prefab whose Chinese file name 曼陀罗花 appears in the identifier as pinyin
            /// syllables joined by '_' with a leading '_': _man_tuo_luo_hua_prefab. The value keeps
            /// the Chinese name, which is what matches the asset. This class has no all array,
            /// unlike the item class of hscharacterhuangdi_seg, so code written against an all
            /// member on every leaf class will not compile against this one. prefab.all does not
            /// include this path either. Enumerating every prefab under this root takes prefab.all
            /// (15) plus this single constant, 16 in total.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// hscharacterhuatuo.seg/prefab/item/曼陀罗花.prefab
                /// </summary>
                public const string _man_tuo_luo_hua_prefab = "hscharacterhuatuo.seg/prefab/item/曼陀罗花.prefab";
            }
        }
        /// <summary>
        /// Container for the sound and talkingvoice folders, with no constant or all array of its
        /// own. The clips under this root total 6 + 27 = 33, and they can be gathered only by
        /// reading both child arrays.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Six sound clip paths, each named ht plus seven digits. The all array lists them
            /// again in declaration order, so all[0] is ht0204001_ogg and all[5] is ht0503002_ogg.
            /// The const values are inlined into calling code at compile time, while all is filled
            /// by this class's static initialization no later than its first read. After a path is
            /// changed here, callers in other assemblies see the new const only once they are
            /// rebuilt, whereas all holds whatever this assembly was compiled with.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// hscharacterhuatuo.seg/audio/sound/ht0204001.ogg
                /// </summary>
                public const string ht0204001_ogg = "hscharacterhuatuo.seg/audio/sound/ht0204001.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/sound/ht0204002.ogg
                /// </summary>
                public const string ht0204002_ogg = "hscharacterhuatuo.seg/audio/sound/ht0204002.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/sound/ht0305001.ogg
                /// </summary>
                public const string ht0305001_ogg = "hscharacterhuatuo.seg/audio/sound/ht0305001.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/sound/ht0403001.ogg
                /// </summary>
                public const string ht0403001_ogg = "hscharacterhuatuo.seg/audio/sound/ht0403001.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/sound/ht0503001.ogg
                /// </summary>
                public const string ht0503001_ogg = "hscharacterhuatuo.seg/audio/sound/ht0503001.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/sound/ht0503002.ogg
                /// </summary>
                public const string ht0503002_ogg = "hscharacterhuatuo.seg/audio/sound/ht0503002.ogg";

                /// <summary>
                /// 包含本段下所有资源的全路径
                /// </summary>
                public static readonly string[] all =
                {
                    ht0204001_ogg,
                    ht0204002_ogg,
                    ht0305001_ogg,
                    ht0403001_ogg,
                    ht0503001_ogg,
                    ht0503002_ogg,
                };
            }
            /// <summary>
            /// Voice-line paths in the db and xdd families, each a three-digit number followed by
            /// two '-'-separated parts; for example, xdd150-5-01.ogg becomes xdd150_5_01_ogg. There
            /// are ten db entries and seventeen xdd entries. The all array lists the 27 in
            /// declaration order with the db entries first, so all[10] is the first xdd path,
            /// xdd146_1_01_ogg. The families are not paired: db has only 149-2-02, while xdd has
            /// 149-1-01 and 149-2-01. A db path therefore cannot be derived from an xdd path by
            /// changing the prefix.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/db146-2-02.ogg
                /// </summary>
                public const string db146_2_02_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/db146-2-02.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/db146-3-01.ogg
                /// </summary>
                public const string db146_3_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/db146-3-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/db147-2-02.ogg
                /// </summary>
                public const string db147_2_02_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/db147-2-02.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/db147-4-01.ogg
                /// </summary>
                public const string db147_4_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/db147-4-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/db148-3-02.ogg
                /// </summary>
                public const string db148_3_02_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/db148-3-02.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/db148-4-02.ogg
                /// </summary>
                public const string db148_4_02_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/db148-4-02.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/db149-2-02.ogg
                /// </summary>
                public const string db149_2_02_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/db149-2-02.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/db150-2-02.ogg
                /// </summary>
                public const string db150_2_02_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/db150-2-02.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/db150-3-02.ogg
                /// </summary>
                public const string db150_3_02_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/db150-3-02.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/db150-5-02.ogg
                /// </summary>
                public const string db150_5_02_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/db150-5-02.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd146-1-01.ogg
                /// </summary>
                public const string xdd146_1_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd146-1-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd146-2-01.ogg
                /// </summary>
                public const string xdd146_2_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd146-2-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd146-3-02.ogg
                /// </summary>
                public const string xdd146_3_02_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd146-3-02.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd147-1-01.ogg
                /// </summary>
                public const string xdd147_1_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd147-1-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd147-2-01.ogg
                /// </summary>
                public const string xdd147_2_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd147-2-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd147-4-02.ogg
                /// </summary>
                public const string xdd147_4_02_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd147-4-02.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd148-1-01.ogg
                /// </summary>
                public const string xdd148_1_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd148-1-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd148-2-01.ogg
                /// </summary>
                public const string xdd148_2_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd148-2-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd148-3-01.ogg
                /// </summary>
                public const string xdd148_3_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd148-3-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd148-4-01.ogg
                /// </summary>
                public const string xdd148_4_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd148-4-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd149-1-01.ogg
                /// </summary>
                public const string xdd149_1_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd149-1-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd149-2-01.ogg
                /// </summary>
                public const string xdd149_2_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd149-2-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd150-1-01.ogg
                /// </summary>
                public const string xdd150_1_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd150-1-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd150-2-01.ogg
                /// </summary>
                public const string xdd150_2_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd150-2-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd150-3-01.ogg
                /// </summary>
                public const string xdd150_3_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd150-3-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd150-4-01.ogg
                /// </summary>
                public const string xdd150_4_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd150-4-01.ogg";
                /// <summary>
                /// hscharacterhuatuo.seg/audio/talkingvoice/xdd150-5-01.ogg
                /// </summary>
                public const string xdd150_5_01_ogg = "hscharacterhuatuo.seg/audio/talkingvoice/xdd150-5-01.ogg";

                /// <summary>
                /// 包含本段下所有资源的全路径
                /// </summary>
                public static readonly string[] all =
                {
                    db146_2_02_ogg,
                    db146_3_01_ogg,
                    db147_2_02_ogg,
                    db147_4_01_ogg,
                    db148_3_02_ogg,
                    db148_4_02_ogg,
                    db149_2_02_ogg,
                    db150_2_02_ogg,
                    db150_3_02_ogg,
                    db150_5_02_ogg,
                    xdd146_1_01_ogg,
                    xdd146_2_01_ogg,
                    xdd146_3_02_ogg,
                    xdd147_1_01_ogg,
                    xdd147_2_01_ogg,
                    xdd147_4_02_ogg,
                    xdd148_1_01_ogg,
                    xdd148_2_01_ogg,
                    xdd148_3_01_ogg,
                    xdd148_4_01_ogg,
                    xdd149_1_01_ogg,
                    xdd149_2_01_ogg,
                    xdd150_1_01_ogg,
                    xdd150_2_01_ogg,
                    xdd150_3_01_ogg,
                    xdd150_4_01_ogg,
                    xdd150_5_01_ogg,
                };
            }
        }
    }
}
