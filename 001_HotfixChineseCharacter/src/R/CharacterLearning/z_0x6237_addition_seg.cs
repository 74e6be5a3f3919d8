/*
 * Exposes the two image paths stored under z_0x6237_addition.seg/normal/ui as string constants,
 * and repeats the same literals in an `all` array so callers can load the pair as one group.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x6237_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _hu_wai_png = "z_0x6237_addition.seg/normal/ui/户外.png";

                public const string _chuang_hu_png = "z_0x6237_addition.seg/normal/ui/窗户.png";
                public static readonly string[] all = new string[]{"z_0x6237_addition.seg/normal/ui/户外.png", "z_0x6237_addition.seg/normal/ui/窗户.png"};
            }
        }
    }
}
