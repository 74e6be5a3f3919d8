namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// Keeps the two normal/ui image paths of one character segment as constants, plus an all array
    /// that lists both in declaration order.
    /// </summary>
    public static class z_0x72d7_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _da_gou_png = "z_0x72d7_addition.seg/normal/ui/大狗.png";
                public const string _xiao_gou_png = "z_0x72d7_addition.seg/normal/ui/小狗.png";
                public static readonly string[] all = new string[] { _da_gou_png, _xiao_gou_png };
            }
        }
    }
}
