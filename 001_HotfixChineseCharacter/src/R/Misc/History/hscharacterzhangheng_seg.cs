/*
 * Lists, as string constants, the asset paths under the "hscharacterzhangheng.seg" root:
 * materials, prefabs with an item subgroup, and audio split into sound and talkingvoice. Each
 * group pairs its named constants with an `all` array of the same paths in the same order, so
 * callers can fetch one asset by name or a whole group at once. Nothing here is computed or stored
 * at runtime beyond those arrays, and no call order is required.
 */
namespace Hotfix.ChineseCharacter.R.Misc.History
{
    /// <summary>
    /// Identifiers keep the file name with '.' and '-' turned into '_', so "xdd134-4-03.ogg"
    /// becomes xdd134_4_03_ogg, while Chinese file names become underscore-led pinyin such as
    /// _mao_bi_prefab. Every group here, including prefab.item, has an `all` array: material has 2
    /// entries, prefab 16, item 2, sound 3 and talkingvoice 38. The arrays spell the paths out
    /// again instead of using the constants, so a path change must be made in both places to keep
    /// them in step. Because the members are const, callers that use them keep the old value until
    /// they are rebuilt.
    /// </summary>
    public static class hscharacterzhangheng_seg
    {
        /// <summary>
        /// 动态资源:material
        /// </summary>
        public static class material
        {
            /// <summary>
            /// 圆形宝箱暗
            /// 
            /// hscharacterzhangheng.seg/material/圆形宝箱暗.mat
            /// </summary>
            public const string _yuan_xing_bao_xiang_an_mat = "hscharacterzhangheng.seg/material/圆形宝箱暗.mat";

            /// <summary>
            /// 星图星星
            /// 
            /// hscharacterzhangheng.seg/material/星图星星.mat
            /// </summary>
            public const string _xing_tu_xing_xing_mat = "hscharacterzhangheng.seg/material/星图星星.mat";

            /// <summary>
            /// 所有material:(2)
            /// </summary>
            public static readonly string[] all = new string[]{"hscharacterzhangheng.seg/material/圆形宝箱暗.mat", "hscharacterzhangheng.seg/material/星图星星.mat"};

        }

        /// <summary>
        /// 动态资源:prefab
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// hscharacterzhangheng.seg/prefab/ui_frm_zhangheng0202.prefab
            /// </summary>
            public const string ui_frm_zhangheng0202_prefab = "hscharacterzhangheng.seg/prefab/ui_frm_zhangheng0202.prefab";

            /// <summary>
            /// hscharacterzhangheng.seg/prefab/zhangheng0102.prefab
            /// </summary>
            public const string zhangheng0102_prefab = "hscharacterzhangheng.seg/prefab/zhangheng0102.prefab";

            /// <summary>
            /// hscharacterzhangheng.seg/prefab/zhangheng0103.prefab
            /// </summary>
            public const string zhangheng0103_prefab = "hscharacterzhangheng.seg/prefab/zhangheng0103.prefab";

            /// <summary>
            /// hscharacterzhangheng.seg/prefab/zhangheng0104.prefab
            /// </summary>
            public const string zhangheng0104_prefab = "hscharacterzhangheng.seg/prefab/zhangheng0104.prefab";

            /// <summary>
            /// hscharacterzhangheng.seg/prefab/zhangheng0202.prefab
            /// </summary>
            public const string zhangheng0202_prefab = "hscharacterzhangheng.seg/prefab/zhangheng0202.prefab";

            /// <summary>
            /// hscharacterzhangheng.seg/prefab/zhangheng0203.prefab
            /// </summary>
            public const string zhangheng0203_prefab = "hscharacterzhangheng.seg/prefab/zhangheng0203.prefab";

            /// <summary>
            /// hscharacterzhangheng.seg/prefab/zhangheng0205.prefab
            /// </summary>
            public const string zhangheng0205_prefab = "hscharacterzhangheng.seg/prefab/zhangheng0205.prefab";

            /// <summary>
            /// hscharacterzhangheng.seg/prefab/zhangheng0302.prefab
            /// </summary>
            public const string zhangheng0302_prefab = "hscharacterzhangheng.seg/prefab/zhangheng0302.prefab";

            /// <summary>
            /// hscharacterzhangheng.seg/prefab/zhangheng0303.prefab
            /// </summary>
            public const string zhangheng0303_prefab = "hscharacterzhangheng.seg/prefab/zhangheng0303.prefab";

            /// <summary>
            /// hscharacterzhangheng.seg/prefab/zhangheng0304.prefab
            /// </summary>
            public const string zhangheng0304_prefab = "hscharacterzhangheng.seg/prefab/zhangheng0304.prefab";

            /// <summary>
            /// hscharacterzhangheng.seg/prefab/zhangheng0402.prefab
            /// </summary>
            public const string zhangheng0402_prefab = "hscharacterzhangheng.seg/prefab/zhangheng0402.prefab";

            /// <summary>
            /// hscharacterzhangheng.seg/prefab/zhangheng0403.prefab
            /// </summary>
            public const string zhangheng0403_prefab = "hscharacterzhangheng.seg/prefab/zhangheng0403.prefab";

            /// <summary>
            /// hscharacterzhangheng.seg/prefab/zhangheng0404.prefab
            /// </summary>
            public const string zhangheng0404_prefab = "hscharacterzhangheng.seg/prefab/zhangheng0404.prefab";

            /// <summary>
            /// hscharacterzhangheng.seg/prefab/zhangheng0502.prefab
            /// </summary>
            public const string zhangheng0502_prefab = "hscharacterzhangheng.seg/prefab/zhangheng0502.prefab";

            /// <summary>
            /// hscharacterzhangheng.seg/prefab/zhangheng0503.prefab
            /// </summary>
            public const string zhangheng0503_prefab = "hscharacterzhangheng.seg/prefab/zhangheng0503.prefab";

            /// <summary>
            /// hscharacterzhangheng.seg/prefab/zhangheng0505.prefab
            /// </summary>
            public const string zhangheng0505_prefab = "hscharacterzhangheng.seg/prefab/zhangheng0505.prefab";

            /// <summary>
            /// 所有prefab:(16)
            /// </summary>
            public static readonly string[] all = new string[]{"hscharacterzhangheng.seg/prefab/ui_frm_zhangheng0202.prefab", "hscharacterzhangheng.seg/prefab/zhangheng0102.prefab", "hscharacterzhangheng.seg/prefab/zhangheng0103.prefab", "hscharacterzhangheng.seg/prefab/zhangheng0104.prefab", "hscharacterzhangheng.seg/prefab/zhangheng0202.prefab", "hscharacterzhangheng.seg/prefab/zhangheng0203.prefab", "hscharacterzhangheng.seg/prefab/zhangheng0205.prefab", "hscharacterzhangheng.seg/prefab/zhangheng0302.prefab", "hscharacterzhangheng.seg/prefab/zhangheng0303.prefab", "hscharacterzhangheng.seg/prefab/zhangheng0304.prefab", "hscharacterzhangheng.seg/prefab/zhangheng0402.prefab", "hscharacterzhangheng.seg/prefab/zhangheng0403.prefab", "hscharacterzhangheng.seg/prefab/zhangheng0404.prefab", "hscharacterzhangheng.seg/prefab/zhangheng0502.prefab", "hscharacterzhangheng.seg/prefab/zhangheng0503.prefab", "hscharacterzhangheng.seg/prefab/zhangheng0505.prefab"};

            /// <summary>
            /// item
            /// </summary>
            public static class item
            {
                /// <summary>
                /// 毛笔
                /// 
                /// hscharacterzhangheng.seg/prefab/item/毛笔.prefab
                /// </summary>
                public const string _mao_bi_prefab = "hscharacterzhangheng.seg/prefab/item/毛笔.prefab";

                /// <summary>
                /// 锤
                /// 
                /// hscharacterzhangheng.seg/prefab/item/锤.prefab
                /// </summary>
                public const string _chui_prefab = "hscharacterzhangheng.seg/prefab/item/锤.prefab";

                /// <summary>
                /// 所有item:(2)
                /// </summary>
                public static readonly string[] all = new string[]{"hscharacterzhangheng.seg/prefab/item/毛笔.prefab", "hscharacterzhangheng.seg/prefab/item/锤.prefab"};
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
                /// hscharacterzhangheng.seg/audio/sound/zh0104001.ogg
                /// </summary>
                public const string zh0104001_ogg = "hscharacterzhangheng.seg/audio/sound/zh0104001.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/sound/zh0202001.ogg
                /// </summary>
                public const string zh0202001_ogg = "hscharacterzhangheng.seg/audio/sound/zh0202001.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/sound/zh0205001.ogg
                /// </summary>
                public const string zh0205001_ogg = "hscharacterzhangheng.seg/audio/sound/zh0205001.ogg";

                /// <summary>
                /// 所有sound:(3)
                /// </summary>
                public static readonly string[] all = new string[]{"hscharacterzhangheng.seg/audio/sound/zh0104001.ogg", "hscharacterzhangheng.seg/audio/sound/zh0202001.ogg", "hscharacterzhangheng.seg/audio/sound/zh0205001.ogg"};
            }

            /// <summary>
            /// talkingvoice
            /// </summary>
            public static class talkingvoice
            {
                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/db131-2-02.ogg
                /// </summary>
                public const string db131_2_02_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/db131-2-02.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/db131-4-02.ogg
                /// </summary>
                public const string db131_4_02_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/db131-4-02.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/db132-2-02.ogg
                /// </summary>
                public const string db132_2_02_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/db132-2-02.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/db132-5-02.ogg
                /// </summary>
                public const string db132_5_02_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/db132-5-02.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/db133-2-02.ogg
                /// </summary>
                public const string db133_2_02_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/db133-2-02.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/db133-3-02.ogg
                /// </summary>
                public const string db133_3_02_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/db133-3-02.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/db133-4-02.ogg
                /// </summary>
                public const string db133_4_02_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/db133-4-02.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/db134-2-02.ogg
                /// </summary>
                public const string db134_2_02_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/db134-2-02.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/db134-3-02.ogg
                /// </summary>
                public const string db134_3_02_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/db134-3-02.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/db134-3-04.ogg
                /// </summary>
                public const string db134_3_04_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/db134-3-04.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/db134-4-02.ogg
                /// </summary>
                public const string db134_4_02_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/db134-4-02.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/db135-2-02.ogg
                /// </summary>
                public const string db135_2_02_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/db135-2-02.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/db135-3-01.ogg
                /// </summary>
                public const string db135_3_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/db135-3-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/db135-3-03.ogg
                /// </summary>
                public const string db135_3_03_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/db135-3-03.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/db135-4-02.ogg
                /// </summary>
                public const string db135_4_02_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/db135-4-02.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd131-1-01.ogg
                /// </summary>
                public const string xdd131_1_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd131-1-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd131-2-01.ogg
                /// </summary>
                public const string xdd131_2_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd131-2-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd131-2-03.ogg
                /// </summary>
                public const string xdd131_2_03_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd131-2-03.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd131-4-01.ogg
                /// </summary>
                public const string xdd131_4_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd131-4-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd132-1-01.ogg
                /// </summary>
                public const string xdd132_1_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd132-1-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd132-2-01.ogg
                /// </summary>
                public const string xdd132_2_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd132-2-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd132-5-01.ogg
                /// </summary>
                public const string xdd132_5_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd132-5-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd132-5-03.ogg
                /// </summary>
                public const string xdd132_5_03_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd132-5-03.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd133-1-01.ogg
                /// </summary>
                public const string xdd133_1_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd133-1-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd133-2-01.ogg
                /// </summary>
                public const string xdd133_2_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd133-2-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd133-3-01.ogg
                /// </summary>
                public const string xdd133_3_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd133-3-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd133-3-03.ogg
                /// </summary>
                public const string xdd133_3_03_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd133-3-03.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd133-4-01.ogg
                /// </summary>
                public const string xdd133_4_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd133-4-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd134-1-01.ogg
                /// </summary>
                public const string xdd134_1_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd134-1-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd134-2-01.ogg
                /// </summary>
                public const string xdd134_2_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd134-2-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd134-3-01.ogg
                /// </summary>
                public const string xdd134_3_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd134-3-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd134-3-03.ogg
                /// </summary>
                public const string xdd134_3_03_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd134-3-03.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd134-4-01.ogg
                /// </summary>
                public const string xdd134_4_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd134-4-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd134-4-03.ogg
                /// </summary>
                public const string xdd134_4_03_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd134-4-03.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd135-1-01.ogg
                /// </summary>
                public const string xdd135_1_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd135-1-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd135-2-01.ogg
                /// </summary>
                public const string xdd135_2_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd135-2-01.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd135-3-02.ogg
                /// </summary>
                public const string xdd135_3_02_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd135-3-02.ogg";

                /// <summary>
                /// hscharacterzhangheng.seg/audio/talkingvoice/xdd135-4-01.ogg
                /// </summary>
                public const string xdd135_4_01_ogg = "hscharacterzhangheng.seg/audio/talkingvoice/xdd135-4-01.ogg";

                /// <summary>
                /// 所有talkingvoice:(38)
                /// </summary>
                public static readonly string[] all = new string[]{"hscharacterzhangheng.seg/audio/talkingvoice/db131-2-02.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/db131-4-02.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/db132-2-02.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/db132-5-02.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/db133-2-02.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/db133-3-02.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/db133-4-02.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/db134-2-02.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/db134-3-02.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/db134-3-04.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/db134-4-02.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/db135-2-02.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/db135-3-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/db135-3-03.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/db135-4-02.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd131-1-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd131-2-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd131-2-03.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd131-4-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd132-1-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd132-2-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd132-5-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd132-5-03.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd133-1-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd133-2-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd133-3-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd133-3-03.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd133-4-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd134-1-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd134-2-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd134-3-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd134-3-03.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd134-4-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd134-4-03.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd135-1-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd135-2-01.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd135-3-02.ogg", "hscharacterzhangheng.seg/audio/talkingvoice/xdd135-4-01.ogg"};
            }
        }
    }
}
