/*
 * Collects the asset paths of one interaction step under "z_0x5750.seg/" as constants in material,
 * audio, prefab and texture groups. The material, sound and voice groups pair named constants with
 * an all array of the same literals in declaration order, while the prefab and texture groups each
 * hold one path and no array.
 */
using System.Runtime.CompilerServices;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5750
{
    public static class z_0x5750_seg
    {
        /// <summary>
        /// This class and its folder are both named "material", singular, unlike the "materials"
        /// group of another step, so code that picks a group or folder by name must use the exact
        /// spelling for each step.
        /// </summary>
        public static class material
        {
            /// <summary>
            /// The file name has non-ASCII characters and must be matched exactly.
            /// </summary>
            public const string eff__tou_tie_mat = "z_0x5750.seg/material/eff_透贴.mat";
            public const string sittransparentmat_mat = "z_0x5750.seg/material/sittransparentmat.mat";
            /// <summary>
            /// Two entries: all[0] is the eff_ material and all[1] is sittransparentmat.mat.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x5750.seg/material/eff_透贴.mat", "z_0x5750.seg/material/sittransparentmat.mat"
            };
        }
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Five sound paths numbered 10701 to 10705.
                /// </summary>
                public const string sfxcgxzzuo10701_ogg = "z_0x5750.seg/audio/sound/sfxcgxzzuo10701.ogg";
                public const string sfxcgxzzuo10702_ogg = "z_0x5750.seg/audio/sound/sfxcgxzzuo10702.ogg";
                public const string sfxcgxzzuo10703_ogg = "z_0x5750.seg/audio/sound/sfxcgxzzuo10703.ogg";
                public const string sfxcgxzzuo10704_ogg = "z_0x5750.seg/audio/sound/sfxcgxzzuo10704.ogg";
                public const string sfxcgxzzuo10705_ogg = "z_0x5750.seg/audio/sound/sfxcgxzzuo10705.ogg";
                /// <summary>
                /// In numeric order, so all[4] is sfxcgxzzuo10705.ogg.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x5750.seg/audio/sound/sfxcgxzzuo10701.ogg", "z_0x5750.seg/audio/sound/sfxcgxzzuo10702.ogg",
                    "z_0x5750.seg/audio/sound/sfxcgxzzuo10703.ogg", "z_0x5750.seg/audio/sound/sfxcgxzzuo10704.ogg",
                    "z_0x5750.seg/audio/sound/sfxcgxzzuo10705.ogg"
                };
            }

            public static class voice
            {
                /// <summary>
                /// Seven voice paths numbered 001 to 007.
                /// </summary>
                public const string vxzzuo001_ogg = "z_0x5750.seg/audio/voice/vxzzuo001.ogg";
                public const string vxzzuo002_ogg = "z_0x5750.seg/audio/voice/vxzzuo002.ogg";
                public const string vxzzuo003_ogg = "z_0x5750.seg/audio/voice/vxzzuo003.ogg";
                public const string vxzzuo004_ogg = "z_0x5750.seg/audio/voice/vxzzuo004.ogg";
                public const string vxzzuo005_ogg = "z_0x5750.seg/audio/voice/vxzzuo005.ogg";
                public const string vxzzuo006_ogg = "z_0x5750.seg/audio/voice/vxzzuo006.ogg";
                public const string vxzzuo007_ogg = "z_0x5750.seg/audio/voice/vxzzuo007.ogg";
                /// <summary>
                /// all[6] is vxzzuo007.ogg, and the order matches the constants above.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x5750.seg/audio/voice/vxzzuo001.ogg", "z_0x5750.seg/audio/voice/vxzzuo002.ogg",
                    "z_0x5750.seg/audio/voice/vxzzuo003.ogg", "z_0x5750.seg/audio/voice/vxzzuo004.ogg",
                    "z_0x5750.seg/audio/voice/vxzzuo005.ogg", "z_0x5750.seg/audio/voice/vxzzuo006.ogg",
                    "z_0x5750.seg/audio/voice/vxzzuo007.ogg"
                };
            }
        }

        public static class prefab
        {
            /// <summary>
            /// One prefab and no all array.
            /// </summary>
            public const string interaction_0x5750_prefab = "z_0x5750.seg/prefab/interaction_0x5750.prefab";
        }
        public static class texture
        {
            /// <summary>
            /// One texture and no all array.
            /// </summary>
            public const string bookpage_png = "z_0x5750.seg/texture/bookpage.png";
        }
    }
}
