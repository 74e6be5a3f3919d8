/*
 * Exposes the two image paths under z_0x652f_addition.seg/normal/ui as constants, and lists the
 * same literals, in declaration order, in an `all` array for loading them together.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x652f_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _wu_zhi_png = "z_0x652f_addition.seg/normal/ui/五支.png";

                public const string _zhi_zhu_png = "z_0x652f_addition.seg/normal/ui/支柱.png";
                public static readonly string[] all = new string[]{"z_0x652f_addition.seg/normal/ui/五支.png", "z_0x652f_addition.seg/normal/ui/支柱.png"};
            }
        }
    }
}
