/*
 * Holds the asset paths under "readsteplayeggs.seg/": one prefab, two sounds and three voices.
 * Each is a constant and appears again in its class's all array, which repeats the literals in the
 * same order. Nothing here holds state or needs a call order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
/// <summary>
/// Asset paths under "readsteplayeggs.seg/", as the code that loads them names them.
/// </summary>
public static class readsteplayeggs_seg
{
    public static class prefab
    {
        public const string layeggs = "readsteplayeggs.seg/prefab/layeggs.prefab";

        public static readonly string[] all = new string[] {
            "readsteplayeggs.seg/prefab/layeggs.prefab",
        };
    }

    public static class audio
    {
        public static class sound
        {
            public const string sfxcgxzty015 = "readsteplayeggs.seg/audio/sound/sfxcgxzty015.ogg";

            public const string sfxcgxzty016 = "readsteplayeggs.seg/audio/sound/sfxcgxzty016.ogg";

            /// <summary>
            /// Two entries, the same paths as sfxcgxzty015 and sfxcgxzty016, in that order. Adding
            /// a sound means adding it here too.
            /// </summary>
            public static readonly string[] all = new string[] {
                "readsteplayeggs.seg/audio/sound/sfxcgxzty015.ogg",
                "readsteplayeggs.seg/audio/sound/sfxcgxzty016.ogg",
            };
        }

        public static class voice
        {
            public const string vxzty1201 = "readsteplayeggs.seg/audio/voice/vxzty1201.ogg";

            public const string vxzty1202 = "readsteplayeggs.seg/audio/voice/vxzty1202.ogg";

            public const string vxzty1203 = "readsteplayeggs.seg/audio/voice/vxzty1203.ogg";

            /// <summary>
            /// Three entries, matching the voice constants one for one.
            /// </summary>
            public static readonly string[] all = new string[] {
                "readsteplayeggs.seg/audio/voice/vxzty1201.ogg",
                "readsteplayeggs.seg/audio/voice/vxzty1202.ogg",
                "readsteplayeggs.seg/audio/voice/vxzty1203.ogg",
            };
        }
    }
}
}
