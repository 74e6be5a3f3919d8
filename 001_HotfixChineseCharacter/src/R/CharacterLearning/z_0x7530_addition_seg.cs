/*
 * Collects the asset paths of one character segment into constants nested by folder: normal/ui,
 * write/audio, write/prefab, read/audio and read/prefab. Each string starts with the segment
 * folder, so the paths resolve relative to a shared asset root rather than to one another.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x7530_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _nong_tian_png = "z_0x7530_addition.seg/normal/ui/农田.png";
                public const string _shui_tian_png = "z_0x7530_addition.seg/normal/ui/水田.png";
                public static readonly string[] all = new string[] { _nong_tian_png, _shui_tian_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _tian_di_ogg = "z_0x7530_addition.seg/write/audio/田地.ogg";
                public const string _tian_di_li_chang_man_le_xiao_cao_ogg = "z_0x7530_addition.seg/write/audio/田地里长满了小草.ogg";
                /// <summary>
                /// Built from the two constants above when the type is first initialized. Because
                /// the field is static readonly and not const, callers read this array at run time
                /// instead of copying it in at compile time.
                /// </summary>
                public static readonly string[] all = new string[] { _tian_di_ogg, _tian_di_li_chang_man_le_xiao_cao_ogg };
            }
            public static class prefab
            {
                public const string painting_model_prefab = "z_0x7530_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _tian_yuan_ogg = "z_0x7530_addition.seg/read/audio/田园.ogg";
            }
            public static class prefab
            {
                public const string eggtwistingmachine_model_prefab = "z_0x7530_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
}
