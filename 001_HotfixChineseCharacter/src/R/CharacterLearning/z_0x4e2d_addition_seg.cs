/*
 * Exposes the relative asset paths of one resource segment as string constants, nested so that
 * each inner class mirrors a folder in the path, for example write.audio for write/audio. Groups
 * holding two files also expose an all array, and single-file groups do not.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4e2d_addition_seg {
        public static partial class normal {
            public static partial class ui {
                /// <summary>
                /// Every path starts with the segment folder z_0x4e2d_addition.seg, so all
                /// constants here resolve against the same root.
                /// </summary>
                public const string _zhong_guo_png = "z_0x4e2d_addition.seg/normal/ui/中国.png";
                public const string _zhong_jian_png = "z_0x4e2d_addition.seg/normal/ui/中间.png";
                public static readonly string[] all = { _zhong_guo_png, _zhong_jian_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _zhong_jian_ogg = "z_0x4e2d_addition.seg/write/audio/中间.ogg";
                public const string _mian_bao_zhong_jian_you_qiao_ke_li_bang_ogg = "z_0x4e2d_addition.seg/write/audio/面包中间有巧克力棒.ogg";
                /// <summary>
                /// Filled from the two constants in declaration order when write.audio is first
                /// accessed. readonly fixes the array reference only, so its elements stay
                /// writable.
                /// </summary>
                public static readonly string[] all = { _zhong_jian_ogg, _mian_bao_zhong_jian_you_qiao_ke_li_bang_ogg };
            }
            public static partial class prefab {
                public const string assemblytoy_modify_model_prefab = "z_0x4e2d_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                public const string _zhong_wu_ogg = "z_0x4e2d_addition.seg/read/audio/中午.ogg";
            }
            public static partial class prefab {
                public const string eggtwistingmachine_model_prefab = "z_0x4e2d_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
}
