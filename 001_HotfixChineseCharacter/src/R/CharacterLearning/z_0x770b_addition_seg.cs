namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// Gives the two normal/ui image paths of one character segment as constants, plus an all array
    /// that holds both in declaration order.
    /// </summary>
    public static class z_0x770b_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _kan_jian_png = "z_0x770b_addition.seg/normal/ui/看见.png";
                public const string _guan_kan_png = "z_0x770b_addition.seg/normal/ui/观看.png";
                public static readonly string[] all = new string[] { _kan_jian_png, _guan_kan_png };
            }
        }
    }
}
