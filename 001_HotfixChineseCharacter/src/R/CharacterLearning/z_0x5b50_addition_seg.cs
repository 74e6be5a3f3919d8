/*
 * Names every asset path under the z_0x5b50_addition.seg root: two ui images, two write clips with
 * a prefab, and one read clip with a prefab. The class nesting equals the folder chain inside each
 * string.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5b50_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _gua_zi_png = "z_0x5b50_addition.seg/normal/ui/瓜子.png";
                public const string _che_zi_png = "z_0x5b50_addition.seg/normal/ui/车子.png";
                public static readonly string[] all = { _gua_zi_png, _che_zi_png };
            }

        }

        public static class write
        {
            public static class audio
            {
                public const string _guo_zi_ogg = "z_0x5b50_addition.seg/write/audio/果子.ogg";
                /// <summary>
                /// The full-width comma in the file name shows up as a double underscore in the
                /// constant name, but the string keeps the comma, so it must match the stored file
                /// name exactly.
                /// </summary>
                public const string _qiu_tian__shu_shang_jie_man_le_guo_zi_ogg = "z_0x5b50_addition.seg/write/audio/秋天，树上结满了果子.ogg";
                public static readonly string[] all = { _guo_zi_ogg, _qiu_tian__shu_shang_jie_man_le_guo_zi_ogg };
            }

            public static class prefab
            {
                public const string digsand_model_prefab = "z_0x5b50_addition.seg/write/prefab/digsand_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                public const string _bao_zi_ogg = "z_0x5b50_addition.seg/read/audio/包子.ogg";
            }

            public static class prefab
            {
                /// <summary>
                /// Other roots use the same prefab file name, but the root segment keeps these
                /// paths apart.
                /// </summary>
                public const string cottoncandymachine_model_prefab = "z_0x5b50_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }

        }

    }
}
