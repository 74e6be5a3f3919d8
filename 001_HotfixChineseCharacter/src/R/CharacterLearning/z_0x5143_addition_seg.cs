/*
 * Collects the relative paths of one segment's assets as constants, with nested classes for the
 * normal, write and read folders and their ui, audio and prefab subfolders.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x5143_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _yuan_dan_png = "z_0x5143_addition.seg/normal/ui/元旦.png";
                public const string _bai_yuan_png = "z_0x5143_addition.seg/normal/ui/百元.png";
                /// <summary>
                /// Holds _yuan_dan_png and _bai_yuan_png, in that order.
                /// </summary>
                public static readonly string[] all = { _yuan_dan_png, _bai_yuan_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _yuan_bao_ogg = "z_0x5143_addition.seg/write/audio/元宝.ogg";
                public const string _zhe_ge_yuan_bao_ke_zhen_liang_ogg = "z_0x5143_addition.seg/write/audio/这个元宝可真亮.ogg";
                /// <summary>
                /// Initialized once, when write.audio is first accessed, from the two constants
                /// above; index 0 is the short clip.
                /// </summary>
                public static readonly string[] all = { _yuan_bao_ogg, _zhe_ge_yuan_bao_ke_zhen_liang_ogg };
            }
            public static partial class prefab {
                public const string digsand_model_prefab = "z_0x5143_addition.seg/write/prefab/digsand_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                /// <summary>
                /// Unlike the normal/ui image with the same base name, this is the .ogg clip under
                /// read/audio.
                /// </summary>
                public const string _bai_yuan_ogg = "z_0x5143_addition.seg/read/audio/百元.ogg";
            }
            public static partial class prefab {
                public const string cottoncandymachine_model_prefab = "z_0x5143_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }
}
