/*
 * Holds constants for the relative paths of one segment's images, audio clips and prefabs,
 * arranged in nested static classes that mirror the folders inside the path.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4f60_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _ni_hao_png = "z_0x4f60_addition.seg/normal/ui/你好.png";
                public const string _ni_de_png = "z_0x4f60_addition.seg/normal/ui/你的.png";
                public static readonly string[] all = { _ni_hao_png, _ni_de_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _ni_de_ogg = "z_0x4f60_addition.seg/write/audio/你的.ogg";
                public const string _ni_de_xiao_gou_hen_ke_ai_ogg = "z_0x4f60_addition.seg/write/audio/你的小狗很可爱.ogg";
                /// <summary>
                /// Index 0 is _ni_de_ogg and index 1 is the longer sentence clip, in declaration
                /// order.
                /// </summary>
                public static readonly string[] all = { _ni_de_ogg, _ni_de_xiao_gou_hen_ke_ai_ogg };
            }
            public static partial class prefab {
                public const string embroider_model_prefab = "z_0x4f60_addition.seg/write/prefab/embroider_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                /// <summary>
                /// Shares its member name and file name with write.audio._ni_de_ogg, but the
                /// read/audio folder makes it a different path. The two do not clash because each
                /// sits in its own nested class.
                /// </summary>
                public const string _ni_de_ogg = "z_0x4f60_addition.seg/read/audio/你的.ogg";
            }
            public static partial class prefab {
                public const string magicmirror_model_prefab = "z_0x4f60_addition.seg/read/prefab/magicmirror_model.prefab";
            }
        }
    }
}
