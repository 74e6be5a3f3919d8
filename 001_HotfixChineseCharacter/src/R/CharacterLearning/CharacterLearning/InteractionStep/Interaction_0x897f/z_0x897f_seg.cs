/*
 * Collects fixed relative asset paths for one interaction step under "z_0x897f.seg/", with nested
 * static classes for prefabs, textures and audio that match the path folders. Constants are
 * inlined into callers at compile time. Each group's all array repeats its literals in declaration
 * order without linking to the constants, so both copies must be changed together.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x897f
{

public static class z_0x897f_seg
{
    /// <summary>
    /// Two prefab paths: the step's own prefab and a window prefab; both appear in all.
    /// </summary>
    public static class prefab
    {
        public const string interaction_0x897f_prefab = "z_0x897f.seg/prefab/interaction_0x897f.prefab";

        public const string ui_wnd_compass0x897f_prefab = "z_0x897f.seg/prefab/ui_wnd_compass0x897f.prefab";

        public static readonly string[] all = new string[] {
            "z_0x897f.seg/prefab/interaction_0x897f.prefab",
            "z_0x897f.seg/prefab/ui_wnd_compass0x897f.prefab",
        };
    }
    /// <summary>
    /// Two texture paths, bookpage.png and nextpage.png, each with its own file under this step's
    /// texture folder.
    /// </summary>
    public static class texture
    {
        public const string bookpage_png = "z_0x897f.seg/texture/bookpage.png";

        public const string nextpage_png = "z_0x897f.seg/texture/nextpage.png";

        public static readonly string[] all = new string[] {
            "z_0x897f.seg/texture/bookpage.png",
            "z_0x897f.seg/texture/nextpage.png",
        };
    }
    public static class audio
    {
        /// <summary>
        /// Six sound paths from three file-name stems: three numbered 04001 to 04003, two numbered
        /// 04201 and 04202, and one numbered 01509; all keeps this order, so all[5] is the 01509
        /// file.
        /// </summary>
        public static class sound
        {
            public const string sfxcgxzdong04001_ogg = "z_0x897f.seg/audio/sound/sfxcgxzdong04001.ogg";

            public const string sfxcgxzdong04002_ogg = "z_0x897f.seg/audio/sound/sfxcgxzdong04002.ogg";

            public const string sfxcgxzdong04003_ogg = "z_0x897f.seg/audio/sound/sfxcgxzdong04003.ogg";

            public const string sfxcgxzxi04201_ogg = "z_0x897f.seg/audio/sound/sfxcgxzxi04201.ogg";

            public const string sfxcgxzxi04202_ogg = "z_0x897f.seg/audio/sound/sfxcgxzxi04202.ogg";

            public const string sfxcgxzya01509_ogg = "z_0x897f.seg/audio/sound/sfxcgxzya01509.ogg";

            public static readonly string[] all = new string[] {
                "z_0x897f.seg/audio/sound/sfxcgxzdong04001.ogg",
                "z_0x897f.seg/audio/sound/sfxcgxzdong04002.ogg",
                "z_0x897f.seg/audio/sound/sfxcgxzdong04003.ogg",
                "z_0x897f.seg/audio/sound/sfxcgxzxi04201.ogg",
                "z_0x897f.seg/audio/sound/sfxcgxzxi04202.ogg",
                "z_0x897f.seg/audio/sound/sfxcgxzya01509.ogg",
            };
        }

        /// <summary>
        /// Four voice paths numbered 001 to 004; all[i] is the file numbered i + 1.
        /// </summary>
        public static class voice
        {
            public const string vxzxi001_ogg = "z_0x897f.seg/audio/voice/vxzxi001.ogg";

            public const string vxzxi002_ogg = "z_0x897f.seg/audio/voice/vxzxi002.ogg";

            public const string vxzxi003_ogg = "z_0x897f.seg/audio/voice/vxzxi003.ogg";

            public const string vxzxi004_ogg = "z_0x897f.seg/audio/voice/vxzxi004.ogg";

            public static readonly string[] all = new string[] {
                "z_0x897f.seg/audio/voice/vxzxi001.ogg",
                "z_0x897f.seg/audio/voice/vxzxi002.ogg",
                "z_0x897f.seg/audio/voice/vxzxi003.ogg",
                "z_0x897f.seg/audio/voice/vxzxi004.ogg",
            };
        }
    }
}
}
