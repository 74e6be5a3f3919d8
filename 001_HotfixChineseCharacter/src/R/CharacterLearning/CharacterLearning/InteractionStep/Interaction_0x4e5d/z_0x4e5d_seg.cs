/*
 * Holds the asset paths of the z_0x4e5d.seg segment as constants in nested classes for prefab,
 * audio/sound, audio/voice, animator and texture. Prefab, sound and voice expose all arrays in
 * declaration order. Animator and texture each hold one path and no array. The numbered sound file
 * names are not contiguous, so array positions and name numbers part ways partway through the
 * sound list.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e5d {
    /// <summary>z_0x4e5d.seg segment</summary>
    public static class z_0x4e5d_seg {
        /// <summary>Path name dictionary</summary>
        public static class prefab {
            public const string interaction_0x4e5d_prefab = "z_0x4e5d.seg/prefab/interaction_0x4e5d.prefab";
            /// <summary>
            /// This window prefab sits beside the interaction prefab, and both appear in all.
            /// </summary>
            public const string ui_wnd_ninegrid_prefab = "z_0x4e5d.seg/prefab/ui_wnd_ninegrid.prefab";

            public static readonly string[] all = new string[] {
                interaction_0x4e5d_prefab,
                ui_wnd_ninegrid_prefab,
            };
        }
        /// <summary>Path name dictionary</summary>
        public static class audio {
            /// <summary>Path name dictionary</summary>
            public static class sound {
                /// <summary>
                /// The sound constants run from 03001 upward in declaration order.
                /// </summary>
                public const string sfxcgxzjiu03001_ogg = "z_0x4e5d.seg/audio/sound/sfxcgxzjiu03001.ogg";
                public const string sfxcgxzjiu03002_ogg = "z_0x4e5d.seg/audio/sound/sfxcgxzjiu03002.ogg";
                public const string sfxcgxzjiu03003_ogg = "z_0x4e5d.seg/audio/sound/sfxcgxzjiu03003.ogg";
                public const string sfxcgxzjiu03004_ogg = "z_0x4e5d.seg/audio/sound/sfxcgxzjiu03004.ogg";
                public const string sfxcgxzjiu03005_ogg = "z_0x4e5d.seg/audio/sound/sfxcgxzjiu03005.ogg";
                public const string sfxcgxzjiu03006_ogg = "z_0x4e5d.seg/audio/sound/sfxcgxzjiu03006.ogg";
                public const string sfxcgxzjiu03007_ogg = "z_0x4e5d.seg/audio/sound/sfxcgxzjiu03007.ogg";
                public const string sfxcgxzjiu03008_ogg = "z_0x4e5d.seg/audio/sound/sfxcgxzjiu03008.ogg";
                /// <summary>
                /// The numbering jumps from 03009 to 03011, and there is no 03010 constant. After
                /// this entry, positions in all stop matching the suffix.
                /// </summary>
                public const string sfxcgxzjiu03009_ogg = "z_0x4e5d.seg/audio/sound/sfxcgxzjiu03009.ogg";
                public const string sfxcgxzjiu03011_ogg = "z_0x4e5d.seg/audio/sound/sfxcgxzjiu03011.ogg";
                public const string sfxcgxzjiu03012_ogg = "z_0x4e5d.seg/audio/sound/sfxcgxzjiu03012.ogg";

                /// <summary>
                /// Eleven entries. Indexes 0 to 8 hold suffixes 03001 to 03009, while index 9 holds
                /// 03011 and index 10 holds 03012. Code that derives an index from a suffix number
                /// must allow for that gap.
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxcgxzjiu03001_ogg,
                    sfxcgxzjiu03002_ogg,
                    sfxcgxzjiu03003_ogg,
                    sfxcgxzjiu03004_ogg,
                    sfxcgxzjiu03005_ogg,
                    sfxcgxzjiu03006_ogg,
                    sfxcgxzjiu03007_ogg,
                    sfxcgxzjiu03008_ogg,
                    sfxcgxzjiu03009_ogg,
                    sfxcgxzjiu03011_ogg,
                    sfxcgxzjiu03012_ogg,
                };
            }
            /// <summary>Path name dictionary</summary>
            public static class voice {
                public const string vxzjiu001_ogg = "z_0x4e5d.seg/audio/voice/vxzjiu001.ogg";
                public const string vxzjiu002_ogg = "z_0x4e5d.seg/audio/voice/vxzjiu002.ogg";
                public const string vxzjiu003_ogg = "z_0x4e5d.seg/audio/voice/vxzjiu003.ogg";

                /// <summary>
                /// Three voice paths, vxzjiu001 to vxzjiu003, at indexes 0 to 2.
                /// </summary>
                public static readonly string[] all = new string[] {
                    vxzjiu001_ogg,
                    vxzjiu002_ogg,
                    vxzjiu003_ogg,
                };
            }
        }
        /// <summary>Path name dictionary</summary>
        public static class animator {
            /// <summary>
            /// Animator controller with a non-ASCII file name. The identifier is an underscore-led
            /// ASCII spelling, so go by the string value.
            /// </summary>
            public const string _jiu__nu_hai_controller = "z_0x4e5d.seg/animator/九_女孩.controller";
        }
        /// <summary>Path name dictionary</summary>
        public static class texture {
            /// <summary>
            /// Texture path for this segment only, outside any all array.
            /// </summary>
            public const string bookpage_png = "z_0x4e5d.seg/texture/bookpage.png";
        }
    }
}
