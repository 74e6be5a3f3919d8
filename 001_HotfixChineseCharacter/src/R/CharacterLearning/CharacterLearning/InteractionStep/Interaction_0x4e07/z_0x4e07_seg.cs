/*
 * Holds the relative asset paths of the z_0x4e07.seg segment as string constants, grouped into
 * nested static classes that mirror its folders: navmesh, audio/sound, audio/voice, prefab and
 * texture. Each value is the segment folder, then the subfolder chain, then the file name, and
 * each constant name is that file name with the dot turned into an underscore. Classes with more
 * than one constant also expose an all array listing them in declaration order, so a caller can
 * walk a whole folder. Single-entry classes have no such array. No code runs here beyond the
 * static array initializers.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e07 {
    /// <summary>z_0x4e07.seg segment</summary>
    public static class z_0x4e07_seg {
        /// <summary>Path name dictionary</summary>
        public static class navmesh {
            /// <summary>
            /// The identifier spells the non-ASCII part of the file name differently, so match
            /// assets on the string value rather than on the constant name.
            /// </summary>
            public const string navmesh__wannpc_asset = "z_0x4e07.seg/navmesh/navmesh-万npc.asset";
            public const string navmesh__wanplayer_asset = "z_0x4e07.seg/navmesh/navmesh-万player.asset";

            /// <summary>
            /// Built only from the two constants above, so it never holds null whatever the static
            /// initialization order. readonly fixes just the reference, and the elements are shared
            /// by every caller. A new constant added to this class is not picked up here unless it
            /// is listed by hand.
            /// </summary>
            public static readonly string[] all = new string[] {
                navmesh__wannpc_asset,
                navmesh__wanplayer_asset,
            };
        }
        /// <summary>Path name dictionary</summary>
        public static class audio {
            /// <summary>Path name dictionary</summary>
            public static class sound {
                /// <summary>
                /// Const values are copied into each referencing assembly at compile time, so
                /// renaming the file means changing this value and rebuilding those callers.
                /// </summary>
                public const string sfxcgxzwan03501_ogg = "z_0x4e07.seg/audio/sound/sfxcgxzwan03501.ogg";
                public const string sfxcgxzwan03502_ogg = "z_0x4e07.seg/audio/sound/sfxcgxzwan03502.ogg";
                public const string sfxcgxzwan03503_ogg = "z_0x4e07.seg/audio/sound/sfxcgxzwan03503.ogg";
                public const string sfxcgxzwan03504_ogg = "z_0x4e07.seg/audio/sound/sfxcgxzwan03504.ogg";
                public const string sfxcgxzwan03505_ogg = "z_0x4e07.seg/audio/sound/sfxcgxzwan03505.ogg";

                /// <summary>
                /// The index follows the numeric suffix minus one: all[0] is sfxcgxzwan03501.ogg
                /// and all[4] is sfxcgxzwan03505.ogg, so all.Length is 5.
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxcgxzwan03501_ogg,
                    sfxcgxzwan03502_ogg,
                    sfxcgxzwan03503_ogg,
                    sfxcgxzwan03504_ogg,
                    sfxcgxzwan03505_ogg,
                };
            }
            /// <summary>Path name dictionary</summary>
            public static class voice {
                public const string vxzwan001_ogg = "z_0x4e07.seg/audio/voice/vxzwan001.ogg";
                public const string vxzwan002_ogg = "z_0x4e07.seg/audio/voice/vxzwan002.ogg";
                public const string vxzwan003_ogg = "z_0x4e07.seg/audio/voice/vxzwan003.ogg";

                /// <summary>
                /// Three voice paths, with vxzwan001 at index 0 through vxzwan003 at index 2.
                /// </summary>
                public static readonly string[] all = new string[] {
                    vxzwan001_ogg,
                    vxzwan002_ogg,
                    vxzwan003_ogg,
                };
            }
        }
        /// <summary>Path name dictionary</summary>
        public static class prefab {
            public const string interaction_0x4e07_prefab = "z_0x4e07.seg/prefab/interaction_0x4e07.prefab";
        }
        /// <summary>Path name dictionary</summary>
        public static class texture {
            public const string bookpage_png = "z_0x4e07.seg/texture/bookpage.png";
        }
    }
}
