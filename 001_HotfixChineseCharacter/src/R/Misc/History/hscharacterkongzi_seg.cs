/*
 * Holds the asset paths inside the hscharacterkongzi.seg segment as string constants, grouped into
 * nested static classes that mirror the segment's folders: prefab, prefab/item, audio/sound and
 * audio/talkingvoice. Each path starts with the segment name and then gives the folder path and
 * the file name, joined by slashes. Every folder class that holds files pairs its constants with a
 * static readonly all array listing them in declaration order, so a caller can walk a whole
 * folder. The outer audio class only groups its two folders. Nothing else is shared and no call
 * order is needed.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// hscharacterkongzi.seg 分段内部的资源路径
    /// </summary>
    public static class hscharacterkongzi_seg
    {
        /// <summary>
        /// Paths of the prefabs directly under prefab. Each identifier is the file name with the
        /// dot turned into an underscore, so kongzi0305.prefab is reached as kongzi0305_prefab.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// The numbers in these names do not form a complete sequence, so do not build a path
            /// by formatting a counter. Pick the constant or walk all instead.
            /// </summary>
            public const string kongzi0102_prefab = "hscharacterkongzi.seg/prefab/kongzi0102.prefab";
            public const string kongzi0103_prefab = "hscharacterkongzi.seg/prefab/kongzi0103.prefab";
            public const string kongzi0105_prefab = "hscharacterkongzi.seg/prefab/kongzi0105.prefab";
            public const string kongzi0202_prefab = "hscharacterkongzi.seg/prefab/kongzi0202.prefab";
            public const string kongzi0203_prefab = "hscharacterkongzi.seg/prefab/kongzi0203.prefab";
            public const string kongzi0204_prefab = "hscharacterkongzi.seg/prefab/kongzi0204.prefab";
            public const string kongzi0302_prefab = "hscharacterkongzi.seg/prefab/kongzi0302.prefab";
            public const string kongzi0303_prefab = "hscharacterkongzi.seg/prefab/kongzi0303.prefab";
            public const string kongzi0305_prefab = "hscharacterkongzi.seg/prefab/kongzi0305.prefab";
            public const string kongzi0402_prefab = "hscharacterkongzi.seg/prefab/kongzi0402.prefab";
            public const string kongzi0403_prefab = "hscharacterkongzi.seg/prefab/kongzi0403.prefab";
            public const string kongzi0404_prefab = "hscharacterkongzi.seg/prefab/kongzi0404.prefab";
            public const string kongzi0502_prefab = "hscharacterkongzi.seg/prefab/kongzi0502.prefab";
            public const string kongzi0503_prefab = "hscharacterkongzi.seg/prefab/kongzi0503.prefab";
            public const string kongzi0504_prefab = "hscharacterkongzi.seg/prefab/kongzi0504.prefab";

            /// <summary>
            /// Fifteen entries, one for each constant above, in declaration order. It does not
            /// include the item subfolder, which keeps its own array. Readonly fixes only the
            /// reference, so writing into an element changes what every reader of this array sees.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                kongzi0102_prefab,
                kongzi0103_prefab,
                kongzi0105_prefab,
                kongzi0202_prefab,
                kongzi0203_prefab,
                kongzi0204_prefab,
                kongzi0302_prefab,
                kongzi0303_prefab,
                kongzi0305_prefab,
                kongzi0402_prefab,
                kongzi0403_prefab,
                kongzi0404_prefab,
                kongzi0502_prefab,
                kongzi0503_prefab,
                kongzi0504_prefab
            };

            /// <summary>
            /// Prefabs in the prefab/item subfolder. They are enumerated through item.all below,
            /// not through prefab.all, so code that needs every prefab in the segment has to read
            /// both arrays.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// The file names in these paths use non-ASCII characters that the identifiers do
                /// not repeat, so match an asset by its string value, not by its identifier.
                /// </summary>
                public const string _ke_dao_prefab = "hscharacterkongzi.seg/prefab/item/刻刀.prefab";
                public const string _tu_kuai_prefab = "hscharacterkongzi.seg/prefab/item/土块.prefab";
                public const string _zhu_tiao_prefab = "hscharacterkongzi.seg/prefab/item/竹条.prefab";
                public const string _zhu_jian_prefab = "hscharacterkongzi.seg/prefab/item/竹简.prefab";

                /// <summary>
                /// Four entries, matching the four constants above in order. The trailing comma
                /// after the last entry is allowed in a C# array initializer and adds no element.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    _ke_dao_prefab,
                    _tu_kuai_prefab,
                    _zhu_tiao_prefab,
                    _zhu_jian_prefab,
                };
            }
        }
        /// <summary>
        /// Only groups sound and talkingvoice. It has no paths or all array of its own, so each
        /// folder is enumerated through its own array.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Ogg clips in audio/sound, named by the same rule as the prefabs, with the dot before
            /// ogg turned into an underscore.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// Some numbers carry more than one clip. For example, kz0204001 and kz0204002
                /// share the 0204 part and differ only in the last digits.
                /// </summary>
                public const string kz0105001_ogg = "hscharacterkongzi.seg/audio/sound/kz0105001.ogg";
                public const string kz0203001_ogg = "hscharacterkongzi.seg/audio/sound/kz0203001.ogg";
                public const string kz0204001_ogg = "hscharacterkongzi.seg/audio/sound/kz0204001.ogg";
                public const string kz0204002_ogg = "hscharacterkongzi.seg/audio/sound/kz0204002.ogg";
                public const string kz0403001_ogg = "hscharacterkongzi.seg/audio/sound/kz0403001.ogg";
                public const string kz0404001_ogg = "hscharacterkongzi.seg/audio/sound/kz0404001.ogg";
                public const string kz0503001_ogg = "hscharacterkongzi.seg/audio/sound/kz0503001.ogg";
                public const string kz0504001_ogg = "hscharacterkongzi.seg/audio/sound/kz0504001.ogg";

                /// <summary>
                /// Eight entries, one for each sound constant above, in declaration order.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    kz0105001_ogg,
                    kz0203001_ogg,
                    kz0204001_ogg,
                    kz0204002_ogg,
                    kz0403001_ogg,
                    kz0404001_ogg,
                    kz0503001_ogg,
                    kz0504001_ogg
                };
            }

            /// <summary>
            /// Voice clips in audio/talkingvoice. Here the hyphens in file names also become
            /// underscores, so db61-2-02.ogg is reached as db61_2_02_ogg. Two files whose names
            /// differed only by a hyphen versus an underscore would produce the same identifier and
            /// could not both be declared.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// The constants are listed with the db names first and then the xdd names, each
                /// group in ascending name order. The array below follows the same order.
                /// </summary>
                public const string db61_2_02_ogg = "hscharacterkongzi.seg/audio/talkingvoice/db61-2-02.ogg";
                public const string db61_4_02_ogg = "hscharacterkongzi.seg/audio/talkingvoice/db61-4-02.ogg";
                public const string db61_5_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/db61-5-01.ogg";
                public const string db62_2_02_ogg = "hscharacterkongzi.seg/audio/talkingvoice/db62-2-02.ogg";
                public const string db62_4_02_ogg = "hscharacterkongzi.seg/audio/talkingvoice/db62-4-02.ogg";
                public const string db63_2_02_ogg = "hscharacterkongzi.seg/audio/talkingvoice/db63-2-02.ogg";
                public const string db63_4_02_ogg = "hscharacterkongzi.seg/audio/talkingvoice/db63-4-02.ogg";
                public const string db63_5_02_ogg = "hscharacterkongzi.seg/audio/talkingvoice/db63-5-02.ogg";
                public const string db64_2_02_ogg = "hscharacterkongzi.seg/audio/talkingvoice/db64-2-02.ogg";
                public const string db64_3_02_ogg = "hscharacterkongzi.seg/audio/talkingvoice/db64-3-02.ogg";
                public const string db64_4_02_ogg = "hscharacterkongzi.seg/audio/talkingvoice/db64-4-02.ogg";
                public const string db65_2_02_ogg = "hscharacterkongzi.seg/audio/talkingvoice/db65-2-02.ogg";
                public const string db65_3_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/db65-3-01.ogg";
                public const string db65_3_03_ogg = "hscharacterkongzi.seg/audio/talkingvoice/db65-3-03.ogg";
                public const string xdd61_1_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd61-1-01.ogg";
                public const string xdd61_2_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd61-2-01.ogg";
                public const string xdd61_4_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd61-4-01.ogg";
                public const string xdd61_5_02_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd61-5-02.ogg";
                public const string xdd62_1_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd62-1-01.ogg";
                public const string xdd62_2_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd62-2-01.ogg";
                public const string xdd62_4_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd62-4-01.ogg";
                public const string xdd63_1_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd63-1-01.ogg";
                public const string xdd63_2_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd63-2-01.ogg";
                public const string xdd63_4_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd63-4-01.ogg";
                public const string xdd63_5_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd63-5-01.ogg";
                public const string xdd63_5_03_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd63-5-03.ogg";
                public const string xdd64_1_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd64-1-01.ogg";
                public const string xdd64_2_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd64-2-01.ogg";
                public const string xdd64_3_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd64-3-01.ogg";
                public const string xdd64_3_03_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd64-3-03.ogg";
                public const string xdd64_4_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd64-4-01.ogg";
                public const string xdd65_1_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd65-1-01.ogg";
                public const string xdd65_2_01_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd65-2-01.ogg";
                public const string xdd65_3_02_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd65-3-02.ogg";
                public const string xdd65_3_04_ogg = "hscharacterkongzi.seg/audio/talkingvoice/xdd65-3-04.ogg";

                /// <summary>
                /// Thirty-five entries that match the constants above one for one. A clip added as
                /// a constant but left out of this array stays reachable by name but is skipped by
                /// any code that loops over this array.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    db61_2_02_ogg,
                    db61_4_02_ogg,
                    db61_5_01_ogg,
                    db62_2_02_ogg,
                    db62_4_02_ogg,
                    db63_2_02_ogg,
                    db63_4_02_ogg,
                    db63_5_02_ogg,
                    db64_2_02_ogg,
                    db64_3_02_ogg,
                    db64_4_02_ogg,
                    db65_2_02_ogg,
                    db65_3_01_ogg,
                    db65_3_03_ogg,
                    xdd61_1_01_ogg,
                    xdd61_2_01_ogg,
                    xdd61_4_01_ogg,
                    xdd61_5_02_ogg,
                    xdd62_1_01_ogg,
                    xdd62_2_01_ogg,
                    xdd62_4_01_ogg,
                    xdd63_1_01_ogg,
                    xdd63_2_01_ogg,
                    xdd63_4_01_ogg,
                    xdd63_5_01_ogg,
                    xdd63_5_03_ogg,
                    xdd64_1_01_ogg,
                    xdd64_2_01_ogg,
                    xdd64_3_01_ogg,
                    xdd64_3_03_ogg,
                    xdd64_4_01_ogg,
                    xdd65_1_01_ogg,
                    xdd65_2_01_ogg,
                    xdd65_3_02_ogg,
                    xdd65_3_04_ogg
                };
            }
        }
    }
}
