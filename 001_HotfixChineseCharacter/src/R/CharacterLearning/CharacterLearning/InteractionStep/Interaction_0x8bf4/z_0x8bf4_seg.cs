/*
 * Relative asset paths of one interaction step, grouped by kind into nested classes, each with an
 * all array. Each path is the step's folder, then the kind's subfolder, then the file name, and
 * the constant's name swaps the file name's dot for an underscore. The arrays repeat the literal
 * strings rather than the constants, so adding or renaming a file means editing both.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8bf4
{
/// <summary>
/// Asset paths for this step, all under "z_0x8bf4.seg/", as the step's own files name them.
/// </summary>
public static class z_0x8bf4_seg
{
    public static class prefab
    {
        public const string interaction_0x8bf4_prefab = "z_0x8bf4.seg/prefab/interaction_0x8bf4.prefab";

        public static readonly string[] all = new string[] {
            "z_0x8bf4.seg/prefab/interaction_0x8bf4.prefab",
        };
    }

    /// <summary>
    /// Five textures: the png page plus four jpg skins that differ only in a colour suffix.
    /// texture.all keeps bookpage.png first and then blue, green, pink and yellow, in file-name
    /// order.
    /// </summary>
    public static class texture
    {
        public const string bookpage_png = "z_0x8bf4.seg/texture/bookpage.png";

        public const string monsterskin_blue_jpg = "z_0x8bf4.seg/texture/monsterskin_blue.jpg";

        public const string monsterskin_green_jpg = "z_0x8bf4.seg/texture/monsterskin_green.jpg";

        public const string monsterskin_pink_jpg = "z_0x8bf4.seg/texture/monsterskin_pink.jpg";

        /// <summary>
        /// A fifth colour needs a new constant and a new entry in texture.all, or code reading all
        /// will not see it.
        /// </summary>
        public const string monsterskin_yellow_jpg = "z_0x8bf4.seg/texture/monsterskin_yellow.jpg";

        public static readonly string[] all = new string[] {
            "z_0x8bf4.seg/texture/bookpage.png",
            "z_0x8bf4.seg/texture/monsterskin_blue.jpg",
            "z_0x8bf4.seg/texture/monsterskin_green.jpg",
            "z_0x8bf4.seg/texture/monsterskin_pink.jpg",
            "z_0x8bf4.seg/texture/monsterskin_yellow.jpg",
        };
    }

    public static class audio
    {
        public static class sound
        {
            public const string sfxcgxzshuo14501_ogg = "z_0x8bf4.seg/audio/sound/sfxcgxzshuo14501.ogg";

            public const string sfxcgxzshuo14502_ogg = "z_0x8bf4.seg/audio/sound/sfxcgxzshuo14502.ogg";

            public const string sfxcgxzshuo14503_ogg = "z_0x8bf4.seg/audio/sound/sfxcgxzshuo14503.ogg";

            public const string sfxcgxzshuo14504_ogg = "z_0x8bf4.seg/audio/sound/sfxcgxzshuo14504.ogg";

            public const string sfxcgxzshuo14505_ogg = "z_0x8bf4.seg/audio/sound/sfxcgxzshuo14505.ogg";

            public const string sfxcgxzshuo14506_ogg = "z_0x8bf4.seg/audio/sound/sfxcgxzshuo14506.ogg";

            /// <summary>
            /// This effect has a different stem and number from the six before it. It comes last in
            /// sound.all, at index 6, because the list follows file-name order.
            /// </summary>
            public const string sfxcgxzta13602_ogg = "z_0x8bf4.seg/audio/sound/sfxcgxzta13602.ogg";

            public static readonly string[] all = new string[] {
                "z_0x8bf4.seg/audio/sound/sfxcgxzshuo14501.ogg",
                "z_0x8bf4.seg/audio/sound/sfxcgxzshuo14502.ogg",
                "z_0x8bf4.seg/audio/sound/sfxcgxzshuo14503.ogg",
                "z_0x8bf4.seg/audio/sound/sfxcgxzshuo14504.ogg",
                "z_0x8bf4.seg/audio/sound/sfxcgxzshuo14505.ogg",
                "z_0x8bf4.seg/audio/sound/sfxcgxzshuo14506.ogg",
                "z_0x8bf4.seg/audio/sound/sfxcgxzta13602.ogg",
            };
        }

        /// <summary>
        /// Three voice lines; voice.all.Length is 3.
        /// </summary>
        public static class voice
        {
            public const string vxzshuo001_ogg = "z_0x8bf4.seg/audio/voice/vxzshuo001.ogg";

            public const string vxzshuo002_ogg = "z_0x8bf4.seg/audio/voice/vxzshuo002.ogg";

            public const string vxzshuo003_ogg = "z_0x8bf4.seg/audio/voice/vxzshuo003.ogg";

            public static readonly string[] all = new string[] {
                "z_0x8bf4.seg/audio/voice/vxzshuo001.ogg",
                "z_0x8bf4.seg/audio/voice/vxzshuo002.ogg",
                "z_0x8bf4.seg/audio/voice/vxzshuo003.ogg",
            };
        }
    }
}
}
