/*
 * Holds the asset paths under "readsteptugofwar.seg/": one prefab, two sounds and three voices.
 * Each is a constant and is repeated in its class's all array. Each path is the folder, the
 * category folder and the file name joined by slashes, as in the other read-step tables.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
/// <summary>
/// Asset paths under "readsteptugofwar.seg/", as the code that loads them names them.
/// </summary>
public static class readsteptugofwar_seg
{
    public static class prefab
    {
        public const string tugofwar = "readsteptugofwar.seg/prefab/tugofwar.prefab";

        public static readonly string[] all = new string[] {
            "readsteptugofwar.seg/prefab/tugofwar.prefab",
        };
    }

    public static class audio
    {
        public static class sound
        {
            public const string sfxcgxzty148 = "readsteptugofwar.seg/audio/sound/sfxcgxzty148.ogg";

            public const string sfxcgxzty149 = "readsteptugofwar.seg/audio/sound/sfxcgxzty149.ogg";

            public static readonly string[] all = new string[] {
                "readsteptugofwar.seg/audio/sound/sfxcgxzty148.ogg",
                "readsteptugofwar.seg/audio/sound/sfxcgxzty149.ogg",
            };
        }

        public static class voice
        {
            /// <summary>
            /// The voice numbers 0701, 0704 and 0705 leave gaps. Each file present has its own
            /// constant, and the all array lists only these three.
            /// </summary>
            public const string vxzty0701 = "readsteptugofwar.seg/audio/voice/vxzty0701.ogg";

            public const string vxzty0704 = "readsteptugofwar.seg/audio/voice/vxzty0704.ogg";

            public const string vxzty0705 = "readsteptugofwar.seg/audio/voice/vxzty0705.ogg";

            public static readonly string[] all = new string[] {
                "readsteptugofwar.seg/audio/voice/vxzty0701.ogg",
                "readsteptugofwar.seg/audio/voice/vxzty0704.ogg",
                "readsteptugofwar.seg/audio/voice/vxzty0705.ogg",
            };
        }
    }
}
}
