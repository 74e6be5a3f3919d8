/*
 * Defines relative asset paths for one segment as constants nested by folder, so callers reference
 * a file through a class path such as write.audio rather than a literal string.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4ed6_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _ta_men_png = "z_0x4ed6_addition.seg/normal/ui/他们.png";
                public const string _ta_de_png = "z_0x4ed6_addition.seg/normal/ui/他的.png";
                /// <summary>
                /// Built from _ta_men_png and _ta_de_png, in that order, when the type is
                /// initialized.
                /// </summary>
                public static readonly string[] all = { _ta_men_png, _ta_de_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _ta_de_ogg = "z_0x4ed6_addition.seg/write/audio/他的.ogg";
                public const string _ta_de_yi_fu_shi_la_se_de_ogg = "z_0x4ed6_addition.seg/write/audio/他的衣服是蓝色的.ogg";
                public static readonly string[] all = { _ta_de_ogg, _ta_de_yi_fu_shi_la_se_de_ogg };
            }
            public static partial class prefab {
                /// <summary>
                /// This is the prefab path for write mode; read mode uses a different prefab under
                /// read/prefab.
                /// </summary>
                public const string magicliquid_model_prefab = "z_0x4ed6_addition.seg/write/prefab/magicliquid_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                /// <summary>
                /// The read group has a single clip, so no all array is declared and callers use
                /// this constant directly.
                /// </summary>
                public const string _ta_men_ogg = "z_0x4ed6_addition.seg/read/audio/他们.ogg";
            }
            public static partial class prefab {
                public const string fishing_model_prefab = "z_0x4ed6_addition.seg/read/prefab/fishing_model.prefab";
            }
        }
    }
}
