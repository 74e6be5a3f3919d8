/*
 * Holds the z_0x5988_addition.seg asset paths as string constants, and each nested class mirrors
 * one folder below that root. The root in every string is the outer class name with its final
 * underscore turned into a dot.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5988_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _ma_ma_png = "z_0x5988_addition.seg/normal/ui/妈妈.png";
                public const string _gu_ma_png = "z_0x5988_addition.seg/normal/ui/姑妈.png";
                public static readonly string[] all = { _ma_ma_png, _gu_ma_png };
            }

        }

        public static class write
        {
            public static class audio
            {
                public const string _ma_mi_ogg = "z_0x5988_addition.seg/write/audio/妈咪.ogg";
                public const string _ma_mi_de_tou_fa_hen_chang_ogg = "z_0x5988_addition.seg/write/audio/妈咪的头发很长.ogg";
                /// <summary>
                /// Both write clips, the short word first and then the sentence, so all[0] is
                /// _ma_mi_ogg.
                /// </summary>
                public static readonly string[] all = { _ma_mi_ogg, _ma_mi_de_tou_fa_hen_chang_ogg };
            }

            public static class prefab
            {
                public const string magicliquid_model_prefab = "z_0x5988_addition.seg/write/prefab/magicliquid_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// A lone constant, so read.audio has no all array; code that loads groups through
                /// all arrays must name this one directly.
                /// </summary>
                public const string _ma_ma_ogg = "z_0x5988_addition.seg/read/audio/妈妈.ogg";
            }

            public static class prefab
            {
                public const string magicmirror_model_prefab = "z_0x5988_addition.seg/read/prefab/magicmirror_model.prefab";
            }

        }

    }
}
