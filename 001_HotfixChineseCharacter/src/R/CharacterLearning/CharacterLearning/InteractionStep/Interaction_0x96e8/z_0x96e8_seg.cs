/*
 * Lists one interaction step's asset paths: a single prefab, three textures, three sound effects
 * and three voice clips, each given as a constant and again in its category's all array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x96e8
{
/// <summary>
/// Asset paths for this step, all under "z_0x96e8.seg/", as the step's own files name them.
/// </summary>
public static class z_0x96e8_seg
{
    public static class prefab
    {
        public const string interaction_0x96e8_prefab = "z_0x96e8.seg/prefab/interaction_0x96e8.prefab";

        public static readonly string[] all = new string[] {
            "z_0x96e8.seg/prefab/interaction_0x96e8.prefab",
        };
    }

    public static class texture
    {
        public const string bookpage_png = "z_0x96e8.seg/texture/bookpage.png";

        /// <summary>
        /// Besides the png book page, this step has two jpg textures. The extension is part of each
        /// string, so code comparing paths must use .jpg for these two and .png for the book page.
        /// </summary>
        public const string pumpkinnewleaf_jpg = "z_0x96e8.seg/texture/pumpkinnewleaf.jpg";

        public const string pumpkinoldleaf_jpg = "z_0x96e8.seg/texture/pumpkinoldleaf.jpg";

        /// <summary>
        /// Three entries sorted by name: bookpage.png is texture.all[0], pumpkinnewleaf.jpg is at
        /// index 1 and pumpkinoldleaf.jpg is at index 2.
        /// </summary>
        public static readonly string[] all = new string[] {
            "z_0x96e8.seg/texture/bookpage.png",
            "z_0x96e8.seg/texture/pumpkinnewleaf.jpg",
            "z_0x96e8.seg/texture/pumpkinoldleaf.jpg",
        };
    }

    public static class audio
    {
        public static class sound
        {
            public const string sfxcgxzyu04901_ogg = "z_0x96e8.seg/audio/sound/sfxcgxzyu04901.ogg";

            public const string sfxcgxzyu04902_ogg = "z_0x96e8.seg/audio/sound/sfxcgxzyu04902.ogg";

            public const string sfxcgxzyu04903_ogg = "z_0x96e8.seg/audio/sound/sfxcgxzyu04903.ogg";

            /// <summary>
            /// sound.all and voice.all both hold three paths here: 04901 to 04903, and vxzyu001 to
            /// vxzyu003.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x96e8.seg/audio/sound/sfxcgxzyu04901.ogg",
                "z_0x96e8.seg/audio/sound/sfxcgxzyu04902.ogg",
                "z_0x96e8.seg/audio/sound/sfxcgxzyu04903.ogg",
            };
        }

        public static class voice
        {
            public const string vxzyu001_ogg = "z_0x96e8.seg/audio/voice/vxzyu001.ogg";

            public const string vxzyu002_ogg = "z_0x96e8.seg/audio/voice/vxzyu002.ogg";

            public const string vxzyu003_ogg = "z_0x96e8.seg/audio/voice/vxzyu003.ogg";

            public static readonly string[] all = new string[] {
                "z_0x96e8.seg/audio/voice/vxzyu001.ogg",
                "z_0x96e8.seg/audio/voice/vxzyu002.ogg",
                "z_0x96e8.seg/audio/voice/vxzyu003.ogg",
            };
        }
    }
}
}
