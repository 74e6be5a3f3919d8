/*
 * Holds one interaction step's relative asset paths as string constants, sorted by asset kind into
 * nested static classes. Each path joins the folder prefix, the kind's subfolder and the file
 * name. A constant's name is the file name with its dot made an underscore, so bookpage.png
 * becomes bookpage_png. Each kind also has an all array that lists the same paths in the same
 * order as its constants.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7f8a
{
/// <summary>
/// Asset paths for this step, all under "z_0x7f8a.seg/", as the step's own files name them.
/// </summary>
public static class z_0x7f8a_seg
{
    /// <summary>
    /// The all array repeats the string literal instead of naming the constant, so a renamed file
    /// has to be changed in both places.
    /// </summary>
    public static class prefab
    {
        public const string interaction_0x7f8a_prefab = "z_0x7f8a.seg/prefab/interaction_0x7f8a.prefab";

        public static readonly string[] all = new string[] {
            "z_0x7f8a.seg/prefab/interaction_0x7f8a.prefab",
        };
    }

    public static class texture
    {
        public const string bookpage_png = "z_0x7f8a.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x7f8a.seg/texture/bookpage.png",
        };
    }

    /// <summary>
    /// Audio is split into sound and voice subfolders, each with its own all array, so no single
    /// list holds every audio path.
    /// </summary>
    public static class audio
    {
        public static class sound
        {
            /// <summary>
            /// Seven effects numbered 01101 to 01107; sound.all has seven entries in that same
            /// order, index 0 being 01101.
            /// </summary>
            public const string sfxcgxzyang01101_ogg = "z_0x7f8a.seg/audio/sound/sfxcgxzyang01101.ogg";

            public const string sfxcgxzyang01102_ogg = "z_0x7f8a.seg/audio/sound/sfxcgxzyang01102.ogg";

            public const string sfxcgxzyang01103_ogg = "z_0x7f8a.seg/audio/sound/sfxcgxzyang01103.ogg";

            public const string sfxcgxzyang01104_ogg = "z_0x7f8a.seg/audio/sound/sfxcgxzyang01104.ogg";

            public const string sfxcgxzyang01105_ogg = "z_0x7f8a.seg/audio/sound/sfxcgxzyang01105.ogg";

            public const string sfxcgxzyang01106_ogg = "z_0x7f8a.seg/audio/sound/sfxcgxzyang01106.ogg";

            public const string sfxcgxzyang01107_ogg = "z_0x7f8a.seg/audio/sound/sfxcgxzyang01107.ogg";

            public static readonly string[] all = new string[] {
                "z_0x7f8a.seg/audio/sound/sfxcgxzyang01101.ogg",
                "z_0x7f8a.seg/audio/sound/sfxcgxzyang01102.ogg",
                "z_0x7f8a.seg/audio/sound/sfxcgxzyang01103.ogg",
                "z_0x7f8a.seg/audio/sound/sfxcgxzyang01104.ogg",
                "z_0x7f8a.seg/audio/sound/sfxcgxzyang01105.ogg",
                "z_0x7f8a.seg/audio/sound/sfxcgxzyang01106.ogg",
                "z_0x7f8a.seg/audio/sound/sfxcgxzyang01107.ogg",
            };
        }

        /// <summary>
        /// Two voice lines; voice.all matches the two constants one for one.
        /// </summary>
        public static class voice
        {
            public const string vxzyang001_ogg = "z_0x7f8a.seg/audio/voice/vxzyang001.ogg";

            public const string vxzyang002_ogg = "z_0x7f8a.seg/audio/voice/vxzyang002.ogg";

            public static readonly string[] all = new string[] {
                "z_0x7f8a.seg/audio/voice/vxzyang001.ogg",
                "z_0x7f8a.seg/audio/voice/vxzyang002.ogg",
            };
        }
    }
}
}
