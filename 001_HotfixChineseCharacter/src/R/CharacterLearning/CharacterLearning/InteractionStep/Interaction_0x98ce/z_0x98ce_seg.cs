/*
 * Defines the paths of one interaction step's assets: one prefab, one texture, seven sound effects
 * and three voice clips. Single files are reached by constant and whole categories by the all
 * arrays, which repeat the same literals in the same order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x98ce
{
/// <summary>
/// Asset paths for this step, all under "z_0x98ce.seg/", as the step's own files name them.
/// </summary>
public static class z_0x98ce_seg
{
    public static class prefab
    {
        public const string interaction_0x98ce_prefab = "z_0x98ce.seg/prefab/interaction_0x98ce.prefab";

        public static readonly string[] all = new string[] {
            "z_0x98ce.seg/prefab/interaction_0x98ce.prefab",
        };
    }

    /// <summary>
    /// texture.all is a one-element array holding the same string as bookpage_png.
    /// </summary>
    public static class texture
    {
        public const string bookpage_png = "z_0x98ce.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x98ce.seg/texture/bookpage.png",
        };
    }

    public static class audio
    {
        public static class sound
        {
            /// <summary>
            /// Seven sounds numbered 05101 to 05107. Index i of sound.all is the file ending
            /// 0510(i+1), so index 6 is the 05107 file.
            /// </summary>
            public const string sfxcgxzfeng05101_ogg = "z_0x98ce.seg/audio/sound/sfxcgxzfeng05101.ogg";

            public const string sfxcgxzfeng05102_ogg = "z_0x98ce.seg/audio/sound/sfxcgxzfeng05102.ogg";

            public const string sfxcgxzfeng05103_ogg = "z_0x98ce.seg/audio/sound/sfxcgxzfeng05103.ogg";

            public const string sfxcgxzfeng05104_ogg = "z_0x98ce.seg/audio/sound/sfxcgxzfeng05104.ogg";

            public const string sfxcgxzfeng05105_ogg = "z_0x98ce.seg/audio/sound/sfxcgxzfeng05105.ogg";

            public const string sfxcgxzfeng05106_ogg = "z_0x98ce.seg/audio/sound/sfxcgxzfeng05106.ogg";

            public const string sfxcgxzfeng05107_ogg = "z_0x98ce.seg/audio/sound/sfxcgxzfeng05107.ogg";

            /// <summary>
            /// As a static field of a nested static class, this array is created once when sound is
            /// initialized and is then shared by all callers.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x98ce.seg/audio/sound/sfxcgxzfeng05101.ogg",
                "z_0x98ce.seg/audio/sound/sfxcgxzfeng05102.ogg",
                "z_0x98ce.seg/audio/sound/sfxcgxzfeng05103.ogg",
                "z_0x98ce.seg/audio/sound/sfxcgxzfeng05104.ogg",
                "z_0x98ce.seg/audio/sound/sfxcgxzfeng05105.ogg",
                "z_0x98ce.seg/audio/sound/sfxcgxzfeng05106.ogg",
                "z_0x98ce.seg/audio/sound/sfxcgxzfeng05107.ogg",
            };
        }

        public static class voice
        {
            /// <summary>
            /// Three voice clips, vxzfeng001 to vxzfeng003, listed in the same order in voice.all.
            /// </summary>
            public const string vxzfeng001_ogg = "z_0x98ce.seg/audio/voice/vxzfeng001.ogg";

            public const string vxzfeng002_ogg = "z_0x98ce.seg/audio/voice/vxzfeng002.ogg";

            public const string vxzfeng003_ogg = "z_0x98ce.seg/audio/voice/vxzfeng003.ogg";

            public static readonly string[] all = new string[] {
                "z_0x98ce.seg/audio/voice/vxzfeng001.ogg",
                "z_0x98ce.seg/audio/voice/vxzfeng002.ogg",
                "z_0x98ce.seg/audio/voice/vxzfeng003.ogg",
            };
        }
    }
}
}
