/*
 * Provides the audio paths of one interaction step. There are no prefab or texture groups, only
 * sound and voice classes under audio, and each pairs per-file constants with an all array of the
 * same paths.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x91cc
{
/// <summary>
/// Asset paths for this step, all under "z_0x91cc.seg/", as the step's own files name them.
/// </summary>
public static class z_0x91cc_seg
{
    public static class audio
    {
        public static class sound
        {
            /// <summary>
            /// Five sound paths numbered 08401 to 08405. sound.all lists them in that order, so
            /// sound.all[2] is the 08403 file.
            /// </summary>
            public const string sfxcgxzli08401_ogg = "z_0x91cc.seg/audio/sound/sfxcgxzli08401.ogg";

            public const string sfxcgxzli08402_ogg = "z_0x91cc.seg/audio/sound/sfxcgxzli08402.ogg";

            public const string sfxcgxzli08403_ogg = "z_0x91cc.seg/audio/sound/sfxcgxzli08403.ogg";

            public const string sfxcgxzli08404_ogg = "z_0x91cc.seg/audio/sound/sfxcgxzli08404.ogg";

            public const string sfxcgxzli08405_ogg = "z_0x91cc.seg/audio/sound/sfxcgxzli08405.ogg";

            public static readonly string[] all = new string[] {
                "z_0x91cc.seg/audio/sound/sfxcgxzli08401.ogg",
                "z_0x91cc.seg/audio/sound/sfxcgxzli08402.ogg",
                "z_0x91cc.seg/audio/sound/sfxcgxzli08403.ogg",
                "z_0x91cc.seg/audio/sound/sfxcgxzli08404.ogg",
                "z_0x91cc.seg/audio/sound/sfxcgxzli08405.ogg",
            };
        }

        public static class voice
        {
            public const string vxzli001_ogg = "z_0x91cc.seg/audio/voice/vxzli001.ogg";

            public const string vxzli002_ogg = "z_0x91cc.seg/audio/voice/vxzli002.ogg";

            public const string vxzli003_ogg = "z_0x91cc.seg/audio/voice/vxzli003.ogg";

            /// <summary>
            /// Unlike the constants, this array is built at run time when the voice class is
            /// initialized. Its three entries must be kept in step with the constants by hand.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x91cc.seg/audio/voice/vxzli001.ogg",
                "z_0x91cc.seg/audio/voice/vxzli002.ogg",
                "z_0x91cc.seg/audio/voice/vxzli003.ogg",
            };
        }
    }
}
}
