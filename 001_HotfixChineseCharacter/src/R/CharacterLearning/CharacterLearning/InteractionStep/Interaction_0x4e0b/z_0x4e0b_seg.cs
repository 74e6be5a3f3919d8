/*
 * Lists the asset paths of the z_0x4e0b.seg segment as constants in nested classes that match its
 * texture, audio/sound, audio/voice and prefab folders, and each path starts with the segment
 * folder name. The texture, sound and voice classes add an all array holding their constants in
 * declaration order. Prefab has a single constant and no array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e0b {
    /// <summary>z_0x4e0b.seg segment</summary>
    public static class z_0x4e0b_seg {
        /// <summary>Path name dictionary</summary>
        public static class texture {
            /// <summary>
            /// C# identifiers cannot begin with a digit, so a file name such as 2eff_lizi29.png
            /// gets a leading underscore in its constant name. The path value keeps the real name.
            /// </summary>
            public const string _2eff_lizi29_png = "z_0x4e0b.seg/texture/2eff_lizi29.png";
            public const string _2eff_lizi37_01_png = "z_0x4e0b.seg/texture/2eff_lizi37_01.png";
            /// <summary>
            /// This path differs from the bookpage.png constants of the other segments only in its
            /// segment prefix, so it is not interchangeable with them.
            /// </summary>
            public const string bookpage_png = "z_0x4e0b.seg/texture/bookpage.png";

            /// <summary>
            /// Three entries in declaration order: the two digit-led names sit at indexes 0 and 1,
            /// and bookpage_png is at index 2.
            /// </summary>
            public static readonly string[] all = new string[] {
                _2eff_lizi29_png,
                _2eff_lizi37_01_png,
                bookpage_png,
            };
        }
        /// <summary>Path name dictionary</summary>
        public static class audio {
            /// <summary>Path name dictionary</summary>
            public static class sound {
                public const string sfxcgxzxia08301_ogg = "z_0x4e0b.seg/audio/sound/sfxcgxzxia08301.ogg";
                public const string sfxcgxzxia08302_ogg = "z_0x4e0b.seg/audio/sound/sfxcgxzxia08302.ogg";
                public const string sfxcgxzxia08303_ogg = "z_0x4e0b.seg/audio/sound/sfxcgxzxia08303.ogg";

                /// <summary>
                /// Three sound paths, with suffixes 08301 to 08303 at indexes 0 to 2.
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxcgxzxia08301_ogg,
                    sfxcgxzxia08302_ogg,
                    sfxcgxzxia08303_ogg,
                };
            }
            /// <summary>Path name dictionary</summary>
            public static class voice {
                public const string vxzxia001_ogg = "z_0x4e0b.seg/audio/voice/vxzxia001.ogg";
                public const string vxzxia002_ogg = "z_0x4e0b.seg/audio/voice/vxzxia002.ogg";
                public const string vxzxia003_ogg = "z_0x4e0b.seg/audio/voice/vxzxia003.ogg";

                /// <summary>
                /// all[n] holds voice file number n + 1, so all[2] is vxzxia003.ogg.
                /// </summary>
                public static readonly string[] all = new string[] {
                    vxzxia001_ogg,
                    vxzxia002_ogg,
                    vxzxia003_ogg,
                };
            }
        }
        /// <summary>Path name dictionary</summary>
        public static class prefab {
            /// <summary>
            /// The only prefab of the segment; with no all array, callers reach it by this name
            /// alone.
            /// </summary>
            public const string interaction_0x4e0b_prefab = "z_0x4e0b.seg/prefab/interaction_0x4e0b.prefab";
        }
    }
}
