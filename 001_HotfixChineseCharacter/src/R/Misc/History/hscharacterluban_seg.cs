/*
 * Holds the asset paths of another resource segment as compile-time string constants, nested by
 * folder under the segment root, so a caller writes
 * hscharacterluban_seg.prefab.item._mu_tou_prefab rather than a literal path. Each path begins
 * with "hscharacterluban.seg/" and then the folders matching the class nesting, so renaming a
 * folder means editing both the class names and every string below it. Each folder class also
 * offers an all array of its own constants in declaration order. Nothing here opens or checks the
 * files, so a stale path is not caught at compile time.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    // <summary>
    // hscharacterluban - 所属区块。
    // </summary>
    public static class hscharacterluban_seg
    {
        /// <summary>
        /// Prefabs stored directly in the prefab folder; the item subfolder has its own class and
        /// its own all array.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// The identifier is the file name with the dot turned into an underscore, e.g.
            /// luban0103.prefab becomes luban0103_prefab. As const values they are compiled into
            /// each referencing assembly, which must be rebuilt after a change.
            /// </summary>
            public const string luban0103_prefab = "hscharacterluban.seg/prefab/luban0103.prefab";
            public const string luban0104_prefab = "hscharacterluban.seg/prefab/luban0104.prefab";
            public const string luban0105_prefab = "hscharacterluban.seg/prefab/luban0105.prefab";
            public const string luban0202_prefab = "hscharacterluban.seg/prefab/luban0202.prefab";
            public const string luban0203_prefab = "hscharacterluban.seg/prefab/luban0203.prefab";
            public const string luban0204_prefab = "hscharacterluban.seg/prefab/luban0204.prefab";
            public const string luban0302_prefab = "hscharacterluban.seg/prefab/luban0302.prefab";
            public const string luban0303_prefab = "hscharacterluban.seg/prefab/luban0303.prefab";
            public const string luban0304_prefab = "hscharacterluban.seg/prefab/luban0304.prefab";
            public const string luban0402_prefab = "hscharacterluban.seg/prefab/luban0402.prefab";
            public const string luban0403_prefab = "hscharacterluban.seg/prefab/luban0403.prefab";
            public const string luban0404_prefab = "hscharacterluban.seg/prefab/luban0404.prefab";
            public const string luban0502_prefab = "hscharacterluban.seg/prefab/luban0502.prefab";
            /// <summary>
            /// The numbers skip 0503 here, going from 0502 to 0504, so names cannot be produced by
            /// counting from the first one.
            /// </summary>
            public const string luban0504_prefab = "hscharacterluban.seg/prefab/luban0504.prefab";
            public const string luban0505_prefab = "hscharacterluban.seg/prefab/luban0505.prefab";
            /// <summary>
            /// The ui_frm prefab sits in the same folder and the same all array as the numbered
            /// ones, so it is not kept apart from them.
            /// </summary>
            public const string ui_frm_luban0202_prefab = "hscharacterluban.seg/prefab/ui_frm_luban0202.prefab";
            /// <summary>
            /// Sixteen entries, matching the constants above in order, with no item paths. The
            /// readonly field always refers to this one shared array.
            /// </summary>
            public static readonly string[] all = { luban0103_prefab, luban0104_prefab, luban0105_prefab, luban0202_prefab, luban0203_prefab, luban0204_prefab, luban0302_prefab, luban0303_prefab, luban0304_prefab, luban0402_prefab, luban0403_prefab, luban0404_prefab, luban0502_prefab, luban0504_prefab, luban0505_prefab, ui_frm_luban0202_prefab };
            /// <summary>
            /// Mirrors the prefab/item subfolder; its static initialization is separate from that
            /// of the outer prefab class.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// The file names in this folder are not ASCII, so each identifier is an ASCII name
                /// with a leading underscore and the _prefab suffix, and only the literal carries
                /// the actual file name.
                /// </summary>
                public const string _ke_dao_prefab = "hscharacterluban.seg/prefab/item/刻刀.prefab";
                public const string _mu_tou_prefab = "hscharacterluban.seg/prefab/item/木头.prefab";
                public const string _qiao_dun_prefab = "hscharacterluban.seg/prefab/item/桥墩.prefab";
                public const string _mao_bi_prefab = "hscharacterluban.seg/prefab/item/毛笔.prefab";
                public const string _pen_prefab = "hscharacterluban.seg/prefab/item/盆.prefab";
                /// <summary>
                /// Five paths, in the order declared above.
                /// </summary>
                public static readonly string[] all = { _ke_dao_prefab, _mu_tou_prefab, _qiao_dun_prefab, _mao_bi_prefab, _pen_prefab };
            }
        }
        /// <summary>
        /// Contains only the two audio folder classes and no array of its own.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// The eleven .ogg paths from audio/sound.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// Same rule as the prefabs: gsp0104001.ogg becomes gsp0104001_ogg.
                /// </summary>
                public const string gsp0104001_ogg = "hscharacterluban.seg/audio/sound/gsp0104001.ogg";
                public const string gsp0105001_ogg = "hscharacterluban.seg/audio/sound/gsp0105001.ogg";
                public const string gsp0202001_ogg = "hscharacterluban.seg/audio/sound/gsp0202001.ogg";
                public const string gsp0204001_ogg = "hscharacterluban.seg/audio/sound/gsp0204001.ogg";
                public const string gsp0204002_ogg = "hscharacterluban.seg/audio/sound/gsp0204002.ogg";
                public const string gsp0304001_ogg = "hscharacterluban.seg/audio/sound/gsp0304001.ogg";
                public const string gsp0403001_ogg = "hscharacterluban.seg/audio/sound/gsp0403001.ogg";
                public const string gsp0404001_ogg = "hscharacterluban.seg/audio/sound/gsp0404001.ogg";
                public const string gsp0404002_ogg = "hscharacterluban.seg/audio/sound/gsp0404002.ogg";
                public const string gsp0504002_ogg = "hscharacterluban.seg/audio/sound/gsp0504002.ogg";
                public const string gsp0505001_ogg = "hscharacterluban.seg/audio/sound/gsp0505001.ogg";
                /// <summary>
                /// Eleven entries, in declaration order.
                /// </summary>
                public static readonly string[] all = { gsp0104001_ogg, gsp0105001_ogg, gsp0202001_ogg, gsp0204001_ogg, gsp0204002_ogg, gsp0304001_ogg, gsp0403001_ogg, gsp0404001_ogg, gsp0404002_ogg, gsp0504002_ogg, gsp0505001_ogg };
            }
            /// <summary>
            /// Voice clip paths from audio/talkingvoice; their hyphenated file names need
            /// converting to become identifiers.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// Hyphens and the dot are replaced by underscores, e.g. db76-2-02.ogg becomes
                /// db76_2_02_ogg.
                /// </summary>
                public const string db76_2_02_ogg = "hscharacterluban.seg/audio/talkingvoice/db76-2-02.ogg";
                public const string db76_3_02_ogg = "hscharacterluban.seg/audio/talkingvoice/db76-3-02.ogg";
                public const string db76_5_01_ogg = "hscharacterluban.seg/audio/talkingvoice/db76-5-01.ogg";
                public const string db76_5_03_ogg = "hscharacterluban.seg/audio/talkingvoice/db76-5-03.ogg";
                public const string db77_2_02_ogg = "hscharacterluban.seg/audio/talkingvoice/db77-2-02.ogg";
                public const string db77_3_02_ogg = "hscharacterluban.seg/audio/talkingvoice/db77-3-02.ogg";
                public const string db77_4_02_ogg = "hscharacterluban.seg/audio/talkingvoice/db77-4-02.ogg";
                public const string db78_2_02_ogg = "hscharacterluban.seg/audio/talkingvoice/db78-2-02.ogg";
                public const string db78_3_02_ogg = "hscharacterluban.seg/audio/talkingvoice/db78-3-02.ogg";
                public const string db78_4_01_ogg = "hscharacterluban.seg/audio/talkingvoice/db78-4-01.ogg";
                public const string db79_3_02_ogg = "hscharacterluban.seg/audio/talkingvoice/db79-3-02.ogg";
                public const string db79_4_02_ogg = "hscharacterluban.seg/audio/talkingvoice/db79-4-02.ogg";
                public const string db80_2_02_ogg = "hscharacterluban.seg/audio/talkingvoice/db80-2-02.ogg";
                /// <summary>
                /// After all the db names come the xdd names, each group ascending by number, and
                /// the all array below follows the same order.
                /// </summary>
                public const string xdd76_1_01_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd76-1-01.ogg";
                public const string xdd76_2_01_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd76-2-01.ogg";
                public const string xdd76_5_02_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd76-5-02.ogg";
                public const string xdd77_1_01_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd77-1-01.ogg";
                public const string xdd77_2_01_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd77-2-01.ogg";
                public const string xdd77_3_01_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd77-3-01.ogg";
                public const string xdd78_1_01_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd78-1-01.ogg";
                public const string xdd78_2_01_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd78-2-01.ogg";
                public const string xdd78_3_01_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd78-3-01.ogg";
                public const string xdd78_4_02_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd78-4-02.ogg";
                public const string xdd79_1_01_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd79-1-01.ogg";
                public const string xdd79_3_01_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd79-3-01.ogg";
                public const string xdd79_4_01_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd79-4-01.ogg";
                public const string xdd80_1_01_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd80-1-01.ogg";
                public const string xdd80_2_01_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd80-2-01.ogg";
                public const string xdd80_3_01_ogg = "hscharacterluban.seg/audio/talkingvoice/xdd80-3-01.ogg";
                /// <summary>
                /// Twenty-nine entries: the thirteen db paths and then the sixteen xdd paths.
                /// </summary>
                public static readonly string[] all = { db76_2_02_ogg, db76_3_02_ogg, db76_5_01_ogg, db76_5_03_ogg, db77_2_02_ogg, db77_3_02_ogg, db77_4_02_ogg, db78_2_02_ogg, db78_3_02_ogg, db78_4_01_ogg, db79_3_02_ogg, db79_4_02_ogg, db80_2_02_ogg, xdd76_1_01_ogg, xdd76_2_01_ogg, xdd76_5_02_ogg, xdd77_1_01_ogg, xdd77_2_01_ogg, xdd77_3_01_ogg, xdd78_1_01_ogg, xdd78_2_01_ogg, xdd78_3_01_ogg, xdd78_4_02_ogg, xdd79_1_01_ogg, xdd79_3_01_ogg, xdd79_4_01_ogg, xdd80_1_01_ogg, xdd80_2_01_ogg, xdd80_3_01_ogg };
            }
        }
    }
}
