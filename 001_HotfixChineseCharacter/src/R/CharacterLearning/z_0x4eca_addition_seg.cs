/*
 * Gives each image, clip and prefab of one segment a constant path inside nested classes that
 * repeat the folder structure under the segment root.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4eca_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _jin_tian_png = "z_0x4eca_addition.seg/normal/ui/今天.png";
                public const string _jin_nian_png = "z_0x4eca_addition.seg/normal/ui/今年.png";
                public static readonly string[] all = { _jin_tian_png, _jin_nian_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _jin_wan_ogg = "z_0x4eca_addition.seg/write/audio/今晚.ogg";
                public const string _jin_wan_de_yue_liang_hen_yuan_ogg = "z_0x4eca_addition.seg/write/audio/今晚的月亮很圆.ogg";
                /// <summary>
                /// Index 0 is the short clip _jin_wan_ogg and index 1 is the sentence clip.
                /// </summary>
                public static readonly string[] all = { _jin_wan_ogg, _jin_wan_de_yue_liang_hen_yuan_ogg };
            }
            public static partial class prefab {
                public const string painting_model_prefab = "z_0x4eca_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                /// <summary>
                /// Shares its member name and file name with write.audio._jin_wan_ogg but lives in
                /// the read/audio folder. The two constants therefore hold different paths, and
                /// both compile because they sit in different classes.
                /// </summary>
                public const string _jin_wan_ogg = "z_0x4eca_addition.seg/read/audio/今晚.ogg";
            }
            public static partial class prefab {
                public const string balloon_model_prefab = "z_0x4eca_addition.seg/read/prefab/balloon_model.prefab";
            }
        }
    }
}
