/*
 * Holds one character segment's asset paths as constants, with nested classes matching the folder
 * layout under the segment root. The ui images and write audio clips are also gathered into all
 * arrays in declaration order, while the single prefab and read audio paths stand alone.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x767e_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _yi_bai_png = "z_0x767e_addition.seg/normal/ui/一百.png";
                public const string _bai_sui_png = "z_0x767e_addition.seg/normal/ui/百岁.png";
                public static readonly string[] all = new string[] { _yi_bai_png, _bai_sui_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _wa_hao_piao_liang_de_bai_he_hua_ogg = "z_0x767e_addition.seg/write/audio/哇好漂亮的百合花.ogg";
                public const string _bai_he_hua_ogg = "z_0x767e_addition.seg/write/audio/百合花.ogg";
                /// <summary>
                /// The sentence clip comes before the single-word clip here. This follows
                /// declaration order, not file-name order, so positional lookups must match it.
                /// </summary>
                public static readonly string[] all = new string[] { _wa_hao_piao_liang_de_bai_he_hua_ogg, _bai_he_hua_ogg };
            }
            public static class prefab
            {
                public const string magicliquid_model_prefab = "z_0x767e_addition.seg/write/prefab/magicliquid_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _san_bai_ogg = "z_0x767e_addition.seg/read/audio/三百.ogg";
            }
            public static class prefab
            {
                public const string camera_model_prefab = "z_0x767e_addition.seg/read/prefab/camera_model.prefab";
            }
        }
    }
}
