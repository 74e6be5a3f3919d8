/*
 * Maps each asset under the settlement.seg folder to a const path string, grouped in nested static
 * classes that follow its subfolders: animator, audio with sound and voice, material, prefab, and
 * ui/allsettlement/背景. Each path is relative, uses forward slashes and starts with the segment
 * folder name. Each identifier is the file name with its extension turned into a suffix such as
 * _ogg or _prefab. A class with two or more entries also has an all array of its own constants in
 * declaration order, and no all array ever includes a nested class's entries. No member opens,
 * loads or checks a file, so a path that no longer matches the folder only fails where some code
 * uses it.
 */
namespace Hotfix.ChineseCharacter.R.Main {
    /// <summary>
    /// The class name is the folder name settlement.seg with its dot changed to an underscore, the
    /// same rule the other segment classes in this namespace follow.
    /// </summary>
    public static class settlement_seg {
        /// <summary>
        /// These paths are const, so C# copies their text into every assembly that reads them at
        /// compile time. Renaming a file therefore means rebuilding those readers too, not only
        /// this class.
        /// </summary>
        public static class animator {
            public const string dida_controller = "settlement.seg/animator/dida.controller";
            public const string duobao_controller = "settlement.seg/animator/duobao.controller";
            /// <summary>
            /// The array names each constant instead of repeating its text, so a changed constant
            /// updates it automatically. A newly added constant only appears here if it is also
            /// appended by hand. readonly fixes only the array reference, and its elements are
            /// shared by every reader.
            /// </summary>
            public static readonly string[] all = new string[] {
                settlement_seg.animator.dida_controller,
                settlement_seg.animator.duobao_controller,
            };
        }
        /// <summary>
        /// audio.all holds only the two clips declared directly in audio. The six sound clips and
        /// thirteen voice clips are in their own arrays, so getting every clip means combining all
        /// three arrays.
        /// </summary>
        public static class audio {
            public const string bgmcgty01038_ogg = "settlement.seg/audio/bgmcgty01038.ogg";
            public const string bgmcgty01041_ogg = "settlement.seg/audio/bgmcgty01041.ogg";
            public static readonly string[] all = new string[] {
                settlement_seg.audio.bgmcgty01038_ogg,
                settlement_seg.audio.bgmcgty01041_ogg,
            };
            /// <summary>
            /// Six effect clips. In all, index 0 is sfxcggg01139 and index 5 is sfxcgty01037.
            /// </summary>
            public static class sound {
                public const string sfxcggg01139_ogg = "settlement.seg/audio/sound/sfxcggg01139.ogg";
                public const string sfxcggg01140_ogg = "settlement.seg/audio/sound/sfxcggg01140.ogg";
                public const string sfxcggg01141_ogg = "settlement.seg/audio/sound/sfxcggg01141.ogg";
                public const string sfxcgty01035_ogg = "settlement.seg/audio/sound/sfxcgty01035.ogg";
                public const string sfxcgty01036_ogg = "settlement.seg/audio/sound/sfxcgty01036.ogg";
                public const string sfxcgty01037_ogg = "settlement.seg/audio/sound/sfxcgty01037.ogg";
                public static readonly string[] all = new string[] {
                    settlement_seg.audio.sound.sfxcggg01139_ogg,
                    settlement_seg.audio.sound.sfxcggg01140_ogg,
                    settlement_seg.audio.sound.sfxcggg01141_ogg,
                    settlement_seg.audio.sound.sfxcgty01035_ogg,
                    settlement_seg.audio.sound.sfxcgty01036_ogg,
                    settlement_seg.audio.sound.sfxcgty01037_ogg,
                };
            }
            /// <summary>
            /// The numbered names skip values: there is no 11003, no 00019 to 00022 and no 00024. A
            /// path therefore cannot be built from a running counter; select clips by constant or
            /// by index into all.
            /// </summary>
            public static class voice {
                public const string vcs11001_ogg = "settlement.seg/audio/voice/vcs11001.ogg";
                public const string vcs11002_ogg = "settlement.seg/audio/voice/vcs11002.ogg";
                public const string vcs11004_ogg = "settlement.seg/audio/voice/vcs11004.ogg";
                public const string vhzty00016_ogg = "settlement.seg/audio/voice/vhzty00016.ogg";
                public const string vhzty00017_ogg = "settlement.seg/audio/voice/vhzty00017.ogg";
                public const string vhzty00018_ogg = "settlement.seg/audio/voice/vhzty00018.ogg";
                public const string vhzty00023_ogg = "settlement.seg/audio/voice/vhzty00023.ogg";
                public const string vhzty00025_ogg = "settlement.seg/audio/voice/vhzty00025.ogg";
                public const string vhzty00026_ogg = "settlement.seg/audio/voice/vhzty00026.ogg";
                public const string vhzty00027_ogg = "settlement.seg/audio/voice/vhzty00027.ogg";
                public const string vhzty00028_ogg = "settlement.seg/audio/voice/vhzty00028.ogg";
                public const string vhzty00029_ogg = "settlement.seg/audio/voice/vhzty00029.ogg";
                public const string vhzty00030_ogg = "settlement.seg/audio/voice/vhzty00030.ogg";
                /// <summary>
                /// Thirteen entries in declaration order, from vcs11001 at index 0 to vhzty00030 at
                /// index 12.
                /// </summary>
                public static readonly string[] all = new string[] {
                    settlement_seg.audio.voice.vcs11001_ogg,
                    settlement_seg.audio.voice.vcs11002_ogg,
                    settlement_seg.audio.voice.vcs11004_ogg,
                    settlement_seg.audio.voice.vhzty00016_ogg,
                    settlement_seg.audio.voice.vhzty00017_ogg,
                    settlement_seg.audio.voice.vhzty00018_ogg,
                    settlement_seg.audio.voice.vhzty00023_ogg,
                    settlement_seg.audio.voice.vhzty00025_ogg,
                    settlement_seg.audio.voice.vhzty00026_ogg,
                    settlement_seg.audio.voice.vhzty00027_ogg,
                    settlement_seg.audio.voice.vhzty00028_ogg,
                    settlement_seg.audio.voice.vhzty00029_ogg,
                    settlement_seg.audio.voice.vhzty00030_ogg,
                };
            }
        }
        /// <summary>
        /// Identifiers for non-ASCII file names start with an underscore and do not contain the
        /// path text. Search by the string value, not the identifier, to find the file.
        /// </summary>
        public static class material {
            public const string _zheng_mian_mat = "settlement.seg/material/正面.mat";
            public const string _bei_mian_mat = "settlement.seg/material/背面.mat";
            public static readonly string[] all = new string[] {
                settlement_seg.material._zheng_mian_mat,
                settlement_seg.material._bei_mian_mat,
            };
        }
        /// <summary>
        /// Despite the class name, ui_wnd_drawcards_asset points to a .asset file. It sits in all
        /// next to the .prefab with the same base name, so code that walks all expecting only
        /// prefabs will meet it.
        /// </summary>
        public static class prefab {
            public const string completecharacteritem_prefab = "settlement.seg/prefab/completecharacteritem.prefab";
            public const string drawcard_prefab = "settlement.seg/prefab/drawcard.prefab";
            public const string rewardbroadcast_prefab = "settlement.seg/prefab/rewardbroadcast.prefab";
            public const string ui_frm_drawcardbackground_prefab = "settlement.seg/prefab/ui_frm_drawcardbackground.prefab";
            public const string ui_wnd_allsettlement_prefab = "settlement.seg/prefab/ui_wnd_allsettlement.prefab";
            public const string ui_wnd_drawcards_asset = "settlement.seg/prefab/ui_wnd_drawcards.asset";
            public const string ui_wnd_drawcards_prefab = "settlement.seg/prefab/ui_wnd_drawcards.prefab";
            /// <summary>
            /// Seven entries. The .asset path is at index 5, just before its .prefab twin at index
            /// 6.
            /// </summary>
            public static readonly string[] all = new string[] {
                settlement_seg.prefab.completecharacteritem_prefab,
                settlement_seg.prefab.drawcard_prefab,
                settlement_seg.prefab.rewardbroadcast_prefab,
                settlement_seg.prefab.ui_frm_drawcardbackground_prefab,
                settlement_seg.prefab.ui_wnd_allsettlement_prefab,
                settlement_seg.prefab.ui_wnd_drawcards_asset,
                settlement_seg.prefab.ui_wnd_drawcards_prefab,
            };
        }
        /// <summary>
        /// ui has no constants and no all array of its own. Its only entries are two levels further
        /// down in allsettlement._bei_jing, matching the depth of the folder path.
        /// </summary>
        public static class ui {
            public static class allsettlement {
                public static class _bei_jing {
                    public const string _guang_png = "settlement.seg/ui/allsettlement/背景/光.png";
                    public const string _jiang_bei_png = "settlement.seg/ui/allsettlement/背景/奖杯.png";
                    public const string _jiang_bei_bei_jing_png = "settlement.seg/ui/allsettlement/背景/奖杯背景.png";
                    public const string _bai_chi_bang_png = "settlement.seg/ui/allsettlement/背景/白翅膀.png";
                    public const string _chi_bang1_png = "settlement.seg/ui/allsettlement/背景/翅膀1.png";
                    public const string _chi_bang2_png = "settlement.seg/ui/allsettlement/背景/翅膀2.png";
                    public const string _chi_bang3_png = "settlement.seg/ui/allsettlement/背景/翅膀3.png";
                    public const string _hu_die_jie_png = "settlement.seg/ui/allsettlement/背景/蝴蝶结.png";
                    /// <summary>
                    /// Eight images. The three numbered files are at indices 4, 5 and 6, in
                    /// ascending number order.
                    /// </summary>
                    public static readonly string[] all = new string[] {
                        settlement_seg.ui.allsettlement._bei_jing._guang_png,
                        settlement_seg.ui.allsettlement._bei_jing._jiang_bei_png,
                        settlement_seg.ui.allsettlement._bei_jing._jiang_bei_bei_jing_png,
                        settlement_seg.ui.allsettlement._bei_jing._bai_chi_bang_png,
                        settlement_seg.ui.allsettlement._bei_jing._chi_bang1_png,
                        settlement_seg.ui.allsettlement._bei_jing._chi_bang2_png,
                        settlement_seg.ui.allsettlement._bei_jing._chi_bang3_png,
                        settlement_seg.ui.allsettlement._bei_jing._hu_die_jie_png,
                    };
                }
            }
        }
    }
}
