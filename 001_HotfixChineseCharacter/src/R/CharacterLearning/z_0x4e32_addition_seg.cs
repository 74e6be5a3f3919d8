/*
 * Lists the asset paths of one resource segment as constants in nested classes whose names match
 * the folders of each path: two ui images, two write audio clips, one read audio clip, and one
 * prefab each for write and read.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4e32_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _yi_chuan_png = "z_0x4e32_addition.seg/normal/ui/一串.png";
                public const string _kao_chuan_png = "z_0x4e32_addition.seg/normal/ui/烤串.png";
                /// <summary>
                /// Holds _yi_chuan_png at index 0 and _kao_chuan_png at index 1, the order in which
                /// they are declared.
                /// </summary>
                public static readonly string[] all = { _yi_chuan_png, _kao_chuan_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _yu_mi_chuan_ogg = "z_0x4e32_addition.seg/write/audio/玉米串.ogg";
                public const string _yu_mi_chuan_zhen_hao_chi_ogg = "z_0x4e32_addition.seg/write/audio/玉米串真好吃.ogg";
                public static readonly string[] all = { _yu_mi_chuan_ogg, _yu_mi_chuan_zhen_hao_chi_ogg };
            }
            public static partial class prefab {
                /// <summary>
                /// Being const, this path is copied into calling code at compile time, so editing
                /// it only takes effect in callers that are rebuilt.
                /// </summary>
                public const string painting_model_prefab = "z_0x4e32_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                public const string _chuan_zhu_ogg = "z_0x4e32_addition.seg/read/audio/串珠.ogg";
            }
            public static partial class prefab {
                public const string balloon_model_prefab = "z_0x4e32_addition.seg/read/prefab/balloon_model.prefab";
            }
        }
    }
}
