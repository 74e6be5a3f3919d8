/*
 * Maps relative asset paths in the homelanddragonboat.seg segment to string constants, using
 * nested static classes that mirror its folders: animation, animator, prefab, texture, audio with
 * sound and bgm, and ui with its _jiang_li_jin_du subfolder. Each string starts with the segment
 * folder and keeps the file's own name and extension, so callers reference a constant instead of
 * typing the path. Most classes also expose an all array with that class's own constants in
 * declaration order, for bulk use. An all array never reaches into nested classes, and audio, bgm
 * and ui have none.
 */
namespace Hotfix.ChineseCharacter.R.Main.Homeland
{
    public static class homelanddragonboat_seg
    {
        /// <summary>
        /// Const values are inlined into referencing code when that code compiles, so an edited
        /// path takes effect elsewhere only after that code is rebuilt.
        /// </summary>
        public const string homelanddragonboat_asset = "homelanddragonboat.seg/homelanddragonboat.asset";

        public const string homelanddragonboat_unity = "homelanddragonboat.seg/homelanddragonboat.unity";

        /// <summary>
        /// Lists only the two files at the segment root and none of the nested classes' paths, so
        /// covering the whole segment means reading each nested class's all array as well.
        /// </summary>
        public static readonly string[] all = new string[] { homelanddragonboat_asset, homelanddragonboat_unity };

        public static class animation
        {
            /// <summary>
            /// The identifier only names the constant. Lookups use the string value, which keeps
            /// the file name exactly, non-ASCII characters included, so renaming the asset on disk
            /// means editing this string.
            /// </summary>
            public const string _duo_bao__sai_long_zhou__jia_you_da_qi_anim = "homelanddragonboat.seg/animation/多宝_赛龙舟_加油打气.anim";

            public const string _you_qi_tong__sai_long_zhou__jiao_you_qi_anim = "homelanddragonboat.seg/animation/油漆桶_赛龙舟_浇油漆.anim";

            public const string _you_qi_tong__sai_long_zhou__jiao_you_qi__dai_ji_anim = "homelanddragonboat.seg/animation/油漆桶_赛龙舟_浇油漆_待机.anim";

            public const string _lu_long_zhou__sai_long_zhou__dai_ji_anim = "homelanddragonboat.seg/animation/绿龙舟_赛龙舟_待机.anim";

            public const string _lu_long_zhou__sai_long_zhou__kuai_su_xing_shi_anim = "homelanddragonboat.seg/animation/绿龙舟_赛龙舟_快速行驶.anim";

            public const string _lu_long_zhou__sai_long_zhou__xing_shi_anim = "homelanddragonboat.seg/animation/绿龙舟_赛龙舟_行驶.anim";

            public const string _long_zhou__sai_long_zhou__dai_ji_anim = "homelanddragonboat.seg/animation/龙舟_赛龙舟_待机.anim";

            public const string _long_zhou__sai_long_zhou__kuai_su_xing_shi_anim = "homelanddragonboat.seg/animation/龙舟_赛龙舟_快速行驶.anim";

            public const string _long_zhou__sai_long_zhou__xing_shi_anim = "homelanddragonboat.seg/animation/龙舟_赛龙舟_行驶.anim";

            /// <summary>
            /// Holds nine entries, one per constant above, in declaration order. A constant added
            /// to this class is not picked up here unless it is also appended by hand.
            /// </summary>
            public static readonly string[] all = new string[] { _duo_bao__sai_long_zhou__jia_you_da_qi_anim, _you_qi_tong__sai_long_zhou__jiao_you_qi_anim, _you_qi_tong__sai_long_zhou__jiao_you_qi__dai_ji_anim, _lu_long_zhou__sai_long_zhou__dai_ji_anim, _lu_long_zhou__sai_long_zhou__kuai_su_xing_shi_anim, _lu_long_zhou__sai_long_zhou__xing_shi_anim, _long_zhou__sai_long_zhou__dai_ji_anim, _long_zhou__sai_long_zhou__kuai_su_xing_shi_anim, _long_zhou__sai_long_zhou__xing_shi_anim };
        }
        public static class animator
        {
            public const string ai_long_zhou_controller = "homelanddragonboat.seg/animator/ai龙舟.controller";

            public const string _han_zi__xin_duo_bao_noani_0_controller = "homelanddragonboat.seg/animator/汉字@新多宝_noani_0.controller";

            public const string _han_zi__xin_duo_bao__ri_chang_fu_noani_0_controller = "homelanddragonboat.seg/animator/汉字@新多宝_日常服_noani_0.controller";

            public const string _you_qi_tong_controller = "homelanddragonboat.seg/animator/油漆桶.controller";

            public const string _wan_jia_long_zhou_controller = "homelanddragonboat.seg/animator/玩家龙舟.controller";

            public const string _zhong_dian_xian_controller = "homelanddragonboat.seg/animator/终点线.controller";

            /// <summary>
            /// Holds six entries, matching the six controller constants above in order.
            /// </summary>
            public static readonly string[] all = new string[] { ai_long_zhou_controller, _han_zi__xin_duo_bao_noani_0_controller, _han_zi__xin_duo_bao__ri_chang_fu_noani_0_controller, _you_qi_tong_controller, _wan_jia_long_zhou_controller, _zhong_dian_xian_controller };
        }
        public static class prefab
        {
            public const string ui_frm_dragonboatuicontainer_asset = "homelanddragonboat.seg/prefab/ui_frm_dragonboatuicontainer.asset";

            public const string ui_frm_dragonboatuicontainer_prefab = "homelanddragonboat.seg/prefab/ui_frm_dragonboatuicontainer.prefab";

            /// <summary>
            /// Holds both the .asset and the .prefab that share one base name, so bulk use of this
            /// array touches both files.
            /// </summary>
            public static readonly string[] all = new string[] { ui_frm_dragonboatuicontainer_asset, ui_frm_dragonboatuicontainer_prefab };
        }
        public static class texture
        {
            public const string _han_zi_zhu_ban_ben__sai_long_zhou_hu_dong__long_zhou__mu_png = "homelanddragonboat.seg/texture/汉字主版本_赛龙舟互动_龙舟_木.png";

            public const string _han_zi_zhu_ban_ben__sai_long_zhou_hu_dong__long_zhou__zi_png = "homelanddragonboat.seg/texture/汉字主版本_赛龙舟互动_龙舟_紫.png";

            public const string _han_zi_zhu_ban_ben__sai_long_zhou_hu_dong__long_zhou__hong_png = "homelanddragonboat.seg/texture/汉字主版本_赛龙舟互动_龙舟_红.png";

            public const string _han_zi_zhu_ban_ben__sai_long_zhou_hu_dong__long_zhou__la_png = "homelanddragonboat.seg/texture/汉字主版本_赛龙舟互动_龙舟_蓝.png";

            public const string _han_zi_zhu_ban_ben__sai_long_zhou_hu_dong__long_zhou__huang_png = "homelanddragonboat.seg/texture/汉字主版本_赛龙舟互动_龙舟_黄.png";

            /// <summary>
            /// Holds five entries, one per texture constant above, in the same order.
            /// </summary>
            public static readonly string[] all = new string[] { _han_zi_zhu_ban_ben__sai_long_zhou_hu_dong__long_zhou__mu_png, _han_zi_zhu_ban_ben__sai_long_zhou_hu_dong__long_zhou__zi_png, _han_zi_zhu_ban_ben__sai_long_zhou_hu_dong__long_zhou__hong_png, _han_zi_zhu_ban_ben__sai_long_zhou_hu_dong__long_zhou__la_png, _han_zi_zhu_ban_ben__sai_long_zhou_hu_dong__long_zhou__huang_png };
        }
        /// <summary>
        /// Contains only the nested sound and bgm classes and declares no all array, so each
        /// subfolder must be reached separately.
        /// </summary>
        public static class audio
        {
            public static class sound
            {
                public const string sfxcggg01041_ogg = "homelanddragonboat.seg/audio/sound/sfxcggg01041.ogg";

                public const string sfxcgjld08001_ogg = "homelanddragonboat.seg/audio/sound/sfxcgjld08001.ogg";

                public const string sfxcgjld08004_ogg = "homelanddragonboat.seg/audio/sound/sfxcgjld08004.ogg";

                public const string sfxcgjld08007_ogg = "homelanddragonboat.seg/audio/sound/sfxcgjld08007.ogg";

                public const string sfxcgjld08009_ogg = "homelanddragonboat.seg/audio/sound/sfxcgjld08009.ogg";

                public const string sfxcgjld08010_ogg = "homelanddragonboat.seg/audio/sound/sfxcgjld08010.ogg";

                public const string sfxcgjld08011_ogg = "homelanddragonboat.seg/audio/sound/sfxcgjld08011.ogg";

                public const string sfxcgjld08012_ogg = "homelanddragonboat.seg/audio/sound/sfxcgjld08012.ogg";

                /// <summary>
                /// Holds eight entries, matching the eight sound constants above in order.
                /// </summary>
                public static readonly string[] all = new string[] { sfxcggg01041_ogg, sfxcgjld08001_ogg, sfxcgjld08004_ogg, sfxcgjld08007_ogg, sfxcgjld08009_ogg, sfxcgjld08010_ogg, sfxcgjld08011_ogg, sfxcgjld08012_ogg };
            }
            /// <summary>
            /// Holds a single path and no all array, so code that walks the all arrays never sees
            /// this file.
            /// </summary>
            public static class bgm
            {
                public const string bgmcgjld08002_ogg = "homelanddragonboat.seg/audio/bgm/bgmcgjld08002.ogg";
            }
        }
        public static class ui
        {
            /// <summary>
            /// Sits directly under ui, which has no all array, and it is listed in no other array
            /// here, so it is reachable only through this constant.
            /// </summary>
            public const string _zai_shi_yi_ci_png = "homelanddragonboat.seg/ui/再试一次.png";

            public static class _jiang_li_jin_du
            {
                public const string _yi_huo_de_di_ban_png = "homelanddragonboat.seg/ui/奖励进度/已获得底板.png";

                public const string _di__cai_qie_png = "homelanddragonboat.seg/ui/奖励进度/底_裁切.png";

                public const string _dang_qian_huo_de_di_ban_png = "homelanddragonboat.seg/ui/奖励进度/当前获得底板.png";

                public const string _wei_huo_de_di_ban_png = "homelanddragonboat.seg/ui/奖励进度/未获得底板.png";

                public const string _han_zi_fu_xiang_kuang_png = "homelanddragonboat.seg/ui/奖励进度/汉字浮想框.png";

                public const string _jian_tou_png = "homelanddragonboat.seg/ui/奖励进度/箭头.png";

                public const string _zong_zi_mao_zi_png = "homelanddragonboat.seg/ui/奖励进度/粽子帽子.png";

                public const string _ai_cao_hua_quan_png = "homelanddragonboat.seg/ui/奖励进度/艾草花圈.png";

                public const string _jin_du_tiao_png = "homelanddragonboat.seg/ui/奖励进度/进度条.png";

                public const string _jin_du_tiao2_png = "homelanddragonboat.seg/ui/奖励进度/进度条2.png";

                public const string _jin_du_tiao_di_ban_png = "homelanddragonboat.seg/ui/奖励进度/进度条底板.png";

                public const string _ding_bu_zhuang_shi_png = "homelanddragonboat.seg/ui/奖励进度/顶部装饰.png";

                public const string _long_zhou_tie_zhi_png = "homelanddragonboat.seg/ui/奖励进度/龙舟贴纸.png";

                /// <summary>
                /// Holds thirteen entries, matching the constants above in declaration order, and
                /// covers only this subfolder, not _zai_shi_yi_ci_png in the enclosing ui class.
                /// </summary>
                public static readonly string[] all = new string[] { _yi_huo_de_di_ban_png, _di__cai_qie_png, _dang_qian_huo_de_di_ban_png, _wei_huo_de_di_ban_png, _han_zi_fu_xiang_kuang_png, _jian_tou_png, _zong_zi_mao_zi_png, _ai_cao_hua_quan_png, _jin_du_tiao_png, _jin_du_tiao2_png, _jin_du_tiao_di_ban_png, _ding_bu_zhuang_shi_png, _long_zhou_tie_zhi_png };
            }
        }
    }
}
