/*
 * Defines string constants for one segment's image, audio and prefab paths, grouped in nested
 * classes whose names match the folders each path passes through.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x5154_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _tu_zi_png = "z_0x5154_addition.seg/normal/ui/兔子.png";
                public const string _tu_mao_png = "z_0x5154_addition.seg/normal/ui/兔毛.png";
                /// <summary>
                /// Entries follow declaration order: _tu_zi_png at index 0 and _tu_mao_png at index
                /// 1.
                /// </summary>
                public static readonly string[] all = { _tu_zi_png, _tu_mao_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _xiao_bai_tu_ogg = "z_0x5154_addition.seg/write/audio/小白兔.ogg";
                public const string _xiao_bai_tu_xi_huan_chi_hu_luo_bu_ogg = "z_0x5154_addition.seg/write/audio/小白兔喜欢吃胡萝卜.ogg";
                public static readonly string[] all = { _xiao_bai_tu_ogg, _xiao_bai_tu_xi_huan_chi_hu_luo_bu_ogg };
            }
            public static partial class prefab {
                /// <summary>
                /// As a const, the value is inlined at each use when compiled, so callers built
                /// against an older value keep that value until they are rebuilt.
                /// </summary>
                public const string assemblytoy_modify_model_prefab = "z_0x5154_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                /// <summary>
                /// The read group keeps a single clip and declares no all array.
                /// </summary>
                public const string _tu_e_duo_ogg = "z_0x5154_addition.seg/read/audio/兔耳朵.ogg";
            }
            public static partial class prefab {
                public const string cottoncandymachine_model_prefab = "z_0x5154_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }
}
