/*
 * Provides the asset paths of the z_0x4e32.seg segment as constants, grouped into nested classes
 * for the materials, audio/sound, audio/voice, prefab and texture folders. The materials class
 * names six material files with non-ASCII file names. Their constant names use an ASCII spelling
 * with underscores, while the path strings carry the real file names. Materials, sound and voice
 * have all arrays in declaration order. Prefab and texture have one constant each and no array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e32 {
    /// <summary>z_0x4e32.seg segment</summary>
    public static class z_0x4e32_seg {
        /// <summary>Path name dictionary</summary>
        public static class materials {
            /// <summary>
            /// The identifier and the file name are spelled differently, so match assets on the
            /// string value. The key is this exact Unicode string, so a comparison that normalizes
            /// or strips those characters will not match it. All six paths share the same text up
            /// to the final hyphen and differ only in the last part.
            /// </summary>
            public const string _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__tu_dou_kuai_mat = "z_0x4e32.seg/materials/新汉字-新字教学-第31课道具-土豆块.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__rou_kuai_mat = "z_0x4e32.seg/materials/新汉字-新字教学-第31课道具-肉块.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__hua_cai_mat = "z_0x4e32.seg/materials/新汉字-新字教学-第31课道具-花菜.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__dou_fu_mat = "z_0x4e32.seg/materials/新汉字-新字教学-第31课道具-豆腐.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__xiang_chang_mat = "z_0x4e32.seg/materials/新汉字-新字教学-第31课道具-香肠.mat";
            public const string _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__yu_mat = "z_0x4e32.seg/materials/新汉字-新字教学-第31课道具-鱼.mat";

            /// <summary>
            /// Six entries in the order the constants are declared, not sorted by path. Index 0 is
            /// the first material constant above and index 5 is the last.
            /// </summary>
            public static readonly string[] all = new string[] {
                _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__tu_dou_kuai_mat,
                _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__rou_kuai_mat,
                _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__hua_cai_mat,
                _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__dou_fu_mat,
                _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__xiang_chang_mat,
                _xin_han_zi__xin_zi_jiao_xue__di31_ke_dao_ju__yu_mat,
            };
        }
        /// <summary>Path name dictionary</summary>
        public static class audio {
            /// <summary>Path name dictionary</summary>
            public static class sound {
                /// <summary>
                /// The five sound constants run contiguously from suffix 11401 to 11405.
                /// </summary>
                public const string sfxcgxzchuan11401_ogg = "z_0x4e32.seg/audio/sound/sfxcgxzchuan11401.ogg";
                public const string sfxcgxzchuan11402_ogg = "z_0x4e32.seg/audio/sound/sfxcgxzchuan11402.ogg";
                public const string sfxcgxzchuan11403_ogg = "z_0x4e32.seg/audio/sound/sfxcgxzchuan11403.ogg";
                public const string sfxcgxzchuan11404_ogg = "z_0x4e32.seg/audio/sound/sfxcgxzchuan11404.ogg";
                public const string sfxcgxzchuan11405_ogg = "z_0x4e32.seg/audio/sound/sfxcgxzchuan11405.ogg";

                /// <summary>
                /// Five sound paths, with suffix 11401 at index 0 up to 11405 at index 4.
                /// </summary>
                public static readonly string[] all = new string[] {
                    sfxcgxzchuan11401_ogg,
                    sfxcgxzchuan11402_ogg,
                    sfxcgxzchuan11403_ogg,
                    sfxcgxzchuan11404_ogg,
                    sfxcgxzchuan11405_ogg,
                };
            }
            /// <summary>Path name dictionary</summary>
            public static class voice {
                /// <summary>
                /// Nine numbered voice files make this the largest class of the segment.
                /// </summary>
                public const string vxzchuan001_ogg = "z_0x4e32.seg/audio/voice/vxzchuan001.ogg";
                public const string vxzchuan002_ogg = "z_0x4e32.seg/audio/voice/vxzchuan002.ogg";
                public const string vxzchuan003_ogg = "z_0x4e32.seg/audio/voice/vxzchuan003.ogg";
                public const string vxzchuan004_ogg = "z_0x4e32.seg/audio/voice/vxzchuan004.ogg";
                public const string vxzchuan005_ogg = "z_0x4e32.seg/audio/voice/vxzchuan005.ogg";
                public const string vxzchuan006_ogg = "z_0x4e32.seg/audio/voice/vxzchuan006.ogg";
                public const string vxzchuan007_ogg = "z_0x4e32.seg/audio/voice/vxzchuan007.ogg";
                public const string vxzchuan008_ogg = "z_0x4e32.seg/audio/voice/vxzchuan008.ogg";
                public const string vxzchuan009_ogg = "z_0x4e32.seg/audio/voice/vxzchuan009.ogg";

                /// <summary>
                /// all[n] is voice file number n + 1: all[0] is vxzchuan001.ogg and all[8] is
                /// vxzchuan009.ogg, so all.Length is 9.
                /// </summary>
                public static readonly string[] all = new string[] {
                    vxzchuan001_ogg,
                    vxzchuan002_ogg,
                    vxzchuan003_ogg,
                    vxzchuan004_ogg,
                    vxzchuan005_ogg,
                    vxzchuan006_ogg,
                    vxzchuan007_ogg,
                    vxzchuan008_ogg,
                    vxzchuan009_ogg,
                };
            }
        }
        /// <summary>Path name dictionary</summary>
        public static class prefab {
            /// <summary>
            /// The only prefab of the segment; with no all array, it is reached by this name alone.
            /// </summary>
            public const string interaction_0x4e32_prefab = "z_0x4e32.seg/prefab/interaction_0x4e32.prefab";
        }
        /// <summary>Path name dictionary</summary>
        public static class texture {
            /// <summary>
            /// Texture path for this segment only, not listed in any all array.
            /// </summary>
            public const string bookpage_png = "z_0x4e32.seg/texture/bookpage.png";
        }
    }
}
