/*
 * Only two normal/ui image paths exist under z_0x5c38_addition.seg; all lists them in declaration
 * order as one shared array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5c38_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _jiang_shi_png = "z_0x5c38_addition.seg/normal/ui/僵尸.png";
                public const string _shi_ti_png = "z_0x5c38_addition.seg/normal/ui/尸体.png";
                public static readonly string[] all = { _jiang_shi_png, _shi_ti_png };
            }

        }

    }
}
