/*
 * Exposes the two z_0x722a_addition.seg normal/ui image paths as constants, and lists the same
 * literals in declaration order in an `all` array for loading them together.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x722a_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _zhao_zi_png = "z_0x722a_addition.seg/normal/ui/爪子.png";

                public const string _ji_zhao_png = "z_0x722a_addition.seg/normal/ui/鸡爪.png";
                public static readonly string[] all = new string[]{"z_0x722a_addition.seg/normal/ui/爪子.png", "z_0x722a_addition.seg/normal/ui/鸡爪.png"};
            }
        }
    }
}
