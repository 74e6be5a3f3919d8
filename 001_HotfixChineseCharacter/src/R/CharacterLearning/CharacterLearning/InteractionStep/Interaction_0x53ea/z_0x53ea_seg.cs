/*
 * Holds the relative asset paths for one interaction step as compile-time string constants under
 * "z_0x53ea.seg/", grouped by asset kind in nested static classes whose names match the folder
 * each path points into. The texture, sound and voice groups also expose an all array that repeats
 * the same paths in declaration order, so a caller can walk a whole group in one loop, for example
 * to load or release it. The prefab group holds a single named path and no array. Nothing here
 * loads or checks a file; the strings are only keys handed to other code.
 */
using System.Runtime.CompilerServices;

namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x53ea
{
    /// <summary>
    /// Static and stateless, so no setup call is needed before use. Each const is copied into
    /// calling code when that code is compiled, so changing a path here only takes effect in
    /// callers that are rebuilt against it.
    /// </summary>
    public static class z_0x53ea_seg
    {
        /// <summary>
        /// Mixes .jpg and .png files, and the extension is part of each key, so a lookup must keep
        /// it.
        /// </summary>
        public static class texture
        {
            /// <summary>
            /// The numbered images 0 to 2 form a series of three .jpg files.
            /// </summary>
            public const string _0_jpg = "z_0x53ea.seg/texture/0.jpg";
            public const string _1_jpg = "z_0x53ea.seg/texture/1.jpg";
            public const string _2_jpg = "z_0x53ea.seg/texture/2.jpg";
            public const string bookpage_png = "z_0x53ea.seg/texture/bookpage.png";
            /// <summary>
            /// The file name has non-ASCII characters, and the string is not normalised here, so a
            /// lookup must match those characters exactly.
            /// </summary>
            public const string _quan_tou_tie_tu_png = "z_0x53ea.seg/texture/全透贴图.png";
            /// <summary>
            /// Besides non-ASCII characters, this path has a space before the final "1.png", which
            /// any code that splits or trims paths must keep.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di40_ke_jiao_se__xiao_ya_zi__wu_zi_1_png = "z_0x53ea.seg/texture/新汉字-新字教学-第40课角色-小鸭子-污渍 1.png";
            /// <summary>
            /// Lists the six texture paths in the same order as the constants above, so all[0] is
            /// _0_jpg and all[5] is the path with the space. The literals are typed again instead
            /// of referring to the constants, so an edit on one side does not reach the other.
            /// </summary>
            public static readonly string[] all =
            {
                "z_0x53ea.seg/texture/0.jpg", "z_0x53ea.seg/texture/1.jpg", "z_0x53ea.seg/texture/2.jpg",
                "z_0x53ea.seg/texture/bookpage.png", "z_0x53ea.seg/texture/全透贴图.png",
                "z_0x53ea.seg/texture/新汉字-新字教学-第40课角色-小鸭子-污渍 1.png"
            };
        }
        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Thirteen sound paths numbered 15201 to 15213 with no gaps; only the number
                /// changes from one to the next.
                /// </summary>
                public const string sfxcgxzzhi15201_ogg = "z_0x53ea.seg/audio/sound/sfxcgxzzhi15201.ogg";
                public const string sfxcgxzzhi15202_ogg = "z_0x53ea.seg/audio/sound/sfxcgxzzhi15202.ogg";
                public const string sfxcgxzzhi15203_ogg = "z_0x53ea.seg/audio/sound/sfxcgxzzhi15203.ogg";
                public const string sfxcgxzzhi15204_ogg = "z_0x53ea.seg/audio/sound/sfxcgxzzhi15204.ogg";
                public const string sfxcgxzzhi15205_ogg = "z_0x53ea.seg/audio/sound/sfxcgxzzhi15205.ogg";
                public const string sfxcgxzzhi15206_ogg = "z_0x53ea.seg/audio/sound/sfxcgxzzhi15206.ogg";
                public const string sfxcgxzzhi15207_ogg = "z_0x53ea.seg/audio/sound/sfxcgxzzhi15207.ogg";
                public const string sfxcgxzzhi15208_ogg = "z_0x53ea.seg/audio/sound/sfxcgxzzhi15208.ogg";
                public const string sfxcgxzzhi15209_ogg = "z_0x53ea.seg/audio/sound/sfxcgxzzhi15209.ogg";
                public const string sfxcgxzzhi15210_ogg = "z_0x53ea.seg/audio/sound/sfxcgxzzhi15210.ogg";
                public const string sfxcgxzzhi15211_ogg = "z_0x53ea.seg/audio/sound/sfxcgxzzhi15211.ogg";
                public const string sfxcgxzzhi15212_ogg = "z_0x53ea.seg/audio/sound/sfxcgxzzhi15212.ogg";
                public const string sfxcgxzzhi15213_ogg = "z_0x53ea.seg/audio/sound/sfxcgxzzhi15213.ogg";
                /// <summary>
                /// The thirteen paths in numeric order, so index i holds the file whose last two
                /// digits are i + 1, e.g. all[12] ends in 15213.ogg. readonly fixes only the array
                /// reference: an element overwritten by one caller is seen by every other caller.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x53ea.seg/audio/sound/sfxcgxzzhi15201.ogg", "z_0x53ea.seg/audio/sound/sfxcgxzzhi15202.ogg",
                    "z_0x53ea.seg/audio/sound/sfxcgxzzhi15203.ogg", "z_0x53ea.seg/audio/sound/sfxcgxzzhi15204.ogg",
                    "z_0x53ea.seg/audio/sound/sfxcgxzzhi15205.ogg", "z_0x53ea.seg/audio/sound/sfxcgxzzhi15206.ogg",
                    "z_0x53ea.seg/audio/sound/sfxcgxzzhi15207.ogg", "z_0x53ea.seg/audio/sound/sfxcgxzzhi15208.ogg",
                    "z_0x53ea.seg/audio/sound/sfxcgxzzhi15209.ogg", "z_0x53ea.seg/audio/sound/sfxcgxzzhi15210.ogg",
                    "z_0x53ea.seg/audio/sound/sfxcgxzzhi15211.ogg", "z_0x53ea.seg/audio/sound/sfxcgxzzhi15212.ogg",
                    "z_0x53ea.seg/audio/sound/sfxcgxzzhi15213.ogg"
                };
            }

            public static class voice
            {
                /// <summary>
                /// Ten voice paths numbered 001 to 010.
                /// </summary>
                public const string vxzzhi001_ogg = "z_0x53ea.seg/audio/voice/vxzzhi001.ogg";
                public const string vxzzhi002_ogg = "z_0x53ea.seg/audio/voice/vxzzhi002.ogg";
                public const string vxzzhi003_ogg = "z_0x53ea.seg/audio/voice/vxzzhi003.ogg";
                public const string vxzzhi004_ogg = "z_0x53ea.seg/audio/voice/vxzzhi004.ogg";
                public const string vxzzhi005_ogg = "z_0x53ea.seg/audio/voice/vxzzhi005.ogg";
                public const string vxzzhi006_ogg = "z_0x53ea.seg/audio/voice/vxzzhi006.ogg";
                public const string vxzzhi007_ogg = "z_0x53ea.seg/audio/voice/vxzzhi007.ogg";
                public const string vxzzhi008_ogg = "z_0x53ea.seg/audio/voice/vxzzhi008.ogg";
                public const string vxzzhi009_ogg = "z_0x53ea.seg/audio/voice/vxzzhi009.ogg";
                public const string vxzzhi010_ogg = "z_0x53ea.seg/audio/voice/vxzzhi010.ogg";
                /// <summary>
                /// In numeric order, so all[0] is vxzzhi001.ogg and all[9] is vxzzhi010.ogg.
                /// </summary>
                public static readonly string[] all =
                {
                    "z_0x53ea.seg/audio/voice/vxzzhi001.ogg", "z_0x53ea.seg/audio/voice/vxzzhi002.ogg",
                    "z_0x53ea.seg/audio/voice/vxzzhi003.ogg", "z_0x53ea.seg/audio/voice/vxzzhi004.ogg",
                    "z_0x53ea.seg/audio/voice/vxzzhi005.ogg", "z_0x53ea.seg/audio/voice/vxzzhi006.ogg",
                    "z_0x53ea.seg/audio/voice/vxzzhi007.ogg", "z_0x53ea.seg/audio/voice/vxzzhi008.ogg",
                    "z_0x53ea.seg/audio/voice/vxzzhi009.ogg", "z_0x53ea.seg/audio/voice/vxzzhi010.ogg"
                };
            }
        }
        /// <summary>
        /// Holds one path and has no all array, so code that walks each group's all array never
        /// reaches this prefab.
        /// </summary>
        public static class prefab
        {
            public const string interaction_0x53ea_prefab = "z_0x53ea.seg/prefab/interaction_0x53ea.prefab";
        }
    }
}
