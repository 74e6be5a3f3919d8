namespace Hotfix.ChineseCharacter.R.Main.Homeland
{
    /// <summary>
    /// 资源命名空间：homeland.seg
    /// </summary>
    public static class homeland_seg
    {
        /// <summary>
        /// 资源类型：animation
        /// </summary>
        public static class animation
        {
            /// <summary>
            /// 资源：clickfinger
            /// </summary>
            public const string clickfinger_anim = "homeland.seg/animation/clickfinger.anim";

            /// <summary>
            /// 资源：字卡模型2_动效
            /// </summary>
            public const string _zi_ka_mo_xing2__dong_xiao_anim = "homeland.seg/animation/字卡模型2_动效.anim";

            /// <summary>
            /// 资源：字卡模型2_动效_待机
            /// </summary>
            public const string _zi_ka_mo_xing2__dong_xiao__dai_ji_anim = "homeland.seg/animation/字卡模型2_动效_待机.anim";

            /// <summary>包含所有资源的数组</summary>
            public static readonly string[] all = new string[]
            {
                clickfinger_anim, // clickfinger
                _zi_ka_mo_xing2__dong_xiao_anim, // 字卡模型2_动效
                _zi_ka_mo_xing2__dong_xiao__dai_ji_anim, // 字卡模型2_动效_待机
            };
        }

        /// <summary>
        /// 资源类型：animator
        /// </summary>
        public static class animator
        {
            /// <summary>
            /// 资源：clickfinger
            /// </summary>
            public const string clickfinger_controller = "homeland.seg/animator/clickfinger.controller";

            /// <summary>
            /// 资源：字卡模型2_动效
            /// </summary>
            public const string _zi_ka_mo_xing2__dong_xiao_controller = "homeland.seg/animator/字卡模型2_动效.controller";

            /// <summary>包含所有资源的数组</summary>
            public static readonly string[] all = new string[]
            {
                clickfinger_controller, // clickfinger
                _zi_ka_mo_xing2__dong_xiao_controller, // 字卡模型2_动效
            };
        }

        /// <summary>
        /// 资源类型：material
        /// </summary>
        public static class material
        {
            /// <summary>
            /// 资源：babybus_special_goround 1
            /// </summary>
            public const string babybus_special_goround_1_mat = "homeland.seg/material/babybus_special_goround 1.mat";

            /// <summary>
            /// 资源：spritemat
            /// </summary>
            public const string spritemat_mat = "homeland.seg/material/spritemat.mat";

            /// <summary>
            /// 资源：救精灵浮想框
            /// </summary>
            public const string _jiu_jing_ling_fu_xiang_kuang_mat = "homeland.seg/material/救精灵浮想框.mat";

            /// <summary>
            /// 资源：道具任务带图浮想框
            /// </summary>
            public const string _dao_ju_ren_wu_dai_tu_fu_xiang_kuang_mat = "homeland.seg/material/道具任务带图浮想框.mat";

            /// <summary>
            /// 资源：道具图标
            /// </summary>
            public const string _dao_ju_tu_biao_mat = "homeland.seg/material/道具图标.mat";

            /// <summary>
            /// 资源：道具浮想框
            /// </summary>
            public const string _dao_ju_fu_xiang_kuang_mat = "homeland.seg/material/道具浮想框.mat";

            /// <summary>包含所有资源的数组</summary>
            public static readonly string[] all = new string[]
            {
                babybus_special_goround_1_mat, // babybus_special_goround 1
                spritemat_mat, // spritemat
                _jiu_jing_ling_fu_xiang_kuang_mat, // 救精灵浮想框
                _dao_ju_ren_wu_dai_tu_fu_xiang_kuang_mat, // 道具任务带图浮想框
                _dao_ju_tu_biao_mat, // 道具图标
                _dao_ju_fu_xiang_kuang_mat, // 道具浮想框
            };
        }

        /// <summary>
        /// 资源类型：prefab
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// 资源：charactereffect
            /// </summary>
            public const string charactereffect_prefab = "homeland.seg/prefab/charactereffect.prefab";

            /// <summary>
            /// 资源：cheatflowereffect
            /// </summary>
            public const string cheatflowereffect_prefab = "homeland.seg/prefab/cheatflowereffect.prefab";

            /// <summary>
            /// 资源：combostyleone
            /// </summary>
            public const string combostyleone_prefab = "homeland.seg/prefab/combostyleone.prefab";

            /// <summary>
            /// 资源：combostylethree
            /// </summary>
            public const string combostylethree_prefab = "homeland.seg/prefab/combostylethree.prefab";

            /// <summary>
            /// 资源：combostyletwo
            /// </summary>
            public const string combostyletwo_prefab = "homeland.seg/prefab/combostyletwo.prefab";

            /// <summary>
            /// 资源：hlheartcontrol
            /// </summary>
            public const string hlheartcontrol_prefab = "homeland.seg/prefab/hlheartcontrol.prefab";

            /// <summary>
            /// 资源：hlloadmask
            /// </summary>
            public const string hlloadmask_prefab = "homeland.seg/prefab/hlloadmask.prefab";

            /// <summary>
            /// 资源：hlspriteoptionbar
            /// </summary>
            public const string hlspriteoptionbar_prefab = "homeland.seg/prefab/hlspriteoptionbar.prefab";

            /// <summary>
            /// 资源：hlspriteoptionitem
            /// </summary>
            public const string hlspriteoptionitem_prefab = "homeland.seg/prefab/hlspriteoptionitem.prefab";

            /// <summary>
            /// 资源：lowerbodymask
            /// </summary>
            public const string lowerbodymask_mask = "homeland.seg/prefab/lowerbodymask.mask";

            /// <summary>
            /// 资源：ui_frm_hlflowertitle
            /// </summary>
            public const string ui_frm_hlflowertitle_prefab = "homeland.seg/prefab/ui_frm_hlflowertitle.prefab";

            /// <summary>
            /// 资源：ui_frm_hlsimplequestionpanel
            /// </summary>
            public const string ui_frm_hlsimplequestionpanel_prefab = "homeland.seg/prefab/ui_frm_hlsimplequestionpanel.prefab";

            /// <summary>
            /// 资源：ui_frm_scenequestioncard
            /// </summary>
            public const string ui_frm_scenequestioncard_prefab = "homeland.seg/prefab/ui_frm_scenequestioncard.prefab";

            /// <summary>
            /// 资源：ui_subtitle
            /// </summary>
            public const string ui_subtitle_prefab = "homeland.seg/prefab/ui_subtitle.prefab";

            /// <summary>
            /// 资源：ui_wnd_combo
            /// </summary>
            public const string ui_wnd_combo_prefab = "homeland.seg/prefab/ui_wnd_combo.prefab";

            /// <summary>
            /// 资源：ui_wnd_hlchangetonightpush
            /// </summary>
            public const string ui_wnd_hlchangetonightpush_asset = "homeland.seg/prefab/ui_wnd_hlchangetonightpush.asset";

            /// <summary>
            /// 资源：ui_wnd_hlchangetonightpush
            /// </summary>
            public const string ui_wnd_hlchangetonightpush_prefab = "homeland.seg/prefab/ui_wnd_hlchangetonightpush.prefab";

            /// <summary>
            /// 资源：ui_wnd_hlconfigpanel
            /// </summary>
            public const string ui_wnd_hlconfigpanel_prefab = "homeland.seg/prefab/ui_wnd_hlconfigpanel.prefab";

            /// <summary>
            /// 资源：upperbodymask
            /// </summary>
            public const string upperbodymask_mask = "homeland.seg/prefab/upperbodymask.mask";

            /// <summary>
            /// 资源：圆圈闪烁位置特效_holder
            /// </summary>
            public const string _yuan_quan_shan_shuo_wei_zhi_te_xiao_holder_prefab = "homeland.seg/prefab/圆圈闪烁位置特效_holder.prefab";

            /// <summary>
            /// 资源：救精灵浮想框
            /// </summary>
            public const string _jiu_jing_ling_fu_xiang_kuang_prefab = "homeland.seg/prefab/救精灵浮想框.prefab";

            /// <summary>
            /// 资源：模型小红花
            /// </summary>
            public const string _mo_xing_xiao_hong_hua_prefab = "homeland.seg/prefab/模型小红花.prefab";

            /// <summary>
            /// 资源：通用变身效果01_场景层_holder
            /// </summary>
            public const string _tong_yong_bian_shen_xiao_guo01__chang_jing_ceng_holder_prefab = "homeland.seg/prefab/通用变身效果01_场景层_holder.prefab";

            /// <summary>
            /// 资源：通用精灵吃东西_holder
            /// </summary>
            public const string _tong_yong_jing_ling_chi_dong_xi_holder_prefab = "homeland.seg/prefab/通用精灵吃东西_holder.prefab";

            /// <summary>
            /// 资源：道具任务带图浮想框
            /// </summary>
            public const string _dao_ju_ren_wu_dai_tu_fu_xiang_kuang_prefab = "homeland.seg/prefab/道具任务带图浮想框.prefab";

            /// <summary>
            /// 资源：道具浮想框
            /// </summary>
            public const string _dao_ju_fu_xiang_kuang_prefab = "homeland.seg/prefab/道具浮想框.prefab";

            /// <summary>包含所有资源的数组</summary>
            public static readonly string[] all = new string[]
            {
                charactereffect_prefab, // charactereffect
                cheatflowereffect_prefab, // cheatflowereffect
                combostyleone_prefab, // combostyleone
                combostylethree_prefab, // combostylethree
                combostyletwo_prefab, // combostyletwo
                hlheartcontrol_prefab, // hlheartcontrol
                hlloadmask_prefab, // hlloadmask
                hlspriteoptionbar_prefab, // hlspriteoptionbar
                hlspriteoptionitem_prefab, // hlspriteoptionitem
                lowerbodymask_mask, // lowerbodymask
                ui_frm_hlflowertitle_prefab, // ui_frm_hlflowertitle
                ui_frm_hlsimplequestionpanel_prefab, // ui_frm_hlsimplequestionpanel
                ui_frm_scenequestioncard_prefab, // ui_frm_scenequestioncard
                ui_subtitle_prefab, // ui_subtitle
                ui_wnd_combo_prefab, // ui_wnd_combo
                ui_wnd_hlchangetonightpush_asset, // ui_wnd_hlchangetonightpush
                ui_wnd_hlchangetonightpush_prefab, // ui_wnd_hlchangetonightpush
                ui_wnd_hlconfigpanel_prefab, // ui_wnd_hlconfigpanel
                upperbodymask_mask, // upperbodymask
                _yuan_quan_shan_shuo_wei_zhi_te_xiao_holder_prefab, // 圆圈闪烁位置特效_holder
                _jiu_jing_ling_fu_xiang_kuang_prefab, // 救精灵浮想框
                _mo_xing_xiao_hong_hua_prefab, // 模型小红花
                _tong_yong_bian_shen_xiao_guo01__chang_jing_ceng_holder_prefab, // 通用变身效果01_场景层_holder
                _tong_yong_jing_ling_chi_dong_xi_holder_prefab, // 通用精灵吃东西_holder
                _dao_ju_ren_wu_dai_tu_fu_xiang_kuang_prefab, // 道具任务带图浮想框
                _dao_ju_fu_xiang_kuang_prefab, // 道具浮想框
            };

            /// <summary>
            /// 资源类型：question
            /// </summary>
            public static class question
            {
                /// <summary>
                /// 资源：questionpanel
                /// </summary>
                public const string questionpanel_prefab = "homeland.seg/prefab/question/questionpanel.prefab";

                /// <summary>
                /// 资源：听音组词
                /// </summary>
                public const string _ting_yin_zu_ci_prefab = "homeland.seg/prefab/question/听音组词.prefab";

                /// <summary>
                /// 资源：听音辨字
                /// </summary>
                public const string _ting_yin_bian_zi_prefab = "homeland.seg/prefab/question/听音辨字.prefab";

                /// <summary>包含所有资源的数组</summary>
                public static readonly string[] all = new string[]
                {
                    questionpanel_prefab, // questionpanel
                    _ting_yin_zu_ci_prefab, // 听音组词
                    _ting_yin_bian_zi_prefab, // 听音辨字
                };
            }

            /// <summary>
            /// 资源类型：字卡道具
            /// </summary>
            public static class _zi_ka_dao_ju
            {
                /// <summary>
                /// 资源：字卡变身效果特效节点
                /// </summary>
                public const string _zi_ka_bian_shen_xiao_guo_te_xiao_jie_dian_asset = "homeland.seg/prefab/字卡道具/字卡变身效果特效节点.asset";

                /// <summary>
                /// 资源：字卡变身效果特效节点
                /// </summary>
                public const string _zi_ka_bian_shen_xiao_guo_te_xiao_jie_dian_prefab = "homeland.seg/prefab/字卡道具/字卡变身效果特效节点.prefab";

                /// <summary>
                /// 资源：字卡嵌入特效播放
                /// </summary>
                public const string _zi_ka_qian_ru_te_xiao_bo_fang_asset = "homeland.seg/prefab/字卡道具/字卡嵌入特效播放.asset";

                /// <summary>
                /// 资源：字卡嵌入特效播放
                /// </summary>
                public const string _zi_ka_qian_ru_te_xiao_bo_fang_prefab = "homeland.seg/prefab/字卡道具/字卡嵌入特效播放.prefab";

                /// <summary>
                /// 资源：字卡模型
                /// </summary>
                public const string _zi_ka_mo_xing_asset = "homeland.seg/prefab/字卡道具/字卡模型.asset";

                /// <summary>
                /// 资源：字卡模型
                /// </summary>
                public const string _zi_ka_mo_xing_prefab = "homeland.seg/prefab/字卡道具/字卡模型.prefab";

                /// <summary>
                /// 资源：字卡生成模型节点
                /// </summary>
                public const string _zi_ka_sheng_cheng_mo_xing_jie_dian_asset = "homeland.seg/prefab/字卡道具/字卡生成模型节点.asset";

                /// <summary>
                /// 资源：字卡生成模型节点
                /// </summary>
                public const string _zi_ka_sheng_cheng_mo_xing_jie_dian_prefab = "homeland.seg/prefab/字卡道具/字卡生成模型节点.prefab";

                /// <summary>
                /// 资源：词卡变身效果03特效播放
                /// </summary>
                public const string _ci_ka_bian_shen_xiao_guo03_te_xiao_bo_fang_asset = "homeland.seg/prefab/字卡道具/词卡变身效果03特效播放.asset";

                /// <summary>
                /// 资源：词卡变身效果03特效播放
                /// </summary>
                public const string _ci_ka_bian_shen_xiao_guo03_te_xiao_bo_fang_prefab = "homeland.seg/prefab/字卡道具/词卡变身效果03特效播放.prefab";

                /// <summary>包含所有资源的数组</summary>
                public static readonly string[] all = new string[]
                {
                    _zi_ka_bian_shen_xiao_guo_te_xiao_jie_dian_asset, // 字卡变身效果特效节点
                    _zi_ka_bian_shen_xiao_guo_te_xiao_jie_dian_prefab, // 字卡变身效果特效节点
                    _zi_ka_qian_ru_te_xiao_bo_fang_asset, // 字卡嵌入特效播放
                    _zi_ka_qian_ru_te_xiao_bo_fang_prefab, // 字卡嵌入特效播放
                    _zi_ka_mo_xing_asset, // 字卡模型
                    _zi_ka_mo_xing_prefab, // 字卡模型
                    _zi_ka_sheng_cheng_mo_xing_jie_dian_asset, // 字卡生成模型节点
                    _zi_ka_sheng_cheng_mo_xing_jie_dian_prefab, // 字卡生成模型节点
                    _ci_ka_bian_shen_xiao_guo03_te_xiao_bo_fang_asset, // 词卡变身效果03特效播放
                    _ci_ka_bian_shen_xiao_guo03_te_xiao_bo_fang_prefab, // 词卡变身效果03特效播放
                };
            }

            /// <summary>
            /// 资源类型：spritedecorative
            /// </summary>
            public static class spritedecorative
            {
                /// <summary>
                /// 资源类型：head
                /// </summary>
                public static class head
                {
                    /// <summary>
                    /// 资源：a01-head
                    /// </summary>
                    public const string a01_head_prefab = "homeland.seg/prefab/spritedecorative/head/a01-head.prefab";

                    /// <summary>
                    /// 资源：b01-head
                    /// </summary>
                    public const string b01_head_prefab = "homeland.seg/prefab/spritedecorative/head/b01-head.prefab";

                    /// <summary>
                    /// 资源：b02-head
                    /// </summary>
                    public const string b02_head_prefab = "homeland.seg/prefab/spritedecorative/head/b02-head.prefab";

                    /// <summary>
                    /// 资源：b03-head
                    /// </summary>
                    public const string b03_head_prefab = "homeland.seg/prefab/spritedecorative/head/b03-head.prefab";

                    /// <summary>
                    /// 资源：b04-head
                    /// </summary>
                    public const string b04_head_prefab = "homeland.seg/prefab/spritedecorative/head/b04-head.prefab";

                    /// <summary>
                    /// 资源：b05-head
                    /// </summary>
                    public const string b05_head_prefab = "homeland.seg/prefab/spritedecorative/head/b05-head.prefab";

                    /// <summary>
                    /// 资源：b06-head
                    /// </summary>
                    public const string b06_head_prefab = "homeland.seg/prefab/spritedecorative/head/b06-head.prefab";

                    /// <summary>
                    /// 资源：b07-head
                    /// </summary>
                    public const string b07_head_prefab = "homeland.seg/prefab/spritedecorative/head/b07-head.prefab";

                    /// <summary>
                    /// 资源：b08-head
                    /// </summary>
                    public const string b08_head_prefab = "homeland.seg/prefab/spritedecorative/head/b08-head.prefab";

                    /// <summary>
                    /// 资源：b09-head
                    /// </summary>
                    public const string b09_head_prefab = "homeland.seg/prefab/spritedecorative/head/b09-head.prefab";

                    /// <summary>
                    /// 资源：b10-head
                    /// </summary>
                    public const string b10_head_prefab = "homeland.seg/prefab/spritedecorative/head/b10-head.prefab";

                    /// <summary>
                    /// 资源：b11-head
                    /// </summary>
                    public const string b11_head_prefab = "homeland.seg/prefab/spritedecorative/head/b11-head.prefab";

                    /// <summary>
                    /// 资源：b12-head
                    /// </summary>
                    public const string b12_head_prefab = "homeland.seg/prefab/spritedecorative/head/b12-head.prefab";

                    /// <summary>
                    /// 资源：b13-head
                    /// </summary>
                    public const string b13_head_prefab = "homeland.seg/prefab/spritedecorative/head/b13-head.prefab";

                    /// <summary>
                    /// 资源：bo01-head
                    /// </summary>
                    public const string bo01_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo01-head.prefab";

                    /// <summary>
                    /// 资源：bo02-head
                    /// </summary>
                    public const string bo02_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo02-head.prefab";

                    /// <summary>
                    /// 资源：bo03-head
                    /// </summary>
                    public const string bo03_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo03-head.prefab";

                    /// <summary>
                    /// 资源：bo04-head
                    /// </summary>
                    public const string bo04_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo04-head.prefab";

                    /// <summary>
                    /// 资源：bo05-head
                    /// </summary>
                    public const string bo05_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo05-head.prefab";

                    /// <summary>
                    /// 资源：bo06-head
                    /// </summary>
                    public const string bo06_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo06-head.prefab";

                    /// <summary>
                    /// 资源：bo07-head
                    /// </summary>
                    public const string bo07_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo07-head.prefab";

                    /// <summary>
                    /// 资源：bo08-head
                    /// </summary>
                    public const string bo08_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo08-head.prefab";

                    /// <summary>
                    /// 资源：bo09-head
                    /// </summary>
                    public const string bo09_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo09-head.prefab";

                    /// <summary>
                    /// 资源：bo10-head
                    /// </summary>
                    public const string bo10_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo10-head.prefab";

                    /// <summary>
                    /// 资源：bo11-head
                    /// </summary>
                    public const string bo11_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo11-head.prefab";

                    /// <summary>
                    /// 资源：bo12-head
                    /// </summary>
                    public const string bo12_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo12-head.prefab";

                    /// <summary>
                    /// 资源：bo13-head
                    /// </summary>
                    public const string bo13_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo13-head.prefab";

                    /// <summary>
                    /// 资源：bo14-head
                    /// </summary>
                    public const string bo14_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo14-head.prefab";

                    /// <summary>
                    /// 资源：bo15-head
                    /// </summary>
                    public const string bo15_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo15-head.prefab";

                    /// <summary>
                    /// 资源：bo16-head
                    /// </summary>
                    public const string bo16_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo16-head.prefab";

                    /// <summary>
                    /// 资源：bo17-head
                    /// </summary>
                    public const string bo17_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo17-head.prefab";

                    /// <summary>
                    /// 资源：bo18-head
                    /// </summary>
                    public const string bo18_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo18-head.prefab";

                    /// <summary>
                    /// 资源：bo19-head
                    /// </summary>
                    public const string bo19_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo19-head.prefab";

                    /// <summary>
                    /// 资源：bo20-head
                    /// </summary>
                    public const string bo20_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo20-head.prefab";

                    /// <summary>
                    /// 资源：bo21-head
                    /// </summary>
                    public const string bo21_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo21-head.prefab";

                    /// <summary>
                    /// 资源：bo22-head
                    /// </summary>
                    public const string bo22_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo22-head.prefab";

                    /// <summary>
                    /// 资源：bo23-head
                    /// </summary>
                    public const string bo23_head_prefab = "homeland.seg/prefab/spritedecorative/head/bo23-head.prefab";

                    /// <summary>
                    /// 资源：e01-head
                    /// </summary>
                    public const string e01_head_prefab = "homeland.seg/prefab/spritedecorative/head/e01-head.prefab";

                    /// <summary>
                    /// 资源：e02-head
                    /// </summary>
                    public const string e02_head_prefab = "homeland.seg/prefab/spritedecorative/head/e02-head.prefab";

                    /// <summary>
                    /// 资源：e03-head
                    /// </summary>
                    public const string e03_head_prefab = "homeland.seg/prefab/spritedecorative/head/e03-head.prefab";

                    /// <summary>
                    /// 资源：e04-head
                    /// </summary>
                    public const string e04_head_prefab = "homeland.seg/prefab/spritedecorative/head/e04-head.prefab";

                    /// <summary>
                    /// 资源：e05-head
                    /// </summary>
                    public const string e05_head_prefab = "homeland.seg/prefab/spritedecorative/head/e05-head.prefab";

                    /// <summary>
                    /// 资源：e06-head
                    /// </summary>
                    public const string e06_head_prefab = "homeland.seg/prefab/spritedecorative/head/e06-head.prefab";

                    /// <summary>
                    /// 资源：fb001-head
                    /// </summary>
                    public const string fb001_head_prefab = "homeland.seg/prefab/spritedecorative/head/fb001-head.prefab";

                    /// <summary>
                    /// 资源：fb002-head
                    /// </summary>
                    public const string fb002_head_prefab = "homeland.seg/prefab/spritedecorative/head/fb002-head.prefab";

                    /// <summary>
                    /// 资源：fb003-head
                    /// </summary>
                    public const string fb003_head_prefab = "homeland.seg/prefab/spritedecorative/head/fb003-head.prefab";

                    /// <summary>
                    /// 资源：fb004-head
                    /// </summary>
                    public const string fb004_head_prefab = "homeland.seg/prefab/spritedecorative/head/fb004-head.prefab";

                    /// <summary>
                    /// 资源：fb005-head
                    /// </summary>
                    public const string fb005_head_prefab = "homeland.seg/prefab/spritedecorative/head/fb005-head.prefab";

                    /// <summary>
                    /// 资源：fb006-head
                    /// </summary>
                    public const string fb006_head_prefab = "homeland.seg/prefab/spritedecorative/head/fb006-head.prefab";

                    /// <summary>
                    /// 资源：fb007-head
                    /// </summary>
                    public const string fb007_head_prefab = "homeland.seg/prefab/spritedecorative/head/fb007-head.prefab";

                    /// <summary>
                    /// 资源：fb008-head
                    /// </summary>
                    public const string fb008_head_prefab = "homeland.seg/prefab/spritedecorative/head/fb008-head.prefab";

                    /// <summary>
                    /// 资源：fb009-head
                    /// </summary>
                    public const string fb009_head_prefab = "homeland.seg/prefab/spritedecorative/head/fb009-head.prefab";

                    /// <summary>
                    /// 资源：fb010-head
                    /// </summary>
                    public const string fb010_head_prefab = "homeland.seg/prefab/spritedecorative/head/fb010-head.prefab";

                    /// <summary>
                    /// 资源：g01-head
                    /// </summary>
                    public const string g01_head_prefab = "homeland.seg/prefab/spritedecorative/head/g01-head.prefab";

                    /// <summary>
                    /// 资源：g02-head
                    /// </summary>
                    public const string g02_head_prefab = "homeland.seg/prefab/spritedecorative/head/g02-head.prefab";

                    /// <summary>
                    /// 资源：g03-head
                    /// </summary>
                    public const string g03_head_prefab = "homeland.seg/prefab/spritedecorative/head/g03-head.prefab";

                    /// <summary>
                    /// 资源：h01-head
                    /// </summary>
                    public const string h01_head_prefab = "homeland.seg/prefab/spritedecorative/head/h01-head.prefab";

                    /// <summary>
                    /// 资源：h02-head
                    /// </summary>
                    public const string h02_head_prefab = "homeland.seg/prefab/spritedecorative/head/h02-head.prefab";

                    /// <summary>
                    /// 资源：h04-head
                    /// </summary>
                    public const string h04_head_prefab = "homeland.seg/prefab/spritedecorative/head/h04-head.prefab";

                    /// <summary>
                    /// 资源：ho01-head
                    /// </summary>
                    public const string ho01_head_prefab = "homeland.seg/prefab/spritedecorative/head/ho01-head.prefab";

                    /// <summary>
                    /// 资源：ho02-head
                    /// </summary>
                    public const string ho02_head_prefab = "homeland.seg/prefab/spritedecorative/head/ho02-head.prefab";

                    /// <summary>
                    /// 资源：hu01-head
                    /// </summary>
                    public const string hu01_head_prefab = "homeland.seg/prefab/spritedecorative/head/hu01-head.prefab";

                    /// <summary>
                    /// 资源：hu02-head
                    /// </summary>
                    public const string hu02_head_prefab = "homeland.seg/prefab/spritedecorative/head/hu02-head.prefab";

                    /// <summary>
                    /// 资源：hu03-head
                    /// </summary>
                    public const string hu03_head_prefab = "homeland.seg/prefab/spritedecorative/head/hu03-head.prefab";

                    /// <summary>
                    /// 资源：hu04-head
                    /// </summary>
                    public const string hu04_head_prefab = "homeland.seg/prefab/spritedecorative/head/hu04-head.prefab";

                    /// <summary>
                    /// 资源：hu05-head
                    /// </summary>
                    public const string hu05_head_prefab = "homeland.seg/prefab/spritedecorative/head/hu05-head.prefab";

                    /// <summary>
                    /// 资源：l01-head
                    /// </summary>
                    public const string l01_head_prefab = "homeland.seg/prefab/spritedecorative/head/l01-head.prefab";

                    /// <summary>
                    /// 资源：l02-head
                    /// </summary>
                    public const string l02_head_prefab = "homeland.seg/prefab/spritedecorative/head/l02-head.prefab";

                    /// <summary>
                    /// 资源：l03-head
                    /// </summary>
                    public const string l03_head_prefab = "homeland.seg/prefab/spritedecorative/head/l03-head.prefab";

                    /// <summary>
                    /// 资源：l04-head
                    /// </summary>
                    public const string l04_head_prefab = "homeland.seg/prefab/spritedecorative/head/l04-head.prefab";

                    /// <summary>
                    /// 资源：lu01-head
                    /// </summary>
                    public const string lu01_head_prefab = "homeland.seg/prefab/spritedecorative/head/lu01-head.prefab";

                    /// <summary>
                    /// 资源：lu02-head
                    /// </summary>
                    public const string lu02_head_prefab = "homeland.seg/prefab/spritedecorative/head/lu02-head.prefab";

                    /// <summary>
                    /// 资源：lu03-head
                    /// </summary>
                    public const string lu03_head_prefab = "homeland.seg/prefab/spritedecorative/head/lu03-head.prefab";

                    /// <summary>
                    /// 资源：lu04-head
                    /// </summary>
                    public const string lu04_head_prefab = "homeland.seg/prefab/spritedecorative/head/lu04-head.prefab";

                    /// <summary>
                    /// 资源：lu05-head
                    /// </summary>
                    public const string lu05_head_prefab = "homeland.seg/prefab/spritedecorative/head/lu05-head.prefab";

                    /// <summary>
                    /// 资源：n01-head
                    /// </summary>
                    public const string n01_head_prefab = "homeland.seg/prefab/spritedecorative/head/n01-head.prefab";

                    /// <summary>
                    /// 资源：n02-head
                    /// </summary>
                    public const string n02_head_prefab = "homeland.seg/prefab/spritedecorative/head/n02-head.prefab";

                    /// <summary>
                    /// 资源：n03-head
                    /// </summary>
                    public const string n03_head_prefab = "homeland.seg/prefab/spritedecorative/head/n03-head.prefab";

                    /// <summary>
                    /// 资源：n04-head
                    /// </summary>
                    public const string n04_head_prefab = "homeland.seg/prefab/spritedecorative/head/n04-head.prefab";

                    /// <summary>
                    /// 资源：ni01-head
                    /// </summary>
                    public const string ni01_head_prefab = "homeland.seg/prefab/spritedecorative/head/ni01-head.prefab";

                    /// <summary>
                    /// 资源：ni02-head
                    /// </summary>
                    public const string ni02_head_prefab = "homeland.seg/prefab/spritedecorative/head/ni02-head.prefab";

                    /// <summary>
                    /// 资源：ni03-head
                    /// </summary>
                    public const string ni03_head_prefab = "homeland.seg/prefab/spritedecorative/head/ni03-head.prefab";

                    /// <summary>
                    /// 资源：ni04-head
                    /// </summary>
                    public const string ni04_head_prefab = "homeland.seg/prefab/spritedecorative/head/ni04-head.prefab";

                    /// <summary>
                    /// 资源：partsarea
                    /// </summary>
                    public const string partsarea_prefab = "homeland.seg/prefab/spritedecorative/head/partsarea.prefab";

                    /// <summary>
                    /// 资源：partspos
                    /// </summary>
                    public const string partspos_prefab = "homeland.seg/prefab/spritedecorative/head/partspos.prefab";

                    /// <summary>
                    /// 资源：r01-head
                    /// </summary>
                    public const string r01_head_prefab = "homeland.seg/prefab/spritedecorative/head/r01-head.prefab";

                    /// <summary>
                    /// 资源：s00-head
                    /// </summary>
                    public const string s00_head_prefab = "homeland.seg/prefab/spritedecorative/head/s00-head.prefab";

                    /// <summary>
                    /// 资源：s01-head
                    /// </summary>
                    public const string s01_head_prefab = "homeland.seg/prefab/spritedecorative/head/s01-head.prefab";

                    /// <summary>
                    /// 资源：s02-head
                    /// </summary>
                    public const string s02_head_prefab = "homeland.seg/prefab/spritedecorative/head/s02-head.prefab";

                    /// <summary>
                    /// 资源：se01-head
                    /// </summary>
                    public const string se01_head_prefab = "homeland.seg/prefab/spritedecorative/head/se01-head.prefab";

                    /// <summary>
                    /// 资源：se02-head
                    /// </summary>
                    public const string se02_head_prefab = "homeland.seg/prefab/spritedecorative/head/se02-head.prefab";

                    /// <summary>
                    /// 资源：se03-head
                    /// </summary>
                    public const string se03_head_prefab = "homeland.seg/prefab/spritedecorative/head/se03-head.prefab";

                    /// <summary>
                    /// 资源：se04-head
                    /// </summary>
                    public const string se04_head_prefab = "homeland.seg/prefab/spritedecorative/head/se04-head.prefab";

                    /// <summary>
                    /// 资源：t01-head
                    /// </summary>
                    public const string t01_head_prefab = "homeland.seg/prefab/spritedecorative/head/t01-head.prefab";

                    /// <summary>
                    /// 资源：t02-head
                    /// </summary>
                    public const string t02_head_prefab = "homeland.seg/prefab/spritedecorative/head/t02-head.prefab";

                    /// <summary>
                    /// 资源：y01-head
                    /// </summary>
                    public const string y01_head_prefab = "homeland.seg/prefab/spritedecorative/head/y01-head.prefab";

                    /// <summary>
                    /// 资源：z01-head
                    /// </summary>
                    public const string z01_head_prefab = "homeland.seg/prefab/spritedecorative/head/z01-head.prefab";

                    /// <summary>包含所有资源的数组</summary>
                    public static readonly string[] all = new string[]
                    {
                        a01_head_prefab, // a01-head
                        b01_head_prefab, // b01-head
                        b02_head_prefab, // b02-head
                        b03_head_prefab, // b03-head
                        b04_head_prefab, // b04-head
                        b05_head_prefab, // b05-head
                        b06_head_prefab, // b06-head
                        b07_head_prefab, // b07-head
                        b08_head_prefab, // b08-head
                        b09_head_prefab, // b09-head
                        b10_head_prefab, // b10-head
                        b11_head_prefab, // b11-head
                        b12_head_prefab, // b12-head
                        b13_head_prefab, // b13-head
                        bo01_head_prefab, // bo01-head
                        bo02_head_prefab, // bo02-head
                        bo03_head_prefab, // bo03-head
                        bo04_head_prefab, // bo04-head
                        bo05_head_prefab, // bo05-head
                        bo06_head_prefab, // bo06-head
                        bo07_head_prefab, // bo07-head
                        bo08_head_prefab, // bo08-head
                        bo09_head_prefab, // bo09-head
                        bo10_head_prefab, // bo10-head
                        bo11_head_prefab, // bo11-head
                        bo12_head_prefab, // bo12-head
                        bo13_head_prefab, // bo13-head
                        bo14_head_prefab, // bo14-head
                        bo15_head_prefab, // bo15-head
                        bo16_head_prefab, // bo16-head
                        bo17_head_prefab, // bo17-head
                        bo18_head_prefab, // bo18-head
                        bo19_head_prefab, // bo19-head
                        bo20_head_prefab, // bo20-head
                        bo21_head_prefab, // bo21-head
                        bo22_head_prefab, // bo22-head
                        bo23_head_prefab, // bo23-head
                        e01_head_prefab, // e01-head
                        e02_head_prefab, // e02-head
                        e03_head_prefab, // e03-head
                        e04_head_prefab, // e04-head
                        e05_head_prefab, // e05-head
                        e06_head_prefab, // e06-head
                        fb001_head_prefab, // fb001-head
                        fb002_head_prefab, // fb002-head
                        fb003_head_prefab, // fb003-head
                        fb004_head_prefab, // fb004-head
                        fb005_head_prefab, // fb005-head
                        fb006_head_prefab, // fb006-head
                        fb007_head_prefab, // fb007-head
                        fb008_head_prefab, // fb008-head
                        fb009_head_prefab, // fb009-head
                        fb010_head_prefab, // fb010-head
                        g01_head_prefab, // g01-head
                        g02_head_prefab, // g02-head
                        g03_head_prefab, // g03-head
                        h01_head_prefab, // h01-head
                        h02_head_prefab, // h02-head
                        h04_head_prefab, // h04-head
                        ho01_head_prefab, // ho01-head
                        ho02_head_prefab, // ho02-head
                        hu01_head_prefab, // hu01-head
                        hu02_head_prefab, // hu02-head
                        hu03_head_prefab, // hu03-head
                        hu04_head_prefab, // hu04-head
                        hu05_head_prefab, // hu05-head
                        l01_head_prefab, // l01-head
                        l02_head_prefab, // l02-head
                        l03_head_prefab, // l03-head
                        l04_head_prefab, // l04-head
                        lu01_head_prefab, // lu01-head
                        lu02_head_prefab, // lu02-head
                        lu03_head_prefab, // lu03-head
                        lu04_head_prefab, // lu04-head
                        lu05_head_prefab, // lu05-head
                        n01_head_prefab, // n01-head
                        n02_head_prefab, // n02-head
                        n03_head_prefab, // n03-head
                        n04_head_prefab, // n04-head
                        ni01_head_prefab, // ni01-head
                        ni02_head_prefab, // ni02-head
                        ni03_head_prefab, // ni03-head
                        ni04_head_prefab, // ni04-head
                        partsarea_prefab, // partsarea
                        partspos_prefab, // partspos
                        r01_head_prefab, // r01-head
                        s00_head_prefab, // s00-head
                        s01_head_prefab, // s01-head
                        s02_head_prefab, // s02-head
                        se01_head_prefab, // se01-head
                        se02_head_prefab, // se02-head
                        se03_head_prefab, // se03-head
                        se04_head_prefab, // se04-head
                        t01_head_prefab, // t01-head
                        t02_head_prefab, // t02-head
                        y01_head_prefab, // y01-head
                        z01_head_prefab, // z01-head
                    };
                }
            }
        }

        /// <summary>
        /// 资源类型：audio
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// 资源类型：sound
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// 资源：sfxcgjld01013
                /// </summary>
                public const string sfxcgjld01013_ogg = "homeland.seg/audio/sound/sfxcgjld01013.ogg";

                /// <summary>
                /// 资源：sfxcgjld02006
                /// </summary>
                public const string sfxcgjld02006_ogg = "homeland.seg/audio/sound/sfxcgjld02006.ogg";

                /// <summary>
                /// 资源：sfxcgjld02009
                /// </summary>
                public const string sfxcgjld02009_ogg = "homeland.seg/audio/sound/sfxcgjld02009.ogg";

                /// <summary>
                /// 资源：sfxcgjld02033
                /// </summary>
                public const string sfxcgjld02033_ogg = "homeland.seg/audio/sound/sfxcgjld02033.ogg";

                /// <summary>
                /// 资源：sfxcgjld02034
                /// </summary>
                public const string sfxcgjld02034_ogg = "homeland.seg/audio/sound/sfxcgjld02034.ogg";

                /// <summary>
                /// 资源：sfxcgjld03009
                /// </summary>
                public const string sfxcgjld03009_ogg = "homeland.seg/audio/sound/sfxcgjld03009.ogg";

                /// <summary>
                /// 资源：sfxcgjld03016
                /// </summary>
                public const string sfxcgjld03016_ogg = "homeland.seg/audio/sound/sfxcgjld03016.ogg";

                /// <summary>
                /// 资源：sfxcgjld03017
                /// </summary>
                public const string sfxcgjld03017_ogg = "homeland.seg/audio/sound/sfxcgjld03017.ogg";

                /// <summary>
                /// 资源：sfxcgxzty026
                /// </summary>
                public const string sfxcgxzty026_ogg = "homeland.seg/audio/sound/sfxcgxzty026.ogg";

                /// <summary>包含所有资源的数组</summary>
                public static readonly string[] all = new string[]
                {
                    sfxcgjld01013_ogg, // sfxcgjld01013
                    sfxcgjld02006_ogg, // sfxcgjld02006
                    sfxcgjld02009_ogg, // sfxcgjld02009
                    sfxcgjld02033_ogg, // sfxcgjld02033
                    sfxcgjld02034_ogg, // sfxcgjld02034
                    sfxcgjld03009_ogg, // sfxcgjld03009
                    sfxcgjld03016_ogg, // sfxcgjld03016
                    sfxcgjld03017_ogg, // sfxcgjld03017
                    sfxcgxzty026_ogg, // sfxcgxzty026
                };
            }

            /// <summary>
            /// 资源类型：voice
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// 资源：vhzty00023
                /// </summary>
                public const string vhzty00023_ogg = "homeland.seg/audio/voice/vhzty00023.ogg";

                /// <summary>
                /// 资源：vhzty00024
                /// </summary>
                public const string vhzty00024_ogg = "homeland.seg/audio/voice/vhzty00024.ogg";

                /// <summary>
                /// 资源：vjld00015
                /// </summary>
                public const string vjld00015_ogg = "homeland.seg/audio/voice/vjld00015.ogg";

                /// <summary>
                /// 资源：vjld00041
                /// </summary>
                public const string vjld00041_ogg = "homeland.seg/audio/voice/vjld00041.ogg";

                /// <summary>
                /// 资源：vjld02027
                /// </summary>
                public const string vjld02027_ogg = "homeland.seg/audio/voice/vjld02027.ogg";

                /// <summary>
                /// 资源：vjld02028
                /// </summary>
                public const string vjld02028_ogg = "homeland.seg/audio/voice/vjld02028.ogg";

                /// <summary>
                /// 资源：vjld02029
                /// </summary>
                public const string vjld02029_ogg = "homeland.seg/audio/voice/vjld02029.ogg";

                /// <summary>
                /// 资源：vjld02045
                /// </summary>
                public const string vjld02045_ogg = "homeland.seg/audio/voice/vjld02045.ogg";

                /// <summary>
                /// 资源：vjld02046
                /// </summary>
                public const string vjld02046_ogg = "homeland.seg/audio/voice/vjld02046.ogg";

                /// <summary>
                /// 资源：vjld02047
                /// </summary>
                public const string vjld02047_ogg = "homeland.seg/audio/voice/vjld02047.ogg";

                /// <summary>
                /// 资源：vjld02048
                /// </summary>
                public const string vjld02048_ogg = "homeland.seg/audio/voice/vjld02048.ogg";

                /// <summary>
                /// 资源：vjld03001
                /// </summary>
                public const string vjld03001_ogg = "homeland.seg/audio/voice/vjld03001.ogg";

                /// <summary>
                /// 资源：vjld03002
                /// </summary>
                public const string vjld03002_ogg = "homeland.seg/audio/voice/vjld03002.ogg";

                /// <summary>
                /// 资源：vjld03003
                /// </summary>
                public const string vjld03003_ogg = "homeland.seg/audio/voice/vjld03003.ogg";

                /// <summary>包含所有资源的数组</summary>
                public static readonly string[] all = new string[]
                {
                    vhzty00023_ogg, // vhzty00023
                    vhzty00024_ogg, // vhzty00024
                    vjld00015_ogg, // vjld00015
                    vjld00041_ogg, // vjld00041
                    vjld02027_ogg, // vjld02027
                    vjld02028_ogg, // vjld02028
                    vjld02029_ogg, // vjld02029
                    vjld02045_ogg, // vjld02045
                    vjld02046_ogg, // vjld02046
                    vjld02047_ogg, // vjld02047
                    vjld02048_ogg, // vjld02048
                    vjld03001_ogg, // vjld03001
                    vjld03002_ogg, // vjld03002
                    vjld03003_ogg, // vjld03003
                };
            }

            /// <summary>
            /// 资源类型：bgm
            /// </summary>
            public static class bgm
            {
                /// <summary>
                /// 资源：bgmcgjld03026
                /// </summary>
                public const string bgmcgjld03026_ogg = "homeland.seg/audio/bgm/bgmcgjld03026.ogg";
            }
        }

        /// <summary>
        /// 资源类型：ui
        /// </summary>
        public static class ui
        {
            /// <summary>
            /// 资源类型：推送图
            /// </summary>
            public static class _tui_song_tu
            {
                /// <summary>
                /// 资源：单元考_boss熊
                /// </summary>
                public const string _dan_yuan_kao_boss_xiong_png = "homeland.seg/ui/推送图/单元考_boss熊.png";

                /// <summary>
                /// 资源：单元考_boss龟
                /// </summary>
                public const string _dan_yuan_kao_boss_gui_png = "homeland.seg/ui/推送图/单元考_boss龟.png";

                /// <summary>
                /// 资源：单元考标题
                /// </summary>
                public const string _dan_yuan_kao_biao_ti_png = "homeland.seg/ui/推送图/单元考标题.png";

                /// <summary>
                /// 资源：普通关卡_救精灵
                /// </summary>
                public const string _pu_tong_guan_ka__jiu_jing_ling_png = "homeland.seg/ui/推送图/普通关卡_救精灵.png";

                /// <summary>
                /// 资源：普通关卡_救精灵_新字学习
                /// </summary>
                public const string _pu_tong_guan_ka__jiu_jing_ling__xin_zi_xue_xi_png = "homeland.seg/ui/推送图/普通关卡_救精灵_新字学习.png";

                /// <summary>
                /// 资源：普通关卡_礼物盒
                /// </summary>
                public const string _pu_tong_guan_ka__li_wu_he_png = "homeland.seg/ui/推送图/普通关卡_礼物盒.png";

                /// <summary>
                /// 资源：普通关卡_礼物盒_新字学习
                /// </summary>
                public const string _pu_tong_guan_ka__li_wu_he__xin_zi_xue_xi_png = "homeland.seg/ui/推送图/普通关卡_礼物盒_新字学习.png";

                /// <summary>
                /// 资源：普通关卡_粘贴精灵
                /// </summary>
                public const string _pu_tong_guan_ka__nian_tie_jing_ling_png = "homeland.seg/ui/推送图/普通关卡_粘贴精灵.png";

                /// <summary>
                /// 资源：普通关卡_粘贴精灵_新字学习
                /// </summary>
                public const string _pu_tong_guan_ka__nian_tie_jing_ling__xin_zi_xue_xi_png = "homeland.seg/ui/推送图/普通关卡_粘贴精灵_新字学习.png";

                /// <summary>
                /// 资源：测试_冰激凌
                /// </summary>
                public const string _ce_shi__bing_ji_ling_png = "homeland.seg/ui/推送图/测试_冰激凌.png";

                /// <summary>
                /// 资源：测试_开车
                /// </summary>
                public const string _ce_shi__kai_che_png = "homeland.seg/ui/推送图/测试_开车.png";

                /// <summary>
                /// 资源：测试_找兔子
                /// </summary>
                public const string _ce_shi__zhao_tu_zi_png = "homeland.seg/ui/推送图/测试_找兔子.png";

                /// <summary>
                /// 资源：测试_海底抓鱼
                /// </summary>
                public const string _ce_shi__hai_di_zhua_yu_png = "homeland.seg/ui/推送图/测试_海底抓鱼.png";

                /// <summary>
                /// 资源：测试_烤串
                /// </summary>
                public const string _ce_shi__kao_chuan_png = "homeland.seg/ui/推送图/测试_烤串.png";

                /// <summary>
                /// 资源：测试_钓鱼
                /// </summary>
                public const string _ce_shi__diao_yu_png = "homeland.seg/ui/推送图/测试_钓鱼.png";

                /// <summary>包含所有资源的数组</summary>
                public static readonly string[] all = new string[]
                {
                    _dan_yuan_kao_boss_xiong_png, // 单元考_boss熊
                    _dan_yuan_kao_boss_gui_png, // 单元考_boss龟
                    _dan_yuan_kao_biao_ti_png, // 单元考标题
                    _pu_tong_guan_ka__jiu_jing_ling_png, // 普通关卡_救精灵
                    _pu_tong_guan_ka__jiu_jing_ling__xin_zi_xue_xi_png, // 普通关卡_救精灵_新字学习
                    _pu_tong_guan_ka__li_wu_he_png, // 普通关卡_礼物盒
                    _pu_tong_guan_ka__li_wu_he__xin_zi_xue_xi_png, // 普通关卡_礼物盒_新字学习
                    _pu_tong_guan_ka__nian_tie_jing_ling_png, // 普通关卡_粘贴精灵
                    _pu_tong_guan_ka__nian_tie_jing_ling__xin_zi_xue_xi_png, // 普通关卡_粘贴精灵_新字学习
                    _ce_shi__bing_ji_ling_png, // 测试_冰激凌
                    _ce_shi__kai_che_png, // 测试_开车
                    _ce_shi__zhao_tu_zi_png, // 测试_找兔子
                    _ce_shi__hai_di_zhua_yu_png, // 测试_海底抓鱼
                    _ce_shi__kao_chuan_png, // 测试_烤串
                    _ce_shi__diao_yu_png, // 测试_钓鱼
                };
            }

            /// <summary>
            /// 资源类型：combo
            /// </summary>
            public static class combo
            {
                /// <summary>
                /// 资源类型：连续答对10
                /// </summary>
                public static class _lian_xu_da_dui10
                {
                    /// <summary>
                    /// 资源：0
                    /// </summary>
                    public const string _0_png = "homeland.seg/ui/combo/连续答对10/0.png";

                    /// <summary>
                    /// 资源：1
                    /// </summary>
                    public const string _1_png = "homeland.seg/ui/combo/连续答对10/1.png";

                    /// <summary>
                    /// 资源：10
                    /// </summary>
                    public const string _10_png = "homeland.seg/ui/combo/连续答对10/10.png";

                    /// <summary>
                    /// 资源：2
                    /// </summary>
                    public const string _2_png = "homeland.seg/ui/combo/连续答对10/2.png";

                    /// <summary>
                    /// 资源：3
                    /// </summary>
                    public const string _3_png = "homeland.seg/ui/combo/连续答对10/3.png";

                    /// <summary>
                    /// 资源：4
                    /// </summary>
                    public const string _4_png = "homeland.seg/ui/combo/连续答对10/4.png";

                    /// <summary>
                    /// 资源：5
                    /// </summary>
                    public const string _5_png = "homeland.seg/ui/combo/连续答对10/5.png";

                    /// <summary>
                    /// 资源：6
                    /// </summary>
                    public const string _6_png = "homeland.seg/ui/combo/连续答对10/6.png";

                    /// <summary>
                    /// 资源：7
                    /// </summary>
                    public const string _7_png = "homeland.seg/ui/combo/连续答对10/7.png";

                    /// <summary>
                    /// 资源：8
                    /// </summary>
                    public const string _8_png = "homeland.seg/ui/combo/连续答对10/8.png";

                    /// <summary>
                    /// 资源：9
                    /// </summary>
                    public const string _9_png = "homeland.seg/ui/combo/连续答对10/9.png";

                    /// <summary>
                    /// 资源：x
                    /// </summary>
                    public const string x_png = "homeland.seg/ui/combo/连续答对10/x.png";

                    /// <summary>
                    /// 资源：打钩
                    /// </summary>
                    public const string _da_gou_png = "homeland.seg/ui/combo/连续答对10/打钩.png";

                    /// <summary>包含所有资源的数组</summary>
                    public static readonly string[] all = new string[]
                    {
                        _0_png, // 0
                        _1_png, // 1
                        _10_png, // 10
                        _2_png, // 2
                        _3_png, // 3
                        _4_png, // 4
                        _5_png, // 5
                        _6_png, // 6
                        _7_png, // 7
                        _8_png, // 8
                        _9_png, // 9
                        x_png, // x
                        _da_gou_png, // 打钩
                    };
                }

                /// <summary>
                /// 资源类型：连续答对3
                /// </summary>
                public static class _lian_xu_da_dui3
                {
                    /// <summary>
                    /// 资源：0
                    /// </summary>
                    public const string _0_png = "homeland.seg/ui/combo/连续答对3/0.png";

                    /// <summary>
                    /// 资源：1
                    /// </summary>
                    public const string _1_png = "homeland.seg/ui/combo/连续答对3/1.png";

                    /// <summary>
                    /// 资源：10
                    /// </summary>
                    public const string _10_png = "homeland.seg/ui/combo/连续答对3/10.png";

                    /// <summary>
                    /// 资源：2
                    /// </summary>
                    public const string _2_png = "homeland.seg/ui/combo/连续答对3/2.png";

                    /// <summary>
                    /// 资源：3
                    /// </summary>
                    public const string _3_png = "homeland.seg/ui/combo/连续答对3/3.png";

                    /// <summary>
                    /// 资源：4
                    /// </summary>
                    public const string _4_png = "homeland.seg/ui/combo/连续答对3/4.png";

                    /// <summary>
                    /// 资源：5
                    /// </summary>
                    public const string _5_png = "homeland.seg/ui/combo/连续答对3/5.png";

                    /// <summary>
                    /// 资源：6
                    /// </summary>
                    public const string _6_png = "homeland.seg/ui/combo/连续答对3/6.png";

                    /// <summary>
                    /// 资源：7
                    /// </summary>
                    public const string _7_png = "homeland.seg/ui/combo/连续答对3/7.png";

                    /// <summary>
                    /// 资源：8
                    /// </summary>
                    public const string _8_png = "homeland.seg/ui/combo/连续答对3/8.png";

                    /// <summary>
                    /// 资源：9
                    /// </summary>
                    public const string _9_png = "homeland.seg/ui/combo/连续答对3/9.png";

                    /// <summary>
                    /// 资源：x
                    /// </summary>
                    public const string x_png = "homeland.seg/ui/combo/连续答对3/x.png";

                    /// <summary>
                    /// 资源：打钩
                    /// </summary>
                    public const string _da_gou_png = "homeland.seg/ui/combo/连续答对3/打钩.png";

                    /// <summary>包含所有资源的数组</summary>
                    public static readonly string[] all = new string[]
                    {
                        _0_png, // 0
                        _1_png, // 1
                        _10_png, // 10
                        _2_png, // 2
                        _3_png, // 3
                        _4_png, // 4
                        _5_png, // 5
                        _6_png, // 6
                        _7_png, // 7
                        _8_png, // 8
                        _9_png, // 9
                        x_png, // x
                        _da_gou_png, // 打钩
                    };
                }

                /// <summary>
                /// 资源类型：连续答对6
                /// </summary>
                public static class _lian_xu_da_dui6
                {
                    /// <summary>
                    /// 资源：0
                    /// </summary>
                    public const string _0_png = "homeland.seg/ui/combo/连续答对6/0.png";

                    /// <summary>
                    /// 资源：1
                    /// </summary>
                    public const string _1_png = "homeland.seg/ui/combo/连续答对6/1.png";

                    /// <summary>
                    /// 资源：10
                    /// </summary>
                    public const string _10_png = "homeland.seg/ui/combo/连续答对6/10.png";

                    /// <summary>
                    /// 资源：2
                    /// </summary>
                    public const string _2_png = "homeland.seg/ui/combo/连续答对6/2.png";

                    /// <summary>
                    /// 资源：3
                    /// </summary>
                    public const string _3_png = "homeland.seg/ui/combo/连续答对6/3.png";

                    /// <summary>
                    /// 资源：4
                    /// </summary>
                    public const string _4_png = "homeland.seg/ui/combo/连续答对6/4.png";

                    /// <summary>
                    /// 资源：5
                    /// </summary>
                    public const string _5_png = "homeland.seg/ui/combo/连续答对6/5.png";

                    /// <summary>
                    /// 资源：6
                    /// </summary>
                    public const string _6_png = "homeland.seg/ui/combo/连续答对6/6.png";

                    /// <summary>
                    /// 资源：7
                    /// </summary>
                    public const string _7_png = "homeland.seg/ui/combo/连续答对6/7.png";

                    /// <summary>
                    /// 资源：8
                    /// </summary>
                    public const string _8_png = "homeland.seg/ui/combo/连续答对6/8.png";

                    /// <summary>
                    /// 资源：9
                    /// </summary>
                    public const string _9_png = "homeland.seg/ui/combo/连续答对6/9.png";

                    /// <summary>
                    /// 资源：x
                    /// </summary>
                    public const string x_png = "homeland.seg/ui/combo/连续答对6/x.png";

                    /// <summary>
                    /// 资源：打钩
                    /// </summary>
                    public const string _da_gou_png = "homeland.seg/ui/combo/连续答对6/打钩.png";

                    /// <summary>包含所有资源的数组</summary>
                    public static readonly string[] all = new string[]
                    {
                        _0_png, // 0
                        _1_png, // 1
                        _10_png, // 10
                        _2_png, // 2
                        _3_png, // 3
                        _4_png, // 4
                        _5_png, // 5
                        _6_png, // 6
                        _7_png, // 7
                        _8_png, // 8
                        _9_png, // 9
                        x_png, // x
                        _da_gou_png, // 打钩
                    };
                }
            }
        }

        /// <summary>
        /// 资源类型：texture
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// 资源类型：拼字互动
            /// </summary>
            public static class _pin_zi_hu_dong
            {
                /// <summary>
                /// 资源类型：道具
                /// </summary>
                public static class _dao_ju
                {
                    /// <summary>
                    /// 资源：哈密瓜
                    /// </summary>
                    public const string _ha_mi_gua_png = "homeland.seg/texture/拼字互动/道具/哈密瓜.png";

                    /// <summary>
                    /// 资源：土豆串
                    /// </summary>
                    public const string _tu_dou_chuan_png = "homeland.seg/texture/拼字互动/道具/土豆串.png";

                    /// <summary>
                    /// 资源：牛肉串
                    /// </summary>
                    public const string _niu_rou_chuan_png = "homeland.seg/texture/拼字互动/道具/牛肉串.png";

                    /// <summary>
                    /// 资源：玉米串
                    /// </summary>
                    public const string _yu_mi_chuan_png = "homeland.seg/texture/拼字互动/道具/玉米串.png";

                    /// <summary>
                    /// 资源：芝士
                    /// </summary>
                    public const string _zhi_shi_png = "homeland.seg/texture/拼字互动/道具/芝士.png";

                    /// <summary>
                    /// 资源：菠萝
                    /// </summary>
                    public const string _bo_luo_png = "homeland.seg/texture/拼字互动/道具/菠萝.png";

                    /// <summary>
                    /// 资源：虾
                    /// </summary>
                    public const string _xia_png = "homeland.seg/texture/拼字互动/道具/虾.png";

                    /// <summary>
                    /// 资源：香肠串
                    /// </summary>
                    public const string _xiang_chang_chuan_png = "homeland.seg/texture/拼字互动/道具/香肠串.png";

                    /// <summary>
                    /// 资源：鱼
                    /// </summary>
                    public const string _yu_png = "homeland.seg/texture/拼字互动/道具/鱼.png";

                    /// <summary>
                    /// 资源：鸡翅串
                    /// </summary>
                    public const string _ji_chi_chuan_png = "homeland.seg/texture/拼字互动/道具/鸡翅串.png";

                    /// <summary>包含所有资源的数组</summary>
                    public static readonly string[] all = new string[]
                    {
                        _ha_mi_gua_png, // 哈密瓜
                        _tu_dou_chuan_png, // 土豆串
                        _niu_rou_chuan_png, // 牛肉串
                        _yu_mi_chuan_png, // 玉米串
                        _zhi_shi_png, // 芝士
                        _bo_luo_png, // 菠萝
                        _xia_png, // 虾
                        _xiang_chang_chuan_png, // 香肠串
                        _yu_png, // 鱼
                        _ji_chi_chuan_png, // 鸡翅串
                    };
                }
            }
        }
    }
}
