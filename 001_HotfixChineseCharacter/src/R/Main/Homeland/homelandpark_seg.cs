/*
 * Maps each asset under the homelandpark.seg folder to a string constant holding its path. Nested
 * static classes mirror the subfolders, so a path is reached as
 * homelandpark_seg.prefab._jiao_hu_dao_ju._shao_kao plus the constant name. Each path starts with
 * homelandpark.seg/, uses forward slashes and keeps the file extension, so it can be passed on
 * unchanged as a key. Where a class has an all array, it lists only that class's own constants in
 * declaration order and does not reach into nested classes. No method runs here; the only runtime
 * state is the readonly arrays built by static initialization.
 */
namespace Hotfix.ChineseCharacter.R.Main.Homeland
{
    /// <summary>
    /// homelandpark.seg 目录路径常量
    /// </summary>
    public static class homelandpark_seg
    {
        /// <summary>
        /// The scene sits directly under the segment root rather than in a subfolder, so it is
        /// declared on the outer class, which has no all array of its own.
        /// </summary>
        public const string homelandpark_unity = @"homelandpark.seg/homelandpark.unity";

        /// <summary>
        /// animator
        /// </summary>
        public static class animator
        {
            /// <summary>
            /// Being const, each path is copied at compile time into every assembly that reads it,
            /// so code that uses a changed value must be rebuilt to see the new string.
            /// </summary>
            public const string _la_ji_tong_controller = @"homelandpark.seg/animator/垃圾桶.controller";
            public const string _han_zi__tuo_pan_hua_noani_0_controller = @"homelandpark.seg/animator/汉字@托盘花_noani_0.controller";
            public const string _han_zi__fang_pi_hua_noani_0_controller = @"homelandpark.seg/animator/汉字@放屁花_noani_0.controller";
            public const string _han_zi__pu_tong_yu_gan_noani_0_controller = @"homelandpark.seg/animator/汉字@普通鱼竿_noani_0.controller";
            public const string _han_zi__shi_tou_hua__gong_yuan__kai_hua_controller = @"homelandpark.seg/animator/汉字@石头花_公园_开花.controller";
            public const string _han_zi__feng_mi_noani_0_controller = @"homelandpark.seg/animator/汉字@蜂蜜_noani_0.controller";
            public const string _han_zi__chao_da_yu_noani_0_controller = @"homelandpark.seg/animator/汉字@超大鱼_noani_0.controller";
            public const string _han_zi__yu_noani_0_controller = @"homelandpark.seg/animator/汉字@鱼_noani_0.controller";
            public const string _han_zi__yu_ying_noani_0_controller = @"homelandpark.seg/animator/汉字@鱼影_noani_0.controller";
            public const string _han_zi__hei_hu_jiao_fen_noani_0_controller = @"homelandpark.seg/animator/汉字@黑胡椒粉_noani_0.controller";
            public const string _feng_zheng_controller = @"homelandpark.seg/animator/风筝.controller";
            public const string _feng_zheng_ji_controller = @"homelandpark.seg/animator/风筝机.controller";
            /// <summary>
            /// Holds the twelve controller paths above in declaration order. Because the entries
            /// are const, this initializer does not depend on field order. readonly only stops the
            /// field from being reassigned; the elements can still be written, and such a write
            /// would be seen by every reader of all.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                _la_ji_tong_controller, _han_zi__tuo_pan_hua_noani_0_controller, _han_zi__fang_pi_hua_noani_0_controller, _han_zi__pu_tong_yu_gan_noani_0_controller, _han_zi__shi_tou_hua__gong_yuan__kai_hua_controller, _han_zi__feng_mi_noani_0_controller, _han_zi__chao_da_yu_noani_0_controller, _han_zi__yu_noani_0_controller, _han_zi__yu_ying_noani_0_controller, _han_zi__hei_hu_jiao_fen_noani_0_controller, _feng_zheng_controller, _feng_zheng_ji_controller
            };
        }

        /// <summary>
        /// prefab — 预制体资源
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// This container prefab lives directly in prefab/, and the prefab class declares no
            /// all array, so it is reachable only through this constant; none of the subfolder
            /// arrays below include it.
            /// </summary>
            public const string ui_frm_hllparkuicontainer_prefab = @"homelandpark.seg/prefab/ui_frm_hllparkuicontainer.prefab";

            /// <summary>
            /// prefab/交互道具
            /// </summary>
            public static class _jiao_hu_dao_ju
            {
                /// <summary>
                /// The same base name also appears as an animator controller. The two differ only
                /// by folder and extension, so callers must qualify the constant by its nested
                /// class to get the intended file.
                /// </summary>
                public const string _la_ji_tong_prefab = @"homelandpark.seg/prefab/交互道具/垃圾桶.prefab";
                public const string _su_liao_ping_prefab = @"homelandpark.seg/prefab/交互道具/塑料瓶.prefab";
                public const string _yi_la_guan_prefab = @"homelandpark.seg/prefab/交互道具/易拉罐.prefab";
                public const string _pin_guo_he_prefab = @"homelandpark.seg/prefab/交互道具/苹果核.prefab";
                /// <summary>
                /// Covers only the four loose prefabs of this folder. _shao_kao, _diao_yu and
                /// _feng_zheng_ji each keep their own all array, so gathering every prefab under
                /// this folder means joining four arrays.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    _la_ji_tong_prefab, _su_liao_ping_prefab, _yi_la_guan_prefab, _pin_guo_he_prefab
                };

                /// <summary>
                /// prefab/交互道具/烧烤
                /// </summary>
                public static class _shao_kao
                {
                    /// <summary>
                    /// The first constant is the base item of this folder, and each later name
                    /// extends it with a suffix. The all array keeps that first-then-variants
                    /// order, so index 0 is the base item.
                    /// </summary>
                    public const string _gong_yuan__shao_kao_qu_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区.prefab";
                    public const string _gong_yuan__shao_kao_qu__tu_dou_chuan_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区_土豆串.prefab";
                    public const string _gong_yuan__shao_kao_qu__niu_rou_chuan_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区_牛肉串.prefab";
                    public const string _gong_yuan__shao_kao_qu__yu_mi_chuan_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区_玉米串.prefab";
                    public const string _gong_yuan__shao_kao_qu__zi_yu_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区_紫鱼.prefab";
                    public const string _gong_yuan__shao_kao_qu__hong_yu_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区_红鱼.prefab";
                    public const string _gong_yuan__shao_kao_qu__feng_mi_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区_蜂蜜.prefab";
                    public const string _gong_yuan__shao_kao_qu__chao_da_yu_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区_超大鱼.prefab";
                    public const string _gong_yuan__shao_kao_qu__qing_jiao_chuan_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区_青椒串.prefab";
                    public const string _gong_yuan__shao_kao_qu__xiang_chang_chuan_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区_香肠串.prefab";
                    public const string _gong_yuan__shao_kao_qu__xiang_gu_chuan_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区_香菇串.prefab";
                    public const string _gong_yuan__shao_kao_qu__you_yu_chuan_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区_鱿鱼串.prefab";
                    public const string _gong_yuan__shao_kao_qu__ji_chi_chuan_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区_鸡翅串.prefab";
                    public const string _gong_yuan__shao_kao_qu__huang_gua_chuan_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区_黄瓜串.prefab";
                    public const string _gong_yuan__shao_kao_qu__huang_yu_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区_黄鱼.prefab";
                    public const string _gong_yuan__shao_kao_qu__hei_hu_jiao_fen_prefab = @"homelandpark.seg/prefab/交互道具/烧烤/公园_烧烤区_黑胡椒粉.prefab";
                    /// <summary>
                    /// Sixteen entries, one per constant above and in the same order. A constant
                    /// added without appending it here is left out of any loop over all.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        _gong_yuan__shao_kao_qu_prefab, _gong_yuan__shao_kao_qu__tu_dou_chuan_prefab, _gong_yuan__shao_kao_qu__niu_rou_chuan_prefab, _gong_yuan__shao_kao_qu__yu_mi_chuan_prefab, _gong_yuan__shao_kao_qu__zi_yu_prefab, _gong_yuan__shao_kao_qu__hong_yu_prefab, _gong_yuan__shao_kao_qu__feng_mi_prefab, _gong_yuan__shao_kao_qu__chao_da_yu_prefab, _gong_yuan__shao_kao_qu__qing_jiao_chuan_prefab, _gong_yuan__shao_kao_qu__xiang_chang_chuan_prefab, _gong_yuan__shao_kao_qu__xiang_gu_chuan_prefab, _gong_yuan__shao_kao_qu__you_yu_chuan_prefab, _gong_yuan__shao_kao_qu__ji_chi_chuan_prefab, _gong_yuan__shao_kao_qu__huang_gua_chuan_prefab, _gong_yuan__shao_kao_qu__huang_yu_prefab, _gong_yuan__shao_kao_qu__hei_hu_jiao_fen_prefab
                    };
                }

                /// <summary>
                /// prefab/交互道具/钓鱼
                /// </summary>
                public static class _diao_yu
                {
                    /// <summary>
                    /// This folder mixes .prefab and .asset files, and each constant name keeps the
                    /// extension as its suffix so the two kinds can be told apart.
                    /// </summary>
                    public const string bigfish_prefab = @"homelandpark.seg/prefab/交互道具/钓鱼/bigfish.prefab";
                    public const string card_prefab = @"homelandpark.seg/prefab/交互道具/钓鱼/card.prefab";
                    public const string fish_asset = @"homelandpark.seg/prefab/交互道具/钓鱼/fish.asset";
                    public const string fish_prefab = @"homelandpark.seg/prefab/交互道具/钓鱼/fish.prefab";
                    public const string obstacle_flowerpot_1_prefab = @"homelandpark.seg/prefab/交互道具/钓鱼/obstacle_flowerpot_1.prefab";
                    public const string obstacle_flowerpot_2_prefab = @"homelandpark.seg/prefab/交互道具/钓鱼/obstacle_flowerpot_2.prefab";
                    public const string obstacle_flowerpot_3_prefab = @"homelandpark.seg/prefab/交互道具/钓鱼/obstacle_flowerpot_3.prefab";
                    public const string obstacle_guideboard_1_prefab = @"homelandpark.seg/prefab/交互道具/钓鱼/obstacle_guideboard_1.prefab";
                    public const string obstacle_guideboard_2_prefab = @"homelandpark.seg/prefab/交互道具/钓鱼/obstacle_guideboard_2.prefab";
                    public const string obstacle_guideboard_3_prefab = @"homelandpark.seg/prefab/交互道具/钓鱼/obstacle_guideboard_3.prefab";
                    public const string octopus_prefab = @"homelandpark.seg/prefab/交互道具/钓鱼/octopus.prefab";
                    /// <summary>
                    /// The path keeps the space from the file name. The key must match exactly, so
                    /// it must not be trimmed and the space must not be replaced.
                    /// </summary>
                    public const string rope_blueprint_asset = @"homelandpark.seg/prefab/交互道具/钓鱼/rope blueprint.asset";
                    public const string rubbish_1_prefab = @"homelandpark.seg/prefab/交互道具/钓鱼/rubbish_1.prefab";
                    public const string rubbish_2_prefab = @"homelandpark.seg/prefab/交互道具/钓鱼/rubbish_2.prefab";
                    public const string rubbish_3_prefab = @"homelandpark.seg/prefab/交互道具/钓鱼/rubbish_3.prefab";
                    public const string _gong_yuan__pu_tong_diao_yu_prefab = @"homelandpark.seg/prefab/交互道具/钓鱼/公园_普通钓鱼.prefab";
                    public const string _yu_ying_prefab = @"homelandpark.seg/prefab/交互道具/钓鱼/鱼影.prefab";
                    /// <summary>
                    /// Seventeen entries, including the two .asset paths, so code that loads every
                    /// entry as a prefab type has to handle the non-prefab ones.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        bigfish_prefab, card_prefab, fish_asset, fish_prefab, obstacle_flowerpot_1_prefab, obstacle_flowerpot_2_prefab, obstacle_flowerpot_3_prefab, obstacle_guideboard_1_prefab, obstacle_guideboard_2_prefab, obstacle_guideboard_3_prefab, octopus_prefab, rope_blueprint_asset, rubbish_1_prefab, rubbish_2_prefab, rubbish_3_prefab, _gong_yuan__pu_tong_diao_yu_prefab, _yu_ying_prefab
                    };
                }

                /// <summary>
                /// prefab/交互道具/风筝机
                /// </summary>
                public static class _feng_zheng_ji
                {
                    /// <summary>
                    /// Three paths from the same folder. Adding a fourth also requires appending it
                    /// to all below.
                    /// </summary>
                    public const string kite_bird_prefab = @"homelandpark.seg/prefab/交互道具/风筝机/kite_bird.prefab";
                    public const string kite_butterfly_prefab = @"homelandpark.seg/prefab/交互道具/风筝机/kite_butterfly.prefab";
                    public const string kite_fish_prefab = @"homelandpark.seg/prefab/交互道具/风筝机/kite_fish.prefab";
                    /// <summary>
                    /// Lists the three kite paths in declaration order.
                    /// </summary>
                    public static readonly string[] all = new string[]
                    {
                        kite_bird_prefab, kite_butterfly_prefab, kite_fish_prefab
                    };
                }
            }

            /// <summary>
            /// prefab/字卡道具
            /// </summary>
            public static class _zi_ka_dao_ju
            {
                /// <summary>
                /// Each of these five prefabs has a constant with the same suffix in _shao_kao, but
                /// nothing in the code links the two lists, so the pairing rests on names alone.
                /// </summary>
                public const string _zi_ka_dao_ju__tu_dou_chuan_prefab = @"homelandpark.seg/prefab/字卡道具/字卡道具_土豆串.prefab";
                public const string _zi_ka_dao_ju__niu_rou_chuan_prefab = @"homelandpark.seg/prefab/字卡道具/字卡道具_牛肉串.prefab";
                public const string _zi_ka_dao_ju__yu_mi_chuan_prefab = @"homelandpark.seg/prefab/字卡道具/字卡道具_玉米串.prefab";
                public const string _zi_ka_dao_ju__xiang_chang_chuan_prefab = @"homelandpark.seg/prefab/字卡道具/字卡道具_香肠串.prefab";
                public const string _zi_ka_dao_ju__ji_chi_chuan_prefab = @"homelandpark.seg/prefab/字卡道具/字卡道具_鸡翅串.prefab";
                /// <summary>
                /// Five entries in declaration order. Their indexes do not line up with
                /// _shao_kao.all; for example, the first entry here matches index 1 there, so
                /// entries must be paired by name, not position.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    _zi_ka_dao_ju__tu_dou_chuan_prefab, _zi_ka_dao_ju__niu_rou_chuan_prefab, _zi_ka_dao_ju__yu_mi_chuan_prefab, _zi_ka_dao_ju__xiang_chang_chuan_prefab, _zi_ka_dao_ju__ji_chi_chuan_prefab
                };
            }

            /// <summary>
            /// prefab/模块
            /// </summary>
            public static class _mo_kuai
            {
                /// <summary>
                /// _mo_kuai declares no all array, so this single prefab is found only through its
                /// constant.
                /// </summary>
                public const string _xiao_dao1_prefab = @"homelandpark.seg/prefab/模块/小岛1.prefab";
            }
        }

        /// <summary>
        /// texture — 贴图资源
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// texture/浮想框道具图标
            /// </summary>
            public static class _fu_xiang_kuang_dao_ju_tu_biao
            {
                /// <summary>
                /// Textures are keyed by their .png file path, extension included, in the same way
                /// as the prefabs.
                /// </summary>
                public const string _gong_yuan__pu_tong_diao_yu__fu_xiang_kuang_png = @"homelandpark.seg/texture/浮想框道具图标/公园_普通钓鱼_浮想框.png";
                public const string _gong_yuan__shao_kao_qu__fu_xiang_kuang_png = @"homelandpark.seg/texture/浮想框道具图标/公园_烧烤区_浮想框.png";
                public const string _gong_yuan__dan_gao_dian__fu_xiang_kuang_png = @"homelandpark.seg/texture/浮想框道具图标/公园_蛋糕店_浮想框.png";
                public const string _gong_yuan__feng_zheng_ji__fu_xiang_kuang_png = @"homelandpark.seg/texture/浮想框道具图标/公园_风筝机_浮想框.png";
                /// <summary>
                /// Four entries in declaration order. As with the other all arrays, callers should
                /// not rely on this order matching any other list.
                /// </summary>
                public static readonly string[] all = new string[]
                {
                    _gong_yuan__pu_tong_diao_yu__fu_xiang_kuang_png, _gong_yuan__shao_kao_qu__fu_xiang_kuang_png, _gong_yuan__dan_gao_dian__fu_xiang_kuang_png, _gong_yuan__feng_zheng_ji__fu_xiang_kuang_png
                };
            }
        }

        /// <summary>
        /// animation — 动画片段资源
        /// </summary>
        public static class animation
        {
            /// <summary>
            /// Like audio and material, this class declares no all array, so its single asset is
            /// not reachable through any enumeration in this class.
            /// </summary>
            public const string _jing_ling__gong_yuan__dai_ji_anim = @"homelandpark.seg/animation/精灵_公园_待机.anim";
        }

        /// <summary>
        /// audio — 音频资源
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// audio/bgm
            /// </summary>
            public static class bgm
            {
                /// <summary>
                /// The bgm folder is nested inside audio, so this path has two folder levels under
                /// the segment root.
                /// </summary>
                public const string bgmcgjld06001_ogg = @"homelandpark.seg/audio/bgm/bgmcgjld06001.ogg";
            }
        }

        /// <summary>
        /// material — 材质资源
        /// </summary>
        public static class material
        {
            /// <summary>
            /// Last constant in the class. A new top-level folder would follow the same pattern:
            /// another nested static class whose paths begin with homelandpark.seg/ and the folder
            /// name.
            /// </summary>
            public const string _guo_zhi_mat = @"homelandpark.seg/material/果汁.mat";
        }
    }
}
