/*
 * Relative asset paths of one interaction step, grouped by kind into nested classes, each with an
 * all array. Each constant joins the step folder, the kind's subfolder and the file name. The
 * array entries are separate string literals that repeat the constants' values in file-name order,
 * so both must change together.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8c61
{
/// <summary>
/// Asset paths for this step, all under "z_0x8c61.seg/", as the step's own files name them.
/// </summary>
public static class z_0x8c61_seg
{
    public static class prefab
    {
        public const string interaction_0x8c61_prefab = "z_0x8c61.seg/prefab/interaction_0x8c61.prefab";

        public static readonly string[] all = new string[] {
            "z_0x8c61.seg/prefab/interaction_0x8c61.prefab",
        };
    }

    public static class texture
    {
        public const string bookpage_png = "z_0x8c61.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x8c61.seg/texture/bookpage.png",
        };
    }

    public static class audio
    {
        /// <summary>
        /// Four effects share one stem, 11701 to 11704, and one with a different stem and number
        /// sits in the same folder.
        /// </summary>
        public static class sound
        {
            public const string sfxcgxzba03903_ogg = "z_0x8c61.seg/audio/sound/sfxcgxzba03903.ogg";

            public const string sfxcgxzxiang11701_ogg = "z_0x8c61.seg/audio/sound/sfxcgxzxiang11701.ogg";

            public const string sfxcgxzxiang11702_ogg = "z_0x8c61.seg/audio/sound/sfxcgxzxiang11702.ogg";

            public const string sfxcgxzxiang11703_ogg = "z_0x8c61.seg/audio/sound/sfxcgxzxiang11703.ogg";

            public const string sfxcgxzxiang11704_ogg = "z_0x8c61.seg/audio/sound/sfxcgxzxiang11704.ogg";

            /// <summary>
            /// The odd one, ba03903, comes first in sound.all because the entries follow file-name
            /// order; the four 117xx files are at indices 1 to 4.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x8c61.seg/audio/sound/sfxcgxzba03903.ogg",
                "z_0x8c61.seg/audio/sound/sfxcgxzxiang11701.ogg",
                "z_0x8c61.seg/audio/sound/sfxcgxzxiang11702.ogg",
                "z_0x8c61.seg/audio/sound/sfxcgxzxiang11703.ogg",
                "z_0x8c61.seg/audio/sound/sfxcgxzxiang11704.ogg",
            };
        }

        /// <summary>
        /// Three voice lines, with voice.all listing 001 to 003.
        /// </summary>
        public static class voice
        {
            public const string vxzxiang001_ogg = "z_0x8c61.seg/audio/voice/vxzxiang001.ogg";

            public const string vxzxiang002_ogg = "z_0x8c61.seg/audio/voice/vxzxiang002.ogg";

            public const string vxzxiang003_ogg = "z_0x8c61.seg/audio/voice/vxzxiang003.ogg";

            public static readonly string[] all = new string[] {
                "z_0x8c61.seg/audio/voice/vxzxiang001.ogg",
                "z_0x8c61.seg/audio/voice/vxzxiang002.ogg",
                "z_0x8c61.seg/audio/voice/vxzxiang003.ogg",
            };
        }
    }
}
}
