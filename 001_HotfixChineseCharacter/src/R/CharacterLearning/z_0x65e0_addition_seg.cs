/*
 * Holds the two normal/ui image paths of the z_0x65e0_addition.seg root as constants, plus an
 * `all` array repeating those literals in declaration order for group loading.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x65e0_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _wu_li_png = "z_0x65e0_addition.seg/normal/ui/无力.png";

                public const string _wu_shu_png = "z_0x65e0_addition.seg/normal/ui/无数.png";
                public static readonly string[] all = new string[]{"z_0x65e0_addition.seg/normal/ui/无力.png", "z_0x65e0_addition.seg/normal/ui/无数.png"};
            }
        }
    }
}
