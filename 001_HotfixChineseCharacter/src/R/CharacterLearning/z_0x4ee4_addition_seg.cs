/*
 * Stores the paths of one segment's ui images, write and read audio clips, and prefabs as string
 * constants, with each nested class standing for a folder under the segment root.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4ee4_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _kou_ling_png = "z_0x4ee4_addition.seg/normal/ui/口令.png";
                public const string _ming_ling_png = "z_0x4ee4_addition.seg/normal/ui/命令.png";
                public static readonly string[] all = { _kou_ling_png, _ming_ling_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _xiao_gou_ting_zhi_ling_zuo_xia_ogg = "z_0x4ee4_addition.seg/write/audio/小狗听指令坐下.ogg";
                public const string _zhi_ling_ogg = "z_0x4ee4_addition.seg/write/audio/指令.ogg";
                /// <summary>
                /// The sentence clip is declared first, so it sits at index 0 and _zhi_ling_ogg at
                /// index 1.
                /// </summary>
                public static readonly string[] all = { _xiao_gou_ting_zhi_ling_zuo_xia_ogg, _zhi_ling_ogg };
            }
            public static partial class prefab {
                /// <summary>
                /// Because this is const, the string is substituted into callers at compile time.
                /// It must equal the file's actual relative path, since the constant carries no
                /// check of its own.
                /// </summary>
                public const string painting_model_prefab = "z_0x4ee4_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                public const string _kou_ling_ogg = "z_0x4ee4_addition.seg/read/audio/口令.ogg";
            }
            public static partial class prefab {
                public const string balloon_model_prefab = "z_0x4ee4_addition.seg/read/prefab/balloon_model.prefab";
            }
        }
    }
}
