/*
 * Holds fixed relative path strings for the assets under the "unittestingicecreammechine.seg/"
 * folder, so callers can name an asset without typing its path by hand. The outer class keeps the
 * two entries that sit directly in that folder. Each nested class keeps the entries of one
 * subfolder with the same name: animation, animator, audio, material, prefab and texture. Every
 * class pairs its constants with an `all` array that lists the same values, for callers that need
 * to go through a whole group. Nothing here loads or checks a file; the strings are only data for
 * other code to use.
 */
namespace Hotfix.ChineseCharacter.R.Main.UnitTesting
{
    /// <summary>
    /// Root class for this folder; its own constants point at files directly under the folder, and
    /// its nested classes each cover one subfolder.
    /// </summary>
    public static class unittestingicecreammechine_seg
    {
        /// <summary>
        /// Because these are `const`, C# compiles the string into every assembly that uses it, so
        /// changing a path here means rebuilding the code that reads it.
        /// </summary>
        public const string unittestingicecreammechine_asset = "unittestingicecreammechine.seg/unittestingicecreammechine.asset";
        public const string unittestingicecreammechine_unity = "unittestingicecreammechine.seg/unittestingicecreammechine.unity";
        /// <summary>
        /// Lists only the two root-level paths and none from the nested classes, so its Length is
        /// 2; a caller wanting every path in the folder must also join the nested arrays, which add
        /// 4+3+19+10+3+5 = 44 entries, 46 in total.
        /// </summary>
        public static readonly string[] all = new string[]{
            unittestingicecreammechine_asset,
            unittestingicecreammechine_unity,
        };

        /// <summary>
        /// Entries for the "animation" subfolder; each identifier ends in `_anim` to match the file
        /// extension.
        /// </summary>
        public static class animation
        {
            public const string _duo_bao__bing_qi_lin_ce_shi__xiao_kai_xin_anim = "unittestingicecreammechine.seg/animation/多宝_冰淇淋测试_小开心.anim";
            public const string _duo_bao__bing_qi_lin_ce_shi__yao_tou_anim = "unittestingicecreammechine.seg/animation/多宝_冰淇淋测试_摇头.anim";
            public const string _xiao_di_da__bing_qi_lin_ce_shi__chi_bing_qi_lin_anim = "unittestingicecreammechine.seg/animation/小滴答_冰淇淋测试_吃冰淇淋.anim";
            public const string _tong_yong__ju_sang_anim = "unittestingicecreammechine.seg/animation/通用_沮丧.anim";
            /// <summary>
            /// Same values as the constants above, in declaration order, built when this nested
            /// class is first initialized, separately from the other nested classes; a new constant
            /// is left out of this list unless it is added here by hand.
            /// </summary>
            public static readonly string[] all = new string[]{
                _duo_bao__bing_qi_lin_ce_shi__xiao_kai_xin_anim,
                _duo_bao__bing_qi_lin_ce_shi__yao_tou_anim,
                _xiao_di_da__bing_qi_lin_ce_shi__chi_bing_qi_lin_anim,
                _tong_yong__ju_sang_anim,
            };
        }

        /// <summary>
        /// Entries for the "animator" subfolder; the `_controller` ending of each identifier
        /// follows the file extension.
        /// </summary>
        public static class animator
        {
            public const string _bing_qi_lin_duo_bao_controller = "unittestingicecreammechine.seg/animator/冰淇淋多宝.controller";
            public const string _bing_qi_lin_tai_yi_controller = "unittestingicecreammechine.seg/animator/冰淇淋太一.controller";
            public const string _bing_qi_lin_ji_controller = "unittestingicecreammechine.seg/animator/冰淇淋机.controller";
            public static readonly string[] all = new string[]{
                _bing_qi_lin_duo_bao_controller,
                _bing_qi_lin_tai_yi_controller,
                _bing_qi_lin_ji_controller,
            };
        }

        /// <summary>
        /// Entries for the "audio" subfolder; the 19 paths are declared in ascending ASCII order of
        /// file name (bgm…, then sfx…, then vcs…).
        /// </summary>
        public static class audio
        {
            public const string bgmcgcs06001_ogg = "unittestingicecreammechine.seg/audio/bgmcgcs06001.ogg";
            public const string bgmcgcs07001_ogg = "unittestingicecreammechine.seg/audio/bgmcgcs07001.ogg";
            public const string sfxcgcs110_ogg = "unittestingicecreammechine.seg/audio/sfxcgcs110.ogg";
            public const string sfxcgcs111_ogg = "unittestingicecreammechine.seg/audio/sfxcgcs111.ogg";
            public const string sfxcgcs112_ogg = "unittestingicecreammechine.seg/audio/sfxcgcs112.ogg";
            public const string sfxcgcs113_ogg = "unittestingicecreammechine.seg/audio/sfxcgcs113.ogg";
            public const string sfxcgcs114_ogg = "unittestingicecreammechine.seg/audio/sfxcgcs114.ogg";
            public const string sfxcgcs115_ogg = "unittestingicecreammechine.seg/audio/sfxcgcs115.ogg";
            public const string sfxcgcs116_ogg = "unittestingicecreammechine.seg/audio/sfxcgcs116.ogg";
            public const string sfxcgcs117_ogg = "unittestingicecreammechine.seg/audio/sfxcgcs117.ogg";
            public const string sfxcgcs118_ogg = "unittestingicecreammechine.seg/audio/sfxcgcs118.ogg";
            public const string sfxcgcs119_ogg = "unittestingicecreammechine.seg/audio/sfxcgcs119.ogg";
            public const string sfxcgcs120_ogg = "unittestingicecreammechine.seg/audio/sfxcgcs120.ogg";
            public const string sfxcgcs121_ogg = "unittestingicecreammechine.seg/audio/sfxcgcs121.ogg";
            public const string vcs06001_ogg = "unittestingicecreammechine.seg/audio/vcs06001.ogg";
            public const string vcs06002_ogg = "unittestingicecreammechine.seg/audio/vcs06002.ogg";
            public const string vcs06003_ogg = "unittestingicecreammechine.seg/audio/vcs06003.ogg";
            public const string vcs06004_ogg = "unittestingicecreammechine.seg/audio/vcs06004.ogg";
            public const string vcs06005_ogg = "unittestingicecreammechine.seg/audio/vcs06005.ogg";
            /// <summary>
            /// Keeps the same ascending order as the constants, so index 0 is bgmcgcs06001.ogg and
            /// index 18 is vcs06005.ogg.
            /// </summary>
            public static readonly string[] all = new string[]{
                bgmcgcs06001_ogg,
                bgmcgcs07001_ogg,
                sfxcgcs110_ogg,
                sfxcgcs111_ogg,
                sfxcgcs112_ogg,
                sfxcgcs113_ogg,
                sfxcgcs114_ogg,
                sfxcgcs115_ogg,
                sfxcgcs116_ogg,
                sfxcgcs117_ogg,
                sfxcgcs118_ogg,
                sfxcgcs119_ogg,
                sfxcgcs120_ogg,
                sfxcgcs121_ogg,
                vcs06001_ogg,
                vcs06002_ogg,
                vcs06003_ogg,
                vcs06004_ogg,
                vcs06005_ogg,
            };
        }

        /// <summary>
        /// Entries are grouped by folder, not by file type: next to the .mat files this class also
        /// holds one .fbx path, so code filtering this array for materials has to check the
        /// extension.
        /// </summary>
        public static class material
        {
            public const string _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu01_mat = "unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_冰淇淋球01.mat";
            public const string _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu02_mat = "unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_冰淇淋球02.mat";
            public const string _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu03_mat = "unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_冰淇淋球03.mat";
            public const string _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu04_mat = "unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_冰淇淋球04.mat";
            public const string _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bao_cai_qiu_fbx = "unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_包菜球.fbx";
            public const string _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bao_cai_qiu_mat = "unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_包菜球.mat";
            public const string _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__an_niu_mat = "unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_按钮.mat";
            public const string _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__an_niu__zheng_que_fan_kui_mat = "unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_按钮_正确反馈.mat";
            public const string _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__an_niu__cuo_wu_fan_kui_mat = "unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_按钮_错误反馈.mat";
            /// <summary>
            /// The file name has a space before "1.mat", and the identifier writes it as an
            /// underscore, so the identifier is not always a direct copy of the path.
            /// </summary>
            public const string _han_zi_zhu_ban_ben__jing_ling_dao__chao_shi__guo_shu_qu__pu_tao_yu_mi_dou_jiao_xi_hong_shi_1_mat = "unittestingicecreammechine.seg/material/汉字主版本_精灵岛_超市_果蔬区_葡萄玉米豆角西红柿 1.mat";
            /// <summary>
            /// Ten entries, one per constant above, the .fbx entry included.
            /// </summary>
            public static readonly string[] all = new string[]{
                _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu01_mat,
                _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu02_mat,
                _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu03_mat,
                _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu04_mat,
                _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bao_cai_qiu_fbx,
                _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bao_cai_qiu_mat,
                _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__an_niu_mat,
                _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__an_niu__zheng_que_fan_kui_mat,
                _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__an_niu__cuo_wu_fan_kui_mat,
                _han_zi_zhu_ban_ben__jing_ling_dao__chao_shi__guo_shu_qu__pu_tao_yu_mi_dou_jiao_xi_hong_shi_1_mat,
            };
        }

        /// <summary>
        /// Entries for the "prefab" subfolder, three paths in ascending ASCII order.
        /// </summary>
        public static class prefab
        {
            public const string icecreamball_prefab = "unittestingicecreammechine.seg/prefab/icecreamball.prefab";
            public const string icecreammechine_prefab = "unittestingicecreammechine.seg/prefab/icecreammechine.prefab";
            public const string ui_wnd_icecreamimaginebox_prefab = "unittestingicecreammechine.seg/prefab/ui_wnd_icecreamimaginebox.prefab";
            public static readonly string[] all = new string[]{
                icecreamball_prefab,
                icecreammechine_prefab,
                ui_wnd_icecreamimaginebox_prefab,
            };
        }

        /// <summary>
        /// Entries for the "texture" subfolder; all five are .png files.
        /// </summary>
        public static class texture
        {
            public const string _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu01_png = "unittestingicecreammechine.seg/texture/汉字主版本_测试_冰淇淋机_冰淇淋球01.png";
            public const string _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu02_png = "unittestingicecreammechine.seg/texture/汉字主版本_测试_冰淇淋机_冰淇淋球02.png";
            public const string _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu03_png = "unittestingicecreammechine.seg/texture/汉字主版本_测试_冰淇淋机_冰淇淋球03.png";
            public const string _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu04_png = "unittestingicecreammechine.seg/texture/汉字主版本_测试_冰淇淋机_冰淇淋球04.png";
            public const string _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bao_cai_qiu_png = "unittestingicecreammechine.seg/texture/汉字主版本_测试_冰淇淋机_包菜球.png";
            /// <summary>
            /// Holds the five texture paths in declaration order.
            /// </summary>
            public static readonly string[] all = new string[]{
                _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu01_png,
                _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu02_png,
                _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu03_png,
                _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bing_qi_lin_qiu04_png,
                _han_zi_zhu_ban_ben__ce_shi__bing_qi_lin_ji__bao_cai_qiu_png,
            };
        }
    }
}
