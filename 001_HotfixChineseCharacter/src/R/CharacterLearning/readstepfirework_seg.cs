/*
 * Holds the asset paths under "readstepfirework.seg/" as string constants: one prefab, seven
 * sounds and one voice. Each category has its own nested class with an all array that repeats its
 * paths. The table sits one namespace level above the read step's own, so callers reach it through
 * Hotfix.ChineseCharacter.R.CharacterLearning.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
/// <summary>
/// Asset paths under "readstepfirework.seg/", as the code that loads them names them.
/// </summary>
public static class readstepfirework_seg
{
    public static class prefab
    {
        public const string firework = "readstepfirework.seg/prefab/firework.prefab";

        public static readonly string[] all = new string[] {
            "readstepfirework.seg/prefab/firework.prefab",
        };
    }

    public static class audio
    {
        public static class sound
        {
            /// <summary>
            /// The sound numbers run from 138 to 145 with no 142, so the set cannot be generated
            /// from a range. The all array lists exactly these seven.
            /// </summary>
            public const string sfxcgxzty138 = "readstepfirework.seg/audio/sound/sfxcgxzty138.ogg";

            public const string sfxcgxzty139 = "readstepfirework.seg/audio/sound/sfxcgxzty139.ogg";

            public const string sfxcgxzty140 = "readstepfirework.seg/audio/sound/sfxcgxzty140.ogg";

            public const string sfxcgxzty141 = "readstepfirework.seg/audio/sound/sfxcgxzty141.ogg";

            public const string sfxcgxzty143 = "readstepfirework.seg/audio/sound/sfxcgxzty143.ogg";

            public const string sfxcgxzty144 = "readstepfirework.seg/audio/sound/sfxcgxzty144.ogg";

            public const string sfxcgxzty145 = "readstepfirework.seg/audio/sound/sfxcgxzty145.ogg";

            public static readonly string[] all = new string[] {
                "readstepfirework.seg/audio/sound/sfxcgxzty138.ogg",
                "readstepfirework.seg/audio/sound/sfxcgxzty139.ogg",
                "readstepfirework.seg/audio/sound/sfxcgxzty140.ogg",
                "readstepfirework.seg/audio/sound/sfxcgxzty141.ogg",
                "readstepfirework.seg/audio/sound/sfxcgxzty143.ogg",
                "readstepfirework.seg/audio/sound/sfxcgxzty144.ogg",
                "readstepfirework.seg/audio/sound/sfxcgxzty145.ogg",
            };
        }

        public static class voice
        {
            public const string vxzty1101 = "readstepfirework.seg/audio/voice/vxzty1101.ogg";

            /// <summary>
            /// One entry, matching vxzty1101. It has to grow with any voice constant added here.
            /// </summary>
            public static readonly string[] all = new string[] {
                "readstepfirework.seg/audio/voice/vxzty1101.ogg",
            };
        }
    }
}
}
