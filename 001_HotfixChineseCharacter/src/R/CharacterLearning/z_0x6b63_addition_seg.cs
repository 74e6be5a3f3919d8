/*
 * Holds two normal/ui image paths. Unlike the other roots, its `all` array references the
 * constants themselves, so changing either constant updates the array as well.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x6b63_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _zheng_zai_png = "z_0x6b63_addition.seg/normal/ui/正在.png";

                public const string _zheng_mian_png = "z_0x6b63_addition.seg/normal/ui/正面.png";
                public static readonly string[] all = new string[]{_zheng_zai_png, _zheng_mian_png};
            }
        }
    }
}
