/*
 * Relative asset paths of one interaction step, grouped into prefab, texture, material and audio
 * classes. Each path is the step's folder, the kind's subfolder and the file name, and each
 * constant's name is that file name with its dot made an underscore. Every class also has an all
 * array listing its own paths in declaration order. This step has the most assets of those here:
 * two prefabs, a material, twelve effects and eight voice lines.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8bfb
{
/// <summary>
/// Asset paths for this step, all under "z_0x8bfb.seg/", as the step's own files name them.
/// </summary>
public static class z_0x8bfb_seg
{
    /// <summary>
    /// Two prefabs share this folder: the interaction prefab and a ui_wnd prefab. prefab.all holds
    /// both, interaction first.
    /// </summary>
    public static class prefab
    {
        public const string interaction_0x8bfb_prefab = "z_0x8bfb.seg/prefab/interaction_0x8bfb.prefab";

        /// <summary>
        /// Only its path is defined here; the loading of this window prefab is not part of this
        /// class.
        /// </summary>
        public const string ui_wnd_0x8bfb_prefab = "z_0x8bfb.seg/prefab/ui_wnd_0x8bfb.prefab";

        public static readonly string[] all = new string[] {
            "z_0x8bfb.seg/prefab/interaction_0x8bfb.prefab",
            "z_0x8bfb.seg/prefab/ui_wnd_0x8bfb.prefab",
        };
    }

    public static class texture
    {
        public const string bookpage_png = "z_0x8bfb.seg/texture/bookpage.png";

        public static readonly string[] all = new string[] {
            "z_0x8bfb.seg/texture/bookpage.png",
        };
    }

    /// <summary>
    /// A material kind appears only in this step, with one .mat file that material.all lists alone.
    /// </summary>
    public static class material
    {
        public const string sittransparentmat_mat = "z_0x8bfb.seg/material/sittransparentmat.mat";

        public static readonly string[] all = new string[] {
            "z_0x8bfb.seg/material/sittransparentmat.mat",
        };
    }

    public static class audio
    {
        /// <summary>
        /// Twelve effects numbered 14201 to 14212 with no gaps.
        /// </summary>
        public static class sound
        {
            public const string sfxcgxzdu14201_ogg = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14201.ogg";

            public const string sfxcgxzdu14202_ogg = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14202.ogg";

            public const string sfxcgxzdu14203_ogg = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14203.ogg";

            public const string sfxcgxzdu14204_ogg = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14204.ogg";

            public const string sfxcgxzdu14205_ogg = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14205.ogg";

            public const string sfxcgxzdu14206_ogg = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14206.ogg";

            public const string sfxcgxzdu14207_ogg = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14207.ogg";

            public const string sfxcgxzdu14208_ogg = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14208.ogg";

            public const string sfxcgxzdu14209_ogg = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14209.ogg";

            public const string sfxcgxzdu14210_ogg = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14210.ogg";

            public const string sfxcgxzdu14211_ogg = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14211.ogg";

            public const string sfxcgxzdu14212_ogg = "z_0x8bfb.seg/audio/sound/sfxcgxzdu14212.ogg";

            /// <summary>
            /// The entries run in the same order as the constants: sound.all[0] is 14201,
            /// sound.all[11] is 14212, and Length is 12.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x8bfb.seg/audio/sound/sfxcgxzdu14201.ogg",
                "z_0x8bfb.seg/audio/sound/sfxcgxzdu14202.ogg",
                "z_0x8bfb.seg/audio/sound/sfxcgxzdu14203.ogg",
                "z_0x8bfb.seg/audio/sound/sfxcgxzdu14204.ogg",
                "z_0x8bfb.seg/audio/sound/sfxcgxzdu14205.ogg",
                "z_0x8bfb.seg/audio/sound/sfxcgxzdu14206.ogg",
                "z_0x8bfb.seg/audio/sound/sfxcgxzdu14207.ogg",
                "z_0x8bfb.seg/audio/sound/sfxcgxzdu14208.ogg",
                "z_0x8bfb.seg/audio/sound/sfxcgxzdu14209.ogg",
                "z_0x8bfb.seg/audio/sound/sfxcgxzdu14210.ogg",
                "z_0x8bfb.seg/audio/sound/sfxcgxzdu14211.ogg",
                "z_0x8bfb.seg/audio/sound/sfxcgxzdu14212.ogg",
            };
        }

        /// <summary>
        /// Eight voice lines, 001 to 008.
        /// </summary>
        public static class voice
        {
            public const string vxzdu001_ogg = "z_0x8bfb.seg/audio/voice/vxzdu001.ogg";

            public const string vxzdu002_ogg = "z_0x8bfb.seg/audio/voice/vxzdu002.ogg";

            public const string vxzdu003_ogg = "z_0x8bfb.seg/audio/voice/vxzdu003.ogg";

            public const string vxzdu004_ogg = "z_0x8bfb.seg/audio/voice/vxzdu004.ogg";

            public const string vxzdu005_ogg = "z_0x8bfb.seg/audio/voice/vxzdu005.ogg";

            public const string vxzdu006_ogg = "z_0x8bfb.seg/audio/voice/vxzdu006.ogg";

            public const string vxzdu007_ogg = "z_0x8bfb.seg/audio/voice/vxzdu007.ogg";

            public const string vxzdu008_ogg = "z_0x8bfb.seg/audio/voice/vxzdu008.ogg";

            /// <summary>
            /// voice.all has eight entries in that order, so voice.all[7] is vxzdu008.ogg.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x8bfb.seg/audio/voice/vxzdu001.ogg",
                "z_0x8bfb.seg/audio/voice/vxzdu002.ogg",
                "z_0x8bfb.seg/audio/voice/vxzdu003.ogg",
                "z_0x8bfb.seg/audio/voice/vxzdu004.ogg",
                "z_0x8bfb.seg/audio/voice/vxzdu005.ogg",
                "z_0x8bfb.seg/audio/voice/vxzdu006.ogg",
                "z_0x8bfb.seg/audio/voice/vxzdu007.ogg",
                "z_0x8bfb.seg/audio/voice/vxzdu008.ogg",
            };
        }
    }
}
}
