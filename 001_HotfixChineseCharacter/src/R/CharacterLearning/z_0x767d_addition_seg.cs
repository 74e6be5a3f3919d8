/*
 * Stores the asset paths for one character segment as constants. The nested classes mirror the
 * folders normal/ui, write/audio, write/prefab, read/audio and read/prefab. There are no methods,
 * so reading a field is the whole interaction.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x767d_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _bai_yun_png = "z_0x767d_addition.seg/normal/ui/白云.png";
                public const string _bai_se_png = "z_0x767d_addition.seg/normal/ui/白色.png";
                public static readonly string[] all = new string[] { _bai_yun_png, _bai_se_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// Shares its base name with normal.ui._bai_yun_png, but this is the .ogg file
                /// under write/audio, so the two fields name different files.
                /// </summary>
                public const string _bai_yun_ogg = "z_0x767d_addition.seg/write/audio/白云.ogg";
                public const string _kong_zhong_you_hen_duo_bai_yun_ogg = "z_0x767d_addition.seg/write/audio/空中有很多白云.ogg";
                public static readonly string[] all = new string[] { _bai_yun_ogg, _kong_zhong_you_hen_duo_bai_yun_ogg };
            }
            public static class prefab
            {
                public const string painting_model_prefab = "z_0x767d_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _bai_cai_ogg = "z_0x767d_addition.seg/read/audio/白菜.ogg";
            }
            public static class prefab
            {
                public const string eggtwistingmachine_model_prefab = "z_0x767d_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
}
