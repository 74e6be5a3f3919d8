/*
 * Collects the paths of one segment's images, audio and prefabs as constants under nested classes
 * named after the folders normal, write and read and their ui, audio and prefab subfolders.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4e91_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _yun_duo_png = "z_0x4e91_addition.seg/normal/ui/云朵.png";
                public const string _bai_yun_png = "z_0x4e91_addition.seg/normal/ui/白云.png";
                public static readonly string[] all = { _yun_duo_png, _bai_yun_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _san_duo_yun_ogg = "z_0x4e91_addition.seg/write/audio/三朵云.ogg";
                public const string _zhe_san_duo_yun_jiu_xiang_mian_hua_tang_ogg = "z_0x4e91_addition.seg/write/audio/这三多云就像棉花糖.ogg";
                /// <summary>
                /// Holds the short clip at index 0 and the sentence clip at index 1. The readonly
                /// field stops the array from being reassigned but not its slots from being
                /// changed.
                /// </summary>
                public static readonly string[] all = { _san_duo_yun_ogg, _zhe_san_duo_yun_jiu_xiang_mian_hua_tang_ogg };
            }
            public static partial class prefab {
                public const string painting_model_prefab = "z_0x4e91_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                public const string _wu_yun_ogg = "z_0x4e91_addition.seg/read/audio/乌云.ogg";
            }
            public static partial class prefab {
                /// <summary>
                /// Like every path here, this prefab path is prefixed with the segment folder, so
                /// it names this segment's copy of the file.
                /// </summary>
                public const string eggtwistingmachine_model_prefab = "z_0x4e91_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
}
