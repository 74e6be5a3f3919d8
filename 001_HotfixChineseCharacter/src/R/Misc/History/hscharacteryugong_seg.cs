/*
 * Maps asset paths under the "hscharacteryugong.seg" root to string constants, nested by resource
 * kind (prefab, prefab/item, audio/sound, audio/talkingvoice), so callers can name an asset by its
 * identifier instead of typing its path. Most groups also carry an `all` array that holds the same
 * paths in declaration order, so a caller can load or check a whole group in one pass. The classes
 * hold no logic and no mutable state, and nothing in them depends on call order.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// Each identifier comes from the file name: '.' and '-' become '_', so "db41-2-01.ogg" becomes
    /// db41_2_01_ogg, and a Chinese name becomes an underscore-led pinyin form, as with 土堆 and
    /// _tu_dui_prefab. Each `all` array repeats the paths as literals rather than referring to the
    /// constants, so adding, renaming or removing an asset means editing both the constant and its
    /// array. prefab.all covers only the 15 top-level prefabs and leaves out the item path.
    /// prefab.item has no `all` array at all, so a caller that walks groups has to reach its
    /// constant directly.
    /// </summary>
    public static class hscharacteryugong_seg
    {
        /// <summary>
        /// 动态资源:prefab
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// hscharacteryugong.seg/prefab/yugong0102.prefab
            /// </summary>
            public const string yugong0102_prefab = "hscharacteryugong.seg/prefab/yugong0102.prefab";

            /// <summary>
            /// hscharacteryugong.seg/prefab/yugong0103.prefab
            /// </summary>
            public const string yugong0103_prefab = "hscharacteryugong.seg/prefab/yugong0103.prefab";

            /// <summary>
            /// hscharacteryugong.seg/prefab/yugong0104.prefab
            /// </summary>
            public const string yugong0104_prefab = "hscharacteryugong.seg/prefab/yugong0104.prefab";

            /// <summary>
            /// hscharacteryugong.seg/prefab/yugong0202.prefab
            /// </summary>
            public const string yugong0202_prefab = "hscharacteryugong.seg/prefab/yugong0202.prefab";

            /// <summary>
            /// hscharacteryugong.seg/prefab/yugong0203.prefab
            /// </summary>
            public const string yugong0203_prefab = "hscharacteryugong.seg/prefab/yugong0203.prefab";

            /// <summary>
            /// hscharacteryugong.seg/prefab/yugong0204.prefab
            /// </summary>
            public const string yugong0204_prefab = "hscharacteryugong.seg/prefab/yugong0204.prefab";

            /// <summary>
            /// hscharacteryugong.seg/prefab/yugong0302.prefab
            /// </summary>
            public const string yugong0302_prefab = "hscharacteryugong.seg/prefab/yugong0302.prefab";

            /// <summary>
            /// hscharacteryugong.seg/prefab/yugong0303.prefab
            /// </summary>
            public const string yugong0303_prefab = "hscharacteryugong.seg/prefab/yugong0303.prefab";

            /// <summary>
            /// hscharacteryugong.seg/prefab/yugong0305.prefab
            /// </summary>
            public const string yugong0305_prefab = "hscharacteryugong.seg/prefab/yugong0305.prefab";

            /// <summary>
            /// hscharacteryugong.seg/prefab/yugong0402.prefab
            /// </summary>
            public const string yugong0402_prefab = "hscharacteryugong.seg/prefab/yugong0402.prefab";

            /// <summary>
            /// hscharacteryugong.seg/prefab/yugong0403.prefab
            /// </summary>
            public const string yugong0403_prefab = "hscharacteryugong.seg/prefab/yugong0403.prefab";

            /// <summary>
            /// hscharacteryugong.seg/prefab/yugong0404.prefab
            /// </summary>
            public const string yugong0404_prefab = "hscharacteryugong.seg/prefab/yugong0404.prefab";

            /// <summary>
            /// hscharacteryugong.seg/prefab/yugong0502.prefab
            /// </summary>
            public const string yugong0502_prefab = "hscharacteryugong.seg/prefab/yugong0502.prefab";

            /// <summary>
            /// hscharacteryugong.seg/prefab/yugong0503.prefab
            /// </summary>
            public const string yugong0503_prefab = "hscharacteryugong.seg/prefab/yugong0503.prefab";

            /// <summary>
            /// hscharacteryugong.seg/prefab/yugong0504.prefab
            /// </summary>
            public const string yugong0504_prefab = "hscharacteryugong.seg/prefab/yugong0504.prefab";

            /// <summary>
            /// 所有prefab:(15)
            /// </summary>
            public static readonly string[] all = new string[]{"hscharacteryugong.seg/prefab/yugong0102.prefab", "hscharacteryugong.seg/prefab/yugong0103.prefab", "hscharacteryugong.seg/prefab/yugong0104.prefab", "hscharacteryugong.seg/prefab/yugong0202.prefab", "hscharacteryugong.seg/prefab/yugong0203.prefab", "hscharacteryugong.seg/prefab/yugong0204.prefab", "hscharacteryugong.seg/prefab/yugong0302.prefab", "hscharacteryugong.seg/prefab/yugong0303.prefab", "hscharacteryugong.seg/prefab/yugong0305.prefab", "hscharacteryugong.seg/prefab/yugong0402.prefab", "hscharacteryugong.seg/prefab/yugong0403.prefab", "hscharacteryugong.seg/prefab/yugong0404.prefab", "hscharacteryugong.seg/prefab/yugong0502.prefab", "hscharacteryugong.seg/prefab/yugong0503.prefab", "hscharacteryugong.seg/prefab/yugong0504.prefab"};

            /// <summary>
            /// item
            /// </summary>
            public static class item
            {
                /// <summary>
                /// 土堆
                /// 
                /// hscharacteryugong.seg/prefab/item/土堆.prefab
                /// </summary>
                public const string _tu_dui_prefab = "hscharacteryugong.seg/prefab/item/土堆.prefab";
            }
        }

        /// <summary>
        /// 动态资源:audio
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// sound
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// hscharacteryugong.seg/audio/sound/hdty09004.ogg
                /// </summary>
                public const string hdty09004_ogg = "hscharacteryugong.seg/audio/sound/hdty09004.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/sound/hdty09005.ogg
                /// </summary>
                public const string hdty09005_ogg = "hscharacteryugong.seg/audio/sound/hdty09005.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/sound/yghd0102001.ogg
                /// </summary>
                public const string yghd0102001_ogg = "hscharacteryugong.seg/audio/sound/yghd0102001.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/sound/yghd0203001.ogg
                /// </summary>
                public const string yghd0203001_ogg = "hscharacteryugong.seg/audio/sound/yghd0203001.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/sound/yghd0204001.ogg
                /// </summary>
                public const string yghd0204001_ogg = "hscharacteryugong.seg/audio/sound/yghd0204001.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/sound/yghd0204002.ogg
                /// </summary>
                public const string yghd0204002_ogg = "hscharacteryugong.seg/audio/sound/yghd0204002.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/sound/yghd0302001.ogg
                /// </summary>
                public const string yghd0302001_ogg = "hscharacteryugong.seg/audio/sound/yghd0302001.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/sound/yghd0305001.ogg
                /// </summary>
                public const string yghd0305001_ogg = "hscharacteryugong.seg/audio/sound/yghd0305001.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/sound/yghd0403001.ogg
                /// </summary>
                public const string yghd0403001_ogg = "hscharacteryugong.seg/audio/sound/yghd0403001.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/sound/yghd0403002.ogg
                /// </summary>
                public const string yghd0403002_ogg = "hscharacteryugong.seg/audio/sound/yghd0403002.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/sound/yghd0503001.ogg
                /// </summary>
                public const string yghd0503001_ogg = "hscharacteryugong.seg/audio/sound/yghd0503001.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/sound/yghd0503002.ogg
                /// </summary>
                public const string yghd0503002_ogg = "hscharacteryugong.seg/audio/sound/yghd0503002.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/sound/yghd0503003.ogg
                /// </summary>
                public const string yghd0503003_ogg = "hscharacteryugong.seg/audio/sound/yghd0503003.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/sound/yghd0504001.ogg
                /// </summary>
                public const string yghd0504001_ogg = "hscharacteryugong.seg/audio/sound/yghd0504001.ogg";

                /// <summary>
                /// 所有sound:(14)
                /// </summary>
                public static readonly string[] all = new string[]{"hscharacteryugong.seg/audio/sound/hdty09004.ogg", "hscharacteryugong.seg/audio/sound/hdty09005.ogg", "hscharacteryugong.seg/audio/sound/yghd0102001.ogg", "hscharacteryugong.seg/audio/sound/yghd0203001.ogg", "hscharacteryugong.seg/audio/sound/yghd0204001.ogg", "hscharacteryugong.seg/audio/sound/yghd0204002.ogg", "hscharacteryugong.seg/audio/sound/yghd0302001.ogg", "hscharacteryugong.seg/audio/sound/yghd0305001.ogg", "hscharacteryugong.seg/audio/sound/yghd0403001.ogg", "hscharacteryugong.seg/audio/sound/yghd0403002.ogg", "hscharacteryugong.seg/audio/sound/yghd0503001.ogg", "hscharacteryugong.seg/audio/sound/yghd0503002.ogg", "hscharacteryugong.seg/audio/sound/yghd0503003.ogg", "hscharacteryugong.seg/audio/sound/yghd0504001.ogg"};
            }

            /// <summary>
            /// talkingvoice
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/db41-2-01.ogg
                /// </summary>
                public const string db41_2_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/db41-2-01.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/db41-3-02.ogg
                /// </summary>
                public const string db41_3_02_ogg = "hscharacteryugong.seg/audio/talkingvoice/db41-3-02.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/db42-2-02.ogg
                /// </summary>
                public const string db42_2_02_ogg = "hscharacteryugong.seg/audio/talkingvoice/db42-2-02.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/db42-3-02.ogg
                /// </summary>
                public const string db42_3_02_ogg = "hscharacteryugong.seg/audio/talkingvoice/db42-3-02.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/db42-3-04.ogg
                /// </summary>
                public const string db42_3_04_ogg = "hscharacteryugong.seg/audio/talkingvoice/db42-3-04.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/db43-2-02.ogg
                /// </summary>
                public const string db43_2_02_ogg = "hscharacteryugong.seg/audio/talkingvoice/db43-2-02.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/db43-4-01.ogg
                /// </summary>
                public const string db43_4_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/db43-4-01.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/db43-5-02.ogg
                /// </summary>
                public const string db43_5_02_ogg = "hscharacteryugong.seg/audio/talkingvoice/db43-5-02.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/db44-2-02.ogg
                /// </summary>
                public const string db44_2_02_ogg = "hscharacteryugong.seg/audio/talkingvoice/db44-2-02.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/db44-4-02.ogg
                /// </summary>
                public const string db44_4_02_ogg = "hscharacteryugong.seg/audio/talkingvoice/db44-4-02.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/db45-2-02.ogg
                /// </summary>
                public const string db45_2_02_ogg = "hscharacteryugong.seg/audio/talkingvoice/db45-2-02.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/db45-5-02.ogg
                /// </summary>
                public const string db45_5_02_ogg = "hscharacteryugong.seg/audio/talkingvoice/db45-5-02.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd41-1-01.ogg
                /// </summary>
                public const string xdd41_1_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd41-1-01.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd41-2-02.ogg
                /// </summary>
                public const string xdd41_2_02_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd41-2-02.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd41-3-01.ogg
                /// </summary>
                public const string xdd41_3_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd41-3-01.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd41-3-03.ogg
                /// </summary>
                public const string xdd41_3_03_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd41-3-03.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd42-1-01.ogg
                /// </summary>
                public const string xdd42_1_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd42-1-01.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd42-2-01.ogg
                /// </summary>
                public const string xdd42_2_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd42-2-01.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd42-3-01.ogg
                /// </summary>
                public const string xdd42_3_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd42-3-01.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd42-3-03.ogg
                /// </summary>
                public const string xdd42_3_03_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd42-3-03.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd43-1-01.ogg
                /// </summary>
                public const string xdd43_1_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd43-1-01.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd43-2-01.ogg
                /// </summary>
                public const string xdd43_2_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd43-2-01.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd43-4-02.ogg
                /// </summary>
                public const string xdd43_4_02_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd43-4-02.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd43-5-01.ogg
                /// </summary>
                public const string xdd43_5_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd43-5-01.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd43-5-03.ogg
                /// </summary>
                public const string xdd43_5_03_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd43-5-03.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd44-1-01.ogg
                /// </summary>
                public const string xdd44_1_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd44-1-01.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd44-2-01.ogg
                /// </summary>
                public const string xdd44_2_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd44-2-01.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd44-4-01.ogg
                /// </summary>
                public const string xdd44_4_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd44-4-01.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd45-1-01.ogg
                /// </summary>
                public const string xdd45_1_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd45-1-01.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd45-2-01.ogg
                /// </summary>
                public const string xdd45_2_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd45-2-01.ogg";

                /// <summary>
                /// hscharacteryugong.seg/audio/talkingvoice/xdd45-5-01.ogg
                /// </summary>
                public const string xdd45_5_01_ogg = "hscharacteryugong.seg/audio/talkingvoice/xdd45-5-01.ogg";

                /// <summary>
                /// 所有talkingvoice:(31)
                /// </summary>
                public static readonly string[] all = new string[]{"hscharacteryugong.seg/audio/talkingvoice/db41-2-01.ogg", "hscharacteryugong.seg/audio/talkingvoice/db41-3-02.ogg", "hscharacteryugong.seg/audio/talkingvoice/db42-2-02.ogg", "hscharacteryugong.seg/audio/talkingvoice/db42-3-02.ogg", "hscharacteryugong.seg/audio/talkingvoice/db42-3-04.ogg", "hscharacteryugong.seg/audio/talkingvoice/db43-2-02.ogg", "hscharacteryugong.seg/audio/talkingvoice/db43-4-01.ogg", "hscharacteryugong.seg/audio/talkingvoice/db43-5-02.ogg", "hscharacteryugong.seg/audio/talkingvoice/db44-2-02.ogg", "hscharacteryugong.seg/audio/talkingvoice/db44-4-02.ogg", "hscharacteryugong.seg/audio/talkingvoice/db45-2-02.ogg", "hscharacteryugong.seg/audio/talkingvoice/db45-5-02.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd41-1-01.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd41-2-02.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd41-3-01.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd41-3-03.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd42-1-01.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd42-2-01.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd42-3-01.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd42-3-03.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd43-1-01.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd43-2-01.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd43-4-02.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd43-5-01.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd43-5-03.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd44-1-01.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd44-2-01.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd44-4-01.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd45-1-01.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd45-2-01.ogg", "hscharacteryugong.seg/audio/talkingvoice/xdd45-5-01.ogg"};
            }
        }
    }
}
