/*
 * Holds string paths to prefab, audio and material assets for two content sets, arranged in nested
 * static classes whose nesting mirrors the folders inside each path. Every path starts with its
 * root class name, with the underscore turned into a dot, and then follows the nested class names:
 * hscharactercailun_seg.audio.sound.cl0302001_ogg holds
 * "hscharactercailun.seg/audio/sound/cl0302001.ogg". Each class that declares constants, except
 * the material class, also has an `all` array. That array repeats the same paths as separate
 * literals, in declaration order, for code that needs a whole folder at once. There are no
 * methods, no instance state and no required call order; the only runtime work is the type
 * initializer filling those arrays on first access.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// Root of the first content set, with three child classes for the prefab, audio and material
    /// folders. Members are reached through full nesting, as in
    /// hscharactercailun_seg.prefab.item._bi_prefab. The constants are compiled into the IL of
    /// every assembly that reads them, while the `all` arrays are read at runtime. So after a path
    /// changes here, callers in another assembly keep the old const value until they are rebuilt,
    /// yet they already see the new array contents.
    /// </summary>
    public static class hscharactercailun_seg
    {
        /// <summary>
        /// Fifteen top-level prefab paths plus a nested item class. The `all` array here holds only
        /// these fifteen and leaves out the three item paths, so code that wants every prefab in
        /// this folder tree has to join prefab.all and prefab.item.all. The array repeats the
        /// literals instead of naming the constants, so a path edited in one place but not the
        /// other leaves the two out of step without any compiler error. Being static readonly only
        /// fixes the array reference; a caller can still overwrite an element, and every other
        /// reader then sees that change.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// "hscharactercailun.seg/prefab/cailun0102.prefab"
            /// </summary>
            public const string cailun0102_prefab = "hscharactercailun.seg/prefab/cailun0102.prefab";
            /// <summary>
            /// "hscharactercailun.seg/prefab/cailun0103.prefab"
            /// </summary>
            public const string cailun0103_prefab = "hscharactercailun.seg/prefab/cailun0103.prefab";
            /// <summary>
            /// "hscharactercailun.seg/prefab/cailun0104.prefab"
            /// </summary>
            public const string cailun0104_prefab = "hscharactercailun.seg/prefab/cailun0104.prefab";
            /// <summary>
            /// "hscharactercailun.seg/prefab/cailun0202.prefab"
            /// </summary>
            public const string cailun0202_prefab = "hscharactercailun.seg/prefab/cailun0202.prefab";
            /// <summary>
            /// "hscharactercailun.seg/prefab/cailun0203.prefab"
            /// </summary>
            public const string cailun0203_prefab = "hscharactercailun.seg/prefab/cailun0203.prefab";
            /// <summary>
            /// "hscharactercailun.seg/prefab/cailun0205.prefab"
            /// </summary>
            public const string cailun0205_prefab = "hscharactercailun.seg/prefab/cailun0205.prefab";
            /// <summary>
            /// "hscharactercailun.seg/prefab/cailun0302.prefab"
            /// </summary>
            public const string cailun0302_prefab = "hscharactercailun.seg/prefab/cailun0302.prefab";
            /// <summary>
            /// "hscharactercailun.seg/prefab/cailun0303.prefab"
            /// </summary>
            public const string cailun0303_prefab = "hscharactercailun.seg/prefab/cailun0303.prefab";
            /// <summary>
            /// "hscharactercailun.seg/prefab/cailun0304.prefab"
            /// </summary>
            public const string cailun0304_prefab = "hscharactercailun.seg/prefab/cailun0304.prefab";
            /// <summary>
            /// "hscharactercailun.seg/prefab/cailun0402.prefab"
            /// </summary>
            public const string cailun0402_prefab = "hscharactercailun.seg/prefab/cailun0402.prefab";
            /// <summary>
            /// "hscharactercailun.seg/prefab/cailun0403.prefab"
            /// </summary>
            public const string cailun0403_prefab = "hscharactercailun.seg/prefab/cailun0403.prefab";
            /// <summary>
            /// "hscharactercailun.seg/prefab/cailun0404.prefab"
            /// </summary>
            public const string cailun0404_prefab = "hscharactercailun.seg/prefab/cailun0404.prefab";
            /// <summary>
            /// "hscharactercailun.seg/prefab/cailun0502.prefab"
            /// </summary>
            public const string cailun0502_prefab = "hscharactercailun.seg/prefab/cailun0502.prefab";
            /// <summary>
            /// "hscharactercailun.seg/prefab/cailun0503.prefab"
            /// </summary>
            public const string cailun0503_prefab = "hscharactercailun.seg/prefab/cailun0503.prefab";
            /// <summary>
            /// "hscharactercailun.seg/prefab/cailun0505.prefab"
            /// </summary>
            public const string cailun0505_prefab = "hscharactercailun.seg/prefab/cailun0505.prefab";
            /// <summary>
            /// hscharactercailun.seg
            /// </summary>
            public static readonly string[] all = {
                "hscharactercailun.seg/prefab/cailun0102.prefab",
                "hscharactercailun.seg/prefab/cailun0103.prefab",
                "hscharactercailun.seg/prefab/cailun0104.prefab",
                "hscharactercailun.seg/prefab/cailun0202.prefab",
                "hscharactercailun.seg/prefab/cailun0203.prefab",
                "hscharactercailun.seg/prefab/cailun0205.prefab",
                "hscharactercailun.seg/prefab/cailun0302.prefab",
                "hscharactercailun.seg/prefab/cailun0303.prefab",
                "hscharactercailun.seg/prefab/cailun0304.prefab",
                "hscharactercailun.seg/prefab/cailun0402.prefab",
                "hscharactercailun.seg/prefab/cailun0403.prefab",
                "hscharactercailun.seg/prefab/cailun0404.prefab",
                "hscharactercailun.seg/prefab/cailun0502.prefab",
                "hscharactercailun.seg/prefab/cailun0503.prefab",
                "hscharactercailun.seg/prefab/cailun0505.prefab",
            };
            /// <summary>
            /// Three item paths whose file names are written in Chinese characters, while the
            /// identifiers stay ASCII with a leading underscore. The identifier exists only at
            /// compile time; code receives the string value, so its characters must match the
            /// asset's file name exactly. The source must also be saved in an encoding that keeps
            /// those characters intact. item.all lists the same three paths in declaration order,
            /// so index 1 is the path held by _bi_prefab.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// "hscharactercailun.seg/prefab/item/勺.prefab"
                /// </summary>
                public const string _shao_prefab = "hscharactercailun.seg/prefab/item/勺.prefab";
                /// <summary>
                /// "hscharactercailun.seg/prefab/item/笔.prefab"
                /// </summary>
                public const string _bi_prefab = "hscharactercailun.seg/prefab/item/笔.prefab";
                /// <summary>
                /// "hscharactercailun.seg/prefab/item/请柬.prefab"
                /// </summary>
                public const string _qing_jian_prefab = "hscharactercailun.seg/prefab/item/请柬.prefab";
                /// <summary>
                /// hscharactercailun.seg
                /// </summary>
                public static readonly string[] all = {
                    "hscharactercailun.seg/prefab/item/勺.prefab",
                    "hscharactercailun.seg/prefab/item/笔.prefab",
                    "hscharactercailun.seg/prefab/item/请柬.prefab",
                };
            }
        }

        /// <summary>
        /// Groups the sound and talkingvoice folders and has no `all` array of its own. To collect
        /// every audio path of this set, concatenate audio.sound.all and audio.talkingvoice.all.
        /// Every path beneath it ends in .ogg.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Eleven .ogg paths. Each const name is the file name with the dot replaced by an
            /// underscore, so cl0303002.ogg becomes cl0303002_ogg. `all` lists the same eleven
            /// paths in the same order: index 0 is cl0302001 and index 10 is cl0505001. Any code
            /// that reaches a sound by position in `all` depends on that order staying fixed, so a
            /// new path inserted in the middle shifts every later index.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// "hscharactercailun.seg/audio/sound/cl0302001.ogg"
                /// </summary>
                public const string cl0302001_ogg = "hscharactercailun.seg/audio/sound/cl0302001.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/sound/cl0303001.ogg"
                /// </summary>
                public const string cl0303001_ogg = "hscharactercailun.seg/audio/sound/cl0303001.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/sound/cl0303002.ogg"
                /// </summary>
                public const string cl0303002_ogg = "hscharactercailun.seg/audio/sound/cl0303002.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/sound/cl0304001.ogg"
                /// </summary>
                public const string cl0304001_ogg = "hscharactercailun.seg/audio/sound/cl0304001.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/sound/cl0304002.ogg"
                /// </summary>
                public const string cl0304002_ogg = "hscharactercailun.seg/audio/sound/cl0304002.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/sound/cl0402001.ogg"
                /// </summary>
                public const string cl0402001_ogg = "hscharactercailun.seg/audio/sound/cl0402001.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/sound/cl0402002.ogg"
                /// </summary>
                public const string cl0402002_ogg = "hscharactercailun.seg/audio/sound/cl0402002.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/sound/cl0404001.ogg"
                /// </summary>
                public const string cl0404001_ogg = "hscharactercailun.seg/audio/sound/cl0404001.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/sound/cl0404002.ogg"
                /// </summary>
                public const string cl0404002_ogg = "hscharactercailun.seg/audio/sound/cl0404002.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/sound/cl0404003.ogg"
                /// </summary>
                public const string cl0404003_ogg = "hscharactercailun.seg/audio/sound/cl0404003.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/sound/cl0505001.ogg"
                /// </summary>
                public const string cl0505001_ogg = "hscharactercailun.seg/audio/sound/cl0505001.ogg";
                /// <summary>
                /// hscharactercailun.seg
                /// </summary>
                public static readonly string[] all = {
                    "hscharactercailun.seg/audio/sound/cl0302001.ogg",
                    "hscharactercailun.seg/audio/sound/cl0303001.ogg",
                    "hscharactercailun.seg/audio/sound/cl0303002.ogg",
                    "hscharactercailun.seg/audio/sound/cl0304001.ogg",
                    "hscharactercailun.seg/audio/sound/cl0304002.ogg",
                    "hscharactercailun.seg/audio/sound/cl0402001.ogg",
                    "hscharactercailun.seg/audio/sound/cl0402002.ogg",
                    "hscharactercailun.seg/audio/sound/cl0404001.ogg",
                    "hscharactercailun.seg/audio/sound/cl0404002.ogg",
                    "hscharactercailun.seg/audio/sound/cl0404003.ogg",
                    "hscharactercailun.seg/audio/sound/cl0505001.ogg",
                };
            }

            /// <summary>
            /// Thirty-eight .ogg paths: fourteen whose file names start with db, then twenty-four
            /// starting with xdd, each run in ascending order of the numbers in the name. C#
            /// identifiers cannot contain hyphens, so each hyphen and the dot become underscores,
            /// and db136-2-02.ogg appears as db136_2_02_ogg. That mapping would collide if two
            /// files differed only by hyphen versus underscore; none here do. `all` repeats the
            /// thirty-eight paths in the same order, so the first xdd entry sits at index 14.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/db136-2-02.ogg"
                /// </summary>
                public const string db136_2_02_ogg = "hscharactercailun.seg/audio/talkingvoice/db136-2-02.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/db136-4-02.ogg"
                /// </summary>
                public const string db136_4_02_ogg = "hscharactercailun.seg/audio/talkingvoice/db136-4-02.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/db137-2-02.ogg"
                /// </summary>
                public const string db137_2_02_ogg = "hscharactercailun.seg/audio/talkingvoice/db137-2-02.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/db137-3-02.ogg"
                /// </summary>
                public const string db137_3_02_ogg = "hscharactercailun.seg/audio/talkingvoice/db137-3-02.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/db137-5-01.ogg"
                /// </summary>
                public const string db137_5_01_ogg = "hscharactercailun.seg/audio/talkingvoice/db137-5-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/db137-5-03.ogg"
                /// </summary>
                public const string db137_5_03_ogg = "hscharactercailun.seg/audio/talkingvoice/db137-5-03.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/db138-2-02.ogg"
                /// </summary>
                public const string db138_2_02_ogg = "hscharactercailun.seg/audio/talkingvoice/db138-2-02.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/db138-3-01.ogg"
                /// </summary>
                public const string db138_3_01_ogg = "hscharactercailun.seg/audio/talkingvoice/db138-3-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/db138-4-02.ogg"
                /// </summary>
                public const string db138_4_02_ogg = "hscharactercailun.seg/audio/talkingvoice/db138-4-02.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/db139-2-02.ogg"
                /// </summary>
                public const string db139_2_02_ogg = "hscharactercailun.seg/audio/talkingvoice/db139-2-02.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/db139-3-02.ogg"
                /// </summary>
                public const string db139_3_02_ogg = "hscharactercailun.seg/audio/talkingvoice/db139-3-02.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/db139-3-04.ogg"
                /// </summary>
                public const string db139_3_04_ogg = "hscharactercailun.seg/audio/talkingvoice/db139-3-04.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/db140-2-02.ogg"
                /// </summary>
                public const string db140_2_02_ogg = "hscharactercailun.seg/audio/talkingvoice/db140-2-02.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/db140-4-02.ogg"
                /// </summary>
                public const string db140_4_02_ogg = "hscharactercailun.seg/audio/talkingvoice/db140-4-02.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd136-1-01.ogg"
                /// </summary>
                public const string xdd136_1_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd136-1-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd136-2-01.ogg"
                /// </summary>
                public const string xdd136_2_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd136-2-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd136-4-01.ogg"
                /// </summary>
                public const string xdd136_4_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd136-4-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd137-1-01.ogg"
                /// </summary>
                public const string xdd137_1_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd137-1-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd137-2-01.ogg"
                /// </summary>
                public const string xdd137_2_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd137-2-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd137-2-03.ogg"
                /// </summary>
                public const string xdd137_2_03_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd137-2-03.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd137-3-01.ogg"
                /// </summary>
                public const string xdd137_3_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd137-3-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd137-3-03.ogg"
                /// </summary>
                public const string xdd137_3_03_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd137-3-03.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd137-5-02.ogg"
                /// </summary>
                public const string xdd137_5_02_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd137-5-02.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd138-1-01.ogg"
                /// </summary>
                public const string xdd138_1_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd138-1-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd138-2-01.ogg"
                /// </summary>
                public const string xdd138_2_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd138-2-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd138-2-03.ogg"
                /// </summary>
                public const string xdd138_2_03_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd138-2-03.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd138-3-02.ogg"
                /// </summary>
                public const string xdd138_3_02_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd138-3-02.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd138-4-01.ogg"
                /// </summary>
                public const string xdd138_4_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd138-4-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd138-4-03.ogg"
                /// </summary>
                public const string xdd138_4_03_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd138-4-03.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd139-1-01.ogg"
                /// </summary>
                public const string xdd139_1_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd139-1-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd139-2-01.ogg"
                /// </summary>
                public const string xdd139_2_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd139-2-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd139-3-01.ogg"
                /// </summary>
                public const string xdd139_3_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd139-3-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd139-3-03.ogg"
                /// </summary>
                public const string xdd139_3_03_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd139-3-03.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd139-3-05.ogg"
                /// </summary>
                public const string xdd139_3_05_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd139-3-05.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd139-4-01.ogg"
                /// </summary>
                public const string xdd139_4_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd139-4-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd140-1-01.ogg"
                /// </summary>
                public const string xdd140_1_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd140-1-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd140-2-01.ogg"
                /// </summary>
                public const string xdd140_2_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd140-2-01.ogg";
                /// <summary>
                /// "hscharactercailun.seg/audio/talkingvoice/xdd140-4-01.ogg"
                /// </summary>
                public const string xdd140_4_01_ogg = "hscharactercailun.seg/audio/talkingvoice/xdd140-4-01.ogg";
                /// <summary>
                /// hscharactercailun.seg
                /// </summary>
                public static readonly string[] all = {
                    "hscharactercailun.seg/audio/talkingvoice/db136-2-02.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/db136-4-02.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/db137-2-02.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/db137-3-02.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/db137-5-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/db137-5-03.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/db138-2-02.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/db138-3-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/db138-4-02.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/db139-2-02.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/db139-3-02.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/db139-3-04.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/db140-2-02.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/db140-4-02.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd136-1-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd136-2-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd136-4-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd137-1-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd137-2-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd137-2-03.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd137-3-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd137-3-03.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd137-5-02.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd138-1-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd138-2-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd138-2-03.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd138-3-02.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd138-4-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd138-4-03.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd139-1-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd139-2-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd139-3-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd139-3-03.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd139-3-05.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd139-4-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd140-1-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd140-2-01.ogg",
                    "hscharactercailun.seg/audio/talkingvoice/xdd140-4-01.ogg",
                };
            }
        }

        /// <summary>
        /// Holds a single material path and, unlike every other class here that declares constants,
        /// no `all` array, so code that walks folder arrays never sees it. Its file name has the
        /// same stem as the one in prefab.item._qing_jian_prefab, differing only in folder and
        /// extension (.mat against .prefab). The two strings are independent literals, so renaming
        /// one asset does not update the other.
        /// </summary>
        public static class material
        {
            /// <summary>
            /// "hscharactercailun.seg/material/请柬.mat"
            /// </summary>
            public const string _qing_jian_mat = "hscharactercailun.seg/material/请柬.mat";
        }
    }
    /// <summary>
    /// Root of the second content set, laid out like hscharactercailun_seg but with only prefab and
    /// audio children and no material class. Both roots reuse the member names prefab, audio, item,
    /// sound, talkingvoice and all. Importing the matching nested classes of both roots with using
    /// static would make those names ambiguous where they are used, so references go through the
    /// root name.
    /// </summary>
    public static class hscharactercangjie_seg
    {
        /// <summary>
        /// Sixteen top-level prefab paths, including ui_frm_cangjie0405.prefab, which carries the
        /// same number as cangjie0405.prefab and sits last in `all`, after cangjie0504. So `all`
        /// mixes it in with the other prefabs. As in the first set, `all` leaves out the item
        /// subfolder. The numbering has gaps (0403 is present but 0402 is not), so these paths
        /// cannot be rebuilt by formatting a running number.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// "hscharactercangjie.seg/prefab/cangjie0102.prefab"
            /// </summary>
            public const string cangjie0102_prefab = "hscharactercangjie.seg/prefab/cangjie0102.prefab";
            /// <summary>
            /// "hscharactercangjie.seg/prefab/cangjie0103.prefab"
            /// </summary>
            public const string cangjie0103_prefab = "hscharactercangjie.seg/prefab/cangjie0103.prefab";
            /// <summary>
            /// "hscharactercangjie.seg/prefab/cangjie0104.prefab"
            /// </summary>
            public const string cangjie0104_prefab = "hscharactercangjie.seg/prefab/cangjie0104.prefab";
            /// <summary>
            /// "hscharactercangjie.seg/prefab/cangjie0202.prefab"
            /// </summary>
            public const string cangjie0202_prefab = "hscharactercangjie.seg/prefab/cangjie0202.prefab";
            /// <summary>
            /// "hscharactercangjie.seg/prefab/cangjie0203.prefab"
            /// </summary>
            public const string cangjie0203_prefab = "hscharactercangjie.seg/prefab/cangjie0203.prefab";
            /// <summary>
            /// "hscharactercangjie.seg/prefab/cangjie0205.prefab"
            /// </summary>
            public const string cangjie0205_prefab = "hscharactercangjie.seg/prefab/cangjie0205.prefab";
            /// <summary>
            /// "hscharactercangjie.seg/prefab/cangjie0302.prefab"
            /// </summary>
            public const string cangjie0302_prefab = "hscharactercangjie.seg/prefab/cangjie0302.prefab";
            /// <summary>
            /// "hscharactercangjie.seg/prefab/cangjie0303.prefab"
            /// </summary>
            public const string cangjie0303_prefab = "hscharactercangjie.seg/prefab/cangjie0303.prefab";
            /// <summary>
            /// "hscharactercangjie.seg/prefab/cangjie0304.prefab"
            /// </summary>
            public const string cangjie0304_prefab = "hscharactercangjie.seg/prefab/cangjie0304.prefab";
            /// <summary>
            /// "hscharactercangjie.seg/prefab/cangjie0403.prefab"
            /// </summary>
            public const string cangjie0403_prefab = "hscharactercangjie.seg/prefab/cangjie0403.prefab";
            /// <summary>
            /// "hscharactercangjie.seg/prefab/cangjie0404.prefab"
            /// </summary>
            public const string cangjie0404_prefab = "hscharactercangjie.seg/prefab/cangjie0404.prefab";
            /// <summary>
            /// "hscharactercangjie.seg/prefab/cangjie0405.prefab"
            /// </summary>
            public const string cangjie0405_prefab = "hscharactercangjie.seg/prefab/cangjie0405.prefab";
            /// <summary>
            /// "hscharactercangjie.seg/prefab/cangjie0502.prefab"
            /// </summary>
            public const string cangjie0502_prefab = "hscharactercangjie.seg/prefab/cangjie0502.prefab";
            /// <summary>
            /// "hscharactercangjie.seg/prefab/cangjie0503.prefab"
            /// </summary>
            public const string cangjie0503_prefab = "hscharactercangjie.seg/prefab/cangjie0503.prefab";
            /// <summary>
            /// "hscharactercangjie.seg/prefab/cangjie0504.prefab"
            /// </summary>
            public const string cangjie0504_prefab = "hscharactercangjie.seg/prefab/cangjie0504.prefab";
            /// <summary>
            /// "hscharactercangjie.seg/prefab/ui_frm_cangjie0405.prefab"
            /// </summary>
            public const string ui_frm_cangjie0405_prefab = "hscharactercangjie.seg/prefab/ui_frm_cangjie0405.prefab";
            /// <summary>
            /// hscharactercangjie.seg
            /// </summary>
            public static readonly string[] all = {
                "hscharactercangjie.seg/prefab/cangjie0102.prefab",
                "hscharactercangjie.seg/prefab/cangjie0103.prefab",
                "hscharactercangjie.seg/prefab/cangjie0104.prefab",
                "hscharactercangjie.seg/prefab/cangjie0202.prefab",
                "hscharactercangjie.seg/prefab/cangjie0203.prefab",
                "hscharactercangjie.seg/prefab/cangjie0205.prefab",
                "hscharactercangjie.seg/prefab/cangjie0302.prefab",
                "hscharactercangjie.seg/prefab/cangjie0303.prefab",
                "hscharactercangjie.seg/prefab/cangjie0304.prefab",
                "hscharactercangjie.seg/prefab/cangjie0403.prefab",
                "hscharactercangjie.seg/prefab/cangjie0404.prefab",
                "hscharactercangjie.seg/prefab/cangjie0405.prefab",
                "hscharactercangjie.seg/prefab/cangjie0502.prefab",
                "hscharactercangjie.seg/prefab/cangjie0503.prefab",
                "hscharactercangjie.seg/prefab/cangjie0504.prefab",
                "hscharactercangjie.seg/prefab/ui_frm_cangjie0405.prefab",
            };
            /// <summary>
            /// Nine item paths with Chinese-character file names and ASCII identifiers that start
            /// with an underscore. Four of them share a stem and differ only by the suffixes 01 to
            /// 04, which their constants keep at the end of the identifier. item.all keeps
            /// declaration order, so those four suffixed entries sit at indices 4 to 7, and the
            /// last entry, index 8, is the path held by _pin_guo_prefab.
            /// </summary>
            public static class item
            {
                /// <summary>
                /// "hscharactercangjie.seg/prefab/item/小刀.prefab"
                /// </summary>
                public const string _xiao_dao_prefab = "hscharactercangjie.seg/prefab/item/小刀.prefab";
                /// <summary>
                /// "hscharactercangjie.seg/prefab/item/山竹.prefab"
                /// </summary>
                public const string _shan_zhu_prefab = "hscharactercangjie.seg/prefab/item/山竹.prefab";
                /// <summary>
                /// "hscharactercangjie.seg/prefab/item/桃子.prefab"
                /// </summary>
                public const string _tao_zi_prefab = "hscharactercangjie.seg/prefab/item/桃子.prefab";
                /// <summary>
                /// "hscharactercangjie.seg/prefab/item/橘子.prefab"
                /// </summary>
                public const string _ju_zi_prefab = "hscharactercangjie.seg/prefab/item/橘子.prefab";
                /// <summary>
                /// "hscharactercangjie.seg/prefab/item/脚印01.prefab"
                /// </summary>
                public const string _jiao_yin01_prefab = "hscharactercangjie.seg/prefab/item/脚印01.prefab";
                /// <summary>
                /// "hscharactercangjie.seg/prefab/item/脚印02.prefab"
                /// </summary>
                public const string _jiao_yin02_prefab = "hscharactercangjie.seg/prefab/item/脚印02.prefab";
                /// <summary>
                /// "hscharactercangjie.seg/prefab/item/脚印03.prefab"
                /// </summary>
                public const string _jiao_yin03_prefab = "hscharactercangjie.seg/prefab/item/脚印03.prefab";
                /// <summary>
                /// "hscharactercangjie.seg/prefab/item/脚印04.prefab"
                /// </summary>
                public const string _jiao_yin04_prefab = "hscharactercangjie.seg/prefab/item/脚印04.prefab";
                /// <summary>
                /// "hscharactercangjie.seg/prefab/item/苹果.prefab"
                /// </summary>
                public const string _pin_guo_prefab = "hscharactercangjie.seg/prefab/item/苹果.prefab";
                /// <summary>
                /// hscharactercangjie.seg
                /// </summary>
                public static readonly string[] all = {
                    "hscharactercangjie.seg/prefab/item/小刀.prefab",
                    "hscharactercangjie.seg/prefab/item/山竹.prefab",
                    "hscharactercangjie.seg/prefab/item/桃子.prefab",
                    "hscharactercangjie.seg/prefab/item/橘子.prefab",
                    "hscharactercangjie.seg/prefab/item/脚印01.prefab",
                    "hscharactercangjie.seg/prefab/item/脚印02.prefab",
                    "hscharactercangjie.seg/prefab/item/脚印03.prefab",
                    "hscharactercangjie.seg/prefab/item/脚印04.prefab",
                    "hscharactercangjie.seg/prefab/item/苹果.prefab",
                };
            }
        }

        /// <summary>
        /// Same shape as the first set's audio class: a sound child and a talkingvoice child, and
        /// no combined array at this level.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Fifteen .ogg paths, all named with the cjhd prefix and the same dot-to-underscore
            /// rule for identifiers. The numbers have gaps (nothing between 0104 and 0302) and
            /// repeats with a running suffix (0303001, 0303002; 0502001, 0502003), so the list
            /// cannot be produced from a range. `all` keeps declaration order: index 0 is
            /// cjhd0102001 and index 14 is cjhd0504001.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// "hscharactercangjie.seg/audio/sound/cjhd0102001.ogg"
                /// </summary>
                public const string cjhd0102001_ogg = "hscharactercangjie.seg/audio/sound/cjhd0102001.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/sound/cjhd0103001.ogg"
                /// </summary>
                public const string cjhd0103001_ogg = "hscharactercangjie.seg/audio/sound/cjhd0103001.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/sound/cjhd0104001.ogg"
                /// </summary>
                public const string cjhd0104001_ogg = "hscharactercangjie.seg/audio/sound/cjhd0104001.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/sound/cjhd0302001.ogg"
                /// </summary>
                public const string cjhd0302001_ogg = "hscharactercangjie.seg/audio/sound/cjhd0302001.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/sound/cjhd0303001.ogg"
                /// </summary>
                public const string cjhd0303001_ogg = "hscharactercangjie.seg/audio/sound/cjhd0303001.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/sound/cjhd0303002.ogg"
                /// </summary>
                public const string cjhd0303002_ogg = "hscharactercangjie.seg/audio/sound/cjhd0303002.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/sound/cjhd0304001.ogg"
                /// </summary>
                public const string cjhd0304001_ogg = "hscharactercangjie.seg/audio/sound/cjhd0304001.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/sound/cjhd0403001.ogg"
                /// </summary>
                public const string cjhd0403001_ogg = "hscharactercangjie.seg/audio/sound/cjhd0403001.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/sound/cjhd0404001.ogg"
                /// </summary>
                public const string cjhd0404001_ogg = "hscharactercangjie.seg/audio/sound/cjhd0404001.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/sound/cjhd0404002.ogg"
                /// </summary>
                public const string cjhd0404002_ogg = "hscharactercangjie.seg/audio/sound/cjhd0404002.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/sound/cjhd0405001.ogg"
                /// </summary>
                public const string cjhd0405001_ogg = "hscharactercangjie.seg/audio/sound/cjhd0405001.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/sound/cjhd0502001.ogg"
                /// </summary>
                public const string cjhd0502001_ogg = "hscharactercangjie.seg/audio/sound/cjhd0502001.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/sound/cjhd0502003.ogg"
                /// </summary>
                public const string cjhd0502003_ogg = "hscharactercangjie.seg/audio/sound/cjhd0502003.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/sound/cjhd0503001.ogg"
                /// </summary>
                public const string cjhd0503001_ogg = "hscharactercangjie.seg/audio/sound/cjhd0503001.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/sound/cjhd0504001.ogg"
                /// </summary>
                public const string cjhd0504001_ogg = "hscharactercangjie.seg/audio/sound/cjhd0504001.ogg";
                /// <summary>
                /// hscharactercangjie.seg
                /// </summary>
                public static readonly string[] all = {
                    "hscharactercangjie.seg/audio/sound/cjhd0102001.ogg",
                    "hscharactercangjie.seg/audio/sound/cjhd0103001.ogg",
                    "hscharactercangjie.seg/audio/sound/cjhd0104001.ogg",
                    "hscharactercangjie.seg/audio/sound/cjhd0302001.ogg",
                    "hscharactercangjie.seg/audio/sound/cjhd0303001.ogg",
                    "hscharactercangjie.seg/audio/sound/cjhd0303002.ogg",
                    "hscharactercangjie.seg/audio/sound/cjhd0304001.ogg",
                    "hscharactercangjie.seg/audio/sound/cjhd0403001.ogg",
                    "hscharactercangjie.seg/audio/sound/cjhd0404001.ogg",
                    "hscharactercangjie.seg/audio/sound/cjhd0404002.ogg",
                    "hscharactercangjie.seg/audio/sound/cjhd0405001.ogg",
                    "hscharactercangjie.seg/audio/sound/cjhd0502001.ogg",
                    "hscharactercangjie.seg/audio/sound/cjhd0502003.ogg",
                    "hscharactercangjie.seg/audio/sound/cjhd0503001.ogg",
                    "hscharactercangjie.seg/audio/sound/cjhd0504001.ogg",
                };
            }

            /// <summary>
            /// Thirty-two .ogg paths, fourteen starting with db and then eighteen starting with
            /// xdd, named with the same hyphen-to-underscore rule as the first set, so
            /// xdd24-4-03.ogg appears as xdd24_4_03_ogg. The numbers in these names run from 21 to
            /// 25 and do not overlap the first set's 136 to 140. Both sets use the same folder
            /// name, though, so only the leading path segment separates their files. `all` repeats
            /// the thirty-two paths in declaration order, with the first xdd entry at index 14.
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/db21-2-02.ogg"
                /// </summary>
                public const string db21_2_02_ogg = "hscharactercangjie.seg/audio/talkingvoice/db21-2-02.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/db21-3-01.ogg"
                /// </summary>
                public const string db21_3_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/db21-3-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/db21-4-02.ogg"
                /// </summary>
                public const string db21_4_02_ogg = "hscharactercangjie.seg/audio/talkingvoice/db21-4-02.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/db22-2-02.ogg"
                /// </summary>
                public const string db22_2_02_ogg = "hscharactercangjie.seg/audio/talkingvoice/db22-2-02.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/db22-3-02.ogg"
                /// </summary>
                public const string db22_3_02_ogg = "hscharactercangjie.seg/audio/talkingvoice/db22-3-02.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/db23-2-02.ogg"
                /// </summary>
                public const string db23_2_02_ogg = "hscharactercangjie.seg/audio/talkingvoice/db23-2-02.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/db23-3-02.ogg"
                /// </summary>
                public const string db23_3_02_ogg = "hscharactercangjie.seg/audio/talkingvoice/db23-3-02.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/db23-4-02.ogg"
                /// </summary>
                public const string db23_4_02_ogg = "hscharactercangjie.seg/audio/talkingvoice/db23-4-02.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/db24-1-01.ogg"
                /// </summary>
                public const string db24_1_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/db24-1-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/db24-2-02.ogg"
                /// </summary>
                public const string db24_2_02_ogg = "hscharactercangjie.seg/audio/talkingvoice/db24-2-02.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/db24-4-02.ogg"
                /// </summary>
                public const string db24_4_02_ogg = "hscharactercangjie.seg/audio/talkingvoice/db24-4-02.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/db24-5-01.ogg"
                /// </summary>
                public const string db24_5_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/db24-5-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/db24-5-03.ogg"
                /// </summary>
                public const string db24_5_03_ogg = "hscharactercangjie.seg/audio/talkingvoice/db24-5-03.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/db25-2-02.ogg"
                /// </summary>
                public const string db25_2_02_ogg = "hscharactercangjie.seg/audio/talkingvoice/db25-2-02.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd21-1-01.ogg"
                /// </summary>
                public const string xdd21_1_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd21-1-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd21-2-01.ogg"
                /// </summary>
                public const string xdd21_2_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd21-2-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd21-3-02.ogg"
                /// </summary>
                public const string xdd21_3_02_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd21-3-02.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd21-4-01.ogg"
                /// </summary>
                public const string xdd21_4_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd21-4-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd22-1-01.ogg"
                /// </summary>
                public const string xdd22_1_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd22-1-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd22-2-01.ogg"
                /// </summary>
                public const string xdd22_2_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd22-2-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd22-3-01.ogg"
                /// </summary>
                public const string xdd22_3_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd22-3-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd23-1-01.ogg"
                /// </summary>
                public const string xdd23_1_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd23-1-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd23-2-01.ogg"
                /// </summary>
                public const string xdd23_2_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd23-2-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd23-3-01.ogg"
                /// </summary>
                public const string xdd23_3_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd23-3-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd23-4-01.ogg"
                /// </summary>
                public const string xdd23_4_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd23-4-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd24-2-01.ogg"
                /// </summary>
                public const string xdd24_2_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd24-2-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd24-4-01.ogg"
                /// </summary>
                public const string xdd24_4_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd24-4-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd24-4-03.ogg"
                /// </summary>
                public const string xdd24_4_03_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd24-4-03.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd24-5-02.ogg"
                /// </summary>
                public const string xdd24_5_02_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd24-5-02.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd25-1-01.ogg"
                /// </summary>
                public const string xdd25_1_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd25-1-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd25-2-01.ogg"
                /// </summary>
                public const string xdd25_2_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd25-2-01.ogg";
                /// <summary>
                /// "hscharactercangjie.seg/audio/talkingvoice/xdd25-3-01.ogg"
                /// </summary>
                public const string xdd25_3_01_ogg = "hscharactercangjie.seg/audio/talkingvoice/xdd25-3-01.ogg";
                /// <summary>
                /// hscharactercangjie.seg
                /// </summary>
                public static readonly string[] all = {
                    "hscharactercangjie.seg/audio/talkingvoice/db21-2-02.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/db21-3-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/db21-4-02.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/db22-2-02.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/db22-3-02.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/db23-2-02.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/db23-3-02.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/db23-4-02.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/db24-1-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/db24-2-02.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/db24-4-02.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/db24-5-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/db24-5-03.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/db25-2-02.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd21-1-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd21-2-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd21-3-02.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd21-4-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd22-1-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd22-2-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd22-3-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd23-1-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd23-2-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd23-3-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd23-4-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd24-2-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd24-4-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd24-4-03.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd24-5-02.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd25-1-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd25-2-01.ogg",
                    "hscharactercangjie.seg/audio/talkingvoice/xdd25-3-01.ogg",
                };
            }
        }
    }
}
