/*
 * Collects the asset paths under z_0x6c14_addition.seg. A puzzle folder with ui images, audio
 * split into fragment and sound, and a prefab sits alongside the write and read folders. Only the
 * folders holding several files, puzzle/ui and write/audio, carry an `all` array, and its entries
 * are literal copies of their constants in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x6c14_addition_seg
    {
        public static class puzzle
        {
            public static class ui
            {
                public const string _xiao_nan_hai_png = "z_0x6c14_addition.seg/puzzle/ui/小男孩.png";

                public const string _xiao_nan_hai_jian_ying_png = "z_0x6c14_addition.seg/puzzle/ui/小男孩剪影.png";

                public const string _qi_qiu_png = "z_0x6c14_addition.seg/puzzle/ui/气球.png";

                public const string _qi_qiu_jian_ying_png = "z_0x6c14_addition.seg/puzzle/ui/气球剪影.png";

                public const string _bei_jing_png = "z_0x6c14_addition.seg/puzzle/ui/背景.png";
                /// <summary>
                /// Five entries in declaration order: the images at index 0 and 2 are each followed
                /// by their 剪影 counterpart at 1 and 3, and 背景.png closes the list at index 4.
                /// </summary>
                public static readonly string[] all = new string[]{"z_0x6c14_addition.seg/puzzle/ui/小男孩.png", "z_0x6c14_addition.seg/puzzle/ui/小男孩剪影.png", "z_0x6c14_addition.seg/puzzle/ui/气球.png", "z_0x6c14_addition.seg/puzzle/ui/气球剪影.png", "z_0x6c14_addition.seg/puzzle/ui/背景.png"};
            }

            public static class audio
            {
                public static class fragment
                {
                    /// <summary>
                    /// This fragment folder has a single clip, so it has a constant but no `all`
                    /// array, unlike the two-clip fragment folder of z_0x661f_addition.seg.
                    /// </summary>
                    public const string _chui_zou_le_ogg = "z_0x6c14_addition.seg/puzzle/audio/fragment/吹走了.ogg";
                }

                public static class sound
                {
                    /// <summary>
                    /// The relative file name repeats under
                    /// z_0x661f_addition.seg/puzzle/audio/sound; only the root prefix selects this
                    /// copy.
                    /// </summary>
                    public const string _pin_tu_yin_xiao_ogg = "z_0x6c14_addition.seg/puzzle/audio/sound/拼图音效.ogg";
                }
            }

            public static class prefab
            {
                public const string _qi_prefab = "z_0x6c14_addition.seg/puzzle/prefab/气.prefab";
            }
        }

        public static class write
        {
            public static class audio
            {
                public const string _li_qi_ogg = "z_0x6c14_addition.seg/write/audio/力气.ogg";

                public const string _zhe_ge_ren_de_li_qi_chao_ji_da_ogg = "z_0x6c14_addition.seg/write/audio/这个人的力气超级大.ogg";
                /// <summary>
                /// Index 0 is _li_qi_ogg and index 1 is _zhe_ge_ren_de_li_qi_chao_ji_da_ogg.
                /// </summary>
                public static readonly string[] all = new string[]{"z_0x6c14_addition.seg/write/audio/力气.ogg", "z_0x6c14_addition.seg/write/audio/这个人的力气超级大.ogg"};
            }

            public static class prefab
            {
                public const string painting_model_prefab = "z_0x6c14_addition.seg/write/prefab/painting_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                public const string _tian_qi_ogg = "z_0x6c14_addition.seg/read/audio/天气.ogg";
            }

            public static class prefab
            {
                public const string magicmirror_model_prefab = "z_0x6c14_addition.seg/read/prefab/magicmirror_model.prefab";
            }
        }
    }
}
