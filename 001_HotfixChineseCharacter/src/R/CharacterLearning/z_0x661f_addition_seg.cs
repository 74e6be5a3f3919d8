/*
 * Collects the asset paths under z_0x661f_addition.seg. Besides the write and read folders, this
 * root has a puzzle folder with its own ui, audio and prefab subfolders. Puzzle audio splits again
 * into fragment and sound, so those constants sit one class level deeper. Folders with more than
 * one file also offer an `all` array of the same paths in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x661f_addition_seg
    {
        public static class puzzle
        {
            public static class ui
            {
                public const string _xing_xing_png = "z_0x661f_addition.seg/puzzle/ui/星星.png";

                public const string _xing_xing_jian_ying_png = "z_0x661f_addition.seg/puzzle/ui/星星剪影.png";

                public const string _liu_xing_png = "z_0x661f_addition.seg/puzzle/ui/流星.png";

                public const string _liu_xing_jian_ying_png = "z_0x661f_addition.seg/puzzle/ui/流星剪影.png";

                public const string _bei_jing_png = "z_0x661f_addition.seg/puzzle/ui/背景.png";
                /// <summary>
                /// Five entries in declaration order. Each image at an even index (0 and 2) is
                /// followed by its 剪影 counterpart, and 背景.png sits last at index 4.
                /// </summary>
                public static readonly string[] all = new string[]{"z_0x661f_addition.seg/puzzle/ui/星星.png", "z_0x661f_addition.seg/puzzle/ui/星星剪影.png", "z_0x661f_addition.seg/puzzle/ui/流星.png", "z_0x661f_addition.seg/puzzle/ui/流星剪影.png", "z_0x661f_addition.seg/puzzle/ui/背景.png"};
            }

            public static class audio
            {
                public static class fragment
                {
                    public const string _fa_guang_ogg = "z_0x661f_addition.seg/puzzle/audio/fragment/发光.ogg";

                    public const string _wo_ogg = "z_0x661f_addition.seg/puzzle/audio/fragment/我.ogg";
                    /// <summary>
                    /// Index 0 is _fa_guang_ogg and index 1 is _wo_ogg; as elsewhere, these are
                    /// literal copies of the constants, not references to them.
                    /// </summary>
                    public static readonly string[] all = new string[]{"z_0x661f_addition.seg/puzzle/audio/fragment/发光.ogg", "z_0x661f_addition.seg/puzzle/audio/fragment/我.ogg"};
                }

                public static class sound
                {
                    /// <summary>
                    /// This is a single-file folder, so it has no `all` array. The same relative
                    /// file name also appears under z_0x6c14_addition.seg, and only the root prefix
                    /// tells the two apart.
                    /// </summary>
                    public const string _pin_tu_yin_xiao_ogg = "z_0x661f_addition.seg/puzzle/audio/sound/拼图音效.ogg";
                }
            }

            public static class prefab
            {
                public const string _xing_prefab = "z_0x661f_addition.seg/puzzle/prefab/星.prefab";
            }
        }

        public static class write
        {
            public static class audio
            {
                public const string _huo_xing_ogg = "z_0x661f_addition.seg/write/audio/火星.ogg";

                public const string _huo_xing_rao_zhe_tai_yang_pao_quan_quan_ogg = "z_0x661f_addition.seg/write/audio/火星绕着太阳跑圈圈.ogg";
                /// <summary>
                /// Index 0 is _huo_xing_ogg and index 1 is
                /// _huo_xing_rao_zhe_tai_yang_pao_quan_quan_ogg.
                /// </summary>
                public static readonly string[] all = new string[]{"z_0x661f_addition.seg/write/audio/火星.ogg", "z_0x661f_addition.seg/write/audio/火星绕着太阳跑圈圈.ogg"};
            }

            public static class prefab
            {
                public const string painting_model_prefab = "z_0x661f_addition.seg/write/prefab/painting_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                public const string _mu_xing_ogg = "z_0x661f_addition.seg/read/audio/木星.ogg";
            }

            public static class prefab
            {
                public const string magicmirror_model_prefab = "z_0x661f_addition.seg/read/prefab/magicmirror_model.prefab";
            }
        }
    }
}
