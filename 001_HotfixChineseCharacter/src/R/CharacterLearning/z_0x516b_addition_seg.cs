/*
 * Holds asset paths as named string constants, grouped into nested static classes whose nesting
 * follows the folders of each path. Each outer class owns one root folder, spelled as its own name
 * with the closing "_seg" written as ".seg". Every nested class name then adds one folder, so
 * z_0x516b_addition_seg.write.audio holds paths under "z_0x516b_addition.seg/write/audio/". Each
 * class with two or more paths also has an all array listing those same constants in declaration
 * order, and no class with a single path has one. Nothing here loads a file or checks that a path
 * exists; the only state is these fixed values.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// Root for paths under "z_0x516b_addition.seg/". Like z_0x5305_addition_seg and
    /// z_0x5357_addition_seg, it has a puzzle section where most roots have normal. A reference to
    /// z_0x516b_addition_seg.normal therefore does not compile; its images are reached through
    /// puzzle.ui instead.
    /// </summary>
    public static class z_0x516b_addition_seg
    {
        /// <summary>
        /// Gathers one puzzle's assets from a single folder tree: images in ui, clips split into
        /// fragment and sound, and one prefab. Each subfolder has its own nested class, so the
        /// member path and the folder path stay aligned.
        /// </summary>
        public static class puzzle
        {
            public static class ui
            {
                /// <summary>
                /// Images come in pairs: each picture constant has a partner whose name inserts
                /// _jian_ying before _png, and whose file name gains the matching suffix. A new
                /// picture here needs both entries, and both must also be added to all.
                /// </summary>
                public const string _ba_ke_hai_cao_png = "z_0x516b_addition.seg/puzzle/ui/八颗海草.png";
                public const string _ba_ke_hai_cao_jian_ying_png = "z_0x516b_addition.seg/puzzle/ui/八颗海草剪影.png";
                public const string _si_tiao_yu1_png = "z_0x516b_addition.seg/puzzle/ui/四条鱼1.png";
                public const string _si_tiao_yu1_jian_ying_png = "z_0x516b_addition.seg/puzzle/ui/四条鱼1剪影.png";
                public const string _si_tiao_yu2_png = "z_0x516b_addition.seg/puzzle/ui/四条鱼2.png";
                public const string _si_tiao_yu2_jian_ying_png = "z_0x516b_addition.seg/puzzle/ui/四条鱼2剪影.png";
                /// <summary>
                /// The name _bei_jing_png also appears in the puzzle.ui classes of
                /// z_0x5305_addition_seg and z_0x5357_addition_seg. Each one resolves under a
                /// different root folder, so only the outer class says which file is meant.
                /// </summary>
                public const string _bei_jing_png = "z_0x516b_addition.seg/puzzle/ui/背景.png";
                /// <summary>
                /// Lists the seven constants above in declaration order: the three picture pairs at
                /// indices 0 to 5 and the background at index 6. readonly fixes only the field, not
                /// the array, so a caller can overwrite a slot and every later reader sees the new
                /// value. The type initializer builds the array no later than the first read of a
                /// static field here. Reading a const alone does not trigger it, because const
                /// values are copied into the calling code at compile time.
                /// </summary>
                public static readonly string[] all = new[] { _ba_ke_hai_cao_png, _ba_ke_hai_cao_jian_ying_png, _si_tiao_yu1_png, _si_tiao_yu1_jian_ying_png, _si_tiao_yu2_png, _si_tiao_yu2_jian_ying_png, _bei_jing_png };
            }
            public static class audio
            {
                /// <summary>
                /// With two clips, this class gets an all array. The single-clip fragment class in
                /// z_0x5357_addition_seg has none.
                /// </summary>
                public static class fragment
                {
                    public const string _si_tiao_ogg = "z_0x516b_addition.seg/puzzle/audio/fragment/四条.ogg";
                    public const string _you_a_you_ogg = "z_0x516b_addition.seg/puzzle/audio/fragment/游啊游.ogg";
                    /// <summary>
                    /// Declaration order is kept, so index 0 is _si_tiao_ogg and index 1 is
                    /// _you_a_you_ogg. A clip added above is left out of this array unless it is
                    /// appended here too.
                    /// </summary>
                    public static readonly string[] all = new[] { _si_tiao_ogg, _you_a_you_ogg };
                }
                public static class sound
                {
                    /// <summary>
                    /// The same file name and constant name appear in
                    /// z_0x5357_addition_seg.puzzle.audio.sound. Each points into its own root, so
                    /// they are two separate paths. As the only entry in its class, it has no all
                    /// array to be reached through.
                    /// </summary>
                    public const string _pin_tu_yin_xiao_ogg = "z_0x516b_addition.seg/puzzle/audio/sound/拼图音效.ogg";
                }
            }
            public static class prefab
            {
                /// <summary>
                /// As with every non-ASCII file stem here, the constant name starts with an
                /// underscore and ends in _prefab for the extension. The prefabs with ASCII stems
                /// in the write and read sections have no leading underscore.
                /// </summary>
                public const string _ba_prefab = "z_0x516b_addition.seg/puzzle/prefab/八.prefab";
            }
        }
        /// <summary>
        /// Every write section in this file holds an audio class with two clips and an all array,
        /// plus a prefab class with one entry.
        /// </summary>
        public static class write
        {
            public static class audio
            {
                public const string _ba_zhao_yu_ogg = "z_0x516b_addition.seg/write/audio/八爪鱼.ogg";
                public const string _ba_zhao_yu_you_ba_tiao_tui_ogg = "z_0x516b_addition.seg/write/audio/八爪鱼有八条腿.ogg";
                /// <summary>
                /// The shorter-named clip comes first here, as in most write.audio classes.
                /// z_0x5173_addition_seg and z_0x51e1_addition_seg list the longer one first, so a
                /// fixed index into write.audio.all does not pick the same kind of clip on every
                /// root.
                /// </summary>
                public static readonly string[] all = new[] { _ba_zhao_yu_ogg, _ba_zhao_yu_you_ba_tiao_tui_ogg };
            }
            public static class prefab
            {
                /// <summary>
                /// magicliquid_model.prefab is also named in the write sections of
                /// z_0x5173_addition_seg and z_0x5343_addition_seg. The roots differ, so each
                /// constant is a distinct path string that happens to end in the same file name.
                /// </summary>
                public const string magicliquid_model_prefab = "z_0x516b_addition.seg/write/prefab/magicliquid_model.prefab";
            }
        }
        /// <summary>
        /// Every read section pairs one clip with one prefab. Neither of its classes has an all
        /// array, so both entries must be referenced by name.
        /// </summary>
        public static class read
        {
            public static class audio
            {
                public const string _ba_ge_tao_ogg = "z_0x516b_addition.seg/read/audio/八个桃.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// The same prefab file name is the read prefab of the z_0x51e0, z_0x51e1 and
                /// z_0x5357 roots, each under its own folder.
                /// </summary>
                public const string eggtwistingmachine_model_prefab = "z_0x516b_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
    /// <summary>
    /// Root for "z_0x516c_addition.seg/" with the common three-part shape: images in normal.ui,
    /// then write and read, each holding audio and one prefab.
    /// </summary>
    public static class z_0x516c_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _gong_zhu_png = "z_0x516c_addition.seg/normal/ui/公主.png";
                public const string _gong_yuan_png = "z_0x516c_addition.seg/normal/ui/公园.png";
                /// <summary>
                /// Two images in declaration order, so index 0 is _gong_zhu_png and index 1 is
                /// _gong_yuan_png.
                /// </summary>
                public static readonly string[] all = new[] { _gong_zhu_png, _gong_yuan_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// A constant with this exact name also sits in read.audio below, but it names a
                /// file in the read folder. Only the class qualifier tells them apart, so importing
                /// both classes with using static would make the bare name ambiguous.
                /// </summary>
                public const string _gong_ji_ogg = "z_0x516c_addition.seg/write/audio/公鸡.ogg";
                public const string _gong_ji_tou_shang_chang_zhe_hong_hong_de_ji_guan_ogg = "z_0x516c_addition.seg/write/audio/公鸡头上长着红红的鸡冠.ogg";
                public static readonly string[] all = new[] { _gong_ji_ogg, _gong_ji_tou_shang_chang_zhe_hong_hong_de_ji_guan_ogg };
            }
            public static class prefab
            {
                /// <summary>
                /// painting_model.prefab is also the write prefab of z_0x5357_addition_seg, where
                /// it resolves to a path under that root.
                /// </summary>
                public const string painting_model_prefab = "z_0x516c_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _gong_ji_ogg = "z_0x516c_addition.seg/read/audio/公鸡.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// cottoncandymachine_model.prefab is shared by name with the read sections of the
                /// z_0x516d and z_0x5200 roots, each under its own folder.
                /// </summary>
                public const string cottoncandymachine_model_prefab = "z_0x516c_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }
    /// <summary>
    /// Same three-part layout as z_0x516c_addition_seg, rooted at "z_0x516d_addition.seg/".
    /// </summary>
    public static class z_0x516d_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _liu_kou_png = "z_0x516d_addition.seg/normal/ui/六口.png";
                public const string _liu_yue_png = "z_0x516d_addition.seg/normal/ui/六月.png";
                public static readonly string[] all = new[] { _liu_kou_png, _liu_yue_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _liu_duo_hua_ogg = "z_0x516d_addition.seg/write/audio/六朵花.ogg";
                public const string _ta_men_lian_cheng_le_liu_zi_ogg = "z_0x516d_addition.seg/write/audio/它们连成了六字.ogg";
                /// <summary>
                /// Holds the two clip paths above in their declared order. Its elements equal the
                /// const values, so a value comparison between an element and the matching constant
                /// succeeds.
                /// </summary>
                public static readonly string[] all = new[] { _liu_duo_hua_ogg, _ta_men_lian_cheng_le_liu_zi_ogg };
            }
            public static class prefab
            {
                /// <summary>
                /// assemblytoy_modify_model.prefab is the write prefab here and on the z_0x51ac,
                /// z_0x529b, z_0x5305, z_0x5317 and z_0x5341 roots. Each constant carries its own
                /// root in the path.
                /// </summary>
                public const string assemblytoy_modify_model_prefab = "z_0x516d_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _liu_ge_ai_xin_ogg = "z_0x516d_addition.seg/read/audio/六个爱心.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// The second of the three read sections in this file that point at
                /// cottoncandymachine_model.prefab, this time under
                /// "z_0x516d_addition.seg/read/prefab/".
                /// </summary>
                public const string cottoncandymachine_model_prefab = "z_0x516d_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }
    /// <summary>
    /// Root for "z_0x5173_addition.seg/"; its write.audio is one of the two that list the
    /// longer-named clip first.
    /// </summary>
    public static class z_0x5173_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                /// <summary>
                /// Two images in declaration order, so index 0 is _guan_deng_png.
                /// </summary>
                public const string _guan_deng_png = "z_0x5173_addition.seg/normal/ui/关灯.png";
                public const string _guan_men_png = "z_0x5173_addition.seg/normal/ui/关门.png";
                public static readonly string[] all = new[] { _guan_deng_png, _guan_men_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// The full-width comma in the file name shows up as a double underscore in the
                /// constant name, while the path string keeps the comma itself. Any lookup must
                /// therefore use the string value, not a name rebuilt from the constant.
                /// </summary>
                public const string _xia_yu_le__ma_ma_rang_wo_guan_chuang_ogg = "z_0x5173_addition.seg/write/audio/下雨了，妈妈让我关窗.ogg";
                public const string _guan_chuang_ogg = "z_0x5173_addition.seg/write/audio/关窗.ogg";
                /// <summary>
                /// Index 0 here is the clip with the long comma-separated file name and index 1 is
                /// the short one, the reverse of most roots.
                /// </summary>
                public static readonly string[] all = new[] { _xia_yu_le__ma_ma_rang_wo_guan_chuang_ogg, _guan_chuang_ogg };
            }
            public static class prefab
            {
                public const string magicliquid_model_prefab = "z_0x5173_addition.seg/write/prefab/magicliquid_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _guan_xin_ogg = "z_0x5173_addition.seg/read/audio/关心.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// magicmirror_model.prefab is also the read prefab of the z_0x51fa and z_0x524d
                /// roots.
                /// </summary>
                public const string magicmirror_model_prefab = "z_0x5173_addition.seg/read/prefab/magicmirror_model.prefab";
            }
        }
    }
    /// <summary>
    /// This root has only a normal.ui section, so any reference to z_0x5199_addition_seg.write or
    /// .read fails to compile. The same holds for the z_0x5207 and z_0x5347 roots.
    /// </summary>
    public static class z_0x5199_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _xie_zuo_ye_png = "z_0x5199_addition.seg/normal/ui/写作业.png";
                public const string _xie_zi_png = "z_0x5199_addition.seg/normal/ui/写字.png";
                /// <summary>
                /// The only list under this root, holding its two image paths in declaration order.
                /// </summary>
                public static readonly string[] all = new[] { _xie_zuo_ye_png, _xie_zi_png };
            }
        }
    }
    /// <summary>
    /// Root for "z_0x51ac_addition.seg/" with the three-part shape of normal, write and read.
    /// </summary>
    public static class z_0x51ac_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _dong_tian_png = "z_0x51ac_addition.seg/normal/ui/冬天.png";
                public const string _dong_mian_png = "z_0x51ac_addition.seg/normal/ui/冬眠.png";
                public static readonly string[] all = new[] { _dong_tian_png, _dong_mian_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _dong_mian_ogg = "z_0x51ac_addition.seg/write/audio/冬眠.ogg";
                /// <summary>
                /// Here too, the double underscore marks the comma in the file name, and the path
                /// string keeps the full-width comma.
                /// </summary>
                public const string _xiao_xiong_hui_dong_mian__zheng_ge_dong_tian_du_zai_shui_jue_ogg = "z_0x51ac_addition.seg/write/audio/小熊会冬眠，整个冬天都在睡觉.ogg";
                public static readonly string[] all = new[] { _dong_mian_ogg, _xiao_xiong_hui_dong_mian__zheng_ge_dong_tian_du_zai_shui_jue_ogg };
            }
            public static class prefab
            {
                public const string assemblytoy_modify_model_prefab = "z_0x51ac_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _dong_tian_ogg = "z_0x51ac_addition.seg/read/audio/冬天.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// balloon_model.prefab also serves the read section of z_0x5317_addition_seg,
                /// under that root's folder.
                /// </summary>
                public const string balloon_model_prefab = "z_0x51ac_addition.seg/read/prefab/balloon_model.prefab";
            }
        }
    }
    /// <summary>
    /// Root for "z_0x51e0_addition.seg/" with the normal, write and read sections.
    /// </summary>
    public static class z_0x51e0_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _ji_ge_png = "z_0x51e0_addition.seg/normal/ui/几个.png";
                public const string _ji_zhi_png = "z_0x51e0_addition.seg/normal/ui/几只.png";
                public static readonly string[] all = new[] { _ji_ge_png, _ji_zhi_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _ji_chuan_ogg = "z_0x51e0_addition.seg/write/audio/几串.ogg";
                public const string _ma_ma_mai_le_ji_chuan_rou_chuan_ogg = "z_0x51e0_addition.seg/write/audio/妈妈买了几串肉串.ogg";
                public static readonly string[] all = new[] { _ji_chuan_ogg, _ma_ma_mai_le_ji_chuan_rou_chuan_ogg };
            }
            public static class prefab
            {
                /// <summary>
                /// digsand_model.prefab is the write prefab here and on z_0x51e1_addition_seg, each
                /// under its own root.
                /// </summary>
                public const string digsand_model_prefab = "z_0x51e0_addition.seg/write/prefab/digsand_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _ji_ge_ogg = "z_0x51e0_addition.seg/read/audio/几个.ogg";
            }
            public static class prefab
            {
                public const string eggtwistingmachine_model_prefab = "z_0x51e0_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
    /// <summary>
    /// Root for "z_0x51e1_addition.seg/". Its write.audio lists the longer, comma-separated clip
    /// first, so index 0 of that all array differs in kind from most roots.
    /// </summary>
    public static class z_0x51e1_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _ping_fan_png = "z_0x51e1_addition.seg/normal/ui/平凡.png";
                public const string _fei_fan_png = "z_0x51e1_addition.seg/normal/ui/非凡.png";
                /// <summary>
                /// Declaration order puts _ping_fan_png at index 0 and _fei_fan_png at index 1.
                /// </summary>
                public static readonly string[] all = new[] { _ping_fan_png, _fei_fan_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// The double underscore stands for the comma in the file name; the path string
                /// keeps the comma.
                /// </summary>
                public const string _ma_ma_de_chu_yi_fei_fan__zuo_fan_hen_hao_chi_ogg = "z_0x51e1_addition.seg/write/audio/妈妈的厨艺非凡，做饭很好吃.ogg";
                public const string _fei_fan_ogg = "z_0x51e1_addition.seg/write/audio/非凡.ogg";
                public static readonly string[] all = new[] { _ma_ma_de_chu_yi_fei_fan__zuo_fan_hen_hao_chi_ogg, _fei_fan_ogg };
            }
            public static class prefab
            {
                public const string digsand_model_prefab = "z_0x51e1_addition.seg/write/prefab/digsand_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Shares its constant name with write.audio._fei_fan_ogg but points into the read
                /// folder, so the two differ only by the class that holds them.
                /// </summary>
                public const string _fei_fan_ogg = "z_0x51e1_addition.seg/read/audio/非凡.ogg";
            }
            public static class prefab
            {
                public const string eggtwistingmachine_model_prefab = "z_0x51e1_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
    /// <summary>
    /// Root for "z_0x51fa_addition.seg/" with normal, write and read sections.
    /// </summary>
    public static class z_0x51fa_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                /// <summary>
                /// A constant named _chu_qu_ogg sits in z_0x53bb_addition_seg.read.audio. It is an
                /// audio file under another root, not this image.
                /// </summary>
                public const string _chu_qu_png = "z_0x51fa_addition.seg/normal/ui/出去.png";
                public const string _chu_kou_png = "z_0x51fa_addition.seg/normal/ui/出口.png";
                public static readonly string[] all = new[] { _chu_qu_png, _chu_kou_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _chu_xian_ogg = "z_0x51fa_addition.seg/write/audio/出现.ogg";
                public const string _tian_shang_chu_xian_le_yi_dao_cai_hong_ogg = "z_0x51fa_addition.seg/write/audio/天上出现了一道彩虹.ogg";
                public static readonly string[] all = new[] { _chu_xian_ogg, _tian_shang_chu_xian_le_yi_dao_cai_hong_ogg };
            }
            public static class prefab
            {
                /// <summary>
                /// embroider_model.prefab is also the write prefab of the z_0x5200, z_0x5206 and
                /// z_0x53bb roots.
                /// </summary>
                public const string embroider_model_prefab = "z_0x51fa_addition.seg/write/prefab/embroider_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _ri_chu_ogg = "z_0x51fa_addition.seg/read/audio/日出.ogg";
            }
            public static class prefab
            {
                public const string magicmirror_model_prefab = "z_0x51fa_addition.seg/read/prefab/magicmirror_model.prefab";
            }
        }
    }
    /// <summary>
    /// Root for "z_0x5200_addition.seg/" with normal, write and read sections.
    /// </summary>
    public static class z_0x5200_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _xiao_dao_png = "z_0x5200_addition.seg/normal/ui/小刀.png";
                public const string _cai_dao_png = "z_0x5200_addition.seg/normal/ui/菜刀.png";
                public static readonly string[] all = new[] { _xiao_dao_png, _cai_dao_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _shui_guo_dao_ogg = "z_0x5200_addition.seg/write/audio/水果刀.ogg";
                /// <summary>
                /// The comma in the file name again becomes a double underscore in the constant
                /// name.
                /// </summary>
                public const string _shui_guo_dao_hen_feng_li__yao_xiao_xin_o_ogg = "z_0x5200_addition.seg/write/audio/水果刀很锋利，要小心哦.ogg";
                public static readonly string[] all = new[] { _shui_guo_dao_ogg, _shui_guo_dao_hen_feng_li__yao_xiao_xin_o_ogg };
            }
            public static class prefab
            {
                public const string embroider_model_prefab = "z_0x5200_addition.seg/write/prefab/embroider_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _xiao_dao_ogg = "z_0x5200_addition.seg/read/audio/小刀.ogg";
            }
            public static class prefab
            {
                public const string cottoncandymachine_model_prefab = "z_0x5200_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }
    /// <summary>
    /// Root for "z_0x5206_addition.seg/" with normal, write and read sections.
    /// </summary>
    public static class z_0x5206_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _fen_xiang_png = "z_0x5206_addition.seg/normal/ui/分享.png";
                public const string _fen_kai_png = "z_0x5206_addition.seg/normal/ui/分开.png";
                public static readonly string[] all = new[] { _fen_xiang_png, _fen_kai_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _qie_fen_ogg = "z_0x5206_addition.seg/write/audio/切分.ogg";
                public const string _xi_gua_bei_qie_fen_cheng_le_liang_kuai_ogg = "z_0x5206_addition.seg/write/audio/西瓜被切分成了两块.ogg";
                public static readonly string[] all = new[] { _qie_fen_ogg, _xi_gua_bei_qie_fen_cheng_le_liang_kuai_ogg };
            }
            public static class prefab
            {
                public const string embroider_model_prefab = "z_0x5206_addition.seg/write/prefab/embroider_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _yi_bai_fen_ogg = "z_0x5206_addition.seg/read/audio/一百分.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// fishing_model.prefab is also the read prefab of the z_0x5341 and z_0x53bb roots.
                /// </summary>
                public const string fishing_model_prefab = "z_0x5206_addition.seg/read/prefab/fishing_model.prefab";
            }
        }
    }
    /// <summary>
    /// Like z_0x5199_addition_seg, this root has only normal.ui, so write and read do not exist
    /// here.
    /// </summary>
    public static class z_0x5207_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _qie_kai_png = "z_0x5207_addition.seg/normal/ui/切开.png";
                public const string _qie_cai_png = "z_0x5207_addition.seg/normal/ui/切菜.png";
                /// <summary>
                /// Two images in declaration order, so index 0 is _qie_kai_png.
                /// </summary>
                public static readonly string[] all = new[] { _qie_kai_png, _qie_cai_png };
            }
        }
    }
    /// <summary>
    /// Root for "z_0x524d_addition.seg/" with normal, write and read sections.
    /// </summary>
    public static class z_0x524d_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _qian_bian_png = "z_0x524d_addition.seg/normal/ui/前边.png";
                public const string _qian_mian_png = "z_0x524d_addition.seg/normal/ui/前面.png";
                public static readonly string[] all = new[] { _qian_bian_png, _qian_mian_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _xiang_qian_ogg = "z_0x524d_addition.seg/write/audio/向前.ogg";
                public const string _wo_gen_zhe_ma_ma_xiang_qian_zou_ogg = "z_0x524d_addition.seg/write/audio/我跟着妈妈向前走.ogg";
                public static readonly string[] all = new[] { _xiang_qian_ogg, _wo_gen_zhe_ma_ma_xiang_qian_zou_ogg };
            }
            public static class prefab
            {
                /// <summary>
                /// Of the prefab names in this file, playgift_modify_model.prefab appears only
                /// under this root.
                /// </summary>
                public const string playgift_modify_model_prefab = "z_0x524d_addition.seg/write/prefab/playgift_modify_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _qian_mian_ogg = "z_0x524d_addition.seg/read/audio/前面.ogg";
            }
            public static class prefab
            {
                public const string magicmirror_model_prefab = "z_0x524d_addition.seg/read/prefab/magicmirror_model.prefab";
            }
        }
    }
    /// <summary>
    /// Root for "z_0x529b_addition.seg/" with normal, write and read sections.
    /// </summary>
    public static class z_0x529b_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _li_qi_png = "z_0x529b_addition.seg/normal/ui/力气.png";
                public const string _da_li_png = "z_0x529b_addition.seg/normal/ui/大力.png";
                public static readonly string[] all = new[] { _li_qi_png, _da_li_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _li_qi_ogg = "z_0x529b_addition.seg/write/audio/力气.ogg";
                public const string _zhe_ge_ren_de_li_qi_chao_ji_da_ogg = "z_0x529b_addition.seg/write/audio/这个人的力气超级大.ogg";
                public static readonly string[] all = new[] { _li_qi_ogg, _zhe_ge_ren_de_li_qi_chao_ji_da_ogg };
            }
            public static class prefab
            {
                public const string assemblytoy_modify_model_prefab = "z_0x529b_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _yong_li_ogg = "z_0x529b_addition.seg/read/audio/用力.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// camera_model.prefab is also the read prefab of the z_0x5305 and z_0x5343 roots.
                /// </summary>
                public const string camera_model_prefab = "z_0x529b_addition.seg/read/prefab/camera_model.prefab";
            }
        }
    }
    /// <summary>
    /// The second puzzle root: two picture pairs plus a background, two fragment clips, and no
    /// sound class, unlike z_0x516b_addition_seg.
    /// </summary>
    public static class z_0x5305_addition_seg
    {
        public static class puzzle
        {
            public static class ui
            {
                public const string _bao_zi_png = "z_0x5305_addition.seg/puzzle/ui/包子.png";
                public const string _bao_zi_jian_ying_png = "z_0x5305_addition.seg/puzzle/ui/包子剪影.png";
                public const string _rou_bao_png = "z_0x5305_addition.seg/puzzle/ui/肉包.png";
                public const string _rou_bao_jian_ying_png = "z_0x5305_addition.seg/puzzle/ui/肉包剪影.png";
                public const string _bei_jing_png = "z_0x5305_addition.seg/puzzle/ui/背景.png";
                /// <summary>
                /// Five entries: two picture pairs at indices 0 to 3 and the background at 4. An
                /// index of 5 or 6, valid on z_0x516b_addition_seg.puzzle.ui.all, throws
                /// IndexOutOfRangeException here.
                /// </summary>
                public static readonly string[] all = new[] { _bao_zi_png, _bao_zi_jian_ying_png, _rou_bao_png, _rou_bao_jian_ying_png, _bei_jing_png };
            }
            /// <summary>
            /// This audio class holds only fragment, so code that reaches for puzzle.audio.sound on
            /// this root does not compile.
            /// </summary>
            public static class audio
            {
                public static class fragment
                {
                    public const string _da_rou_bao_ogg = "z_0x5305_addition.seg/puzzle/audio/fragment/大肉包.ogg";
                    public const string _ai_chi_ogg = "z_0x5305_addition.seg/puzzle/audio/fragment/爱吃.ogg";
                    /// <summary>
                    /// Declaration order puts _da_rou_bao_ogg at index 0 and _ai_chi_ogg at index
                    /// 1.
                    /// </summary>
                    public static readonly string[] all = new[] { _da_rou_bao_ogg, _ai_chi_ogg };
                }
            }
            public static class prefab
            {
                /// <summary>
                /// The puzzle prefab, named after a non-ASCII stem as in the other puzzle roots.
                /// </summary>
                public const string _bao_prefab = "z_0x5305_addition.seg/puzzle/prefab/包.prefab";
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _shu_bao_ogg = "z_0x5305_addition.seg/write/audio/书包.ogg";
                public const string _wo_de_shu_bao_hen_qing_o_ogg = "z_0x5305_addition.seg/write/audio/我的书包很轻哦.ogg";
                public static readonly string[] all = new[] { _shu_bao_ogg, _wo_de_shu_bao_hen_qing_o_ogg };
            }
            public static class prefab
            {
                public const string assemblytoy_modify_model_prefab = "z_0x5305_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _mian_bao_ogg = "z_0x5305_addition.seg/read/audio/面包.ogg";
            }
            public static class prefab
            {
                public const string camera_model_prefab = "z_0x5305_addition.seg/read/prefab/camera_model.prefab";
            }
        }
    }
    /// <summary>
    /// Adds a bumpercar section beside write and read. Its folder sits directly under the root, as
    /// "z_0x5317_addition.seg/bumpercar/audio/".
    /// </summary>
    public static class z_0x5317_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _bei_fang_png = "z_0x5317_addition.seg/normal/ui/北方.png";
                public const string _bei_ji_png = "z_0x5317_addition.seg/normal/ui/北极.png";
                public static readonly string[] all = new[] { _bei_fang_png, _bei_ji_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _bei_ji_xiong_ogg = "z_0x5317_addition.seg/write/audio/北极熊.ogg";
                public const string _bei_ji_xiong_yuan_gun_gun_de_zhen_ke_ai_ogg = "z_0x5317_addition.seg/write/audio/北极熊圆滚滚的真可爱.ogg";
                public static readonly string[] all = new[] { _bei_ji_xiong_ogg, _bei_ji_xiong_yuan_gun_gun_de_zhen_ke_ai_ogg };
            }
            public static class prefab
            {
                public const string assemblytoy_modify_model_prefab = "z_0x5317_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }
        public static class bumpercar
        {
            public static class audio
            {
                /// <summary>
                /// The only bumpercar entry in this file; with a single clip, its class has no all
                /// array.
                /// </summary>
                public const string _ji_ogg = "z_0x5317_addition.seg/bumpercar/audio/极.ogg";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Its name shares the _bei_jing part with the _bei_jing_png background constants,
                /// yet the file names behind them differ. A matching constant name is no sign of a
                /// shared asset.
                /// </summary>
                public const string _bei_jing_ogg = "z_0x5317_addition.seg/read/audio/北京.ogg";
            }
            public static class prefab
            {
                public const string balloon_model_prefab = "z_0x5317_addition.seg/read/prefab/balloon_model.prefab";
            }
        }
    }
    /// <summary>
    /// Root for "z_0x5341_addition.seg/" with normal, write and read sections.
    /// </summary>
    public static class z_0x5341_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _shi_sui_png = "z_0x5341_addition.seg/normal/ui/十岁.png";
                public const string _shi_gen_png = "z_0x5341_addition.seg/normal/ui/十根.png";
                public static readonly string[] all = new[] { _shi_sui_png, _shi_gen_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _shi_zi_lu_kou_ogg = "z_0x5341_addition.seg/write/audio/十字路口.ogg";
                public const string _zhe_shi_yi_ge_shi_zi_lu_kou_ogg = "z_0x5341_addition.seg/write/audio/这是一个十字路口.ogg";
                public static readonly string[] all = new[] { _shi_zi_lu_kou_ogg, _zhe_shi_yi_ge_shi_zi_lu_kou_ogg };
            }
            public static class prefab
            {
                public const string assemblytoy_modify_model_prefab = "z_0x5341_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _shi_yue_ogg = "z_0x5341_addition.seg/read/audio/十月.ogg";
            }
            public static class prefab
            {
                public const string fishing_model_prefab = "z_0x5341_addition.seg/read/prefab/fishing_model.prefab";
            }
        }
    }
    /// <summary>
    /// Root for "z_0x5343_addition.seg/" with normal, write and read sections.
    /// </summary>
    public static class z_0x5343_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _yi_qian_png = "z_0x5343_addition.seg/normal/ui/一千.png";
                public const string _qiu_qian_png = "z_0x5343_addition.seg/normal/ui/秋千.png";
                public static readonly string[] all = new[] { _yi_qian_png, _qiu_qian_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _qian_ceng_dan_gao_ogg = "z_0x5343_addition.seg/write/audio/千层蛋糕.ogg";
                public const string _qian_ceng_dan_gao_hao_tian_ya_ogg = "z_0x5343_addition.seg/write/audio/千层蛋糕好甜呀.ogg";
                public static readonly string[] all = new[] { _qian_ceng_dan_gao_ogg, _qian_ceng_dan_gao_hao_tian_ya_ogg };
            }
            public static class prefab
            {
                public const string magicliquid_model_prefab = "z_0x5343_addition.seg/write/prefab/magicliquid_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _san_qian_ogg = "z_0x5343_addition.seg/read/audio/三千.ogg";
            }
            public static class prefab
            {
                public const string camera_model_prefab = "z_0x5343_addition.seg/read/prefab/camera_model.prefab";
            }
        }
    }
    /// <summary>
    /// Only a normal.ui section exists under this root.
    /// </summary>
    public static class z_0x5347_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _sheng_qi_png = "z_0x5347_addition.seg/normal/ui/升旗.png";
                /// <summary>
                /// The _0x5347 suffix keeps this name apart from _sheng_qi_png just above. The two
                /// point at different files, so swapping them in a caller changes which file is
                /// referenced.
                /// </summary>
                public const string _sheng_qi_png_0x5347 = "z_0x5347_addition.seg/normal/ui/升起.png";
                public static readonly string[] all = new[] { _sheng_qi_png, _sheng_qi_png_0x5347 };
            }
        }
    }
    /// <summary>
    /// The third puzzle root. Like z_0x516b_addition_seg it has a sound class, but with a single
    /// fragment clip.
    /// </summary>
    public static class z_0x5357_addition_seg
    {
        public static class puzzle
        {
            public static class ui
            {
                public const string _bing_shan_png = "z_0x5357_addition.seg/puzzle/ui/冰山.png";
                public const string _bing_shan_jian_ying_png = "z_0x5357_addition.seg/puzzle/ui/冰山剪影.png";
                public const string _zhi_na_zhen_png = "z_0x5357_addition.seg/puzzle/ui/指南针.png";
                public const string _zhi_na_zhen_jian_ying_png = "z_0x5357_addition.seg/puzzle/ui/指南针剪影.png";
                public const string _bei_jing_png = "z_0x5357_addition.seg/puzzle/ui/背景.png";
                /// <summary>
                /// Five entries, laid out like z_0x5305_addition_seg.puzzle.ui.all: two pairs at
                /// indices 0 to 3 and the background at 4.
                /// </summary>
                public static readonly string[] all = new[] { _bing_shan_png, _bing_shan_jian_ying_png, _zhi_na_zhen_png, _zhi_na_zhen_jian_ying_png, _bei_jing_png };
            }
            public static class audio
            {
                public static class fragment
                {
                    /// <summary>
                    /// With one fragment clip, this is the only fragment class here without an all
                    /// array, so callers must name the constant directly.
                    /// </summary>
                    public const string _qi_e_ogg = "z_0x5357_addition.seg/puzzle/audio/fragment/企鹅.ogg";
                }
                public static class sound
                {
                    public const string _pin_tu_yin_xiao_ogg = "z_0x5357_addition.seg/puzzle/audio/sound/拼图音效.ogg";
                }
            }
            public static class prefab
            {
                public const string _na_prefab = "z_0x5357_addition.seg/puzzle/prefab/南.prefab";
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _na_gua_ogg = "z_0x5357_addition.seg/write/audio/南瓜.ogg";
                public const string _na_gua_you_da_you_yuan_ogg = "z_0x5357_addition.seg/write/audio/南瓜又大又圆.ogg";
                /// <summary>
                /// Declaration order puts _na_gua_ogg at index 0, matching the shorter-first order
                /// of most write.audio lists.
                /// </summary>
                public static readonly string[] all = new[] { _na_gua_ogg, _na_gua_you_da_you_yuan_ogg };
            }
            public static class prefab
            {
                public const string painting_model_prefab = "z_0x5357_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _na_ji_ogg = "z_0x5357_addition.seg/read/audio/南极.ogg";
            }
            public static class prefab
            {
                public const string eggtwistingmachine_model_prefab = "z_0x5357_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
    /// <summary>
    /// Root for "z_0x53bb_addition.seg/", the last in this namespace, with normal, write and read
    /// sections.
    /// </summary>
    public static class z_0x53bb_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _hui_qu_png = "z_0x53bb_addition.seg/normal/ui/回去.png";
                public const string _jin_qu_png = "z_0x53bb_addition.seg/normal/ui/进去.png";
                public static readonly string[] all = new[] { _hui_qu_png, _jin_qu_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _qu_diao_ogg = "z_0x53bb_addition.seg/write/audio/去掉.ogg";
                /// <summary>
                /// The constant name holds no double underscore, since this file name has no comma.
                /// </summary>
                public const string _ma_ma_ba_yi_fu_shang_de_hei_dian_qu_diao_le_ogg = "z_0x53bb_addition.seg/write/audio/妈妈把衣服上的黑点去掉了.ogg";
                public static readonly string[] all = new[] { _qu_diao_ogg, _ma_ma_ba_yi_fu_shang_de_hei_dian_qu_diao_le_ogg };
            }
            public static class prefab
            {
                public const string embroider_model_prefab = "z_0x53bb_addition.seg/write/prefab/embroider_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Matches _chu_qu_png in z_0x51fa_addition_seg.normal.ui except for the extension
                /// suffix. This one is a read clip under this root.
                /// </summary>
                public const string _chu_qu_ogg = "z_0x53bb_addition.seg/read/audio/出去.ogg";
            }
            public static class prefab
            {
                public const string fishing_model_prefab = "z_0x53bb_addition.seg/read/prefab/fishing_model.prefab";
            }
        }
    }
}
