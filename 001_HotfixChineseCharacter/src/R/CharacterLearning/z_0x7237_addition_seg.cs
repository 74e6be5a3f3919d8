/*
 * Holds the two normal/ui image paths of the z_0x7237_addition.seg root as constants, plus an
 * `all` array that repeats those literals, in declaration order, for group access.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x7237_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _lao_ye_png = "z_0x7237_addition.seg/normal/ui/姥爷.png";

                public const string _ye_ye_png = "z_0x7237_addition.seg/normal/ui/爷爷.png";
                public static readonly string[] all = new string[]{"z_0x7237_addition.seg/normal/ui/姥爷.png", "z_0x7237_addition.seg/normal/ui/爷爷.png"};
            }
        }
    }
}
