/*
 * Gives fixed relative asset paths for one interaction step, each under "z_0x89d2.seg/", as
 * constants in nested static classes for textures, audio and the step's prefab. The texture, sound
 * and voice groups repeat their literals in an all array in declaration order; the single-path
 * prefab group has none. Constants are inlined into callers, so changes need a rebuild of the code
 * that uses them.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x89d2
{

public static class z_0x89d2_seg
{
    /// <summary>
    /// Two texture paths: bookpage.png and one file whose name keeps its non-Latin characters.
    /// </summary>
    public static class texture
    {
        public const string bookpage_png = "z_0x89d2.seg/texture/bookpage.png";

        public const string _han_zi_jiao_png = "z_0x89d2.seg/texture/汉字角.png";

        public static readonly string[] all = new string[] {
            "z_0x89d2.seg/texture/bookpage.png",
            "z_0x89d2.seg/texture/汉字角.png",
        };
    }
    public static class audio
    {
        /// <summary>
        /// Five sound paths numbered 10201 to 10205 with no gap; all[i] ends in 1020(i + 1), so
        /// all[4] is sfxcgxzjiao10205.ogg.
        /// </summary>
        public static class sound
        {
            public const string sfxcgxzjiao10201_ogg = "z_0x89d2.seg/audio/sound/sfxcgxzjiao10201.ogg";

            public const string sfxcgxzjiao10202_ogg = "z_0x89d2.seg/audio/sound/sfxcgxzjiao10202.ogg";

            public const string sfxcgxzjiao10203_ogg = "z_0x89d2.seg/audio/sound/sfxcgxzjiao10203.ogg";

            public const string sfxcgxzjiao10204_ogg = "z_0x89d2.seg/audio/sound/sfxcgxzjiao10204.ogg";

            public const string sfxcgxzjiao10205_ogg = "z_0x89d2.seg/audio/sound/sfxcgxzjiao10205.ogg";

            public static readonly string[] all = new string[] {
                "z_0x89d2.seg/audio/sound/sfxcgxzjiao10201.ogg",
                "z_0x89d2.seg/audio/sound/sfxcgxzjiao10202.ogg",
                "z_0x89d2.seg/audio/sound/sfxcgxzjiao10203.ogg",
                "z_0x89d2.seg/audio/sound/sfxcgxzjiao10204.ogg",
                "z_0x89d2.seg/audio/sound/sfxcgxzjiao10205.ogg",
            };
        }

        /// <summary>
        /// Five voice paths numbered 001 to 005; all keeps that order.
        /// </summary>
        public static class voice
        {
            public const string vxzjiao001_ogg = "z_0x89d2.seg/audio/voice/vxzjiao001.ogg";

            public const string vxzjiao002_ogg = "z_0x89d2.seg/audio/voice/vxzjiao002.ogg";

            public const string vxzjiao003_ogg = "z_0x89d2.seg/audio/voice/vxzjiao003.ogg";

            public const string vxzjiao004_ogg = "z_0x89d2.seg/audio/voice/vxzjiao004.ogg";

            public const string vxzjiao005_ogg = "z_0x89d2.seg/audio/voice/vxzjiao005.ogg";

            public static readonly string[] all = new string[] {
                "z_0x89d2.seg/audio/voice/vxzjiao001.ogg",
                "z_0x89d2.seg/audio/voice/vxzjiao002.ogg",
                "z_0x89d2.seg/audio/voice/vxzjiao003.ogg",
                "z_0x89d2.seg/audio/voice/vxzjiao004.ogg",
                "z_0x89d2.seg/audio/voice/vxzjiao005.ogg",
            };
        }
    }
    /// <summary>
    /// The only prefab path, with no all array, so it is reached only through this constant.
    /// </summary>
    public static class prefab
    {
        public const string interaction_0x89d2_prefab = "z_0x89d2.seg/prefab/interaction_0x89d2.prefab";
    }
}
}
