/*
 * Holds the asset paths of several character-learning segments as compile-time string constants,
 * with one static class per segment and nested static classes that mirror the folders under each
 * segment's root. Every constant is a full relative path that begins with the segment class name,
 * with its last underscore written as ".seg". Each folder with two or more assets also gets an
 * `all` array, which lists those constants in declaration order. Later namespaces in the file
 * follow the same pattern for the learn-step and interaction segments. There are no methods and no
 * mutable state.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// Splits this segment into puzzle, write and read subtrees. The nesting of these classes
    /// matches the folder part of every path inside them. Moving a file therefore means changing
    /// both the constant's string and, where the folder changes, the class that holds it.
    /// </summary>
    public static class z_0x91d1_addition_seg
    {
        public static class puzzle
        {
            public static class ui
            {
                /// <summary>
                /// A const string is copied into each caller's compiled code. A changed path takes
                /// effect only in assemblies that are rebuilt against this one. Being const, it can
                /// also serve as a switch case label or an attribute argument.
                /// </summary>
                public const string _bei_jing_png = "z_0x91d1_addition.seg/puzzle/ui/背景.png";
                public const string _jin_yu2_png = "z_0x91d1_addition.seg/puzzle/ui/金鱼2.png";
                public const string _jin_yu2_jian_ying_png = "z_0x91d1_addition.seg/puzzle/ui/金鱼2剪影.png";
                public const string _huang_se_jin_yu_png = "z_0x91d1_addition.seg/puzzle/ui/黄色金鱼.png";
                public const string _huang_se_jin_yu_jian_ying_png = "z_0x91d1_addition.seg/puzzle/ui/黄色金鱼剪影.png";
                /// <summary>
                /// Lists the five ui constants above in declaration order. As a static readonly
                /// field it is set up by the type initializer no later than its first use, while
                /// reading a const alone does not need that. A caller that indexes into it depends
                /// on this exact order, so inserting a constant in the middle shifts later indices.
                /// </summary>
                public static readonly string[] all = new[] { _bei_jing_png, _jin_yu2_png, _jin_yu2_jian_ying_png, _huang_se_jin_yu_png, _huang_se_jin_yu_jian_ying_png };
            }
            public static class audio
            {
                public static class fragment
                {
                    /// <summary>
                    /// This folder holds one asset and has no `all` array. Code that gathers assets
                    /// per folder has to name this constant directly.
                    /// </summary>
                    public const string _shui_li_ogg = "z_0x91d1_addition.seg/puzzle/audio/fragment/水里.ogg";
                }
            }
            public static class prefab
            {
                /// <summary>
                /// The only prefab in this segment's puzzle folder. Its path stays under
                /// puzzle/prefab, apart from the write and read prefabs below.
                /// </summary>
                public const string _jin_prefab = "z_0x91d1_addition.seg/puzzle/prefab/金.prefab";
            }
        }
        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// write/audio holds two clips. Their order here puts the longer-named file first,
                /// and other segments do not keep one fixed order.
                /// </summary>
                public const string _wu_hu__zhao_dao_yi_mei_jin_pai_ogg = "z_0x91d1_addition.seg/write/audio/呜呼，找到一枚金牌.ogg";
                public const string _jin_pai_ogg = "z_0x91d1_addition.seg/write/audio/金牌.ogg";
                /// <summary>
                /// Built from the two constants above in declaration order. Index 0 is
                /// _wu_hu__zhao_dao_yi_mei_jin_pai_ogg and index 1 is _jin_pai_ogg.
                /// </summary>
                public static readonly string[] all = new[] { _wu_hu__zhao_dao_yi_mei_jin_pai_ogg, _jin_pai_ogg };
            }
            public static class prefab
            {
                /// <summary>
                /// The same file name digsand_model.prefab also appears under write/prefab in
                /// z_0x95e8_addition_seg and z_0x96e8_addition_seg. Each constant points into its
                /// own segment root, so the three are different paths.
                /// </summary>
                public const string digsand_model_prefab = "z_0x91d1_addition.seg/write/prefab/digsand_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// read/audio has one clip and so no `all` array.
                /// </summary>
                public const string _jin_fa_ogg = "z_0x91d1_addition.seg/read/audio/金发.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// balloon_model.prefab appears again in z_0x9e1f_addition_seg.read.prefab, with
                /// that segment's own root.
                /// </summary>
                public const string balloon_model_prefab = "z_0x91d1_addition.seg/read/prefab/balloon_model.prefab";
            }
        }
    }

    /// <summary>
    /// This segment has only a normal/ui folder, with no puzzle, write or read classes. Code
    /// written against the fuller segments above cannot be pointed at this one without changes.
    /// </summary>
    public static class z_0x957f_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _hen_chang_png = "z_0x957f_addition.seg/normal/ui/很长.png";
                public const string _chang_cheng_png = "z_0x957f_addition.seg/normal/ui/长城.png";
                /// <summary>
                /// Two entries, in declaration order: _hen_chang_png, then _chang_cheng_png.
                /// </summary>
                public static readonly string[] all = new[] { _hen_chang_png, _chang_cheng_png };
            }
        }
    }

    /// <summary>
    /// Same three subtrees as z_0x91d1_addition_seg. Here puzzle/audio has both a fragment and a
    /// sound folder, while that segment has only fragment.
    /// </summary>
    public static class z_0x95e8_addition_seg
    {
        public static class puzzle
        {
            public static class ui
            {
                public const string _da_men_png = "z_0x95e8_addition.seg/puzzle/ui/大门.png";
                public const string _da_men_jian_ying_png = "z_0x95e8_addition.seg/puzzle/ui/大门剪影.png";
                /// <summary>
                /// The file name 背景.png repeats across the puzzle/ui folders of several segments.
                /// Only the segment prefix keeps the paths apart, and its position in each `all`
                /// array differs between segments.
                /// </summary>
                public const string _bei_jing_png = "z_0x95e8_addition.seg/puzzle/ui/背景.png";
                public const string _hua_pen_png = "z_0x95e8_addition.seg/puzzle/ui/花盆.png";
                public const string _men_ling_png = "z_0x95e8_addition.seg/puzzle/ui/门铃.png";
                public const string _men_ling_jian_ying_png = "z_0x95e8_addition.seg/puzzle/ui/门铃剪影.png";
                /// <summary>
                /// Six ui constants, in declaration order, with _bei_jing_png at index 2.
                /// </summary>
                public static readonly string[] all = new[] { _da_men_png, _da_men_jian_ying_png, _bei_jing_png, _hua_pen_png, _men_ling_png, _men_ling_jian_ying_png };
            }
            public static class audio
            {
                public static class fragment
                {
                    /// <summary>
                    /// fragment and sound are sibling folders under puzzle/audio, each holding a
                    /// single clip, so neither has an `all` array.
                    /// </summary>
                    public const string _men_kou_ogg = "z_0x95e8_addition.seg/puzzle/audio/fragment/门口.ogg";
                }
                public static class sound
                {
                    /// <summary>
                    /// 拼图音效.ogg recurs under puzzle/audio/sound in z_0x98ce_addition_seg and
                    /// z_0x9a6c_addition_seg. Each copy is a separate path under its own segment
                    /// root.
                    /// </summary>
                    public const string _pin_tu_yin_xiao_ogg = "z_0x95e8_addition.seg/puzzle/audio/sound/拼图音效.ogg";
                }
            }
            public static class prefab
            {
                public const string _men_prefab = "z_0x95e8_addition.seg/puzzle/prefab/门.prefab";
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _ding_ling_ling_da_men_wai_you_ren_ogg = "z_0x95e8_addition.seg/write/audio/叮铃铃大门外有人.ogg";
                public const string _da_men_ogg = "z_0x95e8_addition.seg/write/audio/大门.ogg";
                /// <summary>
                /// Order is _ding_ling_ling_da_men_wai_you_ren_ogg, then _da_men_ogg.
                /// </summary>
                public static readonly string[] all = new[] { _ding_ling_ling_da_men_wai_you_ren_ogg, _da_men_ogg };
            }
            public static class prefab
            {
                /// <summary>
                /// Uses the digsand_model.prefab file name also found in other segments'
                /// write/prefab folders, under this segment's root.
                /// </summary>
                public const string digsand_model_prefab = "z_0x95e8_addition.seg/write/prefab/digsand_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// One read clip, so there is no `all` array.
                /// </summary>
                public const string _men_ogg = "z_0x95e8_addition.seg/read/audio/门.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// cottoncandymachine_model.prefab recurs under read/prefab in z_0x96e8, z_0x9c7c
                /// and z_0x9f9f, each in its own segment root.
                /// </summary>
                public const string cottoncandymachine_model_prefab = "z_0x95e8_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }

    /// <summary>
    /// Has normal, write and read subtrees but no puzzle. It mixes the normal-only layout with the
    /// write and read layout of the fuller segments.
    /// </summary>
    public static class z_0x96e8_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _xiao_yu_png = "z_0x96e8_addition.seg/normal/ui/小雨.png";
                public const string _yu_yi_png = "z_0x96e8_addition.seg/normal/ui/雨衣.png";
                /// <summary>
                /// Two ui entries, in declaration order.
                /// </summary>
                public static readonly string[] all = new[] { _xiao_yu_png, _yu_yi_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// write/audio holds a sentence-named clip and a word-named clip, listed here with
                /// the sentence first.
                /// </summary>
                public const string _you_le_yu_san_jiu_bu_pa_xia_yu_la_ogg = "z_0x96e8_addition.seg/write/audio/有了雨伞就不怕下雨啦.ogg";
                public const string _yu_san_ogg = "z_0x96e8_addition.seg/write/audio/雨伞.ogg";
                /// <summary>
                /// Index 0 is the sentence clip and index 1 is _yu_san_ogg.
                /// </summary>
                public static readonly string[] all = new[] { _you_le_yu_san_jiu_bu_pa_xia_yu_la_ogg, _yu_san_ogg };
            }
            public static class prefab
            {
                public const string digsand_model_prefab = "z_0x96e8_addition.seg/write/prefab/digsand_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// The name _yu_san_ogg also exists in write.audio above, with a different path
                /// (write/audio and read/audio). References must qualify it with read or write to
                /// reach the intended file.
                /// </summary>
                public const string _yu_san_ogg = "z_0x96e8_addition.seg/read/audio/雨伞.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// Another segment-local copy of the cottoncandymachine_model.prefab path.
                /// </summary>
                public const string cottoncandymachine_model_prefab = "z_0x96e8_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }

    /// <summary>
    /// Normal-only segment, with two ui images and nothing else.
    /// </summary>
    public static class z_0x975e_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _fei_fan_png = "z_0x975e_addition.seg/normal/ui/非凡.png";
                public const string _fei_chang_png = "z_0x975e_addition.seg/normal/ui/非常.png";
                /// <summary>
                /// Declaration order is _fei_fan_png, then _fei_chang_png.
                /// </summary>
                public static readonly string[] all = new[] { _fei_fan_png, _fei_chang_png };
            }
        }
    }

    /// <summary>
    /// Has normal, write and read, without puzzle, like z_0x96e8_addition_seg.
    /// </summary>
    public static class z_0x9875_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _yi_ye_png = "z_0x9875_addition.seg/normal/ui/一页.png";
                public const string _shi_ye_png = "z_0x9875_addition.seg/normal/ui/十页.png";
                /// <summary>
                /// Two ui entries, listed in declaration order.
                /// </summary>
                public static readonly string[] all = new[] { _yi_ye_png, _shi_ye_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// This segment lists the short-named clip first, which is the reverse of the
                /// write/audio order in z_0x91d1_addition_seg.
                /// </summary>
                public const string _shu_ye_ogg = "z_0x9875_addition.seg/write/audio/书页.ogg";
                public const string _shu_ye_shang_you_piao_liang_de_tu_hua_ogg = "z_0x9875_addition.seg/write/audio/书页上有漂亮的图画.ogg";
                /// <summary>
                /// Index 0 is _shu_ye_ogg and index 1 is the longer-named clip.
                /// </summary>
                public static readonly string[] all = new[] { _shu_ye_ogg, _shu_ye_shang_you_piao_liang_de_tu_hua_ogg };
            }
            public static class prefab
            {
                /// <summary>
                /// embroider_model.prefab appears again in z_0x9a6c_addition_seg.write.prefab.
                /// </summary>
                public const string embroider_model_prefab = "z_0x9875_addition.seg/write/prefab/embroider_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _yi_ye_ogg = "z_0x9875_addition.seg/read/audio/一页.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// eggtwistingmachine_model.prefab occurs only in this segment among those listed
                /// here.
                /// </summary>
                public const string eggtwistingmachine_model_prefab = "z_0x9875_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }

    /// <summary>
    /// Full puzzle, write and read layout, with sound and fragment folders under puzzle/audio, like
    /// z_0x95e8_addition_seg.
    /// </summary>
    public static class z_0x98ce_addition_seg
    {
        public static class puzzle
        {
            public static class ui
            {
                public const string _yun_png = "z_0x98ce_addition.seg/puzzle/ui/云.png";
                public const string _yun_jian_ying_png = "z_0x98ce_addition.seg/puzzle/ui/云剪影.png";
                public const string _bei_jing_png = "z_0x98ce_addition.seg/puzzle/ui/背景.png";
                public const string _feng_che_png = "z_0x98ce_addition.seg/puzzle/ui/风车.png";
                public const string _feng_che_jian_ying_png = "z_0x98ce_addition.seg/puzzle/ui/风车剪影.png";
                /// <summary>
                /// Five constants, with _bei_jing_png at index 2 as in z_0x95e8_addition_seg.
                /// </summary>
                public static readonly string[] all = new[] { _yun_png, _yun_jian_ying_png, _bei_jing_png, _feng_che_png, _feng_che_jian_ying_png };
            }
            public static class audio
            {
                public static class fragment
                {
                    /// <summary>
                    /// Single clip under puzzle/audio/fragment, with no `all` array.
                    /// </summary>
                    public const string _hu_hu_chui_ogg = "z_0x98ce_addition.seg/puzzle/audio/fragment/呼呼吹.ogg";
                }
                public static class sound
                {
                    public const string _pin_tu_yin_xiao_ogg = "z_0x98ce_addition.seg/puzzle/audio/sound/拼图音效.ogg";
                }
            }
            public static class prefab
            {
                /// <summary>
                /// The only puzzle prefab in this segment.
                /// </summary>
                public const string _feng_prefab = "z_0x98ce_addition.seg/puzzle/prefab/风.prefab";
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _da_feng_shan_chui_feng_hu_hu_hu_ogg = "z_0x98ce_addition.seg/write/audio/大风扇吹风呼呼呼.ogg";
                public const string _feng_shan_ogg = "z_0x98ce_addition.seg/write/audio/风扇.ogg";
                /// <summary>
                /// Sentence-named clip first, then _feng_shan_ogg.
                /// </summary>
                public static readonly string[] all = new[] { _da_feng_shan_chui_feng_hu_hu_hu_ogg, _feng_shan_ogg };
            }
            public static class prefab
            {
                /// <summary>
                /// painting_model.prefab also appears under write/prefab in z_0x9c7c and z_0x9f9f.
                /// </summary>
                public const string painting_model_prefab = "z_0x98ce_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _long_juan_feng_ogg = "z_0x98ce_addition.seg/read/audio/龙卷风.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// magicmirror_model.prefab appears only in this segment's read/prefab.
                /// </summary>
                public const string magicmirror_model_prefab = "z_0x98ce_addition.seg/read/prefab/magicmirror_model.prefab";
            }
        }
    }

    /// <summary>
    /// Normal-only segment with two ui images.
    /// </summary>
    public static class z_0x98de_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _fei_ji_png = "z_0x98de_addition.seg/normal/ui/飞机.png";
                public const string _fei_chong_png = "z_0x98de_addition.seg/normal/ui/飞虫.png";
                public static readonly string[] all = new[] { _fei_ji_png, _fei_chong_png };
            }
        }
    }

    /// <summary>
    /// Full puzzle, write and read layout with both audio subfolders.
    /// </summary>
    public static class z_0x9a6c_addition_seg
    {
        public static class puzzle
        {
            public static class ui
            {
                public const string _xiao_ma_png = "z_0x9a6c_addition.seg/puzzle/ui/小马.png";
                public const string _xiao_ma_jian_ying_png = "z_0x9a6c_addition.seg/puzzle/ui/小马剪影.png";
                public const string _ban_ma_png = "z_0x9a6c_addition.seg/puzzle/ui/斑马.png";
                public const string _ban_ma_jian_ying_png = "z_0x9a6c_addition.seg/puzzle/ui/斑马剪影.png";
                public const string _bei_jing_png = "z_0x9a6c_addition.seg/puzzle/ui/背景.png";
                /// <summary>
                /// Each image constant is followed by its _jian_ying_ partner, and _bei_jing_png
                /// comes last (index 4), not first or third as in other segments.
                /// </summary>
                public static readonly string[] all = new[] { _xiao_ma_png, _xiao_ma_jian_ying_png, _ban_ma_png, _ban_ma_jian_ying_png, _bei_jing_png };
            }
            public static class audio
            {
                public static class fragment
                {
                    public const string _ben_pao_ogg = "z_0x9a6c_addition.seg/puzzle/audio/fragment/奔跑.ogg";
                }
                public static class sound
                {
                    /// <summary>
                    /// Segment-local copy of the 拼图音效.ogg path.
                    /// </summary>
                    public const string _pin_tu_yin_xiao_ogg = "z_0x9a6c_addition.seg/puzzle/audio/sound/拼图音效.ogg";
                }
            }
            public static class prefab
            {
                public const string _ma_prefab = "z_0x9a6c_addition.seg/puzzle/prefab/马.prefab";
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _xiao_mu_ma_yao_a_yao_ogg = "z_0x9a6c_addition.seg/write/audio/小木马摇啊摇.ogg";
                public const string _mu_ma_ogg = "z_0x9a6c_addition.seg/write/audio/木马.ogg";
                /// <summary>
                /// Sentence-named clip first, then _mu_ma_ogg.
                /// </summary>
                public static readonly string[] all = new[] { _xiao_mu_ma_yao_a_yao_ogg, _mu_ma_ogg };
            }
            public static class prefab
            {
                /// <summary>
                /// Shares the embroider_model.prefab file name with z_0x9875_addition_seg.
                /// </summary>
                public const string embroider_model_prefab = "z_0x9a6c_addition.seg/write/prefab/embroider_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// The name _mu_ma_ogg also exists in write.audio with a different folder.
                /// </summary>
                public const string _mu_ma_ogg = "z_0x9a6c_addition.seg/read/audio/木马.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// camera_model.prefab appears only here among the read prefabs shown.
                /// </summary>
                public const string camera_model_prefab = "z_0x9a6c_addition.seg/read/prefab/camera_model.prefab";
            }
        }
    }

    /// <summary>
    /// Has normal, write and read, without puzzle.
    /// </summary>
    public static class z_0x9c7c_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _mei_ren_yu_png = "z_0x9c7c_addition.seg/normal/ui/美人鱼.png";
                public const string _yu_e_png = "z_0x9c7c_addition.seg/normal/ui/鱼儿.png";
                public static readonly string[] all = new[] { _mei_ren_yu_png, _yu_e_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _kan_jin_yu_zai_tu_pao_pao_ogg = "z_0x9c7c_addition.seg/write/audio/看金鱼在吐泡泡.ogg";
                public const string _jin_yu_ogg = "z_0x9c7c_addition.seg/write/audio/金鱼.ogg";
                /// <summary>
                /// Sentence-named clip first, then _jin_yu_ogg.
                /// </summary>
                public static readonly string[] all = new[] { _kan_jin_yu_zai_tu_pao_pao_ogg, _jin_yu_ogg };
            }
            public static class prefab
            {
                /// <summary>
                /// A third segment-local copy of the painting_model.prefab path.
                /// </summary>
                public const string painting_model_prefab = "z_0x9c7c_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _xiao_yu_ogg = "z_0x9c7c_addition.seg/read/audio/小鱼.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// cottoncandymachine_model.prefab again, under this segment's root.
                /// </summary>
                public const string cottoncandymachine_model_prefab = "z_0x9c7c_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }

    /// <summary>
    /// Full layout, but puzzle/audio has only a fragment folder, as in z_0x91d1_addition_seg, with
    /// no sound folder.
    /// </summary>
    public static class z_0x9e1f_addition_seg
    {
        public static class puzzle
        {
            public static class ui
            {
                public const string _xiao_niao_png = "z_0x9e1f_addition.seg/puzzle/ui/小鸟.png";
                public const string _xiao_niao_jian_ying_png = "z_0x9e1f_addition.seg/puzzle/ui/小鸟剪影.png";
                public const string _bei_jing_png = "z_0x9e1f_addition.seg/puzzle/ui/背景.png";
                public const string _niao_jiao_png = "z_0x9e1f_addition.seg/puzzle/ui/鸟叫.png";
                public const string _niao_jiao_jian_ying_png = "z_0x9e1f_addition.seg/puzzle/ui/鸟叫剪影.png";
                /// <summary>
                /// Five ui constants, with _bei_jing_png at index 2.
                /// </summary>
                public static readonly string[] all = new[] { _xiao_niao_png, _xiao_niao_jian_ying_png, _bei_jing_png, _niao_jiao_png, _niao_jiao_jian_ying_png };
            }
            public static class audio
            {
                public static class fragment
                {
                    public const string _chang_ge_ogg = "z_0x9e1f_addition.seg/puzzle/audio/fragment/唱歌.ogg";
                }
            }
            public static class prefab
            {
                /// <summary>
                /// Single puzzle prefab, with no `all` array.
                /// </summary>
                public const string _niao_prefab = "z_0x9e1f_addition.seg/puzzle/prefab/鸟.prefab";
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _fei_niao_ogg = "z_0x9e1f_addition.seg/write/audio/飞鸟.ogg";
                public const string _fei_niao_gao_gao_zai_zhi_tou_ogg = "z_0x9e1f_addition.seg/write/audio/飞鸟高高在枝头.ogg";
                /// <summary>
                /// This segment lists the short-named clip first: index 0 is _fei_niao_ogg.
                /// </summary>
                public static readonly string[] all = new[] { _fei_niao_ogg, _fei_niao_gao_gao_zai_zhi_tou_ogg };
            }
            public static class prefab
            {
                /// <summary>
                /// assemblytoy_modify_model.prefab occurs only in this segment's write/prefab.
                /// </summary>
                public const string assemblytoy_modify_model_prefab = "z_0x9e1f_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _niao_e_ogg = "z_0x9e1f_addition.seg/read/audio/鸟儿.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// Shares the balloon_model.prefab file name with
                /// z_0x91d1_addition_seg.read.prefab.
                /// </summary>
                public const string balloon_model_prefab = "z_0x9e1f_addition.seg/read/prefab/balloon_model.prefab";
            }
        }
    }

    /// <summary>
    /// Normal-only segment with two ui images.
    /// </summary>
    public static class z_0x9e7f_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _xiao_lu_png = "z_0x9e7f_addition.seg/normal/ui/小鹿.png";
                public const string _mei_hua_lu_png = "z_0x9e7f_addition.seg/normal/ui/梅花鹿.png";
                public static readonly string[] all = new[] { _xiao_lu_png, _mei_hua_lu_png };
            }
        }
    }

    /// <summary>
    /// Normal-only segment with two ui images.
    /// </summary>
    public static class z_0x9ec4_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _huang_gua_png = "z_0x9ec4_addition.seg/normal/ui/黄瓜.png";
                public const string _huang_se_png = "z_0x9ec4_addition.seg/normal/ui/黄色.png";
                public static readonly string[] all = new[] { _huang_gua_png, _huang_se_png };
            }
        }
    }

    /// <summary>
    /// Normal-only segment with two ui images.
    /// </summary>
    public static class z_0x9f20_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _cang_shu_png = "z_0x9f20_addition.seg/normal/ui/仓鼠.png";
                public const string _song_shu_png = "z_0x9f20_addition.seg/normal/ui/松鼠.png";
                public static readonly string[] all = new[] { _cang_shu_png, _song_shu_png };
            }
        }
    }

    /// <summary>
    /// Normal-only segment with two ui images.
    /// </summary>
    public static class z_0x9f99_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _chang_long_png = "z_0x9f99_addition.seg/normal/ui/长龙.png";
                public const string _long_xia_png = "z_0x9f99_addition.seg/normal/ui/龙虾.png";
                public static readonly string[] all = new[] { _chang_long_png, _long_xia_png };
            }
        }
    }

    /// <summary>
    /// Has normal, write and read, without puzzle. It is separate from z_0x9f9f_seg in the
    /// interaction namespace, whose root is z_0x9f9f.seg rather than z_0x9f9f_addition.seg.
    /// </summary>
    public static class z_0x9f9f_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _wu_gui_png = "z_0x9f9f_addition.seg/normal/ui/乌龟.png";
                public const string _hai_gui_png = "z_0x9f9f_addition.seg/normal/ui/海龟.png";
                public static readonly string[] all = new[] { _wu_gui_png, _hai_gui_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _wu_gui_de_gui_ke_zhen_da_ogg = "z_0x9f9f_addition.seg/write/audio/乌龟的龟壳真大.ogg";
                public const string _gui_ke_ogg = "z_0x9f9f_addition.seg/write/audio/龟壳.ogg";
                /// <summary>
                /// Sentence-named clip first, then _gui_ke_ogg.
                /// </summary>
                public static readonly string[] all = new[] { _wu_gui_de_gui_ke_zhen_da_ogg, _gui_ke_ogg };
            }
            public static class prefab
            {
                /// <summary>
                /// painting_model.prefab path under this segment's root.
                /// </summary>
                public const string painting_model_prefab = "z_0x9f9f_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _wu_gui_ogg = "z_0x9f9f_addition.seg/read/audio/乌龟.ogg";
            }
            public static class prefab
            {
                /// <summary>
                /// cottoncandymachine_model.prefab path under this segment's root.
                /// </summary>
                public const string cottoncandymachine_model_prefab = "z_0x9f9f_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }
}

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.LearnStep
{
    /// <summary>
    /// A learn-step segment whose root, learnstepbumpercar.seg, has no z_ prefix. Its folders are
    /// audio/sound, audio/voice and prefab, and each constant name is the file name with the dot
    /// written as an underscore.
    /// </summary>
    public static class learnstepbumpercar_seg
    {
        public static class audio
        {
            public static class sound
            {
                public const string sfxxzxue001_ogg = "learnstepbumpercar.seg/audio/sound/sfxxzxue001.ogg";
                public const string sfxxzxue002_ogg = "learnstepbumpercar.seg/audio/sound/sfxxzxue002.ogg";
                public const string sfxxzxue003_ogg = "learnstepbumpercar.seg/audio/sound/sfxxzxue003.ogg";
                public const string sfxxzxue004_ogg = "learnstepbumpercar.seg/audio/sound/sfxxzxue004.ogg";
                /// <summary>
                /// Four sound constants, in numeric and declaration order.
                /// </summary>
                public static readonly string[] all = new[] { sfxxzxue001_ogg, sfxxzxue002_ogg, sfxxzxue003_ogg, sfxxzxue004_ogg };
            }
            public static class voice
            {
                public const string vxzty1301_ogg = "learnstepbumpercar.seg/audio/voice/vxzty1301.ogg";
                public const string vxzty1309_ogg = "learnstepbumpercar.seg/audio/voice/vxzty1309.ogg";
                /// <summary>
                /// Two voice clips. Their numbers are not consecutive, and `all` keeps declaration
                /// order.
                /// </summary>
                public static readonly string[] all = new[] { vxzty1301_ogg, vxzty1309_ogg };
            }
        }
        public static class prefab
        {
            /// <summary>
            /// Single prefab, so there is no `all` array.
            /// </summary>
            public const string bumpercar_prefab = "learnstepbumpercar.seg/prefab/bumpercar.prefab";
        }
    }

    /// <summary>
    /// Same folder layout as learnstepbumpercar_seg, under the learnstepcollectcards.seg root.
    /// </summary>
    public static class learnstepcollectcards_seg
    {
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzsi01706_ogg = "learnstepcollectcards.seg/audio/sound/sfxcgxzsi01706.ogg";
                public const string sfxxzxue024_ogg = "learnstepcollectcards.seg/audio/sound/sfxxzxue024.ogg";
                /// <summary>
                /// Two sound constants whose file names follow different prefixes. Order comes only
                /// from declaration, not from sorting.
                /// </summary>
                public static readonly string[] all = new[] { sfxcgxzsi01706_ogg, sfxxzxue024_ogg };
            }
            public static class voice
            {
                public const string vxzty1305_ogg = "learnstepcollectcards.seg/audio/voice/vxzty1305.ogg";
                public const string vxzty1306_ogg = "learnstepcollectcards.seg/audio/voice/vxzty1306.ogg";
                public const string vxzty1307_ogg = "learnstepcollectcards.seg/audio/voice/vxzty1307.ogg";
                public const string vxzty1308_ogg = "learnstepcollectcards.seg/audio/voice/vxzty1308.ogg";
                /// <summary>
                /// Four voice clips, numbered consecutively, in declaration order.
                /// </summary>
                public static readonly string[] all = new[] { vxzty1305_ogg, vxzty1306_ogg, vxzty1307_ogg, vxzty1308_ogg };
            }
        }
        public static class prefab
        {
            /// <summary>
            /// The one prefab in this segment.
            /// </summary>
            public const string ui_wnd_learnstepcollectcards_prefab = "learnstepcollectcards.seg/prefab/ui_wnd_learnstepcollectcards.prefab";
        }
    }
}

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x9f9f
{
    /// <summary>
    /// An interaction segment in its own namespace. Besides audio and prefab it has animator and
    /// texture folders, which the other two interaction segments shown do not both share.
    /// </summary>
    public static class z_0x9f9f_seg
    {
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzgui02701_ogg = "z_0x9f9f.seg/audio/sound/sfxcgxzgui02701.ogg";
                public const string sfxcgxzgui02702_ogg = "z_0x9f9f.seg/audio/sound/sfxcgxzgui02702.ogg";
                public const string sfxcgxzgui02703_ogg = "z_0x9f9f.seg/audio/sound/sfxcgxzgui02703.ogg";
                public const string sfxcgxzgui02704_ogg = "z_0x9f9f.seg/audio/sound/sfxcgxzgui02704.ogg";
                public const string sfxcgxzgui02705_ogg = "z_0x9f9f.seg/audio/sound/sfxcgxzgui02705.ogg";
                /// <summary>
                /// Five sound constants, in declaration order.
                /// </summary>
                public static readonly string[] all = new[] { sfxcgxzgui02701_ogg, sfxcgxzgui02702_ogg, sfxcgxzgui02703_ogg, sfxcgxzgui02704_ogg, sfxcgxzgui02705_ogg };
            }
            public static class voice
            {
                public const string vxzgui001_ogg = "z_0x9f9f.seg/audio/voice/vxzgui001.ogg";
                public const string vxzgui002_ogg = "z_0x9f9f.seg/audio/voice/vxzgui002.ogg";
                public const string vxzgui003_ogg = "z_0x9f9f.seg/audio/voice/vxzgui003.ogg";
                public const string vxzgui004_ogg = "z_0x9f9f.seg/audio/voice/vxzgui004.ogg";
                /// <summary>
                /// Four voice constants, in declaration order.
                /// </summary>
                public static readonly string[] all = new[] { vxzgui001_ogg, vxzgui002_ogg, vxzgui003_ogg, vxzgui004_ogg };
            }
        }
        public static class animator
        {
            /// <summary>
            /// The only constant pointing at a .controller file. The animator folder holds just
            /// this one, so it has no `all` array.
            /// </summary>
            public const string _gui__gui_he_che_controller = "z_0x9f9f.seg/animator/龟_龟和车.controller";
        }
        public static class prefab
        {
            /// <summary>
            /// Single interaction prefab, whose file name repeats the namespace's hex suffix.
            /// </summary>
            public const string interaction_0x9f9f_prefab = "z_0x9f9f.seg/prefab/interaction_0x9f9f.prefab";
        }
        public static class texture
        {
            /// <summary>
            /// bookpage.png recurs in the texture folder of each interaction segment shown, each
            /// under its own root.
            /// </summary>
            public const string bookpage_png = "z_0x9f9f.seg/texture/bookpage.png";
        }
    }
}

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x9f99
{
    /// <summary>
    /// Same layout as z_0x9f9f_seg but without an animator folder.
    /// </summary>
    public static class z_0x9f99_seg
    {
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzlong02801_ogg = "z_0x9f99.seg/audio/sound/sfxcgxzlong02801.ogg";
                public const string sfxcgxzlong02802_ogg = "z_0x9f99.seg/audio/sound/sfxcgxzlong02802.ogg";
                public const string sfxcgxzlong02803_ogg = "z_0x9f99.seg/audio/sound/sfxcgxzlong02803.ogg";
                public const string sfxcgxzlong02804_ogg = "z_0x9f99.seg/audio/sound/sfxcgxzlong02804.ogg";
                /// <summary>
                /// Four sound constants, in declaration order.
                /// </summary>
                public static readonly string[] all = new[] { sfxcgxzlong02801_ogg, sfxcgxzlong02802_ogg, sfxcgxzlong02803_ogg, sfxcgxzlong02804_ogg };
            }
            public static class voice
            {
                public const string vxzlong001_ogg = "z_0x9f99.seg/audio/voice/vxzlong001.ogg";
                public const string vxzlong002_ogg = "z_0x9f99.seg/audio/voice/vxzlong002.ogg";
                /// <summary>
                /// Two voice constants, in declaration order.
                /// </summary>
                public static readonly string[] all = new[] { vxzlong001_ogg, vxzlong002_ogg };
            }
        }
        public static class prefab
        {
            /// <summary>
            /// Single interaction prefab for this segment.
            /// </summary>
            public const string interaction_0x9f99_prefab = "z_0x9f99.seg/prefab/interaction_0x9f99.prefab";
        }
        public static class texture
        {
            /// <summary>
            /// Segment-local copy of the bookpage.png path.
            /// </summary>
            public const string bookpage_png = "z_0x9f99.seg/texture/bookpage.png";
        }
    }
}

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x9e1f
{
    /// <summary>
    /// Same layout as z_0x9f99_seg: audio, prefab and texture, with no animator.
    /// </summary>
    public static class z_0x9e1f_seg
    {
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgxzniao07401_ogg = "z_0x9e1f.seg/audio/sound/sfxcgxzniao07401.ogg";
                public const string sfxcgxzniao07402_ogg = "z_0x9e1f.seg/audio/sound/sfxcgxzniao07402.ogg";
                public const string sfxcgxzniao07403_ogg = "z_0x9e1f.seg/audio/sound/sfxcgxzniao07403.ogg";
                public const string sfxcgxzniao07404_ogg = "z_0x9e1f.seg/audio/sound/sfxcgxzniao07404.ogg";
                /// <summary>
                /// Four sound constants, in declaration order.
                /// </summary>
                public static readonly string[] all = new[] { sfxcgxzniao07401_ogg, sfxcgxzniao07402_ogg, sfxcgxzniao07403_ogg, sfxcgxzniao07404_ogg };
            }
            public static class voice
            {
                public const string vxzniao001_ogg = "z_0x9e1f.seg/audio/voice/vxzniao001.ogg";
                public const string vxzniao002_ogg = "z_0x9e1f.seg/audio/voice/vxzniao002.ogg";
                public const string vxzniao003_ogg = "z_0x9e1f.seg/audio/voice/vxzniao003.ogg";
                public const string vxzniao004_ogg = "z_0x9e1f.seg/audio/voice/vxzniao004.ogg";
                /// <summary>
                /// Four voice constants, in declaration order.
                /// </summary>
                public static readonly string[] all = new[] { vxzniao001_ogg, vxzniao002_ogg, vxzniao003_ogg, vxzniao004_ogg };
            }
        }
        public static class prefab
        {
            /// <summary>
            /// Single interaction prefab for this segment.
            /// </summary>
            public const string interaction_0x9e1f_prefab = "z_0x9e1f.seg/prefab/interaction_0x9e1f.prefab";
        }
        public static class texture
        {
            /// <summary>
            /// Segment-local copy of the bookpage.png path.
            /// </summary>
            public const string bookpage_png = "z_0x9e1f.seg/texture/bookpage.png";
        }
    }
}
