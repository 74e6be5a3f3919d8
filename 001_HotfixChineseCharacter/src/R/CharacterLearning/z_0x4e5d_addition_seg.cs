/*
 * Gathers the relative paths of one segment's images, audio clips and prefabs into nested static
 * classes, one per folder level, so callers name an asset by its class path instead of typing the
 * string.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4e5d_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _jiu_zhi_png = "z_0x4e5d_addition.seg/normal/ui/九只.png";
                public const string _jiu_sui_png = "z_0x4e5d_addition.seg/normal/ui/九岁.png";
                public static readonly string[] all = { _jiu_zhi_png, _jiu_sui_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _9_yue10_ri_shi_jiao_shi_jie_ogg = "z_0x4e5d_addition.seg/write/audio/9月10日是教师节.ogg";
                public const string _jiu_yue_ogg = "z_0x4e5d_addition.seg/write/audio/九月.ogg";
                /// <summary>
                /// The sentence clip comes first here, so index 0 is
                /// _9_yue10_ri_shi_jiao_shi_jie_ogg and index 1 is _jiu_yue_ogg.
                /// </summary>
                public static readonly string[] all = { _9_yue10_ri_shi_jiao_shi_jie_ogg, _jiu_yue_ogg };
            }
            public static partial class prefab {
                /// <summary>
                /// The same prefab file name appears under other segments, but each path keeps its
                /// own segment prefix, so the values differ.
                /// </summary>
                public const string assemblytoy_modify_model_prefab = "z_0x4e5d_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                public const string _jiu_yuan_ogg = "z_0x4e5d_addition.seg/read/audio/九元.ogg";
            }
            public static partial class prefab {
                public const string fishing_model_prefab = "z_0x4e5d_addition.seg/read/prefab/fishing_model.prefab";
            }
        }
    }
}
