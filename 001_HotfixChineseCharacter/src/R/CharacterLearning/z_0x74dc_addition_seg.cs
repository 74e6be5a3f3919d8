namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// Gives the two normal/ui image paths of one character segment as constants, with an all array
    /// that repeats them in declaration order.
    /// </summary>
    public static class z_0x74dc_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _xi_gua_png = "z_0x74dc_addition.seg/normal/ui/西瓜.png";
                public const string _huang_gua_png = "z_0x74dc_addition.seg/normal/ui/黄瓜.png";
                public static readonly string[] all = new string[] { _xi_gua_png, _huang_gua_png };
            }
        }
    }
}
