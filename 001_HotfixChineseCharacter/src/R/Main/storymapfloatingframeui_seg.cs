/*
 * Lists the image files of one UI segment as path constants, with no scene entry. Every path lies
 * under ui/, split into a two-file boss folder and a 95-file folder whose name is Chinese. Each
 * nested static class mirrors one folder, and each const holds the path from the segment folder
 * down to the file. Each group's all array repeats its constants in declaration order for code
 * that loads or checks a whole folder. The strings are const and are compiled into the code that
 * uses them, so editing a path means rebuilding that code.
 */
namespace Hotfix.ChineseCharacter.R.Main
{
    /// <summary>
    /// 本类为翻译 源表名: StoryMapFloatingFrameUI.seg
    /// </summary>    
    public static class storymapfloatingframeui_seg
    {
        /// <summary>
        /// Holds no constants of its own. It only groups the two image folders, so access reads
        /// ui.bossfullpic or ui._jing_ling_quan_shen_zhao, the same chain as in the path.
        /// </summary>
        public static class ui
        {
            /// <summary>
            /// Two full images. Their paths are not in the other folder's all array, so iterating
            /// one group never yields the other's files.
            /// </summary>
            public static class bossfullpic
            {
                /// <summary>
                /// The field name drops the folders and turns the dot before png into an
                /// underscore, so boss_ben.png becomes boss_ben_png.
                /// </summary>
                public const string boss_ben_png = "storymapfloatingframeui.seg/ui/bossfullpic/boss_ben.png";
                public const string boss_dai_png = "storymapfloatingframeui.seg/ui/bossfullpic/boss_dai.png";
                /// <summary>
                /// Index 0 is boss_ben_png and index 1 is boss_dai_png. The array keeps the order
                /// written in its literal, so reordering the declarations above leaves it
                /// unchanged.
                /// </summary>
                public static readonly string[] all = new string[] {boss_ben_png,boss_dai_png};
            }

            /// <summary>
            /// Every path string keeps the folder name in Chinese, while the class name spells it
            /// in Latin letters with a leading underscore. Only the string decides which file is
            /// meant. Renaming the class leaves the paths alone, but renaming the folder means
            /// changing all 95 strings.
            /// </summary>
            public static class _jing_ling_quan_shen_zhao
            {
                /// <summary>
                /// Field names follow one rule, with one exception further down: a leading
                /// underscore, one lowercase syllable per Chinese character joined by underscores,
                /// then _png for the extension. For example, 三角兽.png gives _san_jiao_shou_png. The
                /// path itself keeps the original characters.
                /// </summary>
                public const string _san_jiao_shou_png = "storymapfloatingframeui.seg/ui/精灵全身照/三角兽.png";
                /// <summary>
                /// The order is not alphabetical by the Latin field names, since _san_jiao_shou_png
                /// comes before _chou_niu_png, so those names do not show where an entry sits in
                /// all.
                /// </summary>
                public const string _chou_niu_png = "storymapfloatingframeui.seg/ui/精灵全身照/丑牛.png";
                public const string _jiu_wei_hu_png = "storymapfloatingframeui.seg/ui/精灵全身照/九尾狐.png";
                public const string _jing_mu_an_png = "storymapfloatingframeui.seg/ui/精灵全身照/井木犴.png";
                public const string _kang_jin_long_png = "storymapfloatingframeui.seg/ui/精灵全身照/亢金龙.png";
                public const string _hai_zhu_png = "storymapfloatingframeui.seg/ui/精灵全身照/亥猪.png";
                public const string _liu_e_mi_hou_png = "storymapfloatingframeui.seg/ui/精灵全身照/六耳猕猴.png";
                public const string _gong_gong_png = "storymapfloatingframeui.seg/ui/精灵全身照/共工.png";
                public const string _dong_zhi_png = "storymapfloatingframeui.seg/ui/精灵全身照/冬至.png";
                public const string _wu_ma_png = "storymapfloatingframeui.seg/ui/精灵全身照/午马.png";
                public const string _na_hai_hu_die_png = "storymapfloatingframeui.seg/ui/精灵全身照/南海蝴蝶.png";
                public const string _mao_tu_png = "storymapfloatingframeui.seg/ui/精灵全身照/卯兔.png";
                public const string _wei_yue_yan_png = "storymapfloatingframeui.seg/ui/精灵全身照/危月燕.png";
                public const string _can_shui_yuan_png = "storymapfloatingframeui.seg/ui/精灵全身照/参水猿.png";
                public const string _qiu_niu_png = "storymapfloatingframeui.seg/ui/精灵全身照/囚牛.png";
                /// <summary>
                /// Here one character stays as it is inside the identifier. C# accepts this because
                /// identifiers may contain Unicode letters, and any code that refers to this field
                /// must spell it the same way.
                /// </summary>
                public const string _bi_shui_貐_png = "storymapfloatingframeui.seg/ui/精灵全身照/壁水貐.png";
                public const string _chu_shu_png = "storymapfloatingframeui.seg/ui/精灵全身照/处暑.png";
                public const string _xia_zhi_png = "storymapfloatingframeui.seg/ui/精灵全身照/夏至.png";
                public const string _kui_niu_png = "storymapfloatingframeui.seg/ui/精灵全身照/夔牛.png";
                public const string _da_han_png = "storymapfloatingframeui.seg/ui/精灵全身照/大寒.png";
                public const string _da_shu_png = "storymapfloatingframeui.seg/ui/精灵全身照/大暑.png";
                public const string _da_xue_png = "storymapfloatingframeui.seg/ui/精灵全身照/大雪.png";
                public const string _da_peng_niao_png = "storymapfloatingframeui.seg/ui/精灵全身照/大鹏鸟.png";
                public const string _tian_gou_png = "storymapfloatingframeui.seg/ui/精灵全身照/天狗.png";
                public const string _tian_ma_png = "storymapfloatingframeui.seg/ui/精灵全身照/天马.png";
                public const string _tai_yi_png = "storymapfloatingframeui.seg/ui/精灵全身照/太一.png";
                public const string _kui_mu_lang_png = "storymapfloatingframeui.seg/ui/精灵全身照/奎木狼.png";
                public const string _zi_shu_png = "storymapfloatingframeui.seg/ui/精灵全身照/子鼠.png";
                public const string _yin_hu_png = "storymapfloatingframeui.seg/ui/精灵全身照/寅虎.png";
                public const string _han_lu_png = "storymapfloatingframeui.seg/ui/精灵全身照/寒露.png";
                public const string _xiao_han_png = "storymapfloatingframeui.seg/ui/精灵全身照/小寒.png";
                public const string _xiao_shu_png = "storymapfloatingframeui.seg/ui/精灵全身照/小暑.png";
                public const string _xiao_man_png = "storymapfloatingframeui.seg/ui/精灵全身照/小满.png";
                public const string _xiao_xue_png = "storymapfloatingframeui.seg/ui/精灵全身照/小雪.png";
                public const string _wei_huo_hu_png = "storymapfloatingframeui.seg/ui/精灵全身照/尾火虎.png";
                public const string _si_she_png = "storymapfloatingframeui.seg/ui/精灵全身照/巳蛇.png";
                public const string _ba_she_png = "storymapfloatingframeui.seg/ui/精灵全身照/巴蛇.png";
                /// <summary>
                /// A one-character file name gives a one-syllable field, _nian_png; _ao_png further
                /// down is formed the same way.
                /// </summary>
                public const string _nian_png = "storymapfloatingframeui.seg/ui/精灵全身照/年.png";
                public const string _ying_long_png = "storymapfloatingframeui.seg/ui/精灵全身照/应龙.png";
                public const string _zhang_yue_lu_png = "storymapfloatingframeui.seg/ui/精灵全身照/张月鹿.png";
                public const string _xin_yue_hu_png = "storymapfloatingframeui.seg/ui/精灵全身照/心月狐.png";
                public const string _jing_zhe_png = "storymapfloatingframeui.seg/ui/精灵全身照/惊蛰.png";
                public const string _xu_gou_png = "storymapfloatingframeui.seg/ui/精灵全身照/戌狗.png";
                public const string _fang_ri_tu_png = "storymapfloatingframeui.seg/ui/精灵全身照/房日兔.png";
                public const string _shu_si_png = "storymapfloatingframeui.seg/ui/精灵全身照/数斯.png";
                public const string _dou_mu_xie_png = "storymapfloatingframeui.seg/ui/精灵全身照/斗木獬.png";
                public const string _xing_ri_ma_png = "storymapfloatingframeui.seg/ui/精灵全身照/星日马.png";
                public const string _chun_fen_png = "storymapfloatingframeui.seg/ui/精灵全身照/春分.png";
                public const string _wei_yang_png = "storymapfloatingframeui.seg/ui/精灵全身照/未羊.png";
                public const string _zhu_que_png = "storymapfloatingframeui.seg/ui/精灵全身照/朱雀.png";
                public const string _jiao_tu_png = "storymapfloatingframeui.seg/ui/精灵全身照/椒图.png";
                public const string _bi_fang_png = "storymapfloatingframeui.seg/ui/精灵全身照/毕方.png";
                public const string _bi_yue_wu_png = "storymapfloatingframeui.seg/ui/精灵全身照/毕月乌.png";
                public const string _di_tu_he_png = "storymapfloatingframeui.seg/ui/精灵全身照/氐土貉.png";
                public const string _quan_ke_png = "storymapfloatingframeui.seg/ui/精灵全身照/泉客.png";
                public const string _hun_dun_png = "storymapfloatingframeui.seg/ui/精灵全身照/混沌.png";
                public const string _qing_ming_png = "storymapfloatingframeui.seg/ui/精灵全身照/清明.png";
                public const string _huo_shen_png = "storymapfloatingframeui.seg/ui/精灵全身照/火神.png";
                /// <summary>
                /// Different characters can share a syllable, as _da_shu_png and _huo_shu_png both
                /// contain shu. Two constants in one class cannot share a name, so a new file whose
                /// spelling matches an existing field would not compile under that name.
                /// </summary>
                public const string _huo_shu_png = "storymapfloatingframeui.seg/ui/精灵全身照/火鼠.png";
                public const string _li_li_png = "storymapfloatingframeui.seg/ui/精灵全身照/狸力.png";
                public const string _meng_bao_png = "storymapfloatingframeui.seg/ui/精灵全身照/猛豹.png";
                public const string _xuan_wu_png = "storymapfloatingframeui.seg/ui/精灵全身照/玄武.png";
                public const string _xuan_feng_png = "storymapfloatingframeui.seg/ui/精灵全身照/玄蜂.png";
                public const string _shen_hou_png = "storymapfloatingframeui.seg/ui/精灵全身照/申猴.png";
                public const string _bai_ze_png = "storymapfloatingframeui.seg/ui/精灵全身照/白泽.png";
                public const string _bai_hu_png = "storymapfloatingframeui.seg/ui/精灵全身照/白虎.png";
                public const string _bai_lu_png = "storymapfloatingframeui.seg/ui/精灵全身照/白露.png";
                public const string _lei_shou_png = "storymapfloatingframeui.seg/ui/精灵全身照/磊兽.png";
                public const string _qiu_fen_png = "storymapfloatingframeui.seg/ui/精灵全身照/秋分.png";
                public const string _li_dong_png = "storymapfloatingframeui.seg/ui/精灵全身照/立冬.png";
                public const string _li_xia_png = "storymapfloatingframeui.seg/ui/精灵全身照/立夏.png";
                public const string _li_chun_png = "storymapfloatingframeui.seg/ui/精灵全身照/立春.png";
                public const string _li_qiu_png = "storymapfloatingframeui.seg/ui/精灵全身照/立秋.png";
                public const string _ji_shui_bao_png = "storymapfloatingframeui.seg/ui/精灵全身照/箕水豹.png";
                public const string _yi_huo_she_png = "storymapfloatingframeui.seg/ui/精灵全身照/翼火蛇.png";
                public const string _fei_fei_png = "storymapfloatingframeui.seg/ui/精灵全身照/腓腓.png";
                public const string _teng_she_png = "storymapfloatingframeui.seg/ui/精灵全身照/腾蛇.png";
                public const string _mang_zhong_png = "storymapfloatingframeui.seg/ui/精灵全身照/芒种.png";
                public const string _ying_zhao_png = "storymapfloatingframeui.seg/ui/精灵全身照/英招.png";
                public const string _jiao_mu_jiao_png = "storymapfloatingframeui.seg/ui/精灵全身照/角木蛟.png";
                public const string _gu_yu_png = "storymapfloatingframeui.seg/ui/精灵全身照/谷雨.png";
                public const string _chi_yan_shou_png = "storymapfloatingframeui.seg/ui/精灵全身照/赤焰兽.png";
                public const string _chen_long_png = "storymapfloatingframeui.seg/ui/精灵全身照/辰龙.png";
                public const string _you_ji_png = "storymapfloatingframeui.seg/ui/精灵全身照/酉鸡.png";
                public const string _jin_wu_png = "storymapfloatingframeui.seg/ui/精灵全身照/金乌.png";
                public const string _jin_li_png = "storymapfloatingframeui.seg/ui/精灵全身照/锦鲤.png";
                public const string _yu_shui_png = "storymapfloatingframeui.seg/ui/精灵全身照/雨水.png";
                public const string _shuang_jiang_png = "storymapfloatingframeui.seg/ui/精灵全身照/霜降.png";
                public const string _qing_luan_png = "storymapfloatingframeui.seg/ui/精灵全身照/青鸾.png";
                public const string _qing_long_png = "storymapfloatingframeui.seg/ui/精灵全身照/青龙.png";
                public const string _fei_lian_png = "storymapfloatingframeui.seg/ui/精灵全身照/飞廉.png";
                public const string _kun_yu_png = "storymapfloatingframeui.seg/ui/精灵全身照/鲲鱼.png";
                public const string _ao_png = "storymapfloatingframeui.seg/ui/精灵全身照/鳌.png";
                public const string _lu_shu_png = "storymapfloatingframeui.seg/ui/精灵全身照/鹿蜀.png";
                /// <summary>
                /// The last declared constant, and also the last element of all, at index 94.
                /// </summary>
                public const string _qi_lin_png = "storymapfloatingframeui.seg/ui/精灵全身照/麒麟.png";
                /// <summary>
                /// Repeats all 95 constants in declaration order, so all[0] is _san_jiao_shou_png
                /// and all[94] is _qi_lin_png. readonly stops the field from being reassigned, but
                /// it does not stop its elements from being overwritten. A file added above must
                /// also be appended here, or loops over all will not see it.
                /// </summary>
                public static readonly string[] all = new string[] {_san_jiao_shou_png,_chou_niu_png,_jiu_wei_hu_png,_jing_mu_an_png,_kang_jin_long_png,_hai_zhu_png,_liu_e_mi_hou_png,_gong_gong_png,_dong_zhi_png,_wu_ma_png,_na_hai_hu_die_png,_mao_tu_png,_wei_yue_yan_png,_can_shui_yuan_png,_qiu_niu_png,_bi_shui_貐_png,_chu_shu_png,_xia_zhi_png,_kui_niu_png,_da_han_png,_da_shu_png,_da_xue_png,_da_peng_niao_png,_tian_gou_png,_tian_ma_png,_tai_yi_png,_kui_mu_lang_png,_zi_shu_png,_yin_hu_png,_han_lu_png,_xiao_han_png,_xiao_shu_png,_xiao_man_png,_xiao_xue_png,_wei_huo_hu_png,_si_she_png,_ba_she_png,_nian_png,_ying_long_png,_zhang_yue_lu_png,_xin_yue_hu_png,_jing_zhe_png,_xu_gou_png,_fang_ri_tu_png,_shu_si_png,_dou_mu_xie_png,_xing_ri_ma_png,_chun_fen_png,_wei_yang_png,_zhu_que_png,_jiao_tu_png,_bi_fang_png,_bi_yue_wu_png,_di_tu_he_png,_quan_ke_png,_hun_dun_png,_qing_ming_png,_huo_shen_png,_huo_shu_png,_li_li_png,_meng_bao_png,_xuan_wu_png,_xuan_feng_png,_shen_hou_png,_bai_ze_png,_bai_hu_png,_bai_lu_png,_lei_shou_png,_qiu_fen_png,_li_dong_png,_li_xia_png,_li_chun_png,_li_qiu_png,_ji_shui_bao_png,_yi_huo_she_png,_fei_fei_png,_teng_she_png,_mang_zhong_png,_ying_zhao_png,_jiao_mu_jiao_png,_gu_yu_png,_chi_yan_shou_png,_chen_long_png,_you_ji_png,_jin_wu_png,_jin_li_png,_yu_shui_png,_shuang_jiang_png,_qing_luan_png,_qing_long_png,_fei_lian_png,_kun_yu_png,_ao_png,_lu_shu_png,_qi_lin_png};
            }
        }
    }
}
