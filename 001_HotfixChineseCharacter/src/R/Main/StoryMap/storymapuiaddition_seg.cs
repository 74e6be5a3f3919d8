/*
 * Holds the relative paths of the asset files under the storymapuiaddition.seg root as string
 * constants, grouped into nested static classes that follow the folder layout: material, prefab,
 * audio/voice, ui and texture. Each constant holds the full path, file extension included, so a
 * renamed or moved file needs only its string changed here. Most leaf classes also expose a static
 * readonly all array that lists that class's own constants in declaration order, which lets code
 * walk one folder at a time. The arrays never reach into nested classes, and a few classes have
 * none. Nothing here needs calling in any order; there is no state beyond these arrays.
 */
namespace Hotfix.ChineseCharacter.R.Main.StoryMap
{
    /// <summary>
    /// Each path in this class starts with "storymapuiaddition.seg/", and each nested class adds
    /// one folder level to that prefix. For example, prefab.customerservice maps to
    /// "prefab/customerservice/". Where a folder name is not ASCII, the class name and the folder
    /// text differ, so search by the path string rather than the class name to find the entry for a
    /// given folder.
    /// </summary>
    public static class storymapuiaddition_seg
    {
        /// <summary>
        /// Lists the two .mat files that sit directly in the material folder.
        /// </summary>
        public static class material
        {
            /// <summary>
            /// Because this is a const and not a static readonly field, the C# compiler copies its
            /// value into every place that reads it. A caller compiled in another assembly keeps
            /// the old path until that assembly is rebuilt.
            /// </summary>
            public const string downloadmask_mat = "storymapuiaddition.seg/material/downloadmask.mat";
            public const string videomat_mat = "storymapuiaddition.seg/material/videomat.mat";
            /// <summary>
            /// Holds the two material paths in declaration order, so all[0] is downloadmask_mat and
            /// all[1] is videomat_mat. The readonly modifier fixes only the array reference. Any
            /// caller can still overwrite an element, and that change is seen by every other
            /// reader, so treat the array as read-only.
            /// </summary>
            public static readonly string[] all = new string[] { downloadmask_mat, videomat_mat };
        }
        /// <summary>
        /// The prefab folder holds its own items plus two subfolders, customerservice and
        /// surpervip. Their paths live in nested classes and are not part of this class's all
        /// array.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// The constant name is the file name with its '.' turned into '_'. It follows the
            /// lowercase spelling of the path, which is the value that actually matters.
            /// </summary>
            public const string reportreadingitem_prefab = "storymapuiaddition.seg/prefab/reportreadingitem.prefab";
            public const string reportworditem_prefab = "storymapuiaddition.seg/prefab/reportworditem.prefab";
            public const string testingworditem_prefab = "storymapuiaddition.seg/prefab/testingworditem.prefab";
            public const string ui_frm_customercenter_prefab = "storymapuiaddition.seg/prefab/ui_frm_customercenter.prefab";
            public const string ui_wnd_checkpointlocked_prefab = "storymapuiaddition.seg/prefab/ui_wnd_checkpointlocked.prefab";
            public const string ui_wnd_courseplan_prefab = "storymapuiaddition.seg/prefab/ui_wnd_courseplan.prefab";
            public const string ui_wnd_helpcontent_prefab = "storymapuiaddition.seg/prefab/ui_wnd_helpcontent.prefab";
            public const string ui_wnd_learnedlimit_prefab = "storymapuiaddition.seg/prefab/ui_wnd_learnedlimit.prefab";
            public const string ui_wnd_learningtesting_prefab = "storymapuiaddition.seg/prefab/ui_wnd_learningtesting.prefab";
            public const string ui_wnd_lessonreport_prefab = "storymapuiaddition.seg/prefab/ui_wnd_lessonreport.prefab";
            public const string ui_wnd_localcustom_prefab = "storymapuiaddition.seg/prefab/ui_wnd_localcustom.prefab";
            public const string ui_wnd_olddatapanel_prefab = "storymapuiaddition.seg/prefab/ui_wnd_olddatapanel.prefab";
            public const string ui_wnd_plancheck_prefab = "storymapuiaddition.seg/prefab/ui_wnd_plancheck.prefab";
            public const string ui_wnd_renewvip_prefab = "storymapuiaddition.seg/prefab/ui_wnd_renewvip.prefab";
            public const string ui_wnd_settingageview_prefab = "storymapuiaddition.seg/prefab/ui_wnd_settingageview.prefab";
            public const string ui_wnd_specialuserpush_prefab = "storymapuiaddition.seg/prefab/ui_wnd_specialuserpush.prefab";
            public const string ui_wnd_supervip_prefab = "storymapuiaddition.seg/prefab/ui_wnd_supervip.prefab";
            public const string ui_wnd_testingreport_prefab = "storymapuiaddition.seg/prefab/ui_wnd_testingreport.prefab";
            /// <summary>
            /// Lists the 18 prefabs declared directly above, in the same order. It leaves out
            /// customerservice and surpervip, so code that walks this array to preload or check
            /// prefabs never touches those four paths. A prefab added above is absent here until
            /// its name is also written into this list.
            /// </summary>
            public static readonly string[] all = new string[] { reportreadingitem_prefab, reportworditem_prefab, testingworditem_prefab, ui_frm_customercenter_prefab, ui_wnd_checkpointlocked_prefab, ui_wnd_courseplan_prefab, ui_wnd_helpcontent_prefab, ui_wnd_learnedlimit_prefab, ui_wnd_learningtesting_prefab, ui_wnd_lessonreport_prefab, ui_wnd_localcustom_prefab, ui_wnd_olddatapanel_prefab, ui_wnd_plancheck_prefab, ui_wnd_renewvip_prefab, ui_wnd_settingageview_prefab, ui_wnd_specialuserpush_prefab, ui_wnd_supervip_prefab, ui_wnd_testingreport_prefab };
            /// <summary>
            /// Three prefab paths in the prefab/customerservice subfolder, with their own all
            /// array.
            /// </summary>
            public static class customerservice
            {
                public const string autoserviceitem_prefab = "storymapuiaddition.seg/prefab/customerservice/autoserviceitem.prefab";
                public const string cscontentitem_prefab = "storymapuiaddition.seg/prefab/customerservice/cscontentitem.prefab";
                public const string csmenuitem_prefab = "storymapuiaddition.seg/prefab/customerservice/csmenuitem.prefab";
                /// <summary>
                /// Holds exactly the three customerservice paths, in the order declared: all[0]
                /// autoserviceitem, all[1] cscontentitem, all[2] csmenuitem.
                /// </summary>
                public static readonly string[] all = new string[] { autoserviceitem_prefab, cscontentitem_prefab, csmenuitem_prefab };
            }
            /// <summary>
            /// Holds a single constant and, unlike its siblings, no all array. Its one path can
            /// only be reached by name; it does not appear in prefab.all or in any other array in
            /// this file.
            /// </summary>
            public static class surpervip
            {
                /// <summary>
                /// The folder segment is spelled "surpervip", matching the class name above. Change
                /// both together if the folder is renamed.
                /// </summary>
                public const string locallong_prefab = "storymapuiaddition.seg/prefab/surpervip/locallong.prefab";
            }
        }
        /// <summary>
        /// Has no constants and no all array of its own; every audio path sits in the nested voice
        /// class.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Holds 89 .ogg paths. Their file stems and declaration order match the 89 .png paths
            /// in ui._ke_cheng_lei_bie_tu_biao, so a voice clip and an icon with the same stem can
            /// be paired by name or by position.
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// An identifier cannot be built from these file names directly, so each name
                /// starts with '_' and ends with the extension, here _ogg. The path string is what
                /// identifies the file.
                /// </summary>
                public const string _san_dian_shui_ogg = "storymapuiaddition.seg/audio/voice/三点水.ogg";
                public const string _shang_xia_jie_gou_ogg = "storymapuiaddition.seg/audio/voice/上下结构.ogg";
                public const string _liang_dian_shui_ogg = "storymapuiaddition.seg/audio/voice/两点水.ogg";
                public const string _wu_xing_ogg = "storymapuiaddition.seg/audio/voice/五行.ogg";
                public const string _ren_chen_ogg = "storymapuiaddition.seg/audio/voice/人称.ogg";
                public const string _quan_bao_wei_ogg = "storymapuiaddition.seg/audio/voice/全包围.ogg";
                public const string _guan_xi_ogg = "storymapuiaddition.seg/audio/voice/关系.ogg";
                public const string _jia_yi_jia_ogg = "storymapuiaddition.seg/audio/voice/加一加.ogg";
                public const string _dong_zuo_ogg = "storymapuiaddition.seg/audio/voice/动作.ogg";
                public const string _dong_wu_ogg = "storymapuiaddition.seg/audio/voice/动物.ogg";
                public const string _dong_ci_ogg = "storymapuiaddition.seg/audio/voice/动词.ogg";
                public const string _ban_bao_wei_ogg = "storymapuiaddition.seg/audio/voice/半包围.ogg";
                public const string _dan_yi_jie_gou_ogg = "storymapuiaddition.seg/audio/voice/单一结构.ogg";
                public const string _dan_ren_pang_ogg = "storymapuiaddition.seg/audio/voice/单人旁.ogg";
                public const string _chang_zi_tou_ogg = "storymapuiaddition.seg/audio/voice/厂字头.ogg";
                public const string _you_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/又字旁.ogg";
                public const string _shuang_ren_pang_ogg = "storymapuiaddition.seg/audio/voice/双人旁.ogg";
                public const string _fan_yi_ci_ogg = "storymapuiaddition.seg/audio/voice/反义词.ogg";
                public const string _fan_wen_pang_ogg = "storymapuiaddition.seg/audio/voice/反文旁.ogg";
                public const string _fan_quan_pang_ogg = "storymapuiaddition.seg/audio/voice/反犬旁.ogg";
                public const string _bian_bian_bian_ogg = "storymapuiaddition.seg/audio/voice/变变变.ogg";
                public const string _kou_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/口字旁.ogg";
                public const string _you_e_pang_ogg = "storymapuiaddition.seg/audio/voice/右耳旁.ogg";
                public const string _tong_yin_zi_ogg = "storymapuiaddition.seg/audio/voice/同音字.ogg";
                public const string _si_ji_ogg = "storymapuiaddition.seg/audio/voice/四季.ogg";
                public const string _si_dian_di_ogg = "storymapuiaddition.seg/audio/voice/四点底.ogg";
                public const string _di_qu_ogg = "storymapuiaddition.seg/audio/voice/地区.ogg";
                public const string _da_de_hao_peng_you_ogg = "storymapuiaddition.seg/audio/voice/大的好朋友.ogg";
                public const string _tian_wen_qi_xiang_ogg = "storymapuiaddition.seg/audio/voice/天文气象.ogg";
                public const string _nu_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/女字旁.ogg";
                public const string _xing_shi_ogg = "storymapuiaddition.seg/audio/voice/姓氏.ogg";
                public const string _zi_mi_ogg = "storymapuiaddition.seg/audio/voice/字谜.ogg";
                public const string _bao_gai_tou_ogg = "storymapuiaddition.seg/audio/voice/宝盖头.ogg";
                public const string _shi_zi_tou_ogg = "storymapuiaddition.seg/audio/voice/尸字头.ogg";
                public const string _gong_ju_ogg = "storymapuiaddition.seg/audio/voice/工具.ogg";
                public const string _zuo_you_jie_gou_ogg = "storymapuiaddition.seg/audio/voice/左右结构.ogg";
                public const string _zuo_e_pang_ogg = "storymapuiaddition.seg/audio/voice/左耳旁.ogg";
                public const string _guang_zi_tou_ogg = "storymapuiaddition.seg/audio/voice/广字头.ogg";
                public const string _xing_sheng_zi_ogg = "storymapuiaddition.seg/audio/voice/形声字.ogg";
                public const string _xing_jin_zi_ogg = "storymapuiaddition.seg/audio/voice/形近字.ogg";
                public const string _xin_zi_di_ogg = "storymapuiaddition.seg/audio/voice/心字底.ogg";
                public const string _hu_zi_tou_ogg = "storymapuiaddition.seg/audio/voice/户字头.ogg";
                public const string _ti_tu_pang_ogg = "storymapuiaddition.seg/audio/voice/提土旁.ogg";
                public const string _ti_shou_pang_ogg = "storymapuiaddition.seg/audio/voice/提手旁.ogg";
                public const string _shu_liang_ogg = "storymapuiaddition.seg/audio/voice/数量.ogg";
                public const string _wen_ju_ogg = "storymapuiaddition.seg/audio/voice/文具.ogg";
                public const string _fang_xiang_ogg = "storymapuiaddition.seg/audio/voice/方向.ogg";
                public const string _ri_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/日字旁.ogg";
                public const string _ri_de_hao_peng_you_ogg = "storymapuiaddition.seg/audio/voice/日的好朋友.ogg";
                public const string _yue_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/月字旁.ogg";
                /// <summary>
                /// Keep this entry and _mu_zi_pang_ogg_0x76EE further down separate. They share the
                /// same base name but point to two different .ogg files.
                /// </summary>
                public const string _mu_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/木字旁.ogg";
                public const string _mu_de_hao_peng_you_ogg = "storymapuiaddition.seg/audio/voice/木的好朋友.ogg";
                public const string _huo_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/火字旁.ogg";
                public const string _wang_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/王字旁.ogg";
                public const string _bing_zi_kuang_ogg = "storymapuiaddition.seg/audio/voice/病字框.ogg";
                public const string _min_zi_di_ogg = "storymapuiaddition.seg/audio/voice/皿字底.ogg";
                /// <summary>
                /// The hex suffix keeps this identifier distinct from _mu_zi_pang_ogg above,
                /// because C# forbids two members with the same name in one class. The two
                /// constants hold different paths.
                /// </summary>
                public const string _mu_zi_pang_ogg_0x76EE = "storymapuiaddition.seg/audio/voice/目字旁.ogg";
                /// <summary>
                /// Three different files in this class share the base name _shi_zi_pang_ogg. This
                /// one has no suffix, and the other two carry _0x793A and _0x98DF. Pick the
                /// constant by its path, not by the base name.
                /// </summary>
                public const string _shi_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/石字旁.ogg";
                /// <summary>
                /// Second of the three _shi_zi_pang_ogg entries. The suffix makes it a distinct
                /// member with its own path.
                /// </summary>
                public const string _shi_zi_pang_ogg_0x793A = "storymapuiaddition.seg/audio/voice/示字旁.ogg";
                public const string _he_mu_pang_ogg = "storymapuiaddition.seg/audio/voice/禾木旁.ogg";
                public const string _xue_bao_gai_ogg = "storymapuiaddition.seg/audio/voice/穴宝盖.ogg";
                public const string _li_dao_pang_ogg = "storymapuiaddition.seg/audio/voice/立刀旁.ogg";
                public const string _shu_xin_pang_ogg = "storymapuiaddition.seg/audio/voice/竖心旁.ogg";
                public const string _zhu_zi_tou_ogg = "storymapuiaddition.seg/audio/voice/竹字头.ogg";
                public const string _fang_zhi_pin_ogg = "storymapuiaddition.seg/audio/voice/纺织品.ogg";
                public const string _jiao_si_pang_ogg = "storymapuiaddition.seg/audio/voice/绞丝旁.ogg";
                public const string _lian_bu_ogg = "storymapuiaddition.seg/audio/voice/脸部.ogg";
                public const string _zi_ran_ogg = "storymapuiaddition.seg/audio/voice/自然.ogg";
                public const string _zhou_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/舟字旁.ogg";
                public const string _cao_zi_tou_ogg = "storymapuiaddition.seg/audio/voice/草字头.ogg";
                public const string _chong_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/虫字旁.ogg";
                public const string _yi_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/衣字旁.ogg";
                public const string _yan_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/言字旁.ogg";
                public const string _yu_qi_zhu_ci_ogg = "storymapuiaddition.seg/audio/voice/语气助词.ogg";
                public const string _bei_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/贝字旁.ogg";
                public const string _zou_zhi_ogg = "storymapuiaddition.seg/audio/voice/走之.ogg";
                public const string _zu_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/足字旁.ogg";
                public const string _shen_ti_ogg = "storymapuiaddition.seg/audio/voice/身体.ogg";
                public const string _che_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/车字旁.ogg";
                public const string _liang_ci_ogg = "storymapuiaddition.seg/audio/voice/量词.ogg";
                public const string _jin_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/金字旁.ogg";
                public const string _qian_bi_ogg = "storymapuiaddition.seg/audio/voice/钱币.ogg";
                public const string _men_zi_kuang_ogg = "storymapuiaddition.seg/audio/voice/门字框.ogg";
                public const string _yu_zi_tou_ogg = "storymapuiaddition.seg/audio/voice/雨字头.ogg";
                public const string _ye_zi_bian_ogg = "storymapuiaddition.seg/audio/voice/页字边.ogg";
                public const string _yan_se_ogg = "storymapuiaddition.seg/audio/voice/颜色.ogg";
                /// <summary>
                /// Third _shi_zi_pang_ogg entry, kept apart from the other two by its suffix.
                /// </summary>
                public const string _shi_zi_pang_ogg_0x98DF = "storymapuiaddition.seg/audio/voice/食字旁.ogg";
                public const string _ma_zi_pang_ogg = "storymapuiaddition.seg/audio/voice/马字旁.ogg";
                public const string _niao_zi_bian_ogg = "storymapuiaddition.seg/audio/voice/鸟字边.ogg";
                /// <summary>
                /// Lists the 89 voice paths in declaration order. Index i here and index i in
                /// ui._ke_cheng_lei_bie_tu_biao.all share the same stem. For example, both arrays
                /// hold _san_dian_shui at index 0 and _niao_zi_bian at index 88. Adding, removing
                /// or reordering an entry in one array without the other breaks that pairing for
                /// every index after the change.
                /// </summary>
                public static readonly string[] all = new string[] { _san_dian_shui_ogg, _shang_xia_jie_gou_ogg, _liang_dian_shui_ogg, _wu_xing_ogg, _ren_chen_ogg, _quan_bao_wei_ogg, _guan_xi_ogg, _jia_yi_jia_ogg, _dong_zuo_ogg, _dong_wu_ogg, _dong_ci_ogg, _ban_bao_wei_ogg, _dan_yi_jie_gou_ogg, _dan_ren_pang_ogg, _chang_zi_tou_ogg, _you_zi_pang_ogg, _shuang_ren_pang_ogg, _fan_yi_ci_ogg, _fan_wen_pang_ogg, _fan_quan_pang_ogg, _bian_bian_bian_ogg, _kou_zi_pang_ogg, _you_e_pang_ogg, _tong_yin_zi_ogg, _si_ji_ogg, _si_dian_di_ogg, _di_qu_ogg, _da_de_hao_peng_you_ogg, _tian_wen_qi_xiang_ogg, _nu_zi_pang_ogg, _xing_shi_ogg, _zi_mi_ogg, _bao_gai_tou_ogg, _shi_zi_tou_ogg, _gong_ju_ogg, _zuo_you_jie_gou_ogg, _zuo_e_pang_ogg, _guang_zi_tou_ogg, _xing_sheng_zi_ogg, _xing_jin_zi_ogg, _xin_zi_di_ogg, _hu_zi_tou_ogg, _ti_tu_pang_ogg, _ti_shou_pang_ogg, _shu_liang_ogg, _wen_ju_ogg, _fang_xiang_ogg, _ri_zi_pang_ogg, _ri_de_hao_peng_you_ogg, _yue_zi_pang_ogg, _mu_zi_pang_ogg, _mu_de_hao_peng_you_ogg, _huo_zi_pang_ogg, _wang_zi_pang_ogg, _bing_zi_kuang_ogg, _min_zi_di_ogg, _mu_zi_pang_ogg_0x76EE, _shi_zi_pang_ogg, _shi_zi_pang_ogg_0x793A, _he_mu_pang_ogg, _xue_bao_gai_ogg, _li_dao_pang_ogg, _shu_xin_pang_ogg, _zhu_zi_tou_ogg, _fang_zhi_pin_ogg, _jiao_si_pang_ogg, _lian_bu_ogg, _zi_ran_ogg, _zhou_zi_pang_ogg, _cao_zi_tou_ogg, _chong_zi_pang_ogg, _yi_zi_pang_ogg, _yan_zi_pang_ogg, _yu_qi_zhu_ci_ogg, _bei_zi_pang_ogg, _zou_zhi_ogg, _zu_zi_pang_ogg, _shen_ti_ogg, _che_zi_pang_ogg, _liang_ci_ogg, _jin_zi_pang_ogg, _qian_bi_ogg, _men_zi_kuang_ogg, _yu_zi_tou_ogg, _ye_zi_bian_ogg, _yan_se_ogg, _shi_zi_pang_ogg_0x98DF, _ma_zi_pang_ogg, _niao_zi_bian_ogg };
            }
        }
        /// <summary>
        /// Groups image paths by subfolder. The class has no constants of its own and no all array,
        /// so nothing here lists every ui image at once.
        /// </summary>
        public static class ui
        {
            /// <summary>
            /// Two .png files sit directly in ui/customcenter. A nested class holds the defaulttex
            /// subfolder.
            /// </summary>
            public static class customcenter
            {
                public const string _wei_xuan_zhong_di_ban_png = "storymapuiaddition.seg/ui/customcenter/未选中底板.png";
                public const string _xuan_zhong_di_ban_png = "storymapuiaddition.seg/ui/customcenter/选中底板.png";
                /// <summary>
                /// Covers only the two images above and leaves out the seven defaulttex paths.
                /// Index 0 is _wei_xuan_zhong_di_ban_png and index 1 is _xuan_zhong_di_ban_png.
                /// </summary>
                public static readonly string[] all = new string[] { _wei_xuan_zhong_di_ban_png, _xuan_zhong_di_ban_png };
                /// <summary>
                /// Seven numbered images, 1.png through 7.png, in the customcenter/defaulttex
                /// subfolder.
                /// </summary>
                public static class defaulttex
                {
                    /// <summary>
                    /// A C# identifier cannot start with a digit, so the file name 1.png becomes
                    /// _1_png.
                    /// </summary>
                    public const string _1_png = "storymapuiaddition.seg/ui/customcenter/defaulttex/1.png";
                    public const string _2_png = "storymapuiaddition.seg/ui/customcenter/defaulttex/2.png";
                    public const string _3_png = "storymapuiaddition.seg/ui/customcenter/defaulttex/3.png";
                    public const string _4_png = "storymapuiaddition.seg/ui/customcenter/defaulttex/4.png";
                    public const string _5_png = "storymapuiaddition.seg/ui/customcenter/defaulttex/5.png";
                    public const string _6_png = "storymapuiaddition.seg/ui/customcenter/defaulttex/6.png";
                    public const string _7_png = "storymapuiaddition.seg/ui/customcenter/defaulttex/7.png";
                    /// <summary>
                    /// The order is numeric, so all[i] is the path ending in (i + 1).png. For
                    /// example, all[0] is 1.png and all[6] is 7.png. all.Length is 7, so any index
                    /// from 7 up throws IndexOutOfRangeException.
                    /// </summary>
                    public static readonly string[] all = new string[] { _1_png, _2_png, _3_png, _4_png, _5_png, _6_png, _7_png };
                }
            }
            /// <summary>
            /// Two .png files sit directly in ui/gotolearning. The config subfolder is a nested
            /// class.
            /// </summary>
            public static class gotolearning
            {
                public const string _zi_di_ban_png = "storymapuiaddition.seg/ui/gotolearning/字底板.png";
                public const string _biao_ti_di_ban_png = "storymapuiaddition.seg/ui/gotolearning/标题底板.png";
                /// <summary>
                /// Covers only _zi_di_ban_png and _biao_ti_di_ban_png, in that order. None of the
                /// config paths are included.
                /// </summary>
                public static readonly string[] all = new string[] { _zi_di_ban_png, _biao_ti_di_ban_png };
                /// <summary>
                /// Holds 11 images whose names begin with one of three prefixes: lesson_ (3 files),
                /// test_ (6 files) and unit_ (2 files).
                /// </summary>
                public static class config
                {
                    public const string lesson_copy_png = "storymapuiaddition.seg/ui/gotolearning/config/lesson_copy.png";
                    public const string lesson_fight_png = "storymapuiaddition.seg/ui/gotolearning/config/lesson_fight.png";
                    public const string lesson_gift_png = "storymapuiaddition.seg/ui/gotolearning/config/lesson_gift.png";
                    public const string test_bbq_png = "storymapuiaddition.seg/ui/gotolearning/config/test_bbq.png";
                    public const string test_driver_png = "storymapuiaddition.seg/ui/gotolearning/config/test_driver.png";
                    public const string test_fish_png = "storymapuiaddition.seg/ui/gotolearning/config/test_fish.png";
                    public const string test_ice_png = "storymapuiaddition.seg/ui/gotolearning/config/test_ice.png";
                    public const string test_rabbit_png = "storymapuiaddition.seg/ui/gotolearning/config/test_rabbit.png";
                    public const string test_undersea_png = "storymapuiaddition.seg/ui/gotolearning/config/test_undersea.png";
                    public const string unit_benben_png = "storymapuiaddition.seg/ui/gotolearning/config/unit_benben.png";
                    public const string unit_daidai_png = "storymapuiaddition.seg/ui/gotolearning/config/unit_daidai.png";
                    /// <summary>
                    /// The entries are declared in alphabetical order, so each prefix forms one
                    /// contiguous block. lesson_ covers indexes 0 to 2, test_ covers 3 to 8 and
                    /// unit_ covers 9 and 10. Inserting a new file out of that order splits a block
                    /// for any code that relies on index ranges.
                    /// </summary>
                    public static readonly string[] all = new string[] { lesson_copy_png, lesson_fight_png, lesson_gift_png, test_bbq_png, test_driver_png, test_fish_png, test_ice_png, test_rabbit_png, test_undersea_png, unit_benben_png, unit_daidai_png };
                }
            }
            /// <summary>
            /// Ten .png files in a folder whose name is not ASCII. The class name differs from the
            /// folder text, as the path strings show.
            /// </summary>
            public static class _xue_xi_bao_gao
            {
                public const string _fen_xiang_an_niu_png = "storymapuiaddition.seg/ui/学习报告/分享按钮.png";
                public const string _fen_xiang_an_niu_xiao_di_da_png = "storymapuiaddition.seg/ui/学习报告/分享按钮小嘀嗒.png";
                /// <summary>
                /// The file name contains '-', which a C# identifier cannot hold. The identifier
                /// only has to be unique, while the string must match the file name exactly,
                /// character for character.
                /// </summary>
                public const string _fen_xiang_an_niu_fu_xiang_kuang__cai_qie_png = "storymapuiaddition.seg/ui/学习报告/分享按钮浮想框-裁切.png";
                public const string _bao_bao_fa_yin__an_niu_png = "storymapuiaddition.seg/ui/学习报告/宝宝发音_按钮.png";
                public const string _wei_gen_du_hui_se_fa_yin_an_niu_png = "storymapuiaddition.seg/ui/学习报告/未跟读灰色发音按钮.png";
                public const string _mei_wang_luo__jing_ling_png = "storymapuiaddition.seg/ui/学习报告/没网络-精灵.png";
                public const string _mei_wang_luo_png = "storymapuiaddition.seg/ui/学习报告/没网络.png";
                public const string _hui_se_fen_shu_di_png = "storymapuiaddition.seg/ui/学习报告/灰色分数底.png";
                public const string _hong_se_fen_shu_di_png = "storymapuiaddition.seg/ui/学习报告/红色分数底.png";
                public const string _la_se_fen_shu_di_png = "storymapuiaddition.seg/ui/学习报告/蓝色分数底.png";
                /// <summary>
                /// Lists all ten images of this folder in declaration order, from the first
                /// share-button image at index 0 to _la_se_fen_shu_di_png at index 9.
                /// </summary>
                public static readonly string[] all = new string[] { _fen_xiang_an_niu_png, _fen_xiang_an_niu_xiao_di_da_png, _fen_xiang_an_niu_fu_xiang_kuang__cai_qie_png, _bao_bao_fa_yin__an_niu_png, _wei_gen_du_hui_se_fa_yin_an_niu_png, _mei_wang_luo__jing_ling_png, _mei_wang_luo_png, _hui_se_fen_shu_di_png, _hong_se_fen_shu_di_png, _la_se_fen_shu_di_png };
            }
            /// <summary>
            /// Three images named 1_selected.png to 3_selected.png.
            /// </summary>
            public static class _xue_xi_ji_hua
            {
                public const string _1_selected_png = "storymapuiaddition.seg/ui/学习计划/1_selected.png";
                public const string _2_selected_png = "storymapuiaddition.seg/ui/学习计划/2_selected.png";
                public const string _3_selected_png = "storymapuiaddition.seg/ui/学习计划/3_selected.png";
                /// <summary>
                /// all[i] is the path ending in (i + 1)_selected.png. For example, all[2] is
                /// 3_selected.png. Since the array holds 3 entries, only indexes 0 to 2 are valid.
                /// </summary>
                public static readonly string[] all = new string[] { _1_selected_png, _2_selected_png, _3_selected_png };
            }
            /// <summary>
            /// Holds the 89 .png icons whose stems and order match the .ogg files in audio.voice,
            /// one icon per voice clip.
            /// </summary>
            public static class _ke_cheng_lei_bie_tu_biao
            {
                /// <summary>
                /// Same stem as audio.voice._san_dian_shui_ogg, differing only in folder and
                /// extension.
                /// </summary>
                public const string _san_dian_shui_png = "storymapuiaddition.seg/ui/课程类别图标/三点水.png";
                public const string _shang_xia_jie_gou_png = "storymapuiaddition.seg/ui/课程类别图标/上下结构.png";
                public const string _liang_dian_shui_png = "storymapuiaddition.seg/ui/课程类别图标/两点水.png";
                public const string _wu_xing_png = "storymapuiaddition.seg/ui/课程类别图标/五行.png";
                public const string _ren_chen_png = "storymapuiaddition.seg/ui/课程类别图标/人称.png";
                public const string _quan_bao_wei_png = "storymapuiaddition.seg/ui/课程类别图标/全包围.png";
                public const string _guan_xi_png = "storymapuiaddition.seg/ui/课程类别图标/关系.png";
                public const string _jia_yi_jia_png = "storymapuiaddition.seg/ui/课程类别图标/加一加.png";
                public const string _dong_zuo_png = "storymapuiaddition.seg/ui/课程类别图标/动作.png";
                public const string _dong_wu_png = "storymapuiaddition.seg/ui/课程类别图标/动物.png";
                public const string _dong_ci_png = "storymapuiaddition.seg/ui/课程类别图标/动词.png";
                public const string _ban_bao_wei_png = "storymapuiaddition.seg/ui/课程类别图标/半包围.png";
                public const string _dan_yi_jie_gou_png = "storymapuiaddition.seg/ui/课程类别图标/单一结构.png";
                public const string _dan_ren_pang_png = "storymapuiaddition.seg/ui/课程类别图标/单人旁.png";
                public const string _chang_zi_tou_png = "storymapuiaddition.seg/ui/课程类别图标/厂字头.png";
                public const string _you_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/又字旁.png";
                public const string _shuang_ren_pang_png = "storymapuiaddition.seg/ui/课程类别图标/双人旁.png";
                public const string _fan_yi_ci_png = "storymapuiaddition.seg/ui/课程类别图标/反义词.png";
                public const string _fan_wen_pang_png = "storymapuiaddition.seg/ui/课程类别图标/反文旁.png";
                public const string _fan_quan_pang_png = "storymapuiaddition.seg/ui/课程类别图标/反犬旁.png";
                public const string _bian_bian_bian_png = "storymapuiaddition.seg/ui/课程类别图标/变变变.png";
                public const string _kou_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/口字旁.png";
                public const string _you_e_pang_png = "storymapuiaddition.seg/ui/课程类别图标/右耳旁.png";
                public const string _tong_yin_zi_png = "storymapuiaddition.seg/ui/课程类别图标/同音字.png";
                public const string _si_ji_png = "storymapuiaddition.seg/ui/课程类别图标/四季.png";
                public const string _si_dian_di_png = "storymapuiaddition.seg/ui/课程类别图标/四点底.png";
                public const string _di_qu_png = "storymapuiaddition.seg/ui/课程类别图标/地区.png";
                public const string _da_de_hao_peng_you_png = "storymapuiaddition.seg/ui/课程类别图标/大的好朋友.png";
                public const string _tian_wen_qi_xiang_png = "storymapuiaddition.seg/ui/课程类别图标/天文气象.png";
                public const string _nu_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/女字旁.png";
                public const string _xing_shi_png = "storymapuiaddition.seg/ui/课程类别图标/姓氏.png";
                public const string _zi_mi_png = "storymapuiaddition.seg/ui/课程类别图标/字谜.png";
                public const string _bao_gai_tou_png = "storymapuiaddition.seg/ui/课程类别图标/宝盖头.png";
                public const string _shi_zi_tou_png = "storymapuiaddition.seg/ui/课程类别图标/尸字头.png";
                public const string _gong_ju_png = "storymapuiaddition.seg/ui/课程类别图标/工具.png";
                public const string _zuo_you_jie_gou_png = "storymapuiaddition.seg/ui/课程类别图标/左右结构.png";
                public const string _zuo_e_pang_png = "storymapuiaddition.seg/ui/课程类别图标/左耳旁.png";
                public const string _guang_zi_tou_png = "storymapuiaddition.seg/ui/课程类别图标/广字头.png";
                public const string _xing_sheng_zi_png = "storymapuiaddition.seg/ui/课程类别图标/形声字.png";
                public const string _xing_jin_zi_png = "storymapuiaddition.seg/ui/课程类别图标/形近字.png";
                public const string _xin_zi_di_png = "storymapuiaddition.seg/ui/课程类别图标/心字底.png";
                public const string _hu_zi_tou_png = "storymapuiaddition.seg/ui/课程类别图标/户字头.png";
                public const string _ti_tu_pang_png = "storymapuiaddition.seg/ui/课程类别图标/提土旁.png";
                public const string _ti_shou_pang_png = "storymapuiaddition.seg/ui/课程类别图标/提手旁.png";
                public const string _shu_liang_png = "storymapuiaddition.seg/ui/课程类别图标/数量.png";
                public const string _wen_ju_png = "storymapuiaddition.seg/ui/课程类别图标/文具.png";
                public const string _fang_xiang_png = "storymapuiaddition.seg/ui/课程类别图标/方向.png";
                public const string _ri_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/日字旁.png";
                public const string _ri_de_hao_peng_you_png = "storymapuiaddition.seg/ui/课程类别图标/日的好朋友.png";
                public const string _yue_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/月字旁.png";
                public const string _mu_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/木字旁.png";
                public const string _mu_de_hao_peng_you_png = "storymapuiaddition.seg/ui/课程类别图标/木的好朋友.png";
                public const string _huo_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/火字旁.png";
                public const string _wang_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/王字旁.png";
                public const string _bing_zi_kuang_png = "storymapuiaddition.seg/ui/课程类别图标/病字框.png";
                public const string _min_zi_di_png = "storymapuiaddition.seg/ui/课程类别图标/皿字底.png";
                /// <summary>
                /// The hex suffix keeps this identifier apart from _mu_zi_pang_png above, mirroring
                /// the naming used for the matching .ogg entry.
                /// </summary>
                public const string _mu_zi_pang_png_0x76EE = "storymapuiaddition.seg/ui/课程类别图标/目字旁.png";
                /// <summary>
                /// First of three icons that share the base name _shi_zi_pang_png. The other two
                /// carry the _0x793A and _0x98DF suffixes, and each of the three points to a
                /// different file.
                /// </summary>
                public const string _shi_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/石字旁.png";
                /// <summary>
                /// Second _shi_zi_pang_png icon. Its suffix matches the one on the .ogg entry with
                /// the same file stem.
                /// </summary>
                public const string _shi_zi_pang_png_0x793A = "storymapuiaddition.seg/ui/课程类别图标/示字旁.png";
                public const string _he_mu_pang_png = "storymapuiaddition.seg/ui/课程类别图标/禾木旁.png";
                public const string _xue_bao_gai_png = "storymapuiaddition.seg/ui/课程类别图标/穴宝盖.png";
                public const string _li_dao_pang_png = "storymapuiaddition.seg/ui/课程类别图标/立刀旁.png";
                public const string _shu_xin_pang_png = "storymapuiaddition.seg/ui/课程类别图标/竖心旁.png";
                public const string _zhu_zi_tou_png = "storymapuiaddition.seg/ui/课程类别图标/竹字头.png";
                public const string _fang_zhi_pin_png = "storymapuiaddition.seg/ui/课程类别图标/纺织品.png";
                public const string _jiao_si_pang_png = "storymapuiaddition.seg/ui/课程类别图标/绞丝旁.png";
                public const string _lian_bu_png = "storymapuiaddition.seg/ui/课程类别图标/脸部.png";
                public const string _zi_ran_png = "storymapuiaddition.seg/ui/课程类别图标/自然.png";
                public const string _zhou_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/舟字旁.png";
                public const string _cao_zi_tou_png = "storymapuiaddition.seg/ui/课程类别图标/草字头.png";
                public const string _chong_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/虫字旁.png";
                public const string _yi_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/衣字旁.png";
                public const string _yan_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/言字旁.png";
                public const string _yu_qi_zhu_ci_png = "storymapuiaddition.seg/ui/课程类别图标/语气助词.png";
                public const string _bei_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/贝字旁.png";
                public const string _zou_zhi_png = "storymapuiaddition.seg/ui/课程类别图标/走之.png";
                public const string _zu_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/足字旁.png";
                public const string _shen_ti_png = "storymapuiaddition.seg/ui/课程类别图标/身体.png";
                public const string _che_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/车字旁.png";
                public const string _liang_ci_png = "storymapuiaddition.seg/ui/课程类别图标/量词.png";
                public const string _jin_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/金字旁.png";
                public const string _qian_bi_png = "storymapuiaddition.seg/ui/课程类别图标/钱币.png";
                public const string _men_zi_kuang_png = "storymapuiaddition.seg/ui/课程类别图标/门字框.png";
                public const string _yu_zi_tou_png = "storymapuiaddition.seg/ui/课程类别图标/雨字头.png";
                public const string _ye_zi_bian_png = "storymapuiaddition.seg/ui/课程类别图标/页字边.png";
                public const string _yan_se_png = "storymapuiaddition.seg/ui/课程类别图标/颜色.png";
                /// <summary>
                /// Third _shi_zi_pang_png icon. Its suffix matches
                /// audio.voice._shi_zi_pang_ogg_0x98DF.
                /// </summary>
                public const string _shi_zi_pang_png_0x98DF = "storymapuiaddition.seg/ui/课程类别图标/食字旁.png";
                public const string _ma_zi_pang_png = "storymapuiaddition.seg/ui/课程类别图标/马字旁.png";
                public const string _niao_zi_bian_png = "storymapuiaddition.seg/ui/课程类别图标/鸟字边.png";
                /// <summary>
                /// The 89 icon paths, in the same order as audio.voice.all. With that order kept,
                /// all[i] here and audio.voice.all[i] name one stem, from index 0 to 88.
                /// </summary>
                public static readonly string[] all = new string[] { _san_dian_shui_png, _shang_xia_jie_gou_png, _liang_dian_shui_png, _wu_xing_png, _ren_chen_png, _quan_bao_wei_png, _guan_xi_png, _jia_yi_jia_png, _dong_zuo_png, _dong_wu_png, _dong_ci_png, _ban_bao_wei_png, _dan_yi_jie_gou_png, _dan_ren_pang_png, _chang_zi_tou_png, _you_zi_pang_png, _shuang_ren_pang_png, _fan_yi_ci_png, _fan_wen_pang_png, _fan_quan_pang_png, _bian_bian_bian_png, _kou_zi_pang_png, _you_e_pang_png, _tong_yin_zi_png, _si_ji_png, _si_dian_di_png, _di_qu_png, _da_de_hao_peng_you_png, _tian_wen_qi_xiang_png, _nu_zi_pang_png, _xing_shi_png, _zi_mi_png, _bao_gai_tou_png, _shi_zi_tou_png, _gong_ju_png, _zuo_you_jie_gou_png, _zuo_e_pang_png, _guang_zi_tou_png, _xing_sheng_zi_png, _xing_jin_zi_png, _xin_zi_di_png, _hu_zi_tou_png, _ti_tu_pang_png, _ti_shou_pang_png, _shu_liang_png, _wen_ju_png, _fang_xiang_png, _ri_zi_pang_png, _ri_de_hao_peng_you_png, _yue_zi_pang_png, _mu_zi_pang_png, _mu_de_hao_peng_you_png, _huo_zi_pang_png, _wang_zi_pang_png, _bing_zi_kuang_png, _min_zi_di_png, _mu_zi_pang_png_0x76EE, _shi_zi_pang_png, _shi_zi_pang_png_0x793A, _he_mu_pang_png, _xue_bao_gai_png, _li_dao_pang_png, _shu_xin_pang_png, _zhu_zi_tou_png, _fang_zhi_pin_png, _jiao_si_pang_png, _lian_bu_png, _zi_ran_png, _zhou_zi_pang_png, _cao_zi_tou_png, _chong_zi_pang_png, _yi_zi_pang_png, _yan_zi_pang_png, _yu_qi_zhu_ci_png, _bei_zi_pang_png, _zou_zhi_png, _zu_zi_pang_png, _shen_ti_png, _che_zi_pang_png, _liang_ci_png, _jin_zi_pang_png, _qian_bi_png, _men_zi_kuang_png, _yu_zi_tou_png, _ye_zi_bian_png, _yan_se_png, _shi_zi_pang_png_0x98DF, _ma_zi_pang_png, _niao_zi_bian_png };
            }
            /// <summary>
            /// Has no constants of its own and no all array. Its paths are split between the nested
            /// other and type classes, and no array covers both.
            /// </summary>
            public static class _xue_xi_xian_zhi
            {
                public static class other
                {
                    /// <summary>
                    /// Starts with '_' followed by a digit, because the file name begins with "2"
                    /// and an identifier cannot start with a digit.
                    /// </summary>
                    public const string _2_hao_di_ban_nei_bu_biao_ti_di_ban_png = "storymapuiaddition.seg/ui/学习限制/other/2号底板内部标题底板.png";
                    public const string _jin_ri_fu_xi_biao_ti_png = "storymapuiaddition.seg/ui/学习限制/other/今日复习标题.png";
                    public const string _feng_mian_di_ban_png = "storymapuiaddition.seg/ui/学习限制/other/封面底板.png";
                    /// <summary>
                    /// This file and _feng_mian_di_ban_png above are two separate images. Their
                    /// names differ only by the _chi_cun part, and both are listed in all.
                    /// </summary>
                    public const string _feng_mian_di_ban__chi_cun_png = "storymapuiaddition.seg/ui/学习限制/other/封面底板_尺寸.png";
                    public const string _feng_mian_biao_ti_di_ban_png = "storymapuiaddition.seg/ui/学习限制/other/封面标题底板.png";
                    public const string _feng_mian_biao_ti_fu_hao_png = "storymapuiaddition.seg/ui/学习限制/other/封面标题符号.png";
                    public const string _feng_mian_meng_ban_png = "storymapuiaddition.seg/ui/学习限制/other/封面蒙版.png";
                    public const string _xiao_di_da_png = "storymapuiaddition.seg/ui/学习限制/other/小滴答.png";
                    public const string _chou_ka_tu_biao_png = "storymapuiaddition.seg/ui/学习限制/other/抽卡图标.png";
                    public const string _wen_zi_di_ban_png = "storymapuiaddition.seg/ui/学习限制/other/文字底板.png";
                    public const string _wen_zi_di_ban__chi_cun_png = "storymapuiaddition.seg/ui/学习限制/other/文字底板_尺寸.png";
                    public const string _xing_xing_png = "storymapuiaddition.seg/ui/学习限制/other/星星.png";
                    public const string _jian_tou_png = "storymapuiaddition.seg/ui/学习限制/other/箭头.png";
                    public const string _zhuan_pan_png = "storymapuiaddition.seg/ui/学习限制/other/转盘.png";
                    /// <summary>
                    /// Lists all 14 images of the other folder in declaration order, from index 0
                    /// (_2_hao_di_ban_nei_bu_biao_ti_di_ban_png) to index 13 (_zhuan_pan_png).
                    /// </summary>
                    public static readonly string[] all = new string[] { _2_hao_di_ban_nei_bu_biao_ti_di_ban_png, _jin_ri_fu_xi_biao_ti_png, _feng_mian_di_ban_png, _feng_mian_di_ban__chi_cun_png, _feng_mian_biao_ti_di_ban_png, _feng_mian_biao_ti_fu_hao_png, _feng_mian_meng_ban_png, _xiao_di_da_png, _chou_ka_tu_biao_png, _wen_zi_di_ban_png, _wen_zi_di_ban__chi_cun_png, _xing_xing_png, _jian_tou_png, _zhuan_pan_png };
                }
                /// <summary>
                /// "type" is not a reserved word in C#, so it can name this class. Code reaches
                /// these paths through storymapuiaddition_seg.ui._xue_xi_xian_zhi.type.
                /// </summary>
                public static class type
                {
                    public const string _da_dao_cao_ren_png = "storymapuiaddition.seg/ui/学习限制/type/打稻草人.png";
                    public const string _da_ba_png = "storymapuiaddition.seg/ui/学习限制/type/打靶.png";
                    public const string _tiao_zhan_ta_png = "storymapuiaddition.seg/ui/学习限制/type/挑战塔.png";
                    public const string _bu_yu_png = "storymapuiaddition.seg/ui/学习限制/type/捕鱼.png";
                    public const string _zhai_shui_guo_png = "storymapuiaddition.seg/ui/学习限制/type/摘水果.png";
                    public const string _qiao_gu_png = "storymapuiaddition.seg/ui/学习限制/type/敲鼓.png";
                    public const string _guo_he_png = "storymapuiaddition.seg/ui/学习限制/type/过河.png";
                    /// <summary>
                    /// Holds the seven type images in declaration order, indexes 0 to 6. The images
                    /// in the other folder are not included.
                    /// </summary>
                    public static readonly string[] all = new string[] { _da_dao_cao_ren_png, _da_ba_png, _tiao_zhan_ta_png, _bu_yu_png, _zhai_shui_guo_png, _qiao_gu_png, _guo_he_png };
                }
            }
        }
        /// <summary>
        /// Holds one texture path and no all array, so the path is reachable only through the
        /// constant's name.
        /// </summary>
        public static class texture
        {
            public const string _tong_yong_feng_mian_png = "storymapuiaddition.seg/texture/通用封面.png";
        }
    }
}
