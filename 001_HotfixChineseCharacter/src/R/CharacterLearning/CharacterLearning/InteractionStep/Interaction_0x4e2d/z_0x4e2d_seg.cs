/*
 * Maps the prefab, audio/sound, audio/voice and texture folders of the z_0x4e2d.seg segment to
 * nested classes of path constants. The prefab class is the largest, with nine paths: three
 * numbered biscuit items, three numbered cake items, the interaction prefab, an option item and a
 * window prefab. Prefab, sound and voice each expose an all array in declaration order. Texture
 * holds one path and no array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e2d {
    /// <summary>z_0x4e2d.seg segment</summary>
    public static class z_0x4e2d_seg {
        /// <summary>Path name dictionary</summary>
        public static class prefab {
            /// <summary>
            /// Item prefabs come in numbered sets of three, and the number is part of the file
            /// name. No lookup by number exists here, so a caller choosing item n must pick the
            /// matching constant itself.
            /// </summary>
            public const string biscuititem01_prefab = "z_0x4e2d.seg/prefab/biscuititem01.prefab";
            public const string biscuititem02_prefab = "z_0x4e2d.seg/prefab/biscuititem02.prefab";
            public const string biscuititem03_prefab = "z_0x4e2d.seg/prefab/biscuititem03.prefab";
            public const string cakeitem01_prefab = "z_0x4e2d.seg/prefab/cakeitem01.prefab";
            public const string cakeitem02_prefab = "z_0x4e2d.seg/prefab/cakeitem02.prefab";
            public const string cakeitem03_prefab = "z_0x4e2d.seg/prefab/cakeitem03.prefab";
            public const string interaction_0x4e2d_prefab = "z_0x4e2d.seg/prefab/interaction_0x4e2d.prefab";
            public const string optionitem_zhong_prefab = "z_0x4e2d.seg/prefab/optionitem_zhong.prefab";
            public const string ui_wnd_0x4e2d_prefab = "z_0x4e2d.seg/prefab/ui_wnd_0x4e2d.prefab";

            /// <summary>
            /// Nine entries in declaration order: the biscuit items at 0 to 2, the cake items at 3
            /// to 5, then the interaction prefab at 6, the option item at 7 and the window at 8.
            /// </summary>
            public static readonly string[] all = new string[] {
                biscuititem01_prefab,
                biscuititem02_prefab,
                biscuititem03_prefab,
                cakeitem01_prefab,
                cakeitem02_prefab,
                cakeitem03_prefab,
                interaction_0x4e2d_prefab,
                optionitem_zhong_prefab,
                ui_wnd_0x4e2d_prefab,
            };
        }
        /// <summary>Path name dictionary</summary>
        public static class audio {
            /// <summary>Path name dictionary</summary>
            public static class sound {
                public const string sfxcgxzzhong08201_ogg = "z_0x4e2d.seg/audio/sound/sfxcgxzzhong08201.ogg";
                public const string sfxcgxzzhong08202_ogg = "z_0x4e2d.seg/audio/sound/sfxcgxzzhong08202.ogg";
                public const string sfxcgxzzhong08203_ogg = "z_0x4e2d.seg/audio/sound/sfxcgxzzhong08203.ogg";

                /// <summary>
                /// Three sound paths, with suffixes 08201 to 08203 at indexes 0 to 2.
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxcgxzzhong08201_ogg,
                    sfxcgxzzhong08202_ogg,
                    sfxcgxzzhong08203_ogg,
                };
            }
            /// <summary>Path name dictionary</summary>
            public static class voice {
                public const string vxzzhong001_ogg = "z_0x4e2d.seg/audio/voice/vxzzhong001.ogg";
                public const string vxzzhong002_ogg = "z_0x4e2d.seg/audio/voice/vxzzhong002.ogg";
                public const string vxzzhong003_ogg = "z_0x4e2d.seg/audio/voice/vxzzhong003.ogg";

                /// <summary>
                /// all[n] is voice file number n + 1, so all[0] is vxzzhong001.ogg and all[2] is
                /// vxzzhong003.ogg.
                /// </summary>
                public static readonly string[] all = new string[] {
                    vxzzhong001_ogg,
                    vxzzhong002_ogg,
                    vxzzhong003_ogg,
                };
            }
        }
        /// <summary>Path name dictionary</summary>
        public static class texture {
            /// <summary>
            /// The sole texture path, listed in no all array.
            /// </summary>
            public const string bookpage_png = "z_0x4e2d.seg/texture/bookpage.png";
        }
    }
}
