/*
 * Keeps the two normal/ui image paths under z_0x59b9_addition.seg, and the all array repeats both
 * in declaration order so they can be loaded as one group.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x59b9_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _xiong_mei_png = "z_0x59b9_addition.seg/normal/ui/兄妹.png";
                public const string _mei_mei_png = "z_0x59b9_addition.seg/normal/ui/妹妹.png";
                public static readonly string[] all = { _xiong_mei_png, _mei_mei_png };
            }

        }

    }
}
