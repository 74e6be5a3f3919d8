/*
 * Lists the asset paths of one character segment as constants, nested to mirror the folders under
 * the segment root. Besides write and read, it has a puzzle section with images, audio split into
 * fragment and sound subfolders, and a prefab. Paths copy the folder text exactly, including the
 * Chinese file names, so a renamed file needs its constant changed to match.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x725b_addition_seg
    {
        public static class puzzle
        {
            public static class ui
            {
                public const string _nai_niu_png = "z_0x725b_addition.seg/puzzle/ui/奶牛.png";
                public const string _nai_niu_jian_ying_png = "z_0x725b_addition.seg/puzzle/ui/奶牛剪影.png";
                public const string _bei_jing_png = "z_0x725b_addition.seg/puzzle/ui/背景.png";
                public const string _huang_niu_png = "z_0x725b_addition.seg/puzzle/ui/黄牛.png";
                public const string _huang_niu_jian_ying_png = "z_0x725b_addition.seg/puzzle/ui/黄牛剪影.png";
                /// <summary>
                /// Holds all five puzzle images in declaration order, so index 0 is _nai_niu_png
                /// and index 4 is _huang_niu_jian_ying_png. Any code that reaches an image by index
                /// depends on this order being kept.
                /// </summary>
                public static readonly string[] all = new string[] { _nai_niu_png, _nai_niu_jian_ying_png, _bei_jing_png, _huang_niu_png, _huang_niu_jian_ying_png };
            }
            public static class audio
            {
                public static class fragment
                {
                    public const string _niu_ogg = "z_0x725b_addition.seg/puzzle/audio/fragment/牛.ogg";
                    public const string _cao_di_shang_ogg = "z_0x725b_addition.seg/puzzle/audio/fragment/草地上.ogg";
                    /// <summary>
                    /// Groups only the two fragment clips. The sound clip lives in a separate class
                    /// with no array, so it is not part of this list.
                    /// </summary>
                    public static readonly string[] all = new string[] { _niu_ogg, _cao_di_shang_ogg };
                }
                public static class sound
                {
                    public const string _pin_tu_yin_xiao_ogg = "z_0x725b_addition.seg/puzzle/audio/sound/拼图音效.ogg";
                }
            }
            public static class prefab
            {
                public const string _niu_prefab = "z_0x725b_addition.seg/puzzle/prefab/牛.prefab";
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _duo_he_niu_nai_chang_gao_gao_ogg = "z_0x725b_addition.seg/write/audio/多喝牛奶长高高.ogg";
                public const string _niu_nai_ogg = "z_0x725b_addition.seg/write/audio/牛奶.ogg";
                public static readonly string[] all = new string[] { _duo_he_niu_nai_chang_gao_gao_ogg, _niu_nai_ogg };
            }
            public static class prefab
            {
                public const string embroider_model_prefab = "z_0x725b_addition.seg/write/prefab/embroider_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _shui_niu_ogg = "z_0x725b_addition.seg/read/audio/水牛.ogg";
            }
            public static class prefab
            {
                public const string camera_model_prefab = "z_0x725b_addition.seg/read/prefab/camera_model.prefab";
            }
        }
    }
}
