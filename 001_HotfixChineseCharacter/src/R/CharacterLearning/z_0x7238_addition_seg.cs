/*
 * Supplies fixed asset paths for one character segment as string constants, nested so that each
 * class path matches a folder under the segment root. The folders are normal/ui images, write
 * audio and prefab, and read audio and prefab. There is no logic or loading here, only strings for
 * other code to read.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x7238_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _ba_ba_png = "z_0x7238_addition.seg/normal/ui/爸爸.png";
                public const string _lao_ba_png = "z_0x7238_addition.seg/normal/ui/老爸.png";
                /// <summary>
                /// Filled once when the type is initialized, in declaration order. The field cannot
                /// be pointed at another array, but its elements can still be overwritten. A new ui
                /// constant added above is not listed here unless it is added by hand.
                /// </summary>
                public static readonly string[] all = new string[] { _ba_ba_png, _lao_ba_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _ba_ba_ogg = "z_0x7238_addition.seg/write/audio/爸爸.ogg";
                public const string _ba_ba_xi_huan_pai_zhao_pian_ogg = "z_0x7238_addition.seg/write/audio/爸爸喜欢拍照片.ogg";
                public static readonly string[] all = new string[] { _ba_ba_ogg, _ba_ba_xi_huan_pai_zhao_pian_ogg };
            }
            public static class prefab
            {
                public const string magicliquid_model_prefab = "z_0x7238_addition.seg/write/prefab/magicliquid_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Has the same name and file name as write.audio._ba_ba_ogg but sits in the read
                /// folder, so the two are separate assets and are told apart only by their
                /// enclosing class.
                /// </summary>
                public const string _ba_ba_ogg = "z_0x7238_addition.seg/read/audio/爸爸.ogg";
            }
            public static class prefab
            {
                public const string magicmirror_model_prefab = "z_0x7238_addition.seg/read/prefab/magicmirror_model.prefab";
            }
        }
    }
}
