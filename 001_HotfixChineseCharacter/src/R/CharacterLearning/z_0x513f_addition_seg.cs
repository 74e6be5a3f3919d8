/*
 * Lists one segment's asset paths as constants in nested classes that follow the folder layout.
 * Besides write and read groups, it has a puzzle group with five ui images and a prefab, and no
 * normal group.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x513f_addition_seg {
        public static partial class puzzle {
            public static partial class ui {
                public const string _e_zi_png = "z_0x513f_addition.seg/puzzle/ui/儿子.png";
                public const string _e_zi_jian_ying_png = "z_0x513f_addition.seg/puzzle/ui/儿子剪影.png";
                public const string _nu_e_png = "z_0x513f_addition.seg/puzzle/ui/女儿.png";
                public const string _nu_e_jian_ying_png = "z_0x513f_addition.seg/puzzle/ui/女儿剪影.png";
                public const string _bei_jing_png = "z_0x513f_addition.seg/puzzle/ui/背景.png";
                /// <summary>
                /// Five entries in declaration order: each *_jian_ying_png entry directly follows
                /// its base image, and _bei_jing_png comes last at index 4.
                /// </summary>
                public static readonly string[] all = { _e_zi_png, _e_zi_jian_ying_png, _nu_e_png, _nu_e_jian_ying_png, _bei_jing_png };
            }
            public static partial class prefab {
                /// <summary>
                /// The puzzle prefab file is named with a single character rather than a model
                /// suffix, and its path sits under puzzle/prefab.
                /// </summary>
                public const string _e_prefab = "z_0x513f_addition.seg/puzzle/prefab/儿.prefab";
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _jin_tian_shi_liu_yi_e_tong_jie_ogg = "z_0x513f_addition.seg/write/audio/今天是六一儿童节.ogg";
                public const string _e_tong_ogg = "z_0x513f_addition.seg/write/audio/儿童.ogg";
                public static readonly string[] all = { _jin_tian_shi_liu_yi_e_tong_jie_ogg, _e_tong_ogg };
            }
            public static partial class prefab {
                public const string embroider_model_prefab = "z_0x513f_addition.seg/write/prefab/embroider_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                public const string _e_ge_ogg = "z_0x513f_addition.seg/read/audio/儿歌.ogg";
            }
            public static partial class prefab {
                public const string camera_model_prefab = "z_0x513f_addition.seg/read/prefab/camera_model.prefab";
            }
        }
    }
}
