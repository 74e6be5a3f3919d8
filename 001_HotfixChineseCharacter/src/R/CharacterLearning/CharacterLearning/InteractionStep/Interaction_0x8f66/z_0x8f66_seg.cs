/*
 * Holds the string paths for one interaction step's assets: a single prefab, a single texture,
 * seven sound effects and eight voice clips. Constants name single files, and the all array in
 * each nested class repeats those paths in order, so a caller can pick one file by constant or
 * pass a whole category to code that takes a list of paths.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8f66
{
/// <summary>
/// Asset paths for this step, all under "z_0x8f66.seg/", as the step's own files name them.
/// </summary>
public static class z_0x8f66_seg
{
    /// <summary>
    /// Only one prefab exists here, so prefab.all has length 1 and prefab.all[0] equals
    /// interaction_0x8f66_prefab.
    /// </summary>
    public static class prefab
    {
        public const string interaction_0x8f66_prefab = "z_0x8f66.seg/prefab/interaction_0x8f66.prefab";

        public static readonly string[] all = new string[] {
            "z_0x8f66.seg/prefab/interaction_0x8f66.prefab",
        };
    }

    public static class texture
    {
        public const string bookpage_png = "z_0x8f66.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x8f66.seg/texture/bookpage.png",
        };
    }

    public static class audio
    {
        public static class sound
        {
            /// <summary>
            /// The seven sound constants are numbered 01903 through 01909 with no gap, so
            /// sound.all[i] ends in 0190(3+i); for example, index 4 is the 01907 file.
            /// </summary>
            public const string sfxcgxzche01903_ogg = "z_0x8f66.seg/audio/sound/sfxcgxzche01903.ogg";

            public const string sfxcgxzche01904_ogg = "z_0x8f66.seg/audio/sound/sfxcgxzche01904.ogg";

            public const string sfxcgxzche01905_ogg = "z_0x8f66.seg/audio/sound/sfxcgxzche01905.ogg";

            public const string sfxcgxzche01906_ogg = "z_0x8f66.seg/audio/sound/sfxcgxzche01906.ogg";

            public const string sfxcgxzche01907_ogg = "z_0x8f66.seg/audio/sound/sfxcgxzche01907.ogg";

            public const string sfxcgxzche01908_ogg = "z_0x8f66.seg/audio/sound/sfxcgxzche01908.ogg";

            public const string sfxcgxzche01909_ogg = "z_0x8f66.seg/audio/sound/sfxcgxzche01909.ogg";

            public static readonly string[] all = new string[] {
                "z_0x8f66.seg/audio/sound/sfxcgxzche01903.ogg",
                "z_0x8f66.seg/audio/sound/sfxcgxzche01904.ogg",
                "z_0x8f66.seg/audio/sound/sfxcgxzche01905.ogg",
                "z_0x8f66.seg/audio/sound/sfxcgxzche01906.ogg",
                "z_0x8f66.seg/audio/sound/sfxcgxzche01907.ogg",
                "z_0x8f66.seg/audio/sound/sfxcgxzche01908.ogg",
                "z_0x8f66.seg/audio/sound/sfxcgxzche01909.ogg",
            };
        }

        public static class voice
        {
            /// <summary>
            /// Because these are const, their values are copied into any assembly that reads them
            /// at compile time. After a path is edited here, those callers must be rebuilt before
            /// they see the new value.
            /// </summary>
            public const string vxzche001_ogg = "z_0x8f66.seg/audio/voice/vxzche001.ogg";

            public const string vxzche002_ogg = "z_0x8f66.seg/audio/voice/vxzche002.ogg";

            public const string vxzche003_ogg = "z_0x8f66.seg/audio/voice/vxzche003.ogg";

            public const string vxzche004_ogg = "z_0x8f66.seg/audio/voice/vxzche004.ogg";

            public const string vxzche005_ogg = "z_0x8f66.seg/audio/voice/vxzche005.ogg";

            public const string vxzche006_ogg = "z_0x8f66.seg/audio/voice/vxzche006.ogg";

            public const string vxzche007_ogg = "z_0x8f66.seg/audio/voice/vxzche007.ogg";

            public const string vxzche008_ogg = "z_0x8f66.seg/audio/voice/vxzche008.ogg";

            /// <summary>
            /// voice.all holds eight paths, vxzche001 to vxzche008, so voice.all[n - 1] is the clip
            /// numbered n; for example, voice.all[7] is vxzche008.ogg.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x8f66.seg/audio/voice/vxzche001.ogg",
                "z_0x8f66.seg/audio/voice/vxzche002.ogg",
                "z_0x8f66.seg/audio/voice/vxzche003.ogg",
                "z_0x8f66.seg/audio/voice/vxzche004.ogg",
                "z_0x8f66.seg/audio/voice/vxzche005.ogg",
                "z_0x8f66.seg/audio/voice/vxzche006.ogg",
                "z_0x8f66.seg/audio/voice/vxzche007.ogg",
                "z_0x8f66.seg/audio/voice/vxzche008.ogg",
            };
        }
    }
}
}
