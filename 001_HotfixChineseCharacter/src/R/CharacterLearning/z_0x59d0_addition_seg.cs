/*
 * Gives the z_0x59d0_addition.seg normal/ui image paths as constants; all holds the same two
 * strings with _da_jie_png first, so index 0 is that image.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x59d0_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _da_jie_png = "z_0x59d0_addition.seg/normal/ui/大姐.png";
                public const string _jie_jie_png = "z_0x59d0_addition.seg/normal/ui/姐姐.png";
                public static readonly string[] all = { _da_jie_png, _jie_jie_png };
            }

        }

    }
}
