namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// Holds the normal/ui image paths of one character segment as two constants and an all array
    /// containing exactly those two, in order.
    /// </summary>
    public static class z_0x73a9_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _wan_ju_png = "z_0x73a9_addition.seg/normal/ui/玩具.png";
                public const string _wan_shua_png = "z_0x73a9_addition.seg/normal/ui/玩耍.png";
                public static readonly string[] all = new string[] { _wan_ju_png, _wan_shua_png };
            }
        }
    }
}
