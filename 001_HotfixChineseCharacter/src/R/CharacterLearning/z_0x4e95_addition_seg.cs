/*
 * Turns the asset files of one segment into named constants. Nested classes stand for folders, and
 * each constant holds the full path from the segment folder down to the file name and extension.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x4e95_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _jing_shui_png = "z_0x4e95_addition.seg/normal/ui/井水.png";
                public const string _shui_jing_png = "z_0x4e95_addition.seg/normal/ui/水井.png";
                /// <summary>
                /// Order follows declaration: _jing_shui_png is at index 0 and _shui_jing_png at
                /// index 1.
                /// </summary>
                public static readonly string[] all = { _jing_shui_png, _shui_jing_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                public const string _jing_gai_ogg = "z_0x4e95_addition.seg/write/audio/井盖.ogg";
                public const string _yu_dao_jing_gai_bu_yao_cai_ogg = "z_0x4e95_addition.seg/write/audio/遇到井盖不要踩.ogg";
                /// <summary>
                /// Initialized together with its class from the two constants above. Because the
                /// array is public, any caller can overwrite its entries.
                /// </summary>
                public static readonly string[] all = { _jing_gai_ogg, _yu_dao_jing_gai_bu_yao_cai_ogg };
            }
            public static partial class prefab {
                public const string digsand_model_prefab = "z_0x4e95_addition.seg/write/prefab/digsand_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                public const string _jing_kou_ogg = "z_0x4e95_addition.seg/read/audio/井口.ogg";
            }
            public static partial class prefab {
                public const string fishing_model_prefab = "z_0x4e95_addition.seg/read/prefab/fishing_model.prefab";
            }
        }
    }
}
