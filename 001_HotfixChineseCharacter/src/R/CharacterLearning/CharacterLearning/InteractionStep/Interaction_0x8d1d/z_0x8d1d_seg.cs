/*
 * Relative asset paths of one interaction step, grouped into prefab, texture and audio classes.
 * Each path is the step's folder, the kind's subfolder and the file name. A constant's name is the
 * file name with the dot replaced by an underscore, so vxzbei001.ogg becomes vxzbei001_ogg. Each
 * class's all array lists the same paths in the same order as its constants.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8d1d
{
/// <summary>
/// Asset paths for this step, all under "z_0x8d1d.seg/", as the step's own files name them.
/// </summary>
public static class z_0x8d1d_seg
{
    public static class prefab
    {
        public const string interaction_0x8d1d_prefab = "z_0x8d1d.seg/prefab/interaction_0x8d1d.prefab";

        public static readonly string[] all = new string[] {
            "z_0x8d1d.seg/prefab/interaction_0x8d1d.prefab",
        };
    }

    /// <summary>
    /// One page texture; texture.all holds only this path.
    /// </summary>
    public static class texture
    {
        public const string bookpage_png = "z_0x8d1d.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x8d1d.seg/texture/bookpage.png",
        };
    }

    public static class audio
    {
        /// <summary>
        /// Five effects, 16801 to 16805, without gaps.
        /// </summary>
        public static class sound
        {
            public const string sfxcgxzbei16801_ogg = "z_0x8d1d.seg/audio/sound/sfxcgxzbei16801.ogg";

            public const string sfxcgxzbei16802_ogg = "z_0x8d1d.seg/audio/sound/sfxcgxzbei16802.ogg";

            public const string sfxcgxzbei16803_ogg = "z_0x8d1d.seg/audio/sound/sfxcgxzbei16803.ogg";

            public const string sfxcgxzbei16804_ogg = "z_0x8d1d.seg/audio/sound/sfxcgxzbei16804.ogg";

            public const string sfxcgxzbei16805_ogg = "z_0x8d1d.seg/audio/sound/sfxcgxzbei16805.ogg";

            /// <summary>
            /// sound.all.Length is 5, with 16801 at index 0 and 16805 at index 4.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x8d1d.seg/audio/sound/sfxcgxzbei16801.ogg",
                "z_0x8d1d.seg/audio/sound/sfxcgxzbei16802.ogg",
                "z_0x8d1d.seg/audio/sound/sfxcgxzbei16803.ogg",
                "z_0x8d1d.seg/audio/sound/sfxcgxzbei16804.ogg",
                "z_0x8d1d.seg/audio/sound/sfxcgxzbei16805.ogg",
            };
        }

        /// <summary>
        /// Five voice lines, 001 to 005, the same count as the effects in this step.
        /// </summary>
        public static class voice
        {
            public const string vxzbei001_ogg = "z_0x8d1d.seg/audio/voice/vxzbei001.ogg";

            public const string vxzbei002_ogg = "z_0x8d1d.seg/audio/voice/vxzbei002.ogg";

            public const string vxzbei003_ogg = "z_0x8d1d.seg/audio/voice/vxzbei003.ogg";

            public const string vxzbei004_ogg = "z_0x8d1d.seg/audio/voice/vxzbei004.ogg";

            public const string vxzbei005_ogg = "z_0x8d1d.seg/audio/voice/vxzbei005.ogg";

            /// <summary>
            /// voice.all lists the five voice paths in constant order, so index 4 is vxzbei005.ogg.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x8d1d.seg/audio/voice/vxzbei001.ogg",
                "z_0x8d1d.seg/audio/voice/vxzbei002.ogg",
                "z_0x8d1d.seg/audio/voice/vxzbei003.ogg",
                "z_0x8d1d.seg/audio/voice/vxzbei004.ogg",
                "z_0x8d1d.seg/audio/voice/vxzbei005.ogg",
            };
        }
    }
}
}
