/*
 * Declares the asset paths of the z_0x4e2a.seg segment as constants in nested classes for texture,
 * audio, audio/sound, audio/voice, animator and prefab. Unlike the audio classes of the other
 * segments shown, audio here also holds one path of its own beside its sound and voice subclasses.
 * Texture, sound and voice expose all arrays in declaration order. Animator and prefab each hold
 * one constant and no array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e2a {
    /// <summary>z_0x4e2a.seg segment</summary>
    public static class z_0x4e2a_seg {
        /// <summary>Path name dictionary</summary>
        public static class texture {
            public const string bookpage_png = "z_0x4e2a.seg/texture/bookpage.png";
            public const string darktex_png = "z_0x4e2a.seg/texture/darktex.png";

            /// <summary>
            /// Two entries: all[0] is bookpage.png and all[1] is darktex.png.
            /// </summary>
            public static readonly string[] all = new string[] {
                bookpage_png,
                darktex_png,
            };
        }
        /// <summary>Path name dictionary</summary>
        public static class audio {
            /// <summary>
            /// This path is declared directly in audio rather than in sound or voice, and audio has
            /// no all array. As a result it appears in none of the segment's all arrays and must be
            /// referenced by name.
            /// </summary>
            public const string bgmxz013_ogg = "z_0x4e2a.seg/audio/bgmxz013.ogg";

            /// <summary>Path name dictionary</summary>
            public static class sound {
                public const string sfxcgxzge03201_ogg = "z_0x4e2a.seg/audio/sound/sfxcgxzge03201.ogg";
                public const string sfxcgxzge03202_ogg = "z_0x4e2a.seg/audio/sound/sfxcgxzge03202.ogg";
                public const string sfxcgxzge03203_ogg = "z_0x4e2a.seg/audio/sound/sfxcgxzge03203.ogg";

                /// <summary>
                /// Three sound paths, with suffixes 03201 to 03203 at indexes 0 to 2.
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxcgxzge03201_ogg,
                    sfxcgxzge03202_ogg,
                    sfxcgxzge03203_ogg,
                };
            }
            /// <summary>Path name dictionary</summary>
            public static class voice {
                public const string vxzge001_ogg = "z_0x4e2a.seg/audio/voice/vxzge001.ogg";
                public const string vxzge002_ogg = "z_0x4e2a.seg/audio/voice/vxzge002.ogg";

                /// <summary>
                /// Two voice paths, so all.Length is 2.
                /// </summary>
                public static readonly string[] all = new string[] {
                    vxzge001_ogg,
                    vxzge002_ogg,
                };
            }
        }
        /// <summary>Path name dictionary</summary>
        public static class animator {
            /// <summary>
            /// Path of an animator controller in the segment's animator folder. As a const, it is
            /// compiled into each caller.
            /// </summary>
            public const string ge_rabbit_controller = "z_0x4e2a.seg/animator/ge_rabbit.controller";
        }
        /// <summary>Path name dictionary</summary>
        public static class prefab {
            public const string interaction_0x4e2a_prefab = "z_0x4e2a.seg/prefab/interaction_0x4e2a.prefab";
        }
    }
}
