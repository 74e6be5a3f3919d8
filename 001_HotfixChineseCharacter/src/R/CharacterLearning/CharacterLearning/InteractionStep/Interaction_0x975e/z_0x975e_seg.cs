/*
 * Gathers the asset paths of one interaction step: five prefabs, five textures, two sound effects
 * and five voice clips. Each nested class keeps constants for the single files and an all array
 * that repeats them in file-name order, for handling a category as a whole.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x975e
{
/// <summary>
/// Asset paths for this step, all under "z_0x975e.seg/", as the step's own files name them.
/// </summary>
public static class z_0x975e_seg
{
    public static class prefab
    {
        public const string interaction_0x975e_prefab = "z_0x975e.seg/prefab/interaction_0x975e.prefab";

        /// <summary>
        /// Four colored stamp prefabs follow the interaction prefab. Sorted by name they come blue,
        /// green, red, yellow, at indices 1 to 4 of prefab.all.
        /// </summary>
        public const string stampblue_prefab = "z_0x975e.seg/prefab/stampblue.prefab";

        public const string stampgreen_prefab = "z_0x975e.seg/prefab/stampgreen.prefab";

        public const string stampred_prefab = "z_0x975e.seg/prefab/stampred.prefab";

        public const string stampyellow_prefab = "z_0x975e.seg/prefab/stampyellow.prefab";

        public static readonly string[] all = new string[] {
            "z_0x975e.seg/prefab/interaction_0x975e.prefab",
            "z_0x975e.seg/prefab/stampblue.prefab",
            "z_0x975e.seg/prefab/stampgreen.prefab",
            "z_0x975e.seg/prefab/stampred.prefab",
            "z_0x975e.seg/prefab/stampyellow.prefab",
        };
    }

    public static class texture
    {
        /// <summary>
        /// Stamp textures put the color first, while stamp prefabs put it last. Under name sort,
        /// bluestamp.png lands at texture.all[0], ahead of bookpage.png at index 1.
        /// </summary>
        public const string bluestamp_png = "z_0x975e.seg/texture/bluestamp.png";

        public const string bookpage_png = "z_0x975e.seg/texture/bookpage.png";

        public const string greenstamp_png = "z_0x975e.seg/texture/greenstamp.png";

        public const string orangestamp_png = "z_0x975e.seg/texture/orangestamp.png";

        public const string redstamp_png = "z_0x975e.seg/texture/redstamp.png";

        public static readonly string[] all = new string[] {
            "z_0x975e.seg/texture/bluestamp.png",
            "z_0x975e.seg/texture/bookpage.png",
            "z_0x975e.seg/texture/greenstamp.png",
            "z_0x975e.seg/texture/orangestamp.png",
            "z_0x975e.seg/texture/redstamp.png",
        };
    }

    public static class audio
    {
        public static class sound
        {
            public const string sfxcgxzfei16301_ogg = "z_0x975e.seg/audio/sound/sfxcgxzfei16301.ogg";

            public const string sfxcgxzfei16302_ogg = "z_0x975e.seg/audio/sound/sfxcgxzfei16302.ogg";

            /// <summary>
            /// Only two sound paths, 16301 and 16302, in that order.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x975e.seg/audio/sound/sfxcgxzfei16301.ogg",
                "z_0x975e.seg/audio/sound/sfxcgxzfei16302.ogg",
            };
        }

        public static class voice
        {
            /// <summary>
            /// The one vtv clip sorts ahead of the four vxz clips, so voice.all[0] is vtvfei001.ogg
            /// and the vxzfei clips fill indices 1 to 4.
            /// </summary>
            public const string vtvfei001_ogg = "z_0x975e.seg/audio/voice/vtvfei001.ogg";

            public const string vxzfei001_ogg = "z_0x975e.seg/audio/voice/vxzfei001.ogg";

            public const string vxzfei002_ogg = "z_0x975e.seg/audio/voice/vxzfei002.ogg";

            public const string vxzfei003_ogg = "z_0x975e.seg/audio/voice/vxzfei003.ogg";

            public const string vxzfei004_ogg = "z_0x975e.seg/audio/voice/vxzfei004.ogg";

            /// <summary>
            /// Five literals that must match the five constants above. A path added to one list and
            /// not the other leaves the two out of step.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x975e.seg/audio/voice/vtvfei001.ogg",
                "z_0x975e.seg/audio/voice/vxzfei001.ogg",
                "z_0x975e.seg/audio/voice/vxzfei002.ogg",
                "z_0x975e.seg/audio/voice/vxzfei003.ogg",
                "z_0x975e.seg/audio/voice/vxzfei004.ogg",
            };
        }
    }
}
}
