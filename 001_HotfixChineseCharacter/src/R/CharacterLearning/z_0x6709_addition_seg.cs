/*
 * Exposes the two z_0x6709_addition.seg normal/ui image paths as constants, with an `all` array
 * repeating the same literals in declaration order for loading together.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x6709_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _you_li_png = "z_0x6709_addition.seg/normal/ui/有力.png";

                public const string _hai_you_png = "z_0x6709_addition.seg/normal/ui/还有.png";
                public static readonly string[] all = new string[]{"z_0x6709_addition.seg/normal/ui/有力.png", "z_0x6709_addition.seg/normal/ui/还有.png"};
            }
        }
    }
}
