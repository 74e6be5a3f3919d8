/*
 * Lists one segment's asset paths as constants in nested classes that copy its folder names.
 * Besides the normal, write and read groups, this segment has a bumpercar group with two audio
 * clips.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4eba_addition_seg {
        public static partial class bumpercar {
            public static partial class audio {
                public const string _da_ogg = "z_0x4eba_addition.seg/bumpercar/audio/大.ogg";
                public const string _lao_ogg = "z_0x4eba_addition.seg/bumpercar/audio/老.ogg";
                /// <summary>
                /// Holds _da_ogg at index 0 and _lao_ogg at index 1, and is created when
                /// bumpercar.audio is first accessed.
                /// </summary>
                public static readonly string[] all = { _da_ogg, _lao_ogg };
            }
        }
        public static partial class normal {
            public static partial class ui {
                public const string _da_ren_png = "z_0x4eba_addition.seg/normal/ui/大人.png";
                public const string _lao_ren_png = "z_0x4eba_addition.seg/normal/ui/老人.png";
                public static readonly string[] all = { _da_ren_png, _lao_ren_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                /// <summary>
                /// Nesting lets a member name such as audio or prefab appear under several groups
                /// without clashing, since each is reached through its own parent, for example
                /// write.audio versus bumpercar.audio.
                /// </summary>
                public const string _ji_qi_ren_ogg = "z_0x4eba_addition.seg/write/audio/机器人.ogg";
                public const string _ye_ji_qi_ren_zu_zhuang_hao_la_ogg = "z_0x4eba_addition.seg/write/audio/耶机器人组装好啦.ogg";
                public static readonly string[] all = { _ji_qi_ren_ogg, _ye_ji_qi_ren_zu_zhuang_hao_la_ogg };
            }
            public static partial class prefab {
                public const string assemblytoy_modify_model_prefab = "z_0x4eba_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                public const string _huai_ren_ogg = "z_0x4eba_addition.seg/read/audio/坏人.ogg";
            }
            public static partial class prefab {
                public const string eggtwistingmachine_model_prefab = "z_0x4eba_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
}
