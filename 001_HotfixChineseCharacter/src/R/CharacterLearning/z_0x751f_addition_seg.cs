namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// Provides one character segment's two normal/ui image paths as constants and an all array
    /// built once from both of them, in order.
    /// </summary>
    public static class z_0x751f_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _chu_sheng_png = "z_0x751f_addition.seg/normal/ui/出生.png";
                public const string _xue_sheng_png = "z_0x751f_addition.seg/normal/ui/学生.png";
                public static readonly string[] all = new string[] { _chu_sheng_png, _xue_sheng_png };
            }
        }
    }
}
