/*
 * Keeps fixed relative asset paths for one interaction step, each starting with "z_0x864e.seg/"
 * and sorted into nested static classes by folder: texture, sound, voice and prefab. The const
 * strings are inlined into callers at compile time; the all arrays repeat the same literals so
 * that a group can be walked as a list. Editing a path therefore means changing both the constant
 * and its all entry.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x864e
{

public static class z_0x864e_seg
{
    /// <summary>
    /// Two texture paths; the second file name keeps its non-Latin characters, and the member name
    /// is a transliterated form of it.
    /// </summary>
    public static class texture
    {
        public const string bookpage_png = "z_0x864e.seg/texture/bookpage.png";

        public const string _bi_shua3_png = "z_0x864e.seg/texture/笔刷3.png";

        public static readonly string[] all = new string[] {
            "z_0x864e.seg/texture/bookpage.png",
            "z_0x864e.seg/texture/笔刷3.png",
        };
    }
    public static class audio
    {
        /// <summary>
        /// Four sound paths numbered 11801 to 11804 with no gap; all[i] ends in 1180(i + 1).
        /// </summary>
        public static class sound
        {
            public const string sfxcgxzhu11801_ogg = "z_0x864e.seg/audio/sound/sfxcgxzhu11801.ogg";

            public const string sfxcgxzhu11802_ogg = "z_0x864e.seg/audio/sound/sfxcgxzhu11802.ogg";

            public const string sfxcgxzhu11803_ogg = "z_0x864e.seg/audio/sound/sfxcgxzhu11803.ogg";

            public const string sfxcgxzhu11804_ogg = "z_0x864e.seg/audio/sound/sfxcgxzhu11804.ogg";

            public static readonly string[] all = new string[] {
                "z_0x864e.seg/audio/sound/sfxcgxzhu11801.ogg",
                "z_0x864e.seg/audio/sound/sfxcgxzhu11802.ogg",
                "z_0x864e.seg/audio/sound/sfxcgxzhu11803.ogg",
                "z_0x864e.seg/audio/sound/sfxcgxzhu11804.ogg",
            };
        }

        /// <summary>
        /// Nine voice paths numbered 001 to 009; all keeps that order, so all[4] is vxzhu005.ogg.
        /// </summary>
        public static class voice
        {
            public const string vxzhu001_ogg = "z_0x864e.seg/audio/voice/vxzhu001.ogg";

            public const string vxzhu002_ogg = "z_0x864e.seg/audio/voice/vxzhu002.ogg";

            public const string vxzhu003_ogg = "z_0x864e.seg/audio/voice/vxzhu003.ogg";

            public const string vxzhu004_ogg = "z_0x864e.seg/audio/voice/vxzhu004.ogg";

            public const string vxzhu005_ogg = "z_0x864e.seg/audio/voice/vxzhu005.ogg";

            public const string vxzhu006_ogg = "z_0x864e.seg/audio/voice/vxzhu006.ogg";

            public const string vxzhu007_ogg = "z_0x864e.seg/audio/voice/vxzhu007.ogg";

            public const string vxzhu008_ogg = "z_0x864e.seg/audio/voice/vxzhu008.ogg";

            public const string vxzhu009_ogg = "z_0x864e.seg/audio/voice/vxzhu009.ogg";

            public static readonly string[] all = new string[] {
                "z_0x864e.seg/audio/voice/vxzhu001.ogg",
                "z_0x864e.seg/audio/voice/vxzhu002.ogg",
                "z_0x864e.seg/audio/voice/vxzhu003.ogg",
                "z_0x864e.seg/audio/voice/vxzhu004.ogg",
                "z_0x864e.seg/audio/voice/vxzhu005.ogg",
                "z_0x864e.seg/audio/voice/vxzhu006.ogg",
                "z_0x864e.seg/audio/voice/vxzhu007.ogg",
                "z_0x864e.seg/audio/voice/vxzhu008.ogg",
                "z_0x864e.seg/audio/voice/vxzhu009.ogg",
            };
        }
    }
    /// <summary>
    /// The step's only prefab path; this group has no all array.
    /// </summary>
    public static class prefab
    {
        public const string interaction_0x864e_prefab = "z_0x864e.seg/prefab/interaction_0x864e.prefab";
    }
}
}
