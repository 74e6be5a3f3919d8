/*
 * Collects the asset paths of the z_0x4e1c.seg segment as string constants, split into nested
 * classes for its prefab, texture, audio/sound, audio/voice and ui folders. The prefab class holds
 * the interaction prefab and a window prefab. Prefab, texture, sound and voice each carry an all
 * array, so a caller can walk a whole folder. Ui holds a single image path and has no array. Every
 * value is a full relative path that begins with the segment folder.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e1c {
    /// <summary>z_0x4e1c.seg segment</summary>
    public static class z_0x4e1c_seg {
        /// <summary>Path name dictionary</summary>
        public static class prefab {
            public const string interaction_0x4e1c_prefab = "z_0x4e1c.seg/prefab/interaction_0x4e1c.prefab";
            /// <summary>
            /// Renaming or removing a constant breaks the all array below at compile time. A newly
            /// added constant, however, is not listed there until it is added by hand.
            /// </summary>
            public const string ui_wnd_compass0x4e1c_prefab = "z_0x4e1c.seg/prefab/ui_wnd_compass0x4e1c.prefab";

            /// <summary>
            /// Two entries in declaration order: all[0] is the interaction prefab and all[1] is the
            /// window prefab.
            /// </summary>
            public static readonly string[] all = new string[] {
                interaction_0x4e1c_prefab,
                ui_wnd_compass0x4e1c_prefab,
            };
        }
        /// <summary>Path name dictionary</summary>
        public static class texture {
            public const string bookpage_png = "z_0x4e1c.seg/texture/bookpage.png";
            public const string nextpage_png = "z_0x4e1c.seg/texture/nextpage.png";

            /// <summary>
            /// all[0] is bookpage.png and all[1] is nextpage.png. Both paths belong to this segment
            /// only.
            /// </summary>
            public static readonly string[] all = new string[] {
                bookpage_png,
                nextpage_png,
            };
        }
        /// <summary>Path name dictionary</summary>
        public static class audio {
            /// <summary>Path name dictionary</summary>
            public static class sound {
                public const string sfxcgxzdong03601_ogg = "z_0x4e1c.seg/audio/sound/sfxcgxzdong03601.ogg";
                public const string sfxcgxzdong03602_ogg = "z_0x4e1c.seg/audio/sound/sfxcgxzdong03602.ogg";
                public const string sfxcgxzdong03603_ogg = "z_0x4e1c.seg/audio/sound/sfxcgxzdong03603.ogg";
                public const string sfxcgxzdong03604_ogg = "z_0x4e1c.seg/audio/sound/sfxcgxzdong03604.ogg";
                public const string sfxcgxzdong03605_ogg = "z_0x4e1c.seg/audio/sound/sfxcgxzdong03605.ogg";

                /// <summary>
                /// Five entries, and all[k] is the file whose suffix ends in k + 1. For example,
                /// all[4] is sfxcgxzdong03605.ogg.
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxcgxzdong03601_ogg,
                    sfxcgxzdong03602_ogg,
                    sfxcgxzdong03603_ogg,
                    sfxcgxzdong03604_ogg,
                    sfxcgxzdong03605_ogg,
                };
            }
            /// <summary>Path name dictionary</summary>
            public static class voice {
                public const string vxzdong001_ogg = "z_0x4e1c.seg/audio/voice/vxzdong001.ogg";
                public const string vxzdong002_ogg = "z_0x4e1c.seg/audio/voice/vxzdong002.ogg";
                public const string vxzdong003_ogg = "z_0x4e1c.seg/audio/voice/vxzdong003.ogg";
                public const string vxzdong004_ogg = "z_0x4e1c.seg/audio/voice/vxzdong004.ogg";

                /// <summary>
                /// Four voice paths, vxzdong001 through vxzdong004, at indexes 0 to 3.
                /// </summary>
                public static readonly string[] all = new string[] {
                    vxzdong001_ogg,
                    vxzdong002_ogg,
                    vxzdong003_ogg,
                    vxzdong004_ogg,
                };
            }
        }
        /// <summary>Path name dictionary</summary>
        public static class ui {
            /// <summary>
            /// Single entry with no all array, so code that enumerates only the segment's all
            /// arrays never reaches this path.
            /// </summary>
            public const string cursoricon_png = "z_0x4e1c.seg/ui/cursoricon.png";
        }
    }
}
