/*
 * Holds the relative path of every file listed for the homelandmainland.seg asset segment as fixed
 * strings. The paths are grouped into nested static classes that mirror the folders under that
 * segment: animator, prefab with two subfolders, texture, ui, and audio split into bgm, sound and
 * voice. A caller picks one file through its constant or a whole folder through that class's all
 * array. There are no methods, no changing state and no required call order; everything is fixed
 * once the type loads. Each all array lists only the files directly in its own folder, so covering
 * a subtree means joining the arrays of the nested classes as well.
 */
namespace Hotfix.ChineseCharacter.R.Main.Homeland
{
    /// <summary>
    /// Every path here, at any depth, starts with "homelandmainland.seg/", then the folder chain
    /// that matches the nested class chain, then the file name with its extension. Member names
    /// follow the file name, with the dot before the extension and other separators turned into
    /// underscores and the extension kept as the last part. That is why two files with the same
    /// base name but different extensions can sit side by side. File names that are not ASCII
    /// appear as lowercase romanized identifiers with a leading underscore. Keep them as they
    /// stand: the string value, not the identifier, is what names the file.
    /// </summary>
    public static class homelandmainland_seg
    {
        #region 成员
        /// <summary>
        /// One of the two files at the segment root, outside every subfolder. A const value is
        /// copied into each caller when that caller is compiled, so changing this string needs
        /// those callers rebuilt too, not only this class.
        /// </summary>
        public const string homelandmainland_asset = "homelandmainland.seg/homelandmainland.asset";
        /// <summary>
        /// This file has the same base name as the entry above but the .unity extension; only the
        /// _unity suffix of the member name tells the two apart.
        /// </summary>
        public const string homelandmainland_unity = "homelandmainland.seg/homelandmainland.unity";
        /// <summary>
        /// Lists the two root files in the same order as the constants above and nothing from the
        /// nested folders, so its length is 2. The entries are written out again as literals rather
        /// than referring to the constants. Editing a path therefore means editing it in both
        /// places, or the constant and the array drift apart. readonly only fixes which array the
        /// field refers to: the elements stay writable and are shared by every reader, so a caller
        /// that sorts or trims the list should work on a copy.
        /// </summary>
        public static readonly string[] all = new []{"homelandmainland.seg/homelandmainland.asset",
"homelandmainland.seg/homelandmainland.unity",
};
        /// <summary>
        /// Paths of the animator folder: 13 files, all but one ending in .controller.
        /// </summary>
        public static class animator
        {
            /// <summary>
            /// For an ASCII file name the identifier keeps the name almost unchanged. For example,
            /// eff_balls.controller becomes eff_balls_controller: the dot before the extension
            /// turns into an underscore.
            /// </summary>
            public const string eff_architecturextinguisheffect_controller = "homelandmainland.seg/animator/eff_architecturextinguisheffect.controller";
            public const string eff_balls_controller = "homelandmainland.seg/animator/eff_balls.controller";
            /// <summary>
            /// This constant and the eight after it come from file names that share one leading
            /// part, so their identifiers share the same romanized start. Like every non-ASCII file
            /// name in this class, each identifier begins with an underscore.
            /// </summary>
            public const string _bao_wei_jing_ling_dao__dai_dai_controller = "homelandmainland.seg/animator/保卫精灵岛_呆呆.controller";
            public const string _bao_wei_jing_ling_dao__cheng_qiang_pao_tai_controller = "homelandmainland.seg/animator/保卫精灵岛_城墙炮台.controller";
            public const string _bao_wei_jing_ling_dao__da_quan_tou_controller = "homelandmainland.seg/animator/保卫精灵岛_大拳头.controller";
            public const string _bao_wei_jing_ling_dao__xiao_di_da_controller = "homelandmainland.seg/animator/保卫精灵岛_小嘀嗒.controller";
            public const string _bao_wei_jing_ling_dao__xiao_ben_xiong_controller = "homelandmainland.seg/animator/保卫精灵岛_小笨熊.controller";
            public const string _bao_wei_jing_ling_dao__ping_di_guo_controller = "homelandmainland.seg/animator/保卫精灵岛_平底锅.controller";
            public const string _bao_wei_jing_ling_dao__da_bian_xiao_guo_controller = "homelandmainland.seg/animator/保卫精灵岛_打扁效果.controller";
            public const string _bao_wei_jing_ling_dao__fang_pi_hua_controller = "homelandmainland.seg/animator/保卫精灵岛_放屁花.controller";
            public const string _bao_wei_jing_ling_dao__xin_ben_ben_controller = "homelandmainland.seg/animator/保卫精灵岛_新笨笨.controller";
            public const string _jian_zhu_pen_shui_te_xiao_controller = "homelandmainland.seg/animator/建筑喷水特效.controller";
            /// <summary>
            /// The only entry in this folder whose extension is .overridecontroller. Code that
            /// picks controllers out of all by testing for the exact ending ".controller" would not
            /// select it, because the character before "controller" here is a letter, not a dot.
            /// </summary>
            public const string _chao_shi_jian_zhu_overridecontroller = "homelandmainland.seg/animator/超市建筑.overridecontroller";
            /// <summary>
            /// Holds the 13 animator paths in the same order as the constants. As with every all
            /// array in this class, the strings are separate literals, so adding a file needs both
            /// a new constant and a new entry here.
            /// </summary>
            public static readonly string[] all = new []{"homelandmainland.seg/animator/eff_architecturextinguisheffect.controller",
"homelandmainland.seg/animator/eff_balls.controller",
"homelandmainland.seg/animator/保卫精灵岛_呆呆.controller",
"homelandmainland.seg/animator/保卫精灵岛_城墙炮台.controller",
"homelandmainland.seg/animator/保卫精灵岛_大拳头.controller",
"homelandmainland.seg/animator/保卫精灵岛_小嘀嗒.controller",
"homelandmainland.seg/animator/保卫精灵岛_小笨熊.controller",
"homelandmainland.seg/animator/保卫精灵岛_平底锅.controller",
"homelandmainland.seg/animator/保卫精灵岛_打扁效果.controller",
"homelandmainland.seg/animator/保卫精灵岛_放屁花.controller",
"homelandmainland.seg/animator/保卫精灵岛_新笨笨.controller",
"homelandmainland.seg/animator/建筑喷水特效.controller",
"homelandmainland.seg/animator/超市建筑.overridecontroller",
};
        }
        /// <summary>
        /// Paths of the prefab folder. Its all array covers the 10 files that sit directly in it.
        /// The effectholder and _bao_wei_jing_ling_dao subfolders keep their own lists, which are
        /// not merged into this one.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Three performance prefabs sit together here: benbossperformance, bossperformance and
            /// daibossperformance. Matching on the shared ending "bossperformance.prefab" would
            /// return all three, so select one through its constant.
            /// </summary>
            public const string benbossperformance_prefab = "homelandmainland.seg/prefab/benbossperformance.prefab";
            public const string bossperformance_prefab = "homelandmainland.seg/prefab/bossperformance.prefab";
            public const string daibossperformance_prefab = "homelandmainland.seg/prefab/daibossperformance.prefab";
            public const string mainland_prefab = "homelandmainland.seg/prefab/mainland.prefab";
            /// <summary>
            /// This .asset and the .prefab on the next line share a base name, and the _asset and
            /// _prefab suffixes keep the two identifiers distinct. Both live in a folder named
            /// prefab, so the folder name does not tell a caller the file type.
            /// </summary>
            public const string ui_frm_hlbossattackpanel_asset = "homelandmainland.seg/prefab/ui_frm_hlbossattackpanel.asset";
            public const string ui_frm_hlbossattackpanel_prefab = "homelandmainland.seg/prefab/ui_frm_hlbossattackpanel.prefab";
            public const string ui_frm_hllandmenucontainer_prefab = "homelandmainland.seg/prefab/ui_frm_hllandmenucontainer.prefab";
            public const string ui_frm_hllandunlocktool_prefab = "homelandmainland.seg/prefab/ui_frm_hllandunlocktool.prefab";
            public const string ui_wnd_hldaynightsetduartion_prefab = "homelandmainland.seg/prefab/ui_wnd_hldaynightsetduartion.prefab";
            /// <summary>
            /// The one non-ASCII file name in this folder, written in the underscore-prefixed form
            /// and placed after the ASCII names.
            /// </summary>
            public const string _jing_ling_dao_xia_zai_prefab = "homelandmainland.seg/prefab/精灵岛下载.prefab";
            /// <summary>
            /// Ten entries, matching the ten constants above in order, including the single .asset
            /// file. It does not reach into the two nested folders below, so it is not the full set
            /// of files under prefab.
            /// </summary>
            public static readonly string[] all = new []{"homelandmainland.seg/prefab/benbossperformance.prefab",
"homelandmainland.seg/prefab/bossperformance.prefab",
"homelandmainland.seg/prefab/daibossperformance.prefab",
"homelandmainland.seg/prefab/mainland.prefab",
"homelandmainland.seg/prefab/ui_frm_hlbossattackpanel.asset",
"homelandmainland.seg/prefab/ui_frm_hlbossattackpanel.prefab",
"homelandmainland.seg/prefab/ui_frm_hllandmenucontainer.prefab",
"homelandmainland.seg/prefab/ui_frm_hllandunlocktool.prefab",
"homelandmainland.seg/prefab/ui_wnd_hldaynightsetduartion.prefab",
"homelandmainland.seg/prefab/精灵岛下载.prefab",
};
            /// <summary>
            /// Paths of prefab/effectholder: three files, each with a name that ends in _holder
            /// before the .prefab extension.
            /// </summary>
            public static class effectholder
            {
                /// <summary>
                /// The path runs three levels below the segment root, through prefab and then
                /// effectholder. In code the same route is written as the class chain
                /// prefab.effectholder.
                /// </summary>
                public const string _jian_zhu_jie_suo_te_xiao__yan_hua_holder_prefab = "homelandmainland.seg/prefab/effectholder/建筑解锁特效_烟花_holder.prefab";
                public const string _tong_yong_chang_jing_guang_qiu_tuo_wei01_holder_prefab = "homelandmainland.seg/prefab/effectholder/通用场景光球拖尾01_holder.prefab";
                public const string _tong_yong_xiao_hong_hua_shou_ji_fan_kui_holder_prefab = "homelandmainland.seg/prefab/effectholder/通用小红花收集反馈_holder.prefab";
                /// <summary>
                /// Three entries for this subfolder only. They are absent from prefab.all, so a
                /// caller that wants every file under prefab must join this list with that one and
                /// with the list of the sibling subfolder.
                /// </summary>
                public static readonly string[] all = new []{"homelandmainland.seg/prefab/effectholder/建筑解锁特效_烟花_holder.prefab",
"homelandmainland.seg/prefab/effectholder/通用场景光球拖尾01_holder.prefab",
"homelandmainland.seg/prefab/effectholder/通用小红花收集反馈_holder.prefab",
};
            }
            /// <summary>
            /// Paths of the subfolder under prefab whose name is not ASCII. The class name is its
            /// romanized form with a leading underscore, the same pattern as the file constants. It
            /// holds six files: an .asset and a .prefab sharing the base name protectland, two more
            /// .prefab files with ASCII names, and two with non-ASCII names.
            /// </summary>
            public static class _bao_wei_jing_ling_dao
            {
                /// <summary>
                /// Same pairing as in the parent folder: protectland exists as both .asset and
                /// .prefab, and only the extension part of the member name tells them apart.
                /// </summary>
                public const string protectland_asset = "homelandmainland.seg/prefab/保卫精灵岛/protectland.asset";
                public const string protectland_prefab = "homelandmainland.seg/prefab/保卫精灵岛/protectland.prefab";
                public const string toolpoint_prefab = "homelandmainland.seg/prefab/保卫精灵岛/toolpoint.prefab";
                public const string ui_wnd_hlbossdefencepanel_prefab = "homelandmainland.seg/prefab/保卫精灵岛/ui_wnd_hlbossdefencepanel.prefab";
                public const string _la_ba_prefab = "homelandmainland.seg/prefab/保卫精灵岛/喇叭.prefab";
                public const string _xue_tiao_prefab = "homelandmainland.seg/prefab/保卫精灵岛/血条.prefab";
                /// <summary>
                /// Six entries in constant order, covering this subfolder only. Neither prefab.all
                /// nor the root all includes them.
                /// </summary>
                public static readonly string[] all = new []{"homelandmainland.seg/prefab/保卫精灵岛/protectland.asset",
"homelandmainland.seg/prefab/保卫精灵岛/protectland.prefab",
"homelandmainland.seg/prefab/保卫精灵岛/toolpoint.prefab",
"homelandmainland.seg/prefab/保卫精灵岛/ui_wnd_hlbossdefencepanel.prefab",
"homelandmainland.seg/prefab/保卫精灵岛/喇叭.prefab",
"homelandmainland.seg/prefab/保卫精灵岛/血条.prefab",
};
            }
        }
        /// <summary>
        /// Paths of the texture folder: five .png files, all with non-ASCII names, so every
        /// constant here uses the underscore-prefixed form.
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// The value is the full path from the segment root, including the texture folder and
            /// the .png extension, not only the file name.
            /// </summary>
            public const string _gong_yuan_png = "homelandmainland.seg/texture/公园.png";
            public const string _tiao_zhan_ta_png = "homelandmainland.seg/texture/挑战塔.png";
            public const string _jing_ling_xiao_wu_png = "homelandmainland.seg/texture/精灵小屋.png";
            public const string _tang_guo_wu_png = "homelandmainland.seg/texture/糖果屋.png";
            public const string _chao_shi_png = "homelandmainland.seg/texture/超市.png";
            /// <summary>
            /// Five entries in the same order as the constants. This folder has no nested class, so
            /// the list covers everything in it.
            /// </summary>
            public static readonly string[] all = new []{"homelandmainland.seg/texture/公园.png",
"homelandmainland.seg/texture/挑战塔.png",
"homelandmainland.seg/texture/精灵小屋.png",
"homelandmainland.seg/texture/糖果屋.png",
"homelandmainland.seg/texture/超市.png",
};
        }
        /// <summary>
        /// Paths of the ui folder: seven .png files, all with non-ASCII names and no subfolders.
        /// </summary>
        public static class ui
        {
            public const string _xia_zai_jin_du_tiao_png = "homelandmainland.seg/ui/下载进度条.png";
            public const string _xia_zai_jin_du_tiao_di_ban_png = "homelandmainland.seg/ui/下载进度条底板.png";
            public const string _ren_wu_fu_xiang_kuang_png = "homelandmainland.seg/ui/任务浮想框.png";
            /// <summary>
            /// The hyphen in this file name shows up in the identifier as an extra underscore,
            /// which gives the double underscore in the middle. The path string keeps the hyphen,
            /// and it is the string that must match the file.
            /// </summary>
            public const string _xuan_chuan_wen_an_qu__di_ban_png = "homelandmainland.seg/ui/宣传文案区-底板.png";
            public const string _han_zi_fu_xiang_kuang_png = "homelandmainland.seg/ui/汉字浮想框.png";
            public const string _deng_dai_xia_zai_png = "homelandmainland.seg/ui/等待下载.png";
            public const string _jing_ling_dao_she_zhi_an_niu_png = "homelandmainland.seg/ui/精灵岛设置按钮.png";
            /// <summary>
            /// Seven entries, in the same order as the constants above.
            /// </summary>
            public static readonly string[] all = new []{"homelandmainland.seg/ui/下载进度条.png",
"homelandmainland.seg/ui/下载进度条底板.png",
"homelandmainland.seg/ui/任务浮想框.png",
"homelandmainland.seg/ui/宣传文案区-底板.png",
"homelandmainland.seg/ui/汉字浮想框.png",
"homelandmainland.seg/ui/等待下载.png",
"homelandmainland.seg/ui/精灵岛设置按钮.png",
};
        }
        /// <summary>
        /// Groups the audio folder, which has no constants and no all array of its own. Every audio
        /// path is reached through bgm, sound or voice, so code wanting all audio must join those
        /// three lists.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Background music: three .ogg files sharing one prefix and numbered 001 to 003 in the
            /// last digits.
            /// </summary>
            public static class bgm
            {
                public const string bgmcgjld02001_ogg = "homelandmainland.seg/audio/bgm/bgmcgjld02001.ogg";
                public const string bgmcgjld02002_ogg = "homelandmainland.seg/audio/bgm/bgmcgjld02002.ogg";
                public const string bgmcgjld02003_ogg = "homelandmainland.seg/audio/bgm/bgmcgjld02003.ogg";
                /// <summary>
                /// Three entries, in the same order as the constants.
                /// </summary>
                public static readonly string[] all = new []{"homelandmainland.seg/audio/bgm/bgmcgjld02001.ogg",
"homelandmainland.seg/audio/bgm/bgmcgjld02002.ogg",
"homelandmainland.seg/audio/bgm/bgmcgjld02003.ogg",
};
            }
            /// <summary>
            /// Sound effects: 53 .ogg files. Two files with the sfxcgboss prefix come first, then
            /// 49 with the sfxcgjld prefix and a five-digit number, and two with the sfxcgxzty
            /// prefix come last.
            /// </summary>
            public static class sound
            {
                /// <summary>
                /// Unlike most of the list, the first two sound files do not use the sfxcgjld
                /// prefix. They come first both here and in all, because the array follows the
                /// order of the constants.
                /// </summary>
                public const string sfxcgboss01109_ogg = "homelandmainland.seg/audio/sound/sfxcgboss01109.ogg";
                public const string sfxcgboss01110_ogg = "homelandmainland.seg/audio/sound/sfxcgboss01110.ogg";
                public const string sfxcgjld03001_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03001.ogg";
                public const string sfxcgjld03002_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03002.ogg";
                public const string sfxcgjld03003_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03003.ogg";
                public const string sfxcgjld03004_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03004.ogg";
                public const string sfxcgjld03005_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03005.ogg";
                public const string sfxcgjld03006_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03006.ogg";
                public const string sfxcgjld03007_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03007.ogg";
                public const string sfxcgjld03008_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03008.ogg";
                /// <summary>
                /// The numbers skip values: 03008 is followed by 03010, and later gaps follow. A
                /// path cannot be built by counting up from the first file; use the constants, or
                /// check membership in all.
                /// </summary>
                public const string sfxcgjld03010_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03010.ogg";
                public const string sfxcgjld03011_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03011.ogg";
                public const string sfxcgjld03012_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03012.ogg";
                public const string sfxcgjld03013_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03013.ogg";
                public const string sfxcgjld03016_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03016.ogg";
                public const string sfxcgjld03017_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03017.ogg";
                public const string sfxcgjld03018_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03018.ogg";
                public const string sfxcgjld03020_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03020.ogg";
                public const string sfxcgjld03021_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03021.ogg";
                public const string sfxcgjld03022_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03022.ogg";
                public const string sfxcgjld03023_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03023.ogg";
                public const string sfxcgjld03024_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03024.ogg";
                public const string sfxcgjld03025_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03025.ogg";
                public const string sfxcgjld03026_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03026.ogg";
                public const string sfxcgjld03027_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03027.ogg";
                public const string sfxcgjld03031_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03031.ogg";
                public const string sfxcgjld03032_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03032.ogg";
                public const string sfxcgjld03033_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03033.ogg";
                public const string sfxcgjld03034_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03034.ogg";
                public const string sfxcgjld03035_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03035.ogg";
                public const string sfxcgjld03036_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03036.ogg";
                public const string sfxcgjld03037_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03037.ogg";
                public const string sfxcgjld03038_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03038.ogg";
                public const string sfxcgjld03039_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03039.ogg";
                public const string sfxcgjld03040_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03040.ogg";
                public const string sfxcgjld03041_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03041.ogg";
                public const string sfxcgjld03042_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03042.ogg";
                public const string sfxcgjld03043_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03043.ogg";
                public const string sfxcgjld03044_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03044.ogg";
                public const string sfxcgjld03045_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03045.ogg";
                public const string sfxcgjld03046_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03046.ogg";
                public const string sfxcgjld03047_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03047.ogg";
                public const string sfxcgjld03048_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03048.ogg";
                public const string sfxcgjld03049_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03049.ogg";
                public const string sfxcgjld03051_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03051.ogg";
                public const string sfxcgjld03052_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03052.ogg";
                public const string sfxcgjld03053_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03053.ogg";
                public const string sfxcgjld03054_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03054.ogg";
                public const string sfxcgjld03055_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03055.ogg";
                public const string sfxcgjld03056_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03056.ogg";
                public const string sfxcgjld03057_ogg = "homelandmainland.seg/audio/sound/sfxcgjld03057.ogg";
                /// <summary>
                /// The last two files end in a three-digit number rather than five digits. Code
                /// that reads the numeric tail of these names cannot assume a fixed width.
                /// </summary>
                public const string sfxcgxzty020_ogg = "homelandmainland.seg/audio/sound/sfxcgxzty020.ogg";
                public const string sfxcgxzty029_ogg = "homelandmainland.seg/audio/sound/sfxcgxzty029.ogg";
                /// <summary>
                /// 53 entries in the same order as the constants, from the two sfxcgboss files
                /// through the numbered run to the two sfxcgxzty files.
                /// </summary>
                public static readonly string[] all = new []{"homelandmainland.seg/audio/sound/sfxcgboss01109.ogg",
"homelandmainland.seg/audio/sound/sfxcgboss01110.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03001.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03002.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03003.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03004.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03005.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03006.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03007.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03008.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03010.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03011.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03012.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03013.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03016.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03017.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03018.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03020.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03021.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03022.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03023.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03024.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03025.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03026.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03027.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03031.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03032.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03033.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03034.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03035.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03036.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03037.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03038.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03039.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03040.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03041.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03042.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03043.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03044.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03045.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03046.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03047.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03048.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03049.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03051.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03052.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03053.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03054.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03055.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03056.ogg",
"homelandmainland.seg/audio/sound/sfxcgjld03057.ogg",
"homelandmainland.seg/audio/sound/sfxcgxzty020.ogg",
"homelandmainland.seg/audio/sound/sfxcgxzty029.ogg",
};
            }
            /// <summary>
            /// Voice lines: 55 .ogg files. One uses the vboss prefix; the other 54 use the vjld
            /// prefix and a five-digit number.
            /// </summary>
            public static class voice
            {
                public const string vboss01025_ogg = "homelandmainland.seg/audio/voice/vboss01025.ogg";
                public const string vjld02001_ogg = "homelandmainland.seg/audio/voice/vjld02001.ogg";
                public const string vjld02002_ogg = "homelandmainland.seg/audio/voice/vjld02002.ogg";
                public const string vjld02003_ogg = "homelandmainland.seg/audio/voice/vjld02003.ogg";
                public const string vjld02004_ogg = "homelandmainland.seg/audio/voice/vjld02004.ogg";
                public const string vjld02005_ogg = "homelandmainland.seg/audio/voice/vjld02005.ogg";
                /// <summary>
                /// The run skips 02006 here. Later it jumps from 02026 to 02030, from 02040 to
                /// 02042 and from 02044 to 02049, so a given number may have no file. Check
                /// membership in all rather than formatting a path from a number.
                /// </summary>
                public const string vjld02007_ogg = "homelandmainland.seg/audio/voice/vjld02007.ogg";
                public const string vjld02008_ogg = "homelandmainland.seg/audio/voice/vjld02008.ogg";
                public const string vjld02009_ogg = "homelandmainland.seg/audio/voice/vjld02009.ogg";
                public const string vjld02010_ogg = "homelandmainland.seg/audio/voice/vjld02010.ogg";
                public const string vjld02011_ogg = "homelandmainland.seg/audio/voice/vjld02011.ogg";
                public const string vjld02012_ogg = "homelandmainland.seg/audio/voice/vjld02012.ogg";
                public const string vjld02013_ogg = "homelandmainland.seg/audio/voice/vjld02013.ogg";
                public const string vjld02014_ogg = "homelandmainland.seg/audio/voice/vjld02014.ogg";
                public const string vjld02015_ogg = "homelandmainland.seg/audio/voice/vjld02015.ogg";
                public const string vjld02016_ogg = "homelandmainland.seg/audio/voice/vjld02016.ogg";
                public const string vjld02017_ogg = "homelandmainland.seg/audio/voice/vjld02017.ogg";
                public const string vjld02018_ogg = "homelandmainland.seg/audio/voice/vjld02018.ogg";
                public const string vjld02019_ogg = "homelandmainland.seg/audio/voice/vjld02019.ogg";
                public const string vjld02020_ogg = "homelandmainland.seg/audio/voice/vjld02020.ogg";
                public const string vjld02021_ogg = "homelandmainland.seg/audio/voice/vjld02021.ogg";
                public const string vjld02022_ogg = "homelandmainland.seg/audio/voice/vjld02022.ogg";
                public const string vjld02023_ogg = "homelandmainland.seg/audio/voice/vjld02023.ogg";
                public const string vjld02024_ogg = "homelandmainland.seg/audio/voice/vjld02024.ogg";
                public const string vjld02025_ogg = "homelandmainland.seg/audio/voice/vjld02025.ogg";
                public const string vjld02026_ogg = "homelandmainland.seg/audio/voice/vjld02026.ogg";
                public const string vjld02030_ogg = "homelandmainland.seg/audio/voice/vjld02030.ogg";
                public const string vjld02031_ogg = "homelandmainland.seg/audio/voice/vjld02031.ogg";
                public const string vjld02032_ogg = "homelandmainland.seg/audio/voice/vjld02032.ogg";
                public const string vjld02033_ogg = "homelandmainland.seg/audio/voice/vjld02033.ogg";
                public const string vjld02034_ogg = "homelandmainland.seg/audio/voice/vjld02034.ogg";
                public const string vjld02035_ogg = "homelandmainland.seg/audio/voice/vjld02035.ogg";
                public const string vjld02036_ogg = "homelandmainland.seg/audio/voice/vjld02036.ogg";
                public const string vjld02037_ogg = "homelandmainland.seg/audio/voice/vjld02037.ogg";
                public const string vjld02038_ogg = "homelandmainland.seg/audio/voice/vjld02038.ogg";
                public const string vjld02039_ogg = "homelandmainland.seg/audio/voice/vjld02039.ogg";
                public const string vjld02040_ogg = "homelandmainland.seg/audio/voice/vjld02040.ogg";
                public const string vjld02042_ogg = "homelandmainland.seg/audio/voice/vjld02042.ogg";
                public const string vjld02043_ogg = "homelandmainland.seg/audio/voice/vjld02043.ogg";
                public const string vjld02044_ogg = "homelandmainland.seg/audio/voice/vjld02044.ogg";
                public const string vjld02049_ogg = "homelandmainland.seg/audio/voice/vjld02049.ogg";
                public const string vjld02050_ogg = "homelandmainland.seg/audio/voice/vjld02050.ogg";
                public const string vjld02051_ogg = "homelandmainland.seg/audio/voice/vjld02051.ogg";
                public const string vjld02052_ogg = "homelandmainland.seg/audio/voice/vjld02052.ogg";
                public const string vjld02053_ogg = "homelandmainland.seg/audio/voice/vjld02053.ogg";
                public const string vjld02054_ogg = "homelandmainland.seg/audio/voice/vjld02054.ogg";
                public const string vjld02055_ogg = "homelandmainland.seg/audio/voice/vjld02055.ogg";
                public const string vjld02056_ogg = "homelandmainland.seg/audio/voice/vjld02056.ogg";
                public const string vjld02057_ogg = "homelandmainland.seg/audio/voice/vjld02057.ogg";
                public const string vjld02058_ogg = "homelandmainland.seg/audio/voice/vjld02058.ogg";
                public const string vjld02059_ogg = "homelandmainland.seg/audio/voice/vjld02059.ogg";
                public const string vjld02060_ogg = "homelandmainland.seg/audio/voice/vjld02060.ogg";
                public const string vjld02061_ogg = "homelandmainland.seg/audio/voice/vjld02061.ogg";
                public const string vjld02062_ogg = "homelandmainland.seg/audio/voice/vjld02062.ogg";
                public const string vjld02063_ogg = "homelandmainland.seg/audio/voice/vjld02063.ogg";
                /// <summary>
                /// 55 entries in constant order, with the vboss file first. This is the last list
                /// in the class and, like the others, covers only its own folder.
                /// </summary>
                public static readonly string[] all = new []{"homelandmainland.seg/audio/voice/vboss01025.ogg",
"homelandmainland.seg/audio/voice/vjld02001.ogg",
"homelandmainland.seg/audio/voice/vjld02002.ogg",
"homelandmainland.seg/audio/voice/vjld02003.ogg",
"homelandmainland.seg/audio/voice/vjld02004.ogg",
"homelandmainland.seg/audio/voice/vjld02005.ogg",
"homelandmainland.seg/audio/voice/vjld02007.ogg",
"homelandmainland.seg/audio/voice/vjld02008.ogg",
"homelandmainland.seg/audio/voice/vjld02009.ogg",
"homelandmainland.seg/audio/voice/vjld02010.ogg",
"homelandmainland.seg/audio/voice/vjld02011.ogg",
"homelandmainland.seg/audio/voice/vjld02012.ogg",
"homelandmainland.seg/audio/voice/vjld02013.ogg",
"homelandmainland.seg/audio/voice/vjld02014.ogg",
"homelandmainland.seg/audio/voice/vjld02015.ogg",
"homelandmainland.seg/audio/voice/vjld02016.ogg",
"homelandmainland.seg/audio/voice/vjld02017.ogg",
"homelandmainland.seg/audio/voice/vjld02018.ogg",
"homelandmainland.seg/audio/voice/vjld02019.ogg",
"homelandmainland.seg/audio/voice/vjld02020.ogg",
"homelandmainland.seg/audio/voice/vjld02021.ogg",
"homelandmainland.seg/audio/voice/vjld02022.ogg",
"homelandmainland.seg/audio/voice/vjld02023.ogg",
"homelandmainland.seg/audio/voice/vjld02024.ogg",
"homelandmainland.seg/audio/voice/vjld02025.ogg",
"homelandmainland.seg/audio/voice/vjld02026.ogg",
"homelandmainland.seg/audio/voice/vjld02030.ogg",
"homelandmainland.seg/audio/voice/vjld02031.ogg",
"homelandmainland.seg/audio/voice/vjld02032.ogg",
"homelandmainland.seg/audio/voice/vjld02033.ogg",
"homelandmainland.seg/audio/voice/vjld02034.ogg",
"homelandmainland.seg/audio/voice/vjld02035.ogg",
"homelandmainland.seg/audio/voice/vjld02036.ogg",
"homelandmainland.seg/audio/voice/vjld02037.ogg",
"homelandmainland.seg/audio/voice/vjld02038.ogg",
"homelandmainland.seg/audio/voice/vjld02039.ogg",
"homelandmainland.seg/audio/voice/vjld02040.ogg",
"homelandmainland.seg/audio/voice/vjld02042.ogg",
"homelandmainland.seg/audio/voice/vjld02043.ogg",
"homelandmainland.seg/audio/voice/vjld02044.ogg",
"homelandmainland.seg/audio/voice/vjld02049.ogg",
"homelandmainland.seg/audio/voice/vjld02050.ogg",
"homelandmainland.seg/audio/voice/vjld02051.ogg",
"homelandmainland.seg/audio/voice/vjld02052.ogg",
"homelandmainland.seg/audio/voice/vjld02053.ogg",
"homelandmainland.seg/audio/voice/vjld02054.ogg",
"homelandmainland.seg/audio/voice/vjld02055.ogg",
"homelandmainland.seg/audio/voice/vjld02056.ogg",
"homelandmainland.seg/audio/voice/vjld02057.ogg",
"homelandmainland.seg/audio/voice/vjld02058.ogg",
"homelandmainland.seg/audio/voice/vjld02059.ogg",
"homelandmainland.seg/audio/voice/vjld02060.ogg",
"homelandmainland.seg/audio/voice/vjld02061.ogg",
"homelandmainland.seg/audio/voice/vjld02062.ogg",
"homelandmainland.seg/audio/voice/vjld02063.ogg",
};
            }
        }
        #endregion
    }
}
