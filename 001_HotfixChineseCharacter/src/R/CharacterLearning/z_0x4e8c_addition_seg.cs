/*
 * Names each asset file of one segment through a constant whose nested class path follows the
 * file's folders. This gives two ui images, two write clips, one read clip, and one prefab each
 * for write and read.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4e8c_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _e_hu_png = "z_0x4e8c_addition.seg/normal/ui/二胡.png";
                public const string _di_e_png = "z_0x4e8c_addition.seg/normal/ui/第二.png";
                /// <summary>
                /// Index 0 is _e_hu_png and index 1 is _di_e_png; the array is built from those
                /// constants when the class is first initialized.
                /// </summary>
                public static readonly string[] all = { _e_hu_png, _di_e_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _e_hu_ogg = "z_0x4e8c_addition.seg/write/audio/二胡.ogg";
                public const string _e_hu_de_sheng_yin_zhen_mei_miao_ogg = "z_0x4e8c_addition.seg/write/audio/二胡的声音真美妙.ogg";
                public static readonly string[] all = { _e_hu_ogg, _e_hu_de_sheng_yin_zhen_mei_miao_ogg };
            }
            public static partial class prefab {
                public const string playgift_modify_model_prefab = "z_0x4e8c_addition.seg/write/prefab/playgift_modify_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                /// <summary>
                /// The read group has only one clip and therefore no all array.
                /// </summary>
                public const string _e_ogg = "z_0x4e8c_addition.seg/read/audio/二.ogg";
            }
            public static partial class prefab {
                public const string cottoncandymachine_model_prefab = "z_0x4e8c_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }
}
