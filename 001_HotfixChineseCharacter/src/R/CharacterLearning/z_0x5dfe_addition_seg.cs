/*
 * Names the z_0x5dfe_addition.seg asset paths. There is no normal group; instead, a puzzle group
 * supplies five images and a prefab alongside the write and read groups. Each nested class is one
 * folder in the path strings.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5dfe_addition_seg
    {

        public static class puzzle
        {
            public static class ui
            {
                public const string _mao_jin_png = "z_0x5dfe_addition.seg/puzzle/ui/毛巾.png";
                public const string _mao_jin_jian_ying_png = "z_0x5dfe_addition.seg/puzzle/ui/毛巾剪影.png";
                public const string _yu_jin_png = "z_0x5dfe_addition.seg/puzzle/ui/浴巾.png";
                public const string _yu_jin_jian_ying_png = "z_0x5dfe_addition.seg/puzzle/ui/浴巾剪影.png";
                public const string _bei_jing_png = "z_0x5dfe_addition.seg/puzzle/ui/背景.png";
                /// <summary>
                /// Order is the first picture, its _jian_ying version, the second picture, its
                /// _jian_ying version, then _bei_jing_png, the same shape as
                /// z_0x5c0f_addition_seg.puzzle.ui.all and z_0x5c3a_addition_seg.puzzle.ui.all.
                /// </summary>
                public static readonly string[] all = { _mao_jin_png, _mao_jin_jian_ying_png, _yu_jin_png, _yu_jin_jian_ying_png, _bei_jing_png };
            }

            public static class prefab
            {
                public const string _jin_prefab = "z_0x5dfe_addition.seg/puzzle/prefab/巾.prefab";
            }

        }

        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// The double underscore stands for the comma in the file name; the path string
                /// keeps the comma itself.
                /// </summary>
                public const string _dong_tian_hen_leng__chu_men_yao_dai_wei_jin_ogg = "z_0x5dfe_addition.seg/write/audio/冬天很冷，出门要戴围巾.ogg";
                public const string _wei_jin_ogg = "z_0x5dfe_addition.seg/write/audio/围巾.ogg";
                /// <summary>
                /// Sentence clip at index 0, short clip at index 1.
                /// </summary>
                public static readonly string[] all = { _dong_tian_hen_leng__chu_men_yao_dai_wei_jin_ogg, _wei_jin_ogg };
            }

            public static class prefab
            {
                public const string playgift_modify_model_prefab = "z_0x5dfe_addition.seg/write/prefab/playgift_modify_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                public const string _hong_ling_jin_ogg = "z_0x5dfe_addition.seg/read/audio/红领巾.ogg";
            }

            public static class prefab
            {
                public const string camera_model_prefab = "z_0x5dfe_addition.seg/read/prefab/camera_model.prefab";
            }

        }

    }
}
