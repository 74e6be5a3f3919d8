/*
 * Keeps the relative paths of a segment's ui images, write and read audio clips, and one prefab
 * per mode as constants inside nested classes that mirror the folder layout.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4e86_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _chi_le_png = "z_0x4e86_addition.seg/normal/ui/吃了.png";
                public const string _lai_le_png = "z_0x4e86_addition.seg/normal/ui/来了.png";
                public static readonly string[] all = { _chi_le_png, _lai_le_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _wo_kan_le_yi_ben_shu_ogg = "z_0x4e86_addition.seg/write/audio/我看了一本书.ogg";
                public const string _kan_le_ogg = "z_0x4e86_addition.seg/write/audio/看了.ogg";
                /// <summary>
                /// Declaration order puts the full-sentence clip first: index 0 is
                /// _wo_kan_le_yi_ben_shu_ogg and index 1 is _kan_le_ogg.
                /// </summary>
                public static readonly string[] all = { _wo_kan_le_yi_ben_shu_ogg, _kan_le_ogg };
            }
            public static partial class prefab {
                public const string digsand_model_prefab = "z_0x4e86_addition.seg/write/prefab/digsand_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                public const string _shui_le_ogg = "z_0x4e86_addition.seg/read/audio/睡了.ogg";
            }
            public static partial class prefab {
                /// <summary>
                /// Const values are embedded into referencing code when it compiles, so renaming
                /// the file on disk needs this string and its callers to be rebuilt together.
                /// </summary>
                public const string cottoncandymachine_model_prefab = "z_0x4e86_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }
}
