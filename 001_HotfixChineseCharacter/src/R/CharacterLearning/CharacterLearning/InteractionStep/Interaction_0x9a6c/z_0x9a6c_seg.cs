/*
 * Collects, as string constants, the asset paths one interaction step uses, each built from the
 * folder "z_0x9a6c.seg/", a category folder and the file name. Each nested class holds one
 * category: a constant per file, plus an all array that repeats the same paths as literals in the
 * same order. Nothing here holds state or needs a call order; the values only have to match the
 * files and each other.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x9a6c
{
/// <summary>
/// Asset paths for this step, all under "z_0x9a6c.seg/", as the step's own files name them.
/// </summary>
public static class z_0x9a6c_seg
{
    public static class prefab
    {
        /// <summary>
        /// Each constant is named after its file name, with the dot turned into an underscore, so
        /// "interaction_0x9a6c.prefab" becomes interaction_0x9a6c_prefab; the same rule holds
        /// throughout this class tree.
        /// </summary>
        public const string interaction_0x9a6c_prefab = "z_0x9a6c.seg/prefab/interaction_0x9a6c.prefab";

        /// <summary>
        /// The array repeats the path as a literal instead of referring to the constant. Renaming
        /// or moving the file therefore means editing both places, or the array and the constant
        /// will name different assets.
        /// </summary>
        public static readonly string[] all = new string[] {
            "z_0x9a6c.seg/prefab/interaction_0x9a6c.prefab",
        };
    }

    public static class texture
    {
        public const string bookpage_png = "z_0x9a6c.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x9a6c.seg/texture/bookpage.png",
        };
    }

    public static class audio
    {
        /// <summary>
        /// Ten sound paths, in file-name order. The all array below lists them in the same order,
        /// so a new file goes both here and at the matching place in the array.
        /// </summary>
        public static class sound
        {
            public const string sfxcgxzma01201_ogg = "z_0x9a6c.seg/audio/sound/sfxcgxzma01201.ogg";

            public const string sfxcgxzma01202_ogg = "z_0x9a6c.seg/audio/sound/sfxcgxzma01202.ogg";

            public const string sfxcgxzma01203_ogg = "z_0x9a6c.seg/audio/sound/sfxcgxzma01203.ogg";

            public const string sfxcgxzma01204_ogg = "z_0x9a6c.seg/audio/sound/sfxcgxzma01204.ogg";

            public const string sfxcgxzma01205_ogg = "z_0x9a6c.seg/audio/sound/sfxcgxzma01205.ogg";

            public const string sfxcgxzma01206_ogg = "z_0x9a6c.seg/audio/sound/sfxcgxzma01206.ogg";

            public const string sfxcgxzma01207_ogg = "z_0x9a6c.seg/audio/sound/sfxcgxzma01207.ogg";

            public const string sfxcgxzma01208_ogg = "z_0x9a6c.seg/audio/sound/sfxcgxzma01208.ogg";

            public const string sfxcgxzren00120_ogg = "z_0x9a6c.seg/audio/sound/sfxcgxzren00120.ogg";

            public const string sfxcgxzsi01704_ogg = "z_0x9a6c.seg/audio/sound/sfxcgxzsi01704.ogg";

            public static readonly string[] all = new string[] {
                "z_0x9a6c.seg/audio/sound/sfxcgxzma01201.ogg",
                "z_0x9a6c.seg/audio/sound/sfxcgxzma01202.ogg",
                "z_0x9a6c.seg/audio/sound/sfxcgxzma01203.ogg",
                "z_0x9a6c.seg/audio/sound/sfxcgxzma01204.ogg",
                "z_0x9a6c.seg/audio/sound/sfxcgxzma01205.ogg",
                "z_0x9a6c.seg/audio/sound/sfxcgxzma01206.ogg",
                "z_0x9a6c.seg/audio/sound/sfxcgxzma01207.ogg",
                "z_0x9a6c.seg/audio/sound/sfxcgxzma01208.ogg",
                "z_0x9a6c.seg/audio/sound/sfxcgxzren00120.ogg",
                "z_0x9a6c.seg/audio/sound/sfxcgxzsi01704.ogg",
            };
        }

        /// <summary>
        /// The six voice files run from vxzma001 to vxzma006. Nothing builds these names from a
        /// counter, so each file needs its own constant and its own array entry.
        /// </summary>
        public static class voice
        {
            public const string vxzma001_ogg = "z_0x9a6c.seg/audio/voice/vxzma001.ogg";

            public const string vxzma002_ogg = "z_0x9a6c.seg/audio/voice/vxzma002.ogg";

            public const string vxzma003_ogg = "z_0x9a6c.seg/audio/voice/vxzma003.ogg";

            public const string vxzma004_ogg = "z_0x9a6c.seg/audio/voice/vxzma004.ogg";

            public const string vxzma005_ogg = "z_0x9a6c.seg/audio/voice/vxzma005.ogg";

            public const string vxzma006_ogg = "z_0x9a6c.seg/audio/voice/vxzma006.ogg";

            public static readonly string[] all = new string[] {
                "z_0x9a6c.seg/audio/voice/vxzma001.ogg",
                "z_0x9a6c.seg/audio/voice/vxzma002.ogg",
                "z_0x9a6c.seg/audio/voice/vxzma003.ogg",
                "z_0x9a6c.seg/audio/voice/vxzma004.ogg",
                "z_0x9a6c.seg/audio/voice/vxzma005.ogg",
                "z_0x9a6c.seg/audio/voice/vxzma006.ogg",
            };
        }
    }
}
}
