/*
 * Maps the asset names of one interaction step to relative paths under "z_0x53f3.seg/", split into
 * prefab, audio, materials and texture groups of string constants. The prefab, sound and voice
 * groups each carry an all array with the same literals in declaration order for bulk use. The
 * materials and texture groups hold a single path each and no array.
 */
using System.Runtime.CompilerServices;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x53f3
{
    public static class z_0x53f3_seg
    {
        public static class prefab
        {
            public const string interaction_0x53f3_prefab = "z_0x53f3.seg/prefab/interaction_0x53f3.prefab";
            /// <summary>
            /// A second prefab beside the interaction prefab. Both are reachable by name or through
            /// all.
            /// </summary>
            public const string ui_wnd_0x53f3progress_prefab = "z_0x53f3.seg/prefab/ui_wnd_0x53f3progress.prefab";
            /// <summary>
            /// The trailing comma after the second literal is legal C# and adds no element, so the
            /// array has exactly two entries.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x53f3.seg/prefab/interaction_0x53f3.prefab", "z_0x53f3.seg/prefab/ui_wnd_0x53f3progress.prefab",
            };
        }

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Seven sound paths numbered 06801 to 06807 in sequence.
                /// </summary>
                public const string sfxcgxzyou06801_ogg = "z_0x53f3.seg/audio/sound/sfxcgxzyou06801.ogg";
                public const string sfxcgxzyou06802_ogg = "z_0x53f3.seg/audio/sound/sfxcgxzyou06802.ogg";
                public const string sfxcgxzyou06803_ogg = "z_0x53f3.seg/audio/sound/sfxcgxzyou06803.ogg";
                public const string sfxcgxzyou06804_ogg = "z_0x53f3.seg/audio/sound/sfxcgxzyou06804.ogg";
                public const string sfxcgxzyou06805_ogg = "z_0x53f3.seg/audio/sound/sfxcgxzyou06805.ogg";
                public const string sfxcgxzyou06806_ogg = "z_0x53f3.seg/audio/sound/sfxcgxzyou06806.ogg";
                public const string sfxcgxzyou06807_ogg = "z_0x53f3.seg/audio/sound/sfxcgxzyou06807.ogg";
                /// <summary>
                /// Index i holds the file ending in 068 followed by i + 1 as two digits, so all[6]
                /// is sfxcgxzyou06807.ogg.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x53f3.seg/audio/sound/sfxcgxzyou06801.ogg", "z_0x53f3.seg/audio/sound/sfxcgxzyou06802.ogg",
                    "z_0x53f3.seg/audio/sound/sfxcgxzyou06803.ogg", "z_0x53f3.seg/audio/sound/sfxcgxzyou06804.ogg",
                    "z_0x53f3.seg/audio/sound/sfxcgxzyou06805.ogg", "z_0x53f3.seg/audio/sound/sfxcgxzyou06806.ogg",
                    "z_0x53f3.seg/audio/sound/sfxcgxzyou06807.ogg"
                };
            }

            public static class voice
            {
                public const string vxzyou001_ogg = "z_0x53f3.seg/audio/voice/vxzyou001.ogg";
                public const string vxzyou002_ogg = "z_0x53f3.seg/audio/voice/vxzyou002.ogg";
                public const string vxzyou003_ogg = "z_0x53f3.seg/audio/voice/vxzyou003.ogg";
                /// <summary>
                /// Three entries on one line, in the same order as the constants.
                /// </summary>
                public static readonly string[] all = { "z_0x53f3.seg/audio/voice/vxzyou001.ogg", "z_0x53f3.seg/audio/voice/vxzyou002.ogg", "z_0x53f3.seg/audio/voice/vxzyou003.ogg" };
            }
        }

        /// <summary>
        /// The folder in the path is "materials", plural, to match this class name; other steps in
        /// the document use a singular "material" class.
        /// </summary>
        public static class materials
        {
            /// <summary>
            /// The file name has non-ASCII characters and must be matched exactly.
            /// </summary>
            public const string _xin_zi_jiao_xue_hu_dong_tong_yong_ying_zi_mat = "z_0x53f3.seg/materials/新字教学互动通用影子.mat";
        }

        public static class texture
        {
            public const string bookpage_png = "z_0x53f3.seg/texture/bookpage.png";
        }
    }
}
