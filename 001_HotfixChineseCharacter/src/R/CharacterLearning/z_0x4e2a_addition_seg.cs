/*
 * Holds the relative paths of two normal/ui images as compile-time string constants, plus an all
 * array that lists both in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4e2a_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _yi_ge_png = "z_0x4e2a_addition.seg/normal/ui/一个.png";
                public const string _ji_ge_png = "z_0x4e2a_addition.seg/normal/ui/几个.png";
                public static readonly string[] all = { _yi_ge_png, _ji_ge_png };
            }
        }
    }
}
