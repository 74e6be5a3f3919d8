/*
 * Holds the asset paths of one resource segment as compile-time string constants, grouped into
 * nested static classes whose names follow the folders under the segment root, so a caller writes
 * hscharacterliubei_seg.audio.sound.lb0103001_ogg instead of a literal path. Every path starts
 * with "hscharacterliubei.seg/" followed by the folder chain, so the class nesting and the string
 * prefix have to be changed together. Each folder class also has an all array that lists its own
 * constants in declaration order. No code here touches the files themselves, so a path that does
 * not match the segment contents still compiles.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    // <summary>
    // hscharacterliubei - 所属区块。
    // </summary>
    public static class hscharacterliubei_seg
    {
        /// <summary>
        /// Paths of the prefabs placed directly in the segment's prefab folder; those in the item
        /// subfolder live in the nested item class and are not in this class's all array.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Constant names are the file name with the dot replaced by an underscore, e.g.
            /// liubei0102.prefab becomes liubei0102_prefab. Because these are const, the compiler
            /// copies the string into every assembly that references it, so changing a value means
            /// rebuilding those callers.
            /// </summary>
            public const string liubei0102_prefab = "hscharacterliubei.seg/prefab/liubei0102.prefab";
            public const string liubei0103_prefab = "hscharacterliubei.seg/prefab/liubei0103.prefab";
            public const string liubei0104_prefab = "hscharacterliubei.seg/prefab/liubei0104.prefab";
            public const string liubei0202_prefab = "hscharacterliubei.seg/prefab/liubei0202.prefab";
            public const string liubei0203_prefab = "hscharacterliubei.seg/prefab/liubei0203.prefab";
            public const string liubei0204_prefab = "hscharacterliubei.seg/prefab/liubei0204.prefab";
            public const string liubei0302_prefab = "hscharacterliubei.seg/prefab/liubei0302.prefab";
            public const string liubei0303_prefab = "hscharacterliubei.seg/prefab/liubei0303.prefab";
            public const string liubei0304_prefab = "hscharacterliubei.seg/prefab/liubei0304.prefab";
            public const string liubei0402_prefab = "hscharacterliubei.seg/prefab/liubei0402.prefab";
            public const string liubei0403_prefab = "hscharacterliubei.seg/prefab/liubei0403.prefab";
            public const string liubei0404_prefab = "hscharacterliubei.seg/prefab/liubei0404.prefab";
            public const string liubei0502_prefab = "hscharacterliubei.seg/prefab/liubei0502.prefab";
            public const string liubei0503_prefab = "hscharacterliubei.seg/prefab/liubei0503.prefab";
            /// <summary>
            /// The numbered names are not a complete run: 0503 is followed by 0505, so building a
            /// name by counting upward would produce a path that has no constant here.
            /// </summary>
            public const string liubei0505_prefab = "hscharacterliubei.seg/prefab/liubei0505.prefab";
            /// <summary>
            /// The single ui_frm entry shares the folder and the all array with the numbered
            /// prefabs, so code walking all gets it mixed in with them.
            /// </summary>
            public const string ui_frm_liubei0103_prefab = "hscharacterliubei.seg/prefab/ui_frm_liubei0103.prefab";
            /// <summary>
            /// Sixteen entries in declaration order, one per constant above and none from item.
            /// readonly only fixes which array the field refers to; every reader shares that one
            /// array instance.
            /// </summary>
            public static readonly string[] all = { liubei0102_prefab, liubei0103_prefab, liubei0104_prefab, liubei0202_prefab, liubei0203_prefab, liubei0204_prefab, liubei0302_prefab, liubei0303_prefab, liubei0304_prefab, liubei0402_prefab, liubei0403_prefab, liubei0404_prefab, liubei0502_prefab, liubei0503_prefab, liubei0505_prefab, ui_frm_liubei0103_prefab };
            /// <summary>
            /// Mirrors the prefab/item subfolder; its all array is built by item's own static
            /// initialization, separately from the outer class.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// The file names in this folder are not ASCII, so the identifiers cannot copy them
                /// as the numbered prefabs do; each uses an ASCII name with a leading underscore
                /// and the _prefab suffix, and the string literal is the only place the real file
                /// name appears.
                /// </summary>
                public const string _dao_cao_prefab = "hscharacterliubei.seg/prefab/item/稻草.prefab";
                public const string _jiu_hu_prefab = "hscharacterliubei.seg/prefab/item/酒壶.prefab";
                public const string _jiu_gang_prefab = "hscharacterliubei.seg/prefab/item/酒缸.prefab";
                public const string _chui_prefab = "hscharacterliubei.seg/prefab/item/锤.prefab";
                /// <summary>
                /// Four paths, in the same order as the constants above.
                /// </summary>
                public static readonly string[] all = { _dao_cao_prefab, _jiu_hu_prefab, _jiu_gang_prefab, _chui_prefab };
            }
        }
        /// <summary>
        /// Declares no constants of its own, only the sound and talkingvoice folder classes, so
        /// there is no single array covering both.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// The five .ogg paths from audio/sound.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// Same naming rule as the prefabs: lb0103001.ogg becomes lb0103001_ogg.
                /// </summary>
                public const string lb0103001_ogg = "hscharacterliubei.seg/audio/sound/lb0103001.ogg";
                public const string lb0203001_ogg = "hscharacterliubei.seg/audio/sound/lb0203001.ogg";
                public const string lb0204001_ogg = "hscharacterliubei.seg/audio/sound/lb0204001.ogg";
                public const string lb0204002_ogg = "hscharacterliubei.seg/audio/sound/lb0204002.ogg";
                public const string lb0302001_ogg = "hscharacterliubei.seg/audio/sound/lb0302001.ogg";
                /// <summary>
                /// Five entries, in declaration order.
                /// </summary>
                public static readonly string[] all = { lb0103001_ogg, lb0203001_ogg, lb0204001_ogg, lb0204002_ogg, lb0302001_ogg };
            }
            /// <summary>
            /// Voice clip paths from audio/talkingvoice, whose file names contain hyphens that a C#
            /// identifier cannot hold.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// Both the hyphens and the dot become underscores, e.g. db141-3-02.ogg becomes
                /// db141_3_02_ogg.
                /// </summary>
                public const string db141_3_02_ogg = "hscharacterliubei.seg/audio/talkingvoice/db141-3-02.ogg";
                public const string db141_4_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/db141-4-01.ogg";
                public const string db142_4_02_ogg = "hscharacterliubei.seg/audio/talkingvoice/db142-4-02.ogg";
                public const string db143_3_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/db143-3-01.ogg";
                public const string db143_4_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/db143-4-01.ogg";
                public const string db143_4_03_ogg = "hscharacterliubei.seg/audio/talkingvoice/db143-4-03.ogg";
                public const string db143_5_02_ogg = "hscharacterliubei.seg/audio/talkingvoice/db143-5-02.ogg";
                public const string db144_2_02_ogg = "hscharacterliubei.seg/audio/talkingvoice/db144-2-02.ogg";
                public const string db144_3_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/db144-3-01.ogg";
                public const string db144_4_02_ogg = "hscharacterliubei.seg/audio/talkingvoice/db144-4-02.ogg";
                public const string db145_2_02_ogg = "hscharacterliubei.seg/audio/talkingvoice/db145-2-02.ogg";
                public const string db145_5_02_ogg = "hscharacterliubei.seg/audio/talkingvoice/db145-5-02.ogg";
                /// <summary>
                /// The constants come in two blocks, every db name first and then every xdd name,
                /// each block in ascending numeric order; the all array keeps that same order.
                /// </summary>
                public const string xdd141_1_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd141-1-01.ogg";
                public const string xdd141_2_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd141-2-01.ogg";
                public const string xdd141_3_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd141-3-01.ogg";
                public const string xdd141_4_02_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd141-4-02.ogg";
                public const string xdd142_1_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd142-1-01.ogg";
                public const string xdd142_2_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd142-2-01.ogg";
                public const string xdd142_4_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd142-4-01.ogg";
                public const string xdd142_4_03_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd142-4-03.ogg";
                public const string xdd143_1_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd143-1-01.ogg";
                public const string xdd143_2_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd143-2-01.ogg";
                public const string xdd143_3_02_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd143-3-02.ogg";
                public const string xdd143_4_02_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd143-4-02.ogg";
                public const string xdd143_5_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd143-5-01.ogg";
                public const string xdd144_1_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd144-1-01.ogg";
                public const string xdd144_2_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd144-2-01.ogg";
                public const string xdd144_3_02_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd144-3-02.ogg";
                public const string xdd144_4_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd144-4-01.ogg";
                public const string xdd145_1_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd145-1-01.ogg";
                public const string xdd145_2_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd145-2-01.ogg";
                public const string xdd145_3_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd145-3-01.ogg";
                public const string xdd145_4_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd145-4-01.ogg";
                public const string xdd145_5_01_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd145-5-01.ogg";
                public const string xdd145_5_03_ogg = "hscharacterliubei.seg/audio/talkingvoice/xdd145-5-03.ogg";
                /// <summary>
                /// Thirty-five entries: the twelve db paths followed by the twenty-three xdd paths.
                /// </summary>
                public static readonly string[] all = { db141_3_02_ogg, db141_4_01_ogg, db142_4_02_ogg, db143_3_01_ogg, db143_4_01_ogg, db143_4_03_ogg, db143_5_02_ogg, db144_2_02_ogg, db144_3_01_ogg, db144_4_02_ogg, db145_2_02_ogg, db145_5_02_ogg, xdd141_1_01_ogg, xdd141_2_01_ogg, xdd141_3_01_ogg, xdd141_4_02_ogg, xdd142_1_01_ogg, xdd142_2_01_ogg, xdd142_4_01_ogg, xdd142_4_03_ogg, xdd143_1_01_ogg, xdd143_2_01_ogg, xdd143_3_02_ogg, xdd143_4_02_ogg, xdd143_5_01_ogg, xdd144_1_01_ogg, xdd144_2_01_ogg, xdd144_3_02_ogg, xdd144_4_01_ogg, xdd145_1_01_ogg, xdd145_2_01_ogg, xdd145_3_01_ogg, xdd145_4_01_ogg, xdd145_5_01_ogg, xdd145_5_03_ogg };
            }
        }
    }
}
