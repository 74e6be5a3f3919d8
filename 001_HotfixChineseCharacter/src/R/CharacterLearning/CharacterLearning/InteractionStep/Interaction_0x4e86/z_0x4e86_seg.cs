/*
 * Lists the asset paths of the z_0x4e86.seg segment as constants in nested classes for prefab,
 * texture, audio/sound and audio/voice. Each class here that holds constants also has an all array
 * with them in declaration order, so every asset of this segment can be reached by enumeration.
 * The sound class carries sixteen numbered files, the most of any class shown.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e86 {
    /// <summary>z_0x4e86.seg segment</summary>
    public static class z_0x4e86_seg {
        /// <summary>Path name dictionary</summary>
        public static class prefab {
            public const string interaction_0x4e86_prefab = "z_0x4e86.seg/prefab/interaction_0x4e86.prefab";
            /// <summary>
            /// This window prefab is listed alongside the interaction prefab in all.
            /// </summary>
            public const string ui_wnd_wantbubble0x4e86_prefab = "z_0x4e86.seg/prefab/ui_wnd_wantbubble0x4e86.prefab";

            public static readonly string[] all = new string[] {
                interaction_0x4e86_prefab,
                ui_wnd_wantbubble0x4e86_prefab,
            };
        }
        /// <summary>Path name dictionary</summary>
        public static class texture {
            public const string bookpage_png = "z_0x4e86.seg/texture/bookpage.png";
            /// <summary>
            /// The file name is non-ASCII and the identifier is an underscore-led ASCII spelling,
            /// so match on the path string.
            /// </summary>
            public const string _han_zi_le_png = "z_0x4e86.seg/texture/汉字了.png";

            /// <summary>
            /// Two entries: all[0] is bookpage.png and all[1] is the non-ASCII texture.
            /// </summary>
            public static readonly string[] all = new string[] {
                bookpage_png,
                _han_zi_le_png,
            };
        }
        /// <summary>Path name dictionary</summary>
        public static class audio {
            /// <summary>Path name dictionary</summary>
            public static class sound {
                /// <summary>
                /// The sound constants run from 13101 upward in declaration order.
                /// </summary>
                public const string sfxcgxzle13101_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13101.ogg";
                public const string sfxcgxzle13102_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13102.ogg";
                public const string sfxcgxzle13103_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13103.ogg";
                public const string sfxcgxzle13104_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13104.ogg";
                public const string sfxcgxzle13105_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13105.ogg";
                public const string sfxcgxzle13106_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13106.ogg";
                public const string sfxcgxzle13107_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13107.ogg";
                public const string sfxcgxzle13108_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13108.ogg";
                public const string sfxcgxzle13109_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13109.ogg";
                public const string sfxcgxzle13110_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13110.ogg";
                public const string sfxcgxzle13111_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13111.ogg";
                public const string sfxcgxzle13112_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13112.ogg";
                public const string sfxcgxzle13113_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13113.ogg";
                public const string sfxcgxzle13114_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13114.ogg";
                public const string sfxcgxzle13115_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13115.ogg";
                /// <summary>
                /// Last of a contiguous run from 13101 to 13116, with no gaps.
                /// </summary>
                public const string sfxcgxzle13116_ogg = "z_0x4e86.seg/audio/sound/sfxcgxzle13116.ogg";

                /// <summary>
                /// Sixteen entries with no gaps, so all[n] is the file whose two-digit suffix after
                /// 131 is n + 1. For example, all[0] is 13101, all[9] is 13110 and all[15] is
                /// 13116.
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxcgxzle13101_ogg,
                    sfxcgxzle13102_ogg,
                    sfxcgxzle13103_ogg,
                    sfxcgxzle13104_ogg,
                    sfxcgxzle13105_ogg,
                    sfxcgxzle13106_ogg,
                    sfxcgxzle13107_ogg,
                    sfxcgxzle13108_ogg,
                    sfxcgxzle13109_ogg,
                    sfxcgxzle13110_ogg,
                    sfxcgxzle13111_ogg,
                    sfxcgxzle13112_ogg,
                    sfxcgxzle13113_ogg,
                    sfxcgxzle13114_ogg,
                    sfxcgxzle13115_ogg,
                    sfxcgxzle13116_ogg,
                };
            }
            /// <summary>Path name dictionary</summary>
            public static class voice {
                public const string vxzle001_ogg = "z_0x4e86.seg/audio/voice/vxzle001.ogg";
                public const string vxzle002_ogg = "z_0x4e86.seg/audio/voice/vxzle002.ogg";
                public const string vxzle003_ogg = "z_0x4e86.seg/audio/voice/vxzle003.ogg";
                public const string vxzle004_ogg = "z_0x4e86.seg/audio/voice/vxzle004.ogg";

                /// <summary>
                /// Four voice paths, vxzle001 to vxzle004, at indexes 0 to 3.
                /// </summary>
                public static readonly string[] all = new string[] {
                    vxzle001_ogg,
                    vxzle002_ogg,
                    vxzle003_ogg,
                    vxzle004_ogg,
                };
            }
        }
    }
}
