/*
 * Declares path constants for one resource segment, grouped by folder into normal/ui, write/audio,
 * write/prefab, read/audio and read/prefab nested classes. Here only the two-file groups add an
 * all array of their paths.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4e66_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _shu_bao_png = "z_0x4e66_addition.seg/normal/ui/书包.png";
                public const string _shu_ben_png = "z_0x4e66_addition.seg/normal/ui/书本.png";
                public static readonly string[] all = { _shu_bao_png, _shu_ben_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _shu_ben_ogg = "z_0x4e66_addition.seg/write/audio/书本.ogg";
                public const string _wo_you_xin_shu_ben_la_ogg = "z_0x4e66_addition.seg/write/audio/我有新书本啦.ogg";
                /// <summary>
                /// Static readonly means it is initialized once from the two constants above, after
                /// which the array reference cannot be reassigned.
                /// </summary>
                public static readonly string[] all = { _shu_ben_ogg, _wo_you_xin_shu_ben_la_ogg };
            }
            public static partial class prefab {
                public const string embroider_model_prefab = "z_0x4e66_addition.seg/write/prefab/embroider_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                /// <summary>
                /// This group holds a single clip, so it exposes just the constant and no all
                /// array.
                /// </summary>
                public const string _shu_bao_ogg = "z_0x4e66_addition.seg/read/audio/书包.ogg";
            }
            public static partial class prefab {
                public const string cottoncandymachine_model_prefab = "z_0x4e66_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }
}
