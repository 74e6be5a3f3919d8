/*
 * Names every asset path of the writestep_painting segment, sorted into prefab, ui, audio.sound,
 * audio.voice and texture classes that follow the folder tree. Each leaf class but texture exposes
 * its paths both as constants and as an all array in the same order. Most prefab files have names
 * in Chinese characters; their constants spell those names in Latin letters while the string
 * values keep the characters, so only the values match the files.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep
{
    public static class writestep_painting_seg
    {
        /// <summary>
        /// 14 prefabs: duobao and w_painting, then twelve whose file names share one five-character
        /// prefix followed by an underscore.
        /// </summary>
        public static class prefab
        {
            public const string duobao_prefab = "writestep_painting.seg/prefab/duobao.prefab";
            public const string w_painting_prefab = "writestep_painting.seg/prefab/w_painting.prefab";
            /// <summary>
            /// The identifier starts with '_', joins one Latin syllable per character with '_', and
            /// shows the file name's own underscore as '__'; a lookup must use the string value,
            /// never a name rebuilt from the identifier.
            /// </summary>
            public const string _gu_ding_fan_kui_wu__bing_qi_lin_prefab = "writestep_painting.seg/prefab/固定反馈物_冰淇淋.prefab";
            public const string _gu_ding_fan_kui_wu__dong_wu_yin_le_hui_prefab = "writestep_painting.seg/prefab/固定反馈物_动物音乐会.prefab";
            public const string _gu_ding_fan_kui_wu__da_feng_che_prefab = "writestep_painting.seg/prefab/固定反馈物_大风车.prefab";
            public const string _gu_ding_fan_kui_wu__xiao_hu_li_dang_qiu_qian_prefab = "writestep_painting.seg/prefab/固定反馈物_小狐狸荡秋千.prefab";
            public const string _gu_ding_fan_kui_wu__xiao_zhu_chui_pao_pao_prefab = "writestep_painting.seg/prefab/固定反馈物_小猪吹泡泡.prefab";
            public const string _gu_ding_fan_kui_wu__cai_hong_re_qi_qiu_prefab = "writestep_painting.seg/prefab/固定反馈物_彩虹热气球.prefab";
            public const string _gu_ding_fan_kui_wu__kong_long_sheng_ri_pa_prefab = "writestep_painting.seg/prefab/固定反馈物_恐龙生日趴.prefab";
            public const string _gu_ding_fan_kui_wu__xing_xing_prefab = "writestep_painting.seg/prefab/固定反馈物_星星.prefab";
            public const string _gu_ding_fan_kui_wu__hai_yang_xiao_shi_jie_prefab = "writestep_painting.seg/prefab/固定反馈物_海洋小世界.prefab";
            public const string _gu_ding_fan_kui_wu__hua_xue_prefab = "writestep_painting.seg/prefab/固定反馈物_滑雪.prefab";
            public const string _gu_ding_fan_kui_wu__mao_mi_xia_wu_cha_prefab = "writestep_painting.seg/prefab/固定反馈物_猫咪下午茶.prefab";
            public const string _gu_ding_fan_kui_wu__ya_ya_yi_jia_prefab = "writestep_painting.seg/prefab/固定反馈物_鸭鸭一家.prefab";
            /// <summary>
            /// all repeats the 14 literals in declaration order, Chinese characters included, with
            /// the two Latin-named prefabs at indexes 0 and 1.
            /// </summary>
            public static readonly string[] all = new string[]
            {
                "writestep_painting.seg/prefab/duobao.prefab",
                "writestep_painting.seg/prefab/w_painting.prefab",
                "writestep_painting.seg/prefab/固定反馈物_冰淇淋.prefab",
                "writestep_painting.seg/prefab/固定反馈物_动物音乐会.prefab",
                "writestep_painting.seg/prefab/固定反馈物_大风车.prefab",
                "writestep_painting.seg/prefab/固定反馈物_小狐狸荡秋千.prefab",
                "writestep_painting.seg/prefab/固定反馈物_小猪吹泡泡.prefab",
                "writestep_painting.seg/prefab/固定反馈物_彩虹热气球.prefab",
                "writestep_painting.seg/prefab/固定反馈物_恐龙生日趴.prefab",
                "writestep_painting.seg/prefab/固定反馈物_星星.prefab",
                "writestep_painting.seg/prefab/固定反馈物_海洋小世界.prefab",
                "writestep_painting.seg/prefab/固定反馈物_滑雪.prefab",
                "writestep_painting.seg/prefab/固定反馈物_猫咪下午茶.prefab",
                "writestep_painting.seg/prefab/固定反馈物_鸭鸭一家.prefab",
            };
        }

        /// <summary>
        /// start_free.png is its own file beside start.png; all lists end, start and start_free in
        /// alphabetical order.
        /// </summary>
        public static class ui
        {
            public const string end_png = "writestep_painting.seg/ui/end.png";
            public const string start_png = "writestep_painting.seg/ui/start.png";
            public const string start_free_png = "writestep_painting.seg/ui/start_free.png";
            public static readonly string[] all = new string[]
            {
                "writestep_painting.seg/ui/end.png",
                "writestep_painting.seg/ui/start.png",
                "writestep_painting.seg/ui/start_free.png",
            };
        }

        public static class audio
        {
            /// <summary>
            /// Two sound paths using the prefix sfxcgxie, unlike the sfxcgxzty effects of the other
            /// writestep segments.
            /// </summary>
            public static class sound
            {
                public const string sfxcgxie001_ogg = "writestep_painting.seg/audio/sound/sfxcgxie001.ogg";
                public const string sfxcgxie002_ogg = "writestep_painting.seg/audio/sound/sfxcgxie002.ogg";
                public static readonly string[] all = new string[]
                {
                    "writestep_painting.seg/audio/sound/sfxcgxie001.ogg",
                    "writestep_painting.seg/audio/sound/sfxcgxie002.ogg",
                };
            }

            /// <summary>
            /// Voice clips begin at 0702: all[0] is vxzty0702.ogg and all[1] is vxzty0703.ogg, so
            /// index i maps to number 0702 + i.
            /// </summary>
            public static class voice
            {
                public const string vxzty0702_ogg = "writestep_painting.seg/audio/voice/vxzty0702.ogg";
                public const string vxzty0703_ogg = "writestep_painting.seg/audio/voice/vxzty0703.ogg";
                public static readonly string[] all = new string[]
                {
                    "writestep_painting.seg/audio/voice/vxzty0702.ogg",
                    "writestep_painting.seg/audio/voice/vxzty0703.ogg",
                };
            }
        }

        /// <summary>
        /// As in the makedrink segment, texture keeps only bookpage_png and no all array, so
        /// array-based code never sees this path.
        /// </summary>
        public static class texture
        {
            public const string bookpage_png = "writestep_painting.seg/texture/bookpage.png";
        }
    }
}
