/*
 * Lists each asset in the t01.seg folder as a const path string, in nested classes for animation,
 * animator, models, prefab, audio (sound and voice), materials, textures and ui. The 73 animation
 * clips make up most of the file. Their file names share one leading segment and then group by a
 * second one, so related clips sit together both in declaration order and in animation.all.
 * Classes with several files carry an all array, while materials, textures and ui each hold one
 * path and have none. The paths are plain data; nothing here opens or checks a file.
 */
namespace Hotfix.ChineseCharacter.R.Main {
    /// <summary>
    /// Every member is const or static readonly, so the class has no instance state and needs no
    /// setup call before use.
    /// </summary>
    public static class t01_seg {
        /// <summary>
        /// Each identifier is the file name with separators and punctuation turned into underscores
        /// and the extension turned into a suffix. Clips are ordered by their second name segment,
        /// not alphabetically, and all repeats that same order.
        /// </summary>
        public static class animation {
            /// <summary>
            /// The first seven clips form the hu_dong group, at all indices 0 to 6. A new clip in a
            /// group goes beside its group here and at the matching spot in all, so the two lists
            /// stay aligned.
            /// </summary>
            public const string _tai_yi__hu_dong__bing_bao_za_anim = "t01.seg/animation/太一_互动_冰雹砸.anim";
            public const string _tai_yi__hu_dong__jia_su_anim = "t01.seg/animation/太一_互动_加速.anim";
            public const string _tai_yi__hu_dong__chi_dong_xi_anim = "t01.seg/animation/太一_互动_吃东西.anim";
            public const string _tai_yi__hu_dong__zheng_tuo_sheng_zi_anim = "t01.seg/animation/太一_互动_挣脱绳子.anim";
            /// <summary>
            /// Several clips have a _dj sibling whose path is the base path with _dj before .anim.
            /// Each sibling is declared and listed directly after its base, as here after
            /// zheng_tuo_sheng_zi.
            /// </summary>
            public const string _tai_yi__hu_dong__zheng_tuo_sheng_zi_dj_anim = "t01.seg/animation/太一_互动_挣脱绳子_dj.anim";
            public const string _tai_yi__hu_dong__pao_bu_anim = "t01.seg/animation/太一_互动_跑步.anim";
            public const string _tai_yi__hu_dong__pao_bu_yao_tou_anim = "t01.seg/animation/太一_互动_跑步摇头.anim";
            public const string _tai_yi__xie_zi__ti_qiu_anim = "t01.seg/animation/太一_写字_踢球.anim";
            public const string _tai_yi__xie_zi__ti_qiu_dj_anim = "t01.seg/animation/太一_写字_踢球_dj.anim";
            public const string _tai_yi__xie_zi_li_wu__chui_shao_zi_anim = "t01.seg/animation/太一_写字礼物_吹哨子.anim";
            public const string _tai_yi__xie_zi_li_wu__chui_shao_zi_dj_anim = "t01.seg/animation/太一_写字礼物_吹哨子_dj.anim";
            public const string _tai_yi__xie_zi_li_wu__xiao_qi_che_anim = "t01.seg/animation/太一_写字礼物_小汽车.anim";
            public const string _tai_yi__xie_zi_li_wu__xiao_qi_che_dj_anim = "t01.seg/animation/太一_写字礼物_小汽车_dj.anim";
            /// <summary>
            /// Not every clip has a _dj sibling: this one has none, though both neighbours do.
            /// Before adding _dj to a path by string edit, check that the variant exists in all.
            /// </summary>
            public const string _tai_yi__xie_zi_li_wu__ying_huo_chong_anim = "t01.seg/animation/太一_写字礼物_萤火虫.anim";
            public const string _tai_yi__xie_zi_li_wu__pang_xie_anim = "t01.seg/animation/太一_写字礼物_螃蟹.anim";
            public const string _tai_yi__xie_zi_li_wu__pang_xie_dj_anim = "t01.seg/animation/太一_写字礼物_螃蟹_dj.anim";
            public const string _tai_yi__xie_zi_diao_yu__shuai_tou_anim = "t01.seg/animation/太一_写字钓鱼_甩头.anim";
            public const string _tai_yi__xie_zi_shi_wu__pao_pao_tang_anim = "t01.seg/animation/太一_写字食物_泡泡糖.anim";
            public const string _tai_yi__xie_zi_shi_wu__pao_pao_tang_dj_anim = "t01.seg/animation/太一_写字食物_泡泡糖_dj.anim";
            /// <summary>
            /// The 3-3 in this file name becomes 3_3 in the identifier, because C# identifiers
            /// cannot contain hyphens.
            /// </summary>
            public const string _tai_yi__ju_qing__hui_fu_mo_fa_3_3_anim = "t01.seg/animation/太一_剧情_恢复魔法_3-3.anim";
            public const string _tai_yi__ju_qing__shi_mo_fa_anim = "t01.seg/animation/太一_剧情_施魔法.anim";
            public const string _tai_yi__jia_yuan__zuo_zhe_dai_ji_anim = "t01.seg/animation/太一_家园_坐着待机.anim";
            public const string _tai_yi__jia_yuan__da_zhao_hu_anim = "t01.seg/animation/太一_家园_打招呼.anim";
            /// <summary>
            /// The number after kai_li_wu is part of the file name. The groups are 1, 7 and 8, with
            /// three, seven and one clips respectively, so the numbers do not run in sequence.
            /// </summary>
            public const string _tai_yi__kai_li_wu1__dai_ji_anim = "t01.seg/animation/太一_开礼物1_待机.anim";
            public const string _tai_yi__kai_li_wu1__shuo_hua_anim = "t01.seg/animation/太一_开礼物1_说话.anim";
            public const string _tai_yi__kai_li_wu1__ti_ka_anim = "t01.seg/animation/太一_开礼物1_踢卡.anim";
            public const string _tai_yi__kai_li_wu7__kai_xin_anim = "t01.seg/animation/太一_开礼物7_开心.anim";
            public const string _tai_yi__kai_li_wu7__dai_ji_anim = "t01.seg/animation/太一_开礼物7_待机.anim";
            public const string _tai_yi__kai_li_wu7__na_xuan_ze_kuang_anim = "t01.seg/animation/太一_开礼物7_拿选择框.anim";
            public const string _tai_yi__kai_li_wu7__na_xuan_ze_kuang_dj_anim = "t01.seg/animation/太一_开礼物7_拿选择框_dj.anim";
            public const string _tai_yi__kai_li_wu7__na_xuan_ze_kuang_dai_ji_anim = "t01.seg/animation/太一_开礼物7_拿选择框待机.anim";
            public const string _tai_yi__kai_li_wu7__na_xuan_ze_kuang_dai_ji_dj_anim = "t01.seg/animation/太一_开礼物7_拿选择框待机_dj.anim";
            public const string _tai_yi__kai_li_wu7__fei_xing_anim = "t01.seg/animation/太一_开礼物7_飞行.anim";
            public const string _tai_yi__kai_li_wu8__tiao_anim = "t01.seg/animation/太一_开礼物8_跳.anim";
            /// <summary>
            /// This clip has no group segment, but many others also end in dai_ji. A suffix match
            /// on dai_ji_anim finds nine constants, so select this one by its full name.
            /// </summary>
            public const string _tai_yi__dai_ji_anim = "t01.seg/animation/太一_待机.anim";
            public const string _tai_yi__hui_fu_jing_ling__dai_ji_anim = "t01.seg/animation/太一_恢复精灵_待机.anim";
            public const string _tai_yi__hui_fu_jing_ling__tui_shou_anim = "t01.seg/animation/太一_恢复精灵_推手.anim";
            public const string _tai_yi__hui_fu_jing_ling__shuo_hua_anim = "t01.seg/animation/太一_恢复精灵_说话.anim";
            /// <summary>
            /// Identifier underscores do not follow the path one-to-one. This name has a single
            /// underscore before buff, while the other zhan_dou clips use a double one before their
            /// action, so rely on the string value, not the identifier spelling.
            /// </summary>
            public const string _tai_yi__zhan_dou_buff_anim = "t01.seg/animation/太一_战斗_buff.anim";
            public const string _tai_yi__zhan_dou__da_zhao_quan_ping_gong_ji_anim = "t01.seg/animation/太一_战斗_大招全屏攻击.anim";
            /// <summary>
            /// The zhan_dou group runs from all index 38 to 45, eight clips in all.
            /// </summary>
            public const string _tai_yi__zhan_dou__dai_ji_anim = "t01.seg/animation/太一_战斗_待机.anim";
            public const string _tai_yi__zhan_dou__si_wang_xun_huan_anim = "t01.seg/animation/太一_战斗_死亡循环.anim";
            public const string _tai_yi__zhan_dou__bei_gong_ji_anim = "t01.seg/animation/太一_战斗_被攻击.anim";
            public const string _tai_yi__zhan_dou__pao_bu_anim = "t01.seg/animation/太一_战斗_跑步.anim";
            public const string _tai_yi__zhan_dou__jin_ru_si_wang_anim = "t01.seg/animation/太一_战斗_进入死亡.anim";
            public const string _tai_yi__zhan_dou__yuan_cheng_gong_ji_anim = "t01.seg/animation/太一_战斗_远程攻击.anim";
            public const string _tai_yi__xin_di_tu_jie_suoloading__fei_xing_anim = "t01.seg/animation/太一_新地图解锁loading_飞行.anim";
            public const string _tai_yi__bi_yue_wu_hu_dong__fei_xing_anim = "t01.seg/animation/太一_毕月乌互动_飞行.anim";
            /// <summary>
            /// The jing_ling_zhi_jia group is four clips, two bases each followed by its _dj
            /// sibling, at indices 48 to 51.
            /// </summary>
            public const string _tai_yi__jing_ling_zhi_jia__la_qi_qiu_anim = "t01.seg/animation/太一_精灵之家_拉气球.anim";
            public const string _tai_yi__jing_ling_zhi_jia__la_qi_qiu_dj_anim = "t01.seg/animation/太一_精灵之家_拉气球_dj.anim";
            public const string _tai_yi__jing_ling_zhi_jia__wan_qiu_anim = "t01.seg/animation/太一_精灵之家_玩球.anim";
            public const string _tai_yi__jing_ling_zhi_jia__wan_qiu_dj_anim = "t01.seg/animation/太一_精灵之家_玩球_dj.anim";
            public const string _tai_yi__jing_ling_dao__xia_yu_shi_fa_anim = "t01.seg/animation/太一_精灵岛_下雨施法.anim";
            public const string _tai_yi__jing_ling_dao__tai_yang_shi_fa_anim = "t01.seg/animation/太一_精灵岛_太阳施法.anim";
            public const string _tai_yi__jing_ling_xun_lian_2_tiao_qi_anim = "t01.seg/animation/太一_精灵训练_2跳起.anim";
            /// <summary>
            /// This clip ends in dai_ji_anim too and is one of the nine suffix matches noted above.
            /// </summary>
            public const string _tai_yi__yi_chu__jing_zhi_dai_ji_anim = "t01.seg/animation/太一_衣橱_静止待机.anim";
            /// <summary>
            /// The xun_lian group covers twelve clips, at indices 55 to 66.
            /// </summary>
            public const string _tai_yi__xun_lian__ji_yun_anim = "t01.seg/animation/太一_训练_击晕.anim";
            public const string _tai_yi__xun_lian__chi_dong_xi_anim = "t01.seg/animation/太一_训练_吃东西.anim";
            public const string _tai_yi__xun_lian__pen_dong_xi_anim = "t01.seg/animation/太一_训练_喷东西.anim";
            /// <summary>
            /// In the xun_lian group only wan_qiu has a _dj sibling, at index 60, directly after
            /// its base at 59.
            /// </summary>
            public const string _tai_yi__xun_lian__wan_qiu_anim = "t01.seg/animation/太一_训练_玩球.anim";
            public const string _tai_yi__xun_lian__wan_qiu_dj_anim = "t01.seg/animation/太一_训练_玩球_dj.anim";
            public const string _tai_yi__xun_lian__tiao_wu1_anim = "t01.seg/animation/太一_训练_跳舞1.anim";
            public const string _tai_yi__xun_lian__tiao_wu2_anim = "t01.seg/animation/太一_训练_跳舞2.anim";
            /// <summary>
            /// The three tiao_yue clips carry 1, 2 and 3 in their file names and are declared in
            /// that order, at all indices 63, 64 and 65.
            /// </summary>
            public const string _tai_yi__xun_lian__tiao_yue_1_yu_bei_anim = "t01.seg/animation/太一_训练_跳跃_1预备.anim";
            public const string _tai_yi__xun_lian__tiao_yue_2_guo_du_anim = "t01.seg/animation/太一_训练_跳跃_2过度.anim";
            public const string _tai_yi__xun_lian__tiao_yue_3_jiang_luo_anim = "t01.seg/animation/太一_训练_跳跃_3降落.anim";
            public const string _tai_yi__xun_lian__mo_fa_anim = "t01.seg/animation/太一_训练_魔法.anim";
            /// <summary>
            /// The tong_yong group closes the list: six clips at indices 67 to 72.
            /// </summary>
            public const string _tai_yi__tong_yong__kai_xin_fan_kui1_anim = "t01.seg/animation/太一_通用_开心反馈1.anim";
            public const string _tai_yi__tong_yong__kai_xin_fan_kui2_anim = "t01.seg/animation/太一_通用_开心反馈2.anim";
            public const string _tai_yi__tong_yong__dai_ji_anim = "t01.seg/animation/太一_通用_待机.anim";
            public const string _tai_yi__tong_yong__ju_sang_anim = "t01.seg/animation/太一_通用_沮丧.anim";
            public const string _tai_yi__tong_yong__shuo_hua_anim = "t01.seg/animation/太一_通用_说话.anim";
            public const string _tai_yi__tong_yong__zou_lu_anim = "t01.seg/animation/太一_通用_走路.anim";
            /// <summary>
            /// Has 73 entries, one for each constant above, in the same order, so index i is the
            /// constant declared (i+1)th. A clip declared but not added here can only be reached
            /// through its constant. Removing a constant while its entry is still here does not
            /// compile, because the array names each constant.
            /// </summary>
            public static readonly string[] all = new string[] {
                t01_seg.animation._tai_yi__hu_dong__bing_bao_za_anim,
                t01_seg.animation._tai_yi__hu_dong__jia_su_anim,
                t01_seg.animation._tai_yi__hu_dong__chi_dong_xi_anim,
                t01_seg.animation._tai_yi__hu_dong__zheng_tuo_sheng_zi_anim,
                t01_seg.animation._tai_yi__hu_dong__zheng_tuo_sheng_zi_dj_anim,
                t01_seg.animation._tai_yi__hu_dong__pao_bu_anim,
                t01_seg.animation._tai_yi__hu_dong__pao_bu_yao_tou_anim,
                t01_seg.animation._tai_yi__xie_zi__ti_qiu_anim,
                t01_seg.animation._tai_yi__xie_zi__ti_qiu_dj_anim,
                t01_seg.animation._tai_yi__xie_zi_li_wu__chui_shao_zi_anim,
                t01_seg.animation._tai_yi__xie_zi_li_wu__chui_shao_zi_dj_anim,
                t01_seg.animation._tai_yi__xie_zi_li_wu__xiao_qi_che_anim,
                t01_seg.animation._tai_yi__xie_zi_li_wu__xiao_qi_che_dj_anim,
                t01_seg.animation._tai_yi__xie_zi_li_wu__ying_huo_chong_anim,
                t01_seg.animation._tai_yi__xie_zi_li_wu__pang_xie_anim,
                t01_seg.animation._tai_yi__xie_zi_li_wu__pang_xie_dj_anim,
                t01_seg.animation._tai_yi__xie_zi_diao_yu__shuai_tou_anim,
                t01_seg.animation._tai_yi__xie_zi_shi_wu__pao_pao_tang_anim,
                t01_seg.animation._tai_yi__xie_zi_shi_wu__pao_pao_tang_dj_anim,
                t01_seg.animation._tai_yi__ju_qing__hui_fu_mo_fa_3_3_anim,
                t01_seg.animation._tai_yi__ju_qing__shi_mo_fa_anim,
                t01_seg.animation._tai_yi__jia_yuan__zuo_zhe_dai_ji_anim,
                t01_seg.animation._tai_yi__jia_yuan__da_zhao_hu_anim,
                t01_seg.animation._tai_yi__kai_li_wu1__dai_ji_anim,
                t01_seg.animation._tai_yi__kai_li_wu1__shuo_hua_anim,
                t01_seg.animation._tai_yi__kai_li_wu1__ti_ka_anim,
                t01_seg.animation._tai_yi__kai_li_wu7__kai_xin_anim,
                t01_seg.animation._tai_yi__kai_li_wu7__dai_ji_anim,
                t01_seg.animation._tai_yi__kai_li_wu7__na_xuan_ze_kuang_anim,
                t01_seg.animation._tai_yi__kai_li_wu7__na_xuan_ze_kuang_dj_anim,
                t01_seg.animation._tai_yi__kai_li_wu7__na_xuan_ze_kuang_dai_ji_anim,
                t01_seg.animation._tai_yi__kai_li_wu7__na_xuan_ze_kuang_dai_ji_dj_anim,
                t01_seg.animation._tai_yi__kai_li_wu7__fei_xing_anim,
                t01_seg.animation._tai_yi__kai_li_wu8__tiao_anim,
                t01_seg.animation._tai_yi__dai_ji_anim,
                t01_seg.animation._tai_yi__hui_fu_jing_ling__dai_ji_anim,
                t01_seg.animation._tai_yi__hui_fu_jing_ling__tui_shou_anim,
                t01_seg.animation._tai_yi__hui_fu_jing_ling__shuo_hua_anim,
                t01_seg.animation._tai_yi__zhan_dou_buff_anim,
                t01_seg.animation._tai_yi__zhan_dou__da_zhao_quan_ping_gong_ji_anim,
                t01_seg.animation._tai_yi__zhan_dou__dai_ji_anim,
                t01_seg.animation._tai_yi__zhan_dou__si_wang_xun_huan_anim,
                t01_seg.animation._tai_yi__zhan_dou__bei_gong_ji_anim,
                t01_seg.animation._tai_yi__zhan_dou__pao_bu_anim,
                t01_seg.animation._tai_yi__zhan_dou__jin_ru_si_wang_anim,
                t01_seg.animation._tai_yi__zhan_dou__yuan_cheng_gong_ji_anim,
                t01_seg.animation._tai_yi__xin_di_tu_jie_suoloading__fei_xing_anim,
                t01_seg.animation._tai_yi__bi_yue_wu_hu_dong__fei_xing_anim,
                t01_seg.animation._tai_yi__jing_ling_zhi_jia__la_qi_qiu_anim,
                t01_seg.animation._tai_yi__jing_ling_zhi_jia__la_qi_qiu_dj_anim,
                t01_seg.animation._tai_yi__jing_ling_zhi_jia__wan_qiu_anim,
                t01_seg.animation._tai_yi__jing_ling_zhi_jia__wan_qiu_dj_anim,
                t01_seg.animation._tai_yi__jing_ling_dao__xia_yu_shi_fa_anim,
                t01_seg.animation._tai_yi__jing_ling_dao__tai_yang_shi_fa_anim,
                t01_seg.animation._tai_yi__jing_ling_xun_lian_2_tiao_qi_anim,
                t01_seg.animation._tai_yi__yi_chu__jing_zhi_dai_ji_anim,
                t01_seg.animation._tai_yi__xun_lian__ji_yun_anim,
                t01_seg.animation._tai_yi__xun_lian__chi_dong_xi_anim,
                t01_seg.animation._tai_yi__xun_lian__pen_dong_xi_anim,
                t01_seg.animation._tai_yi__xun_lian__wan_qiu_anim,
                t01_seg.animation._tai_yi__xun_lian__wan_qiu_dj_anim,
                t01_seg.animation._tai_yi__xun_lian__tiao_wu1_anim,
                t01_seg.animation._tai_yi__xun_lian__tiao_wu2_anim,
                t01_seg.animation._tai_yi__xun_lian__tiao_yue_1_yu_bei_anim,
                t01_seg.animation._tai_yi__xun_lian__tiao_yue_2_guo_du_anim,
                t01_seg.animation._tai_yi__xun_lian__tiao_yue_3_jiang_luo_anim,
                t01_seg.animation._tai_yi__xun_lian__mo_fa_anim,
                t01_seg.animation._tai_yi__tong_yong__kai_xin_fan_kui1_anim,
                t01_seg.animation._tai_yi__tong_yong__kai_xin_fan_kui2_anim,
                t01_seg.animation._tai_yi__tong_yong__dai_ji_anim,
                t01_seg.animation._tai_yi__tong_yong__ju_sang_anim,
                t01_seg.animation._tai_yi__tong_yong__shuo_hua_anim,
                t01_seg.animation._tai_yi__tong_yong__zou_lu_anim,
            };
        }
        /// <summary>
        /// Three controllers. splicecard_dida shares the dida stem with
        /// settlement_seg.animator.dida_controller, but it is a separate path in a different
        /// segment folder. The two non-ASCII names share the jie_suan group.
        /// </summary>
        public static class animator {
            /// <summary>
            /// Index 0 of all; the two jie_suan controllers follow at 1 and 2.
            /// </summary>
            public const string splicecard_dida_controller = "t01.seg/animator/splicecard_dida.controller";
            public const string _jie_suan_kai_xin_controller = "t01.seg/animator/结算开心.controller";
            public const string _jie_suan_ju_sang_controller = "t01.seg/animator/结算沮丧.controller";
            public static readonly string[] all = new string[] {
                t01_seg.animator.splicecard_dida_controller,
                t01_seg.animator._jie_suan_kai_xin_controller,
                t01_seg.animator._jie_suan_ju_sang_controller,
            };
        }
        /// <summary>
        /// The hyphen in s00-idlepos.fbx becomes an underscore, so the two model identifiers differ
        /// only by the 2 before the _fbx suffix.
        /// </summary>
        public static class models {
            public const string s00_idlepos_fbx = "t01.seg/models/s00-idlepos.fbx";
            public const string s00_idlepos2_fbx = "t01.seg/models/s00-idlepos2.fbx";
            public static readonly string[] all = new string[] {
                t01_seg.models.s00_idlepos_fbx,
                t01_seg.models.s00_idlepos2_fbx,
            };
        }
        /// <summary>
        /// s00 and s00_low are separate prefab files. all lists s00 first, at index 0.
        /// </summary>
        public static class prefab {
            public const string s00_prefab = "t01.seg/prefab/s00.prefab";
            public const string s00_low_prefab = "t01.seg/prefab/s00_low.prefab";
            public static readonly string[] all = new string[] {
                t01_seg.prefab.s00_prefab,
                t01_seg.prefab.s00_low_prefab,
            };
        }
        /// <summary>
        /// This audio class declares no path directly, so unlike settlement_seg.audio it has no all
        /// array. Clips are reached only through sound and voice.
        /// </summary>
        public static class audio {
            public static class sound {
                /// <summary>
                /// Some sound identifiers repeat the tail of an animation identifier:
                /// _xun_lian__mo_fa_ogg matches _tai_yi__xun_lian__mo_fa_anim. The classes record
                /// no link between them beyond that shared wording.
                /// </summary>
                public const string _jia_yuan__da_zhao_hu_ogg = "t01.seg/audio/sound/家园_打招呼.ogg";
                public const string _jing_ling_zhi_jia__wan_qiu_ogg = "t01.seg/audio/sound/精灵之家_玩球.ogg";
                public const string _xun_lian__ji_yun_ogg = "t01.seg/audio/sound/训练_击晕.ogg";
                public const string _xun_lian__chi_dong_xi_ogg = "t01.seg/audio/sound/训练_吃东西.ogg";
                public const string _xun_lian__pen_dong_xi_ogg = "t01.seg/audio/sound/训练_喷东西.ogg";
                public const string _xun_lian__wan_qiu_ogg = "t01.seg/audio/sound/训练_玩球.ogg";
                /// <summary>
                /// A sound exists for tiao_wu1 but none for tiao_wu2, so only some animations have
                /// a same-named sound.
                /// </summary>
                public const string _xun_lian__tiao_wu1_ogg = "t01.seg/audio/sound/训练_跳舞1.ogg";
                public const string _xun_lian__mo_fa_ogg = "t01.seg/audio/sound/训练_魔法.ogg";
                public const string _tong_yong__kai_xin_fan_kui2_ogg = "t01.seg/audio/sound/通用_开心反馈2.ogg";
                public const string _tong_yong__ju_sang_ogg = "t01.seg/audio/sound/通用_沮丧.ogg";
                /// <summary>
                /// Ten entries in declaration order, from _jia_yuan__da_zhao_hu_ogg at index 0 to
                /// _tong_yong__ju_sang_ogg at index 9.
                /// </summary>
                public static readonly string[] all = new string[] {
                    t01_seg.audio.sound._jia_yuan__da_zhao_hu_ogg,
                    t01_seg.audio.sound._jing_ling_zhi_jia__wan_qiu_ogg,
                    t01_seg.audio.sound._xun_lian__ji_yun_ogg,
                    t01_seg.audio.sound._xun_lian__chi_dong_xi_ogg,
                    t01_seg.audio.sound._xun_lian__pen_dong_xi_ogg,
                    t01_seg.audio.sound._xun_lian__wan_qiu_ogg,
                    t01_seg.audio.sound._xun_lian__tiao_wu1_ogg,
                    t01_seg.audio.sound._xun_lian__mo_fa_ogg,
                    t01_seg.audio.sound._tong_yong__kai_xin_fan_kui2_ogg,
                    t01_seg.audio.sound._tong_yong__ju_sang_ogg,
                };
            }
            /// <summary>
            /// Two voice clips. The second identifier starts with an underscore because its file
            /// name is not ASCII.
            /// </summary>
            public static class voice {
                public const string s00__miao_shu_ogg = "t01.seg/audio/voice/s00_描述.ogg";
                public const string _tai_yi_ogg = "t01.seg/audio/voice/太一.ogg";
                /// <summary>
                /// all has two entries: index 0 is s00__miao_shu_ogg and index 1 is _tai_yi_ogg.
                /// </summary>
                public static readonly string[] all = new string[] {
                    t01_seg.audio.voice.s00__miao_shu_ogg,
                    t01_seg.audio.voice._tai_yi_ogg,
                };
            }
        }
        /// <summary>
        /// materials, textures and ui each hold a single path and no all array. Code that walks
        /// every all array of t01_seg skips these three files.
        /// </summary>
        public static class materials {
            public const string s00_youqi_mat = "t01.seg/materials/s00-youqi.mat";
        }
        /// <summary>
        /// The eyemask texture shares the s00 stem with the model, prefab and ui paths in this
        /// class.
        /// </summary>
        public static class textures {
            public const string s00_eyemask_png = "t01.seg/textures/s00-eyemask.png";
        }
        /// <summary>
        /// Here the image sits directly under ui, not in a nested subfolder class as in
        /// settlement_seg.ui.
        /// </summary>
        public static class ui {
            public const string s00_png = "t01.seg/ui/s00.png";
        }
    }
}
