/*
 * Holds the asset paths inside the hscharacterjingke.seg segment as string constants, grouped by
 * nested static classes that mirror the folders under that segment: prefab, prefab/item,
 * audio/sound and audio/talkingvoice. Each path joins the segment name, the folder path and the
 * file name with slashes. A caller passes the constant to whatever reads the segment instead of
 * retyping the string. Three of the four file folders also carry a static readonly all array that
 * lists the same constants in declaration order. No other state is kept and no call order is
 * needed.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// hscharacterjingke.seg 分段内部的资源路径
    /// </summary>
    public static class hscharacterjingke_seg
    {
        /// <summary>
        /// Paths of the prefabs directly under the segment's prefab folder. Each identifier is the
        /// file name with its dot replaced by an underscore, so jingke0102.prefab is reached as
        /// jingke0102_prefab.
        /// </summary>
        public static class prefab
        {
            public const string jingke0102_prefab = "hscharacterjingke.seg/prefab/jingke0102.prefab";
            public const string jingke0103_prefab = "hscharacterjingke.seg/prefab/jingke0103.prefab";
            public const string jingke0104_prefab = "hscharacterjingke.seg/prefab/jingke0104.prefab";
            public const string jingke0202_prefab = "hscharacterjingke.seg/prefab/jingke0202.prefab";
            public const string jingke0203_prefab = "hscharacterjingke.seg/prefab/jingke0203.prefab";
            public const string jingke0205_prefab = "hscharacterjingke.seg/prefab/jingke0205.prefab";
            public const string jingke0302_prefab = "hscharacterjingke.seg/prefab/jingke0302.prefab";
            public const string jingke0303_prefab = "hscharacterjingke.seg/prefab/jingke0303.prefab";
            public const string jingke0304_prefab = "hscharacterjingke.seg/prefab/jingke0304.prefab";
            public const string jingke0402_prefab = "hscharacterjingke.seg/prefab/jingke0402.prefab";
            public const string jingke0403_prefab = "hscharacterjingke.seg/prefab/jingke0403.prefab";
            public const string jingke0404_prefab = "hscharacterjingke.seg/prefab/jingke0404.prefab";
            public const string jingke0502_prefab = "hscharacterjingke.seg/prefab/jingke0502.prefab";
            public const string jingke0503_prefab = "hscharacterjingke.seg/prefab/jingke0503.prefab";
            public const string jingke0504_prefab = "hscharacterjingke.seg/prefab/jingke0504.prefab";

            /// <summary>
            /// Lists the fifteen constants above in the order they are declared, so a new prefab
            /// constant is not enumerated unless it is added here too. Readonly fixes only the
            /// array reference, so a caller that writes into an element changes it for every other
            /// reader. The array is filled when the prefab class's static initialization runs.
            /// Reading one of the consts alone does not trigger that, because const values are
            /// compiled into the code that uses them.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                jingke0102_prefab,
                jingke0103_prefab,
                jingke0104_prefab,
                jingke0202_prefab,
                jingke0203_prefab,
                jingke0205_prefab,
                jingke0302_prefab,
                jingke0303_prefab,
                jingke0304_prefab,
                jingke0402_prefab,
                jingke0403_prefab,
                jingke0404_prefab,
                jingke0502_prefab,
                jingke0503_prefab,
                jingke0504_prefab
            };

            /// <summary>
            /// Prefabs in the prefab/item subfolder. Their paths are not in prefab.all and this
            /// class has no array of its own, so code that walks prefab.all does not reach them.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// The file name in this path uses non-ASCII characters that the identifier does
                /// not repeat, so search for this asset by its string value rather than by the
                /// identifier.
                /// </summary>
                public const string _du_cao_prefab = "hscharacterjingke.seg/prefab/item/毒草.prefab";
            }
        }
        /// <summary>
        /// Groups the segment's audio folders. It holds no paths itself and has no all array, so
        /// sound and talkingvoice have to be enumerated separately.
        /// </summary>
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Ogg clips in audio/sound, named by the same file-name-to-identifier rule as the
                /// prefabs.
                /// </summary>
                public const string jk0205001_ogg = "hscharacterjingke.seg/audio/sound/jk0205001.ogg";
                public const string jk0303001_ogg = "hscharacterjingke.seg/audio/sound/jk0303001.ogg";
                public const string jk0404001_ogg = "hscharacterjingke.seg/audio/sound/jk0404001.ogg";
                public const string jk0404002_ogg = "hscharacterjingke.seg/audio/sound/jk0404002.ogg";
                public const string jk0404003_ogg = "hscharacterjingke.seg/audio/sound/jk0404003.ogg";
                public const string jk0504001_ogg = "hscharacterjingke.seg/audio/sound/jk0504001.ogg";

                /// <summary>
                /// Six entries, one for each constant above, in declaration order.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    jk0205001_ogg,
                    jk0303001_ogg,
                    jk0404001_ogg,
                    jk0404002_ogg,
                    jk0404003_ogg,
                    jk0504001_ogg
                };
            }

            public static class talkingvoice
            {
                /// <summary>
                /// Voice clips in audio/talkingvoice. Hyphens in file names also become
                /// underscores, so db91-2-02.ogg is reached as db91_2_02_ogg. Two files whose names
                /// differed only by a hyphen versus an underscore would map to the same identifier
                /// and could not both be declared.
                /// </summary>
                public const string db91_2_02_ogg = "hscharacterjingke.seg/audio/talkingvoice/db91-2-02.ogg";
                public const string db92_2_02_ogg = "hscharacterjingke.seg/audio/talkingvoice/db92-2-02.ogg";
                public const string db92_2_04_ogg = "hscharacterjingke.seg/audio/talkingvoice/db92-2-04.ogg";
                public const string db92_5_02_ogg = "hscharacterjingke.seg/audio/talkingvoice/db92-5-02.ogg";
                public const string db93_2_02_ogg = "hscharacterjingke.seg/audio/talkingvoice/db93-2-02.ogg";
                public const string db94_2_02_ogg = "hscharacterjingke.seg/audio/talkingvoice/db94-2-02.ogg";
                public const string db94_3_01_ogg = "hscharacterjingke.seg/audio/talkingvoice/db94-3-01.ogg";
                public const string db94_3_03_ogg = "hscharacterjingke.seg/audio/talkingvoice/db94-3-03.ogg";
                public const string db95_2_02_ogg = "hscharacterjingke.seg/audio/talkingvoice/db95-2-02.ogg";
                public const string db95_5_02_ogg = "hscharacterjingke.seg/audio/talkingvoice/db95-5-02.ogg";
                public const string xdd91_1_01_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd91-1-01.ogg";
                public const string xdd91_2_01_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd91-2-01.ogg";
                public const string xdd92_1_01_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd92-1-01.ogg";
                public const string xdd92_2_01_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd92-2-01.ogg";
                public const string xdd92_2_03_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd92-2-03.ogg";
                public const string xdd92_5_01_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd92-5-01.ogg";
                public const string xdd92_5_02_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd92-5-02.ogg";
                public const string xdd92_5_03_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd92-5-03.ogg";
                public const string xdd93_1_01_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd93-1-01.ogg";
                public const string xdd93_2_01_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd93-2-01.ogg";
                public const string xdd94_1_01_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd94-1-01.ogg";
                public const string xdd94_2_01_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd94-2-01.ogg";
                public const string xdd94_3_02_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd94-3-02.ogg";
                public const string xdd95_1_01_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd95-1-01.ogg";
                public const string xdd95_2_01_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd95-2-01.ogg";
                public const string xdd95_4_01_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd95-4-01.ogg";
                public const string xdd95_5_01_ogg = "hscharacterjingke.seg/audio/talkingvoice/xdd95-5-01.ogg";

                /// <summary>
                /// Twenty-seven entries that match the constants above one for one, with the db
                /// names first and then the xdd names, as declared.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    db91_2_02_ogg,
                    db92_2_02_ogg,
                    db92_2_04_ogg,
                    db92_5_02_ogg,
                    db93_2_02_ogg,
                    db94_2_02_ogg,
                    db94_3_01_ogg,
                    db94_3_03_ogg,
                    db95_2_02_ogg,
                    db95_5_02_ogg,
                    xdd91_1_01_ogg,
                    xdd91_2_01_ogg,
                    xdd92_1_01_ogg,
                    xdd92_2_01_ogg,
                    xdd92_2_03_ogg,
                    xdd92_5_01_ogg,
                    xdd92_5_02_ogg,
                    xdd92_5_03_ogg,
                    xdd93_1_01_ogg,
                    xdd93_2_01_ogg,
                    xdd94_1_01_ogg,
                    xdd94_2_01_ogg,
                    xdd94_3_02_ogg,
                    xdd95_1_01_ogg,
                    xdd95_2_01_ogg,
                    xdd95_4_01_ogg,
                    xdd95_5_01_ogg
                };
            }
        }
    }
}
