namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// Holds this character segment's two normal/ui image paths as constants and an all array that
    /// repeats them in declaration order.
    /// </summary>
    public static class z_0x77ed_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _hen_duan_png = "z_0x77ed_addition.seg/normal/ui/很短.png";
                public const string _chang_duan_png = "z_0x77ed_addition.seg/normal/ui/长短.png";
                public static readonly string[] all = new string[] { _hen_duan_png, _chang_duan_png };
            }
        }
    }
}
