/*
 * Names each asset of one character segment by a string constant whose enclosing classes repeat
 * its folder path, from normal/ui through write and read. The strings are relative paths that
 * start at the segment root; nothing here opens or checks the files.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x7259_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _ya_shua_png = "z_0x7259_addition.seg/normal/ui/牙刷.png";
                public const string _men_ya_png = "z_0x7259_addition.seg/normal/ui/门牙.png";
                public static readonly string[] all = new string[] { _ya_shua_png, _men_ya_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _yue_ya_ogg = "z_0x7259_addition.seg/write/audio/月牙.ogg";
                public const string _yue_ya_wan_wan_zhao_ye_kong_ogg = "z_0x7259_addition.seg/write/audio/月牙弯弯照夜空.ogg";
                public static readonly string[] all = new string[] { _yue_ya_ogg, _yue_ya_wan_wan_zhao_ye_kong_ogg };
            }
            public static class prefab
            {
                /// <summary>
                /// Const values are copied into each caller when it compiles. Editing a path here
                /// takes effect only after that calling code is rebuilt, unlike the static readonly
                /// all arrays, which are read at run time.
                /// </summary>
                public const string painting_model_prefab = "z_0x7259_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _ya_gao_ogg = "z_0x7259_addition.seg/read/audio/牙膏.ogg";
            }
            public static class prefab
            {
                public const string magicmirror_model_prefab = "z_0x7259_addition.seg/read/prefab/magicmirror_model.prefab";
            }
        }
    }
}
