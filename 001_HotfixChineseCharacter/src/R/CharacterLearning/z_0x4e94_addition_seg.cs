/*
 * Provides string constants for the relative paths of one segment's assets, arranged in nested
 * classes that reproduce the path folders, with all arrays only where a group has two files.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4e94_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _wu_pi_png = "z_0x4e94_addition.seg/normal/ui/五匹.png";
                public const string _wu_gen_png = "z_0x4e94_addition.seg/normal/ui/五根.png";
                /// <summary>
                /// Contains _wu_pi_png and then _wu_gen_png, matching declaration order.
                /// </summary>
                public static readonly string[] all = { _wu_pi_png, _wu_gen_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _wu_pian_shu_ye_ogg = "z_0x4e94_addition.seg/write/audio/五片树叶.ogg";
                public const string _ta_men_lian_cheng_le_wu_zi_ogg = "z_0x4e94_addition.seg/write/audio/它们连成了五字.ogg";
                public static readonly string[] all = { _wu_pian_shu_ye_ogg, _ta_men_lian_cheng_le_wu_zi_ogg };
            }
            public static partial class prefab {
                /// <summary>
                /// A const path is compiled into every caller, so changing it requires rebuilding
                /// those callers, unlike the all arrays, whose contents are read at run time.
                /// </summary>
                public const string assemblytoy_modify_model_prefab = "z_0x4e94_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                public const string _wu_ge_ai_xin_ogg = "z_0x4e94_addition.seg/read/audio/五个爱心.ogg";
            }
            public static partial class prefab {
                /// <summary>
                /// There is one prefab per mode, and write and read each reference a separate
                /// prefab file.
                /// </summary>
                public const string cottoncandymachine_model_prefab = "z_0x4e94_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }
}
