/*
 * Maps one segment's asset files to constants, grouping them in nested classes named after the
 * folders normal/ui, write/audio, write/prefab, read/audio and read/prefab.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4f1e_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _da_san_png = "z_0x4f1e_addition.seg/normal/ui/大伞.png";
                public const string _yu_san_png = "z_0x4f1e_addition.seg/normal/ui/雨伞.png";
                /// <summary>
                /// Two entries, _da_san_png then _yu_san_png, which lets a caller go over both
                /// images without naming each constant.
                /// </summary>
                public static readonly string[] all = { _da_san_png, _yu_san_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _tai_yang_san_ogg = "z_0x4f1e_addition.seg/write/audio/太阳伞.ogg";
                public const string _sha_tan_shang_you_hen_duo_wu_cai_de_tai_yang_san_ogg = "z_0x4f1e_addition.seg/write/audio/沙滩上有很多五彩的太阳伞.ogg";
                /// <summary>
                /// The short clip is at index 0 and the sentence clip at index 1. Only the array
                /// reference is readonly, not its entries.
                /// </summary>
                public static readonly string[] all = { _tai_yang_san_ogg, _sha_tan_shang_you_hen_duo_wu_cai_de_tai_yang_san_ogg };
            }
            public static partial class prefab {
                public const string assemblytoy_modify_model_prefab = "z_0x4f1e_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                /// <summary>
                /// This is read mode's single clip, and no all array accompanies it.
                /// </summary>
                public const string _yu_san_ogg = "z_0x4f1e_addition.seg/read/audio/雨伞.ogg";
            }
            public static partial class prefab {
                public const string cottoncandymachine_model_prefab = "z_0x4f1e_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }
}
