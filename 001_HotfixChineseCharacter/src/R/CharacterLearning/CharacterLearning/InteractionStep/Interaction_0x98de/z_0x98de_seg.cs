/*
 * Records one interaction step's asset paths: one prefab, one texture, four sound effects and four
 * voice clips, each given as a constant and again in its category's all array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x98de
{
/// <summary>
/// Asset paths for this step, all under "z_0x98de.seg/", as the step's own files name them.
/// </summary>
public static class z_0x98de_seg
{
    /// <summary>
    /// One prefab, so prefab.all.Length is 1.
    /// </summary>
    public static class prefab
    {
        public const string interaction_0x98de_prefab = "z_0x98de.seg/prefab/interaction_0x98de.prefab";

        public static readonly string[] all = new string[] {
            "z_0x98de.seg/prefab/interaction_0x98de.prefab",
        };
    }

    public static class texture
    {
        public const string bookpage_png = "z_0x98de.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x98de.seg/texture/bookpage.png",
        };
    }

    public static class audio
    {
        public static class sound
        {
            /// <summary>
            /// Four sound effects numbered 07401 to 07404, which sound.all lists in that order.
            /// </summary>
            public const string sfxcgxzniao07401_ogg = "z_0x98de.seg/audio/sound/sfxcgxzniao07401.ogg";

            public const string sfxcgxzniao07402_ogg = "z_0x98de.seg/audio/sound/sfxcgxzniao07402.ogg";

            public const string sfxcgxzniao07403_ogg = "z_0x98de.seg/audio/sound/sfxcgxzniao07403.ogg";

            public const string sfxcgxzniao07404_ogg = "z_0x98de.seg/audio/sound/sfxcgxzniao07404.ogg";

            public static readonly string[] all = new string[] {
                "z_0x98de.seg/audio/sound/sfxcgxzniao07401.ogg",
                "z_0x98de.seg/audio/sound/sfxcgxzniao07402.ogg",
                "z_0x98de.seg/audio/sound/sfxcgxzniao07403.ogg",
                "z_0x98de.seg/audio/sound/sfxcgxzniao07404.ogg",
            };
        }

        public static class voice
        {
            /// <summary>
            /// The voice file names vxzfei001 to vxzfei004 also occur under step 0x975e. Each path
            /// carries its own step folder prefix, however, so these strings name different files
            /// from those.
            /// </summary>
            public const string vxzfei001_ogg = "z_0x98de.seg/audio/voice/vxzfei001.ogg";

            public const string vxzfei002_ogg = "z_0x98de.seg/audio/voice/vxzfei002.ogg";

            public const string vxzfei003_ogg = "z_0x98de.seg/audio/voice/vxzfei003.ogg";

            public const string vxzfei004_ogg = "z_0x98de.seg/audio/voice/vxzfei004.ogg";

            /// <summary>
            /// Four entries; voice.all[3] is vxzfei004.ogg under this step's folder.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x98de.seg/audio/voice/vxzfei001.ogg",
                "z_0x98de.seg/audio/voice/vxzfei002.ogg",
                "z_0x98de.seg/audio/voice/vxzfei003.ogg",
                "z_0x98de.seg/audio/voice/vxzfei004.ogg",
            };
        }
    }
}
}
