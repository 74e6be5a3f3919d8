using UnityEngine;

namespace Hotfix.ChineseCharacter.R.Main.ConnectingCourses
{
    /// <summary>
    /// 场景: `Main/Main3D/ConnectingCourses/connectingcourses.seg/connectingcourses.unity`
    /// 所在Yoo Asset地址: `main/connectingcourses_seg`
    /// </summary>
    public static class connectingcourses_seg
    {
        /// <summary>
        /// 场景路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/connectingcourses.unity`
        /// </summary>
        public const string connectingcourses_unity = "connectingcourses.seg/connectingcourses.unity";
        /// <summary>
        /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/animation`
        /// </summary>
        public static class animation
        {
            /// <summary>
            /// 资源路径: `connectingcourses.seg/animation/charactersettlement_duobao_success 1.controller`
            /// </summary>
            public const string charactersettlement_duobao_success_1_controller = "connectingcourses.seg/animation/charactersettlement_duobao_success 1.controller";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/animation/魔力字卡碎片animation.anim`
            /// </summary>
            public const string _mo_li_zi_ka_sui_piananimation_anim = "connectingcourses.seg/animation/魔力字卡碎片animation.anim";
            /// <summary>
            /// 集合: `charactersettlement_duobao_success 1.controller`, `魔力字卡碎片animation.anim`
            /// </summary>
            public static readonly string[] all = new string[]{charactersettlement_duobao_success_1_controller, _mo_li_zi_ka_sui_piananimation_anim};
        }
        /// <summary>
        /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/animator`
        /// </summary>
        public static class animator
        {
            /// <summary>
            /// 资源路径: `connectingcourses.seg/animator/buttoncourse.controller`
            /// </summary>
            public const string buttoncourse_controller = "connectingcourses.seg/animator/buttoncourse.controller";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/animator/dida.controller`
            /// </summary>
            public const string dida_controller = "connectingcourses.seg/animator/dida.controller";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/animator/duobao.controller`
            /// </summary>
            public const string duobao_controller = "connectingcourses.seg/animator/duobao.controller";
            /// <summary>
            /// 集合: `buttoncourse.controller`, `dida.controller`, `duobao.controller`
            /// </summary>
            public static readonly string[] all = new string[]{buttoncourse_controller, dida_controller, duobao_controller};
        }
        /// <summary>
        /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/material`
        /// </summary>
        public static class material
        {
            /// <summary>
            /// 资源路径: `connectingcourses.seg/material/正面 1.mat`
            /// </summary>
            public const string _zheng_mian_1_mat = "connectingcourses.seg/material/正面 1.mat";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/material/背面 1.mat`
            /// </summary>
            public const string _bei_mian_1_mat = "connectingcourses.seg/material/背面 1.mat";
            /// <summary>
            /// 集合: `正面 1.mat`, `背面 1.mat`
            /// </summary>
            public static readonly string[] all = new string[]{_zheng_mian_1_mat, _bei_mian_1_mat};
        }
        /// <summary>
        /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/prefab`
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// 资源路径: `connectingcourses.seg/prefab/rewardbroadcast.prefab`
            /// </summary>
            public const string rewardbroadcast_prefab = "connectingcourses.seg/prefab/rewardbroadcast.prefab";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/prefab/ui_frm_awardcardbackground.prefab`
            /// </summary>
            public const string ui_frm_awardcardbackground_prefab = "connectingcourses.seg/prefab/ui_frm_awardcardbackground.prefab";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/prefab/ui_frm_connectingcoursesback.prefab`
            /// </summary>
            public const string ui_frm_connectingcoursesback_prefab = "connectingcourses.seg/prefab/ui_frm_connectingcoursesback.prefab";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/prefab/ui_wnd_awardcard.asset`
            /// </summary>
            public const string ui_wnd_awardcard_asset = "connectingcourses.seg/prefab/ui_wnd_awardcard.asset";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/prefab/ui_wnd_awardcard.prefab`
            /// </summary>
            public const string ui_wnd_awardcard_prefab = "connectingcourses.seg/prefab/ui_wnd_awardcard.prefab";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/prefab/ui_wnd_awardfragmentshow.asset`
            /// </summary>
            public const string ui_wnd_awardfragmentshow_asset = "connectingcourses.seg/prefab/ui_wnd_awardfragmentshow.asset";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/prefab/ui_wnd_awardfragmentshow.prefab`
            /// </summary>
            public const string ui_wnd_awardfragmentshow_prefab = "connectingcourses.seg/prefab/ui_wnd_awardfragmentshow.prefab";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/prefab/ui_wnd_ccoursesettlement.prefab`
            /// </summary>
            public const string ui_wnd_ccoursesettlement_prefab = "connectingcourses.seg/prefab/ui_wnd_ccoursesettlement.prefab";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/prefab/ui_wnd_coursepanel.prefab`
            /// </summary>
            public const string ui_wnd_coursepanel_prefab = "connectingcourses.seg/prefab/ui_wnd_coursepanel.prefab";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/prefab/ui_wnd_gotolearn.prefab`
            /// </summary>
            public const string ui_wnd_gotolearn_prefab = "connectingcourses.seg/prefab/ui_wnd_gotolearn.prefab";
            /// <summary>
            /// 集合: `rewardbroadcast.prefab`, `ui_frm_awardcardbackground.prefab`, `ui_frm_connectingcoursesback.prefab`, `ui_wnd_awardcard.asset`, `ui_wnd_awardcard.prefab`, `ui_wnd_awardfragmentshow.asset`, `ui_wnd_awardfragmentshow.prefab`, `ui_wnd_ccoursesettlement.prefab`, `ui_wnd_coursepanel.prefab`, `ui_wnd_gotolearn.prefab`
            /// </summary>
            public static readonly string[] all = new string[]{rewardbroadcast_prefab, ui_frm_awardcardbackground_prefab, ui_frm_connectingcoursesback_prefab, ui_wnd_awardcard_asset, ui_wnd_awardcard_prefab, ui_wnd_awardfragmentshow_asset, ui_wnd_awardfragmentshow_prefab, ui_wnd_ccoursesettlement_prefab, ui_wnd_coursepanel_prefab, ui_wnd_gotolearn_prefab};
            /// <summary>
            /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/prefab/table`
            /// </summary>
            public static class table
            {
                /// <summary>
                /// 资源路径: `connectingcourses.seg/prefab/table/awardpanel.prefab`
                /// </summary>
                public const string awardpanel_prefab = "connectingcourses.seg/prefab/table/awardpanel.prefab";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/prefab/table/courseitems.prefab`
                /// </summary>
                public const string courseitems_prefab = "connectingcourses.seg/prefab/table/courseitems.prefab";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/prefab/table/cworditem.prefab`
                /// </summary>
                public const string cworditem_prefab = "connectingcourses.seg/prefab/table/cworditem.prefab";
                /// <summary>
                /// 集合: `awardpanel.prefab`, `courseitems.prefab`, `cworditem.prefab`
                /// </summary>
                public static readonly string[] all = new string[]{awardpanel_prefab, courseitems_prefab, cworditem_prefab};
            }
            /// <summary>
            /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/prefab/video`
            /// </summary>
            public static class video
            {
                /// <summary>
                /// 资源路径: `connectingcourses.seg/prefab/video/ui_wnd_ccoursevideo.prefab`
                /// </summary>
                public const string ui_wnd_ccoursevideo_prefab = "connectingcourses.seg/prefab/video/ui_wnd_ccoursevideo.prefab";
            }
        }
        /// <summary>
        /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/ui`
        /// </summary>
        public static class ui
        {
            /// <summary>
            /// 资源路径: `connectingcourses.seg/ui/下载课件.png`
            /// </summary>
            public const string _xia_zai_ke_jian_png = "connectingcourses.seg/ui/下载课件.png";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/ui/分割线.png`
            /// </summary>
            public const string _fen_ge_xian_png = "connectingcourses.seg/ui/分割线.png";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/ui/打钩.png`
            /// </summary>
            public const string _da_gou_png = "connectingcourses.seg/ui/打钩.png";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/ui/课程列表底板.png`
            /// </summary>
            public const string _ke_cheng_lie_biao_di_ban_png = "connectingcourses.seg/ui/课程列表底板.png";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/ui/课程底板.png`
            /// </summary>
            public const string _ke_cheng_di_ban_png = "connectingcourses.seg/ui/课程底板.png";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/ui/锁.png`
            /// </summary>
            public const string _suo_png = "connectingcourses.seg/ui/锁.png";
            /// <summary>
            /// 资源路径: `connectingcourses.seg/ui/锁去色.png`
            /// </summary>
            public const string _suo_qu_se_png = "connectingcourses.seg/ui/锁去色.png";
            /// <summary>
            /// 集合: `下载课件.png`, `分割线.png`, `打钩.png`, `课程列表底板.png`, `课程底板.png`, `锁.png`, `锁去色.png`
            /// </summary>
            public static readonly string[] all = new string[]{_xia_zai_ke_jian_png, _fen_ge_xian_png, _da_gou_png, _ke_cheng_lie_biao_di_ban_png, _ke_cheng_di_ban_png, _suo_png, _suo_qu_se_png};
            /// <summary>
            /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/ui/back`
            /// </summary>
            public static class back
            {
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/back/魔力字卡碎片1.png`
                /// </summary>
                public const string _mo_li_zi_ka_sui_pian1_png = "connectingcourses.seg/ui/back/魔力字卡碎片1.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/back/魔力字卡碎片2.png`
                /// </summary>
                public const string _mo_li_zi_ka_sui_pian2_png = "connectingcourses.seg/ui/back/魔力字卡碎片2.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/back/魔力字卡碎片3.png`
                /// </summary>
                public const string _mo_li_zi_ka_sui_pian3_png = "connectingcourses.seg/ui/back/魔力字卡碎片3.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/back/魔力字卡碎片4.png`
                /// </summary>
                public const string _mo_li_zi_ka_sui_pian4_png = "connectingcourses.seg/ui/back/魔力字卡碎片4.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/back/魔力字卡碎片5.png`
                /// </summary>
                public const string _mo_li_zi_ka_sui_pian5_png = "connectingcourses.seg/ui/back/魔力字卡碎片5.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/back/魔力字卡碎片6.png`
                /// </summary>
                public const string _mo_li_zi_ka_sui_pian6_png = "connectingcourses.seg/ui/back/魔力字卡碎片6.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/back/魔力字卡碎片7.png`
                /// </summary>
                public const string _mo_li_zi_ka_sui_pian7_png = "connectingcourses.seg/ui/back/魔力字卡碎片7.png";
                /// <summary>
                /// 集合: `魔力字卡碎片1.png`, `魔力字卡碎片2.png`, `魔力字卡碎片3.png`, `魔力字卡碎片4.png`, `魔力字卡碎片5.png`, `魔力字卡碎片6.png`, `魔力字卡碎片7.png`
                /// </summary>
                public static readonly string[] all = new string[]{_mo_li_zi_ka_sui_pian1_png, _mo_li_zi_ka_sui_pian2_png, _mo_li_zi_ka_sui_pian3_png, _mo_li_zi_ka_sui_pian4_png, _mo_li_zi_ka_sui_pian5_png, _mo_li_zi_ka_sui_pian6_png, _mo_li_zi_ka_sui_pian7_png};
            }
            /// <summary>
            /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/ui/gotolearn`
            /// </summary>
            public static class gotolearn
            {
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/gotolearn/关卡还没完成.png`
                /// </summary>
                public const string _guan_ka_hai_mei_wan_cheng_png = "connectingcourses.seg/ui/gotolearn/关卡还没完成.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/gotolearn/多宝.png`
                /// </summary>
                public const string _duo_bao_png = "connectingcourses.seg/ui/gotolearn/多宝.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/gotolearn/草地.png`
                /// </summary>
                public const string _cao_di_png = "connectingcourses.seg/ui/gotolearn/草地.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/gotolearn/跳字设置.png`
                /// </summary>
                public const string _tiao_zi_she_zhi_png = "connectingcourses.seg/ui/gotolearn/跳字设置.png";
                /// <summary>
                /// 集合: `关卡还没完成.png`, `多宝.png`, `草地.png`, `跳字设置.png`
                /// </summary>
                public static readonly string[] all = new string[]{_guan_ka_hai_mei_wan_cheng_png, _duo_bao_png, _cao_di_png, _tiao_zi_she_zhi_png};
            }
            /// <summary>
            /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/ui/reward`
            /// </summary>
            public static class reward
            {
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/奖励区底板.png`
                /// </summary>
                public const string _jiang_li_qu_di_ban_png = "connectingcourses.seg/ui/reward/奖励区底板.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/奖励区底板斜底板.png`
                /// </summary>
                public const string _jiang_li_qu_di_ban_xie_di_ban_png = "connectingcourses.seg/ui/reward/奖励区底板斜底板.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/当前状态奖励底板.png`
                /// </summary>
                public const string _dang_qian_zhuang_tai_jiang_li_di_ban_png = "connectingcourses.seg/ui/reward/当前状态奖励底板.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/未拼卡片.png`
                /// </summary>
                public const string _wei_pin_ka_pian_png = "connectingcourses.seg/ui/reward/未拼卡片.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/未获得.png`
                /// </summary>
                public const string _wei_huo_de_png = "connectingcourses.seg/ui/reward/未获得.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/标题.png`
                /// </summary>
                public const string _biao_ti_png = "connectingcourses.seg/ui/reward/标题.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/海洋球.png`
                /// </summary>
                public const string _hai_yang_qiu_png = "connectingcourses.seg/ui/reward/海洋球.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/滑板车.png`
                /// </summary>
                public const string _hua_ban_che_png = "connectingcourses.seg/ui/reward/滑板车.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/滑索.png`
                /// </summary>
                public const string _hua_suo_png = "connectingcourses.seg/ui/reward/滑索.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/碎片1.png`
                /// </summary>
                public const string _sui_pian1_png = "connectingcourses.seg/ui/reward/碎片1.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/碎片2.png`
                /// </summary>
                public const string _sui_pian2_png = "connectingcourses.seg/ui/reward/碎片2.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/碎片3.png`
                /// </summary>
                public const string _sui_pian3_png = "connectingcourses.seg/ui/reward/碎片3.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/碎片4.png`
                /// </summary>
                public const string _sui_pian4_png = "connectingcourses.seg/ui/reward/碎片4.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/碎片5.png`
                /// </summary>
                public const string _sui_pian5_png = "connectingcourses.seg/ui/reward/碎片5.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/碎片6.png`
                /// </summary>
                public const string _sui_pian6_png = "connectingcourses.seg/ui/reward/碎片6.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/碎片7.png`
                /// </summary>
                public const string _sui_pian7_png = "connectingcourses.seg/ui/reward/碎片7.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/获得所有奖励.png`
                /// </summary>
                public const string _huo_de_suo_you_jiang_li_png = "connectingcourses.seg/ui/reward/获得所有奖励.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/reward/非当前状态奖励底板.png`
                /// </summary>
                public const string _fei_dang_qian_zhuang_tai_jiang_li_di_ban_png = "connectingcourses.seg/ui/reward/非当前状态奖励底板.png";
                /// <summary>
                /// 集合: `奖励区底板.png`, `奖励区底板斜底板.png`, `当前状态奖励底板.png`, `未拼卡片.png`, `未获得.png`, `标题.png`, `海洋球.png`, `滑板车.png`, `滑索.png`, `碎片1.png`, `碎片2.png`, `碎片3.png`, `碎片4.png`, `碎片5.png`, `碎片6.png`, `碎片7.png`, `获得所有奖励.png`, `非当前状态奖励底板.png`
                /// </summary>
                public static readonly string[] all = new string[]{_jiang_li_qu_di_ban_png, _jiang_li_qu_di_ban_xie_di_ban_png, _dang_qian_zhuang_tai_jiang_li_di_ban_png, _wei_pin_ka_pian_png, _wei_huo_de_png, _biao_ti_png, _hai_yang_qiu_png, _hua_ban_che_png, _hua_suo_png, _sui_pian1_png, _sui_pian2_png, _sui_pian3_png, _sui_pian4_png, _sui_pian5_png, _sui_pian6_png, _sui_pian7_png, _huo_de_suo_you_jiang_li_png, _fei_dang_qian_zhuang_tai_jiang_li_di_ban_png};
            }
            /// <summary>
            /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/ui/settlement`
            /// </summary>
            public static class settlement
            {
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/settlement/小红花未获得.png`
                /// </summary>
                public const string _xiao_hong_hua_wei_huo_de_png = "connectingcourses.seg/ui/settlement/小红花未获得.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/settlement/汉字底板.png`
                /// </summary>
                public const string _han_zi_di_ban_png = "connectingcourses.seg/ui/settlement/汉字底板.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/settlement/测试通过波浪1.png`
                /// </summary>
                public const string _ce_shi_tong_guo_bo_lang1_png = "connectingcourses.seg/ui/settlement/测试通过波浪1.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/settlement/测试通过波浪2.png`
                /// </summary>
                public const string _ce_shi_tong_guo_bo_lang2_png = "connectingcourses.seg/ui/settlement/测试通过波浪2.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/settlement/课程结算-complete.png`
                /// </summary>
                public const string _ke_cheng_jie_suan_complete_png = "connectingcourses.seg/ui/settlement/课程结算-complete.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/settlement/课程结算-胜利-学习完成.png`
                /// </summary>
                public const string _ke_cheng_jie_suan__sheng_li__xue_xi_wan_cheng_png = "connectingcourses.seg/ui/settlement/课程结算-胜利-学习完成.png";
                /// <summary>
                /// 集合: `小红花未获得.png`, `汉字底板.png`, `测试通过波浪1.png`, `测试通过波浪2.png`, `课程结算-complete.png`, `课程结算-胜利-学习完成.png`
                /// </summary>
                public static readonly string[] all = new string[]{_xiao_hong_hua_wei_huo_de_png, _han_zi_di_ban_png, _ce_shi_tong_guo_bo_lang1_png, _ce_shi_tong_guo_bo_lang2_png, _ke_cheng_jie_suan_complete_png, _ke_cheng_jie_suan__sheng_li__xue_xi_wan_cheng_png};
            }
            /// <summary>
            /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/ui/tinwordformat`
            /// </summary>
            public static class tinwordformat
            {
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/learn0.png`
                /// </summary>
                public const string learn0_png = "connectingcourses.seg/ui/tinwordformat/learn0.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/learn2.png`
                /// </summary>
                public const string learn2_png = "connectingcourses.seg/ui/tinwordformat/learn2.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/learn3.png`
                /// </summary>
                public const string learn3_png = "connectingcourses.seg/ui/tinwordformat/learn3.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/弯钩.png`
                /// </summary>
                public const string _wan_gou_png = "connectingcourses.seg/ui/tinwordformat/弯钩.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/捺.png`
                /// </summary>
                public const string _na_png = "connectingcourses.seg/ui/tinwordformat/捺.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/撇.png`
                /// </summary>
                public const string _pie_png = "connectingcourses.seg/ui/tinwordformat/撇.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/横.png`
                /// </summary>
                public const string _heng_png = "connectingcourses.seg/ui/tinwordformat/横.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/横折.png`
                /// </summary>
                public const string _heng_zhe_png = "connectingcourses.seg/ui/tinwordformat/横折.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/横折弯钩.png`
                /// </summary>
                public const string _heng_zhe_wan_gou_png = "connectingcourses.seg/ui/tinwordformat/横折弯钩.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/横折钩.png`
                /// </summary>
                public const string _heng_zhe_gou_png = "connectingcourses.seg/ui/tinwordformat/横折钩.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/横撇.png`
                /// </summary>
                public const string _heng_pie_png = "connectingcourses.seg/ui/tinwordformat/横撇.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/点.png`
                /// </summary>
                public const string _dian_png = "connectingcourses.seg/ui/tinwordformat/点.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/竖.png`
                /// </summary>
                public const string _shu_png = "connectingcourses.seg/ui/tinwordformat/竖.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/竖弯.png`
                /// </summary>
                public const string _shu_wan_png = "connectingcourses.seg/ui/tinwordformat/竖弯.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/竖弯钩.png`
                /// </summary>
                public const string _shu_wan_gou_png = "connectingcourses.seg/ui/tinwordformat/竖弯钩.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tinwordformat/竖折.png`
                /// </summary>
                public const string _shu_zhe_png = "connectingcourses.seg/ui/tinwordformat/竖折.png";
                /// <summary>
                /// 集合: `learn0.png`, `learn2.png`, `learn3.png`, `弯钩.png`, `捺.png`, `撇.png`, `横.png`, `横折.png`, `横折弯钩.png`, `横折钩.png`, `横撇.png`, `点.png`, `竖.png`, `竖弯.png`, `竖弯钩.png`, `竖折.png`
                /// </summary>
                public static readonly string[] all = new string[]{learn0_png, learn2_png, learn3_png, _wan_gou_png, _na_png, _pie_png, _heng_png, _heng_zhe_png, _heng_zhe_wan_gou_png, _heng_zhe_gou_png, _heng_pie_png, _dian_png, _shu_png, _shu_wan_png, _shu_wan_gou_png, _shu_zhe_png};
            }
            /// <summary>
            /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/ui/tool`
            /// </summary>
            public static class tool
            {
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tool/卧室_家具_滑索.png`
                /// </summary>
                public const string _wo_shi__jia_ju__hua_suo_png = "connectingcourses.seg/ui/tool/卧室_家具_滑索.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tool/玩耍区_玩耍道具_海洋球.png`
                /// </summary>
                public const string _wan_shua_qu__wan_shua_dao_ju__hai_yang_qiu_png = "connectingcourses.seg/ui/tool/玩耍区_玩耍道具_海洋球.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/tool/玩耍区_玩耍道具_滑板车.png`
                /// </summary>
                public const string _wan_shua_qu__wan_shua_dao_ju__hua_ban_che_png = "connectingcourses.seg/ui/tool/玩耍区_玩耍道具_滑板车.png";
                /// <summary>
                /// 集合: `卧室_家具_滑索.png`, `玩耍区_玩耍道具_海洋球.png`, `玩耍区_玩耍道具_滑板车.png`
                /// </summary>
                public static readonly string[] all = new string[]{_wo_shi__jia_ju__hua_suo_png, _wan_shua_qu__wan_shua_dao_ju__hai_yang_qiu_png, _wan_shua_qu__wan_shua_dao_ju__hua_ban_che_png};
            }
            /// <summary>
            /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/ui/video`
            /// </summary>
            public static class video
            {
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/video/定位点.png`
                /// </summary>
                public const string _ding_wei_dian_png = "connectingcourses.seg/ui/video/定位点.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/video/播放按钮.png`
                /// </summary>
                public const string _bo_fang_an_niu_png = "connectingcourses.seg/ui/video/播放按钮.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/video/明天开课底板.png`
                /// </summary>
                public const string _ming_tian_kai_ke_di_ban_png = "connectingcourses.seg/ui/video/明天开课底板.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/video/暂停按钮.png`
                /// </summary>
                public const string _zan_ting_an_niu_png = "connectingcourses.seg/ui/video/暂停按钮.png";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/ui/video/进度条.png`
                /// </summary>
                public const string _jin_du_tiao_png = "connectingcourses.seg/ui/video/进度条.png";
                /// <summary>
                /// 集合: `定位点.png`, `播放按钮.png`, `明天开课底板.png`, `暂停按钮.png`, `进度条.png`
                /// </summary>
                public static readonly string[] all = new string[]{_ding_wei_dian_png, _bo_fang_an_niu_png, _ming_tian_kai_ke_di_ban_png, _zan_ting_an_niu_png, _jin_du_tiao_png};
            }
        }
        /// <summary>
        /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/audio`
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/audio/sound`
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/sound/sfxcggg01140.ogg`
                /// </summary>
                public const string sfxcggg01140_ogg = "connectingcourses.seg/audio/sound/sfxcggg01140.ogg";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/sound/sfxcggg01141.ogg`
                /// </summary>
                public const string sfxcggg01141_ogg = "connectingcourses.seg/audio/sound/sfxcggg01141.ogg";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/sound/sfxcgyxxj001.ogg`
                /// </summary>
                public const string sfxcgyxxj001_ogg = "connectingcourses.seg/audio/sound/sfxcgyxxj001.ogg";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/sound/sfxcgyxxj002.ogg`
                /// </summary>
                public const string sfxcgyxxj002_ogg = "connectingcourses.seg/audio/sound/sfxcgyxxj002.ogg";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/sound/sfxcgyxxj003.ogg`
                /// </summary>
                public const string sfxcgyxxj003_ogg = "connectingcourses.seg/audio/sound/sfxcgyxxj003.ogg";
                /// <summary>
                /// 集合: `sfxcggg01140.ogg`, `sfxcggg01141.ogg`, `sfxcgyxxj001.ogg`, `sfxcgyxxj002.ogg`, `sfxcgyxxj003.ogg`
                /// </summary>
                public static readonly string[] all = new string[]{sfxcggg01140_ogg, sfxcggg01141_ogg, sfxcgyxxj001_ogg, sfxcgyxxj002_ogg, sfxcgyxxj003_ogg};
            }
            /// <summary>
            /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/audio/voice`
            /// </summary>
            public static class voice
            {
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/voice/vhzty00023.ogg`
                /// </summary>
                public const string vhzty00023_ogg = "connectingcourses.seg/audio/voice/vhzty00023.ogg";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/voice/vyxxj01002.ogg`
                /// </summary>
                public const string vyxxj01002_ogg = "connectingcourses.seg/audio/voice/vyxxj01002.ogg";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/voice/vyxxj01003.ogg`
                /// </summary>
                public const string vyxxj01003_ogg = "connectingcourses.seg/audio/voice/vyxxj01003.ogg";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/voice/vyxxj01004.ogg`
                /// </summary>
                public const string vyxxj01004_ogg = "connectingcourses.seg/audio/voice/vyxxj01004.ogg";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/voice/vyxxj01007.ogg`
                /// </summary>
                public const string vyxxj01007_ogg = "connectingcourses.seg/audio/voice/vyxxj01007.ogg";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/voice/vyxxj01008.ogg`
                /// </summary>
                public const string vyxxj01008_ogg = "connectingcourses.seg/audio/voice/vyxxj01008.ogg";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/voice/vyxxj01009.ogg`
                /// </summary>
                public const string vyxxj01009_ogg = "connectingcourses.seg/audio/voice/vyxxj01009.ogg";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/voice/海洋球.ogg`
                /// </summary>
                public const string _hai_yang_qiu_ogg = "connectingcourses.seg/audio/voice/海洋球.ogg";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/voice/滑板车.ogg`
                /// </summary>
                public const string _hua_ban_che_ogg = "connectingcourses.seg/audio/voice/滑板车.ogg";
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/voice/滑索.ogg`
                /// </summary>
                public const string _hua_suo_ogg = "connectingcourses.seg/audio/voice/滑索.ogg";
                /// <summary>
                /// 集合: `vhzty00023.ogg`, `vyxxj01002.ogg`, `vyxxj01003.ogg`, `vyxxj01004.ogg`, `vyxxj01007.ogg`, `vyxxj01008.ogg`, `vyxxj01009.ogg`, `海洋球.ogg`, `滑板车.ogg`, `滑索.ogg`
                /// </summary>
                public static readonly string[] all = new string[]{vhzty00023_ogg, vyxxj01002_ogg, vyxxj01003_ogg, vyxxj01004_ogg, vyxxj01007_ogg, vyxxj01008_ogg, vyxxj01009_ogg, _hai_yang_qiu_ogg, _hua_ban_che_ogg, _hua_suo_ogg};
            }
            /// <summary>
            /// 路径: `Main/Main3D/ConnectingCourses/connectingcourses.seg/audio/bgm`
            /// </summary>
            public static class bgm
            {
                /// <summary>
                /// 资源路径: `connectingcourses.seg/audio/bgm/bgmyxxj001.ogg`
                /// </summary>
                public const string bgmyxxj001_ogg = "connectingcourses.seg/audio/bgm/bgmyxxj001.ogg";
            }
        }
    }
}
