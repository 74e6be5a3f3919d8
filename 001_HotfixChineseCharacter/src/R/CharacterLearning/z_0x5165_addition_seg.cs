/*
 * Names the asset files of one segment through constants inside nested classes, each class
 * standing for one folder of the relative path under the segment root.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning {
    public static partial class z_0x5165_addition_seg {
        public static partial class normal {
            public static partial class ui {
                public const string _ru_kou_png = "z_0x5165_addition.seg/normal/ui/入口.png";
                public const string _jin_ru_png = "z_0x5165_addition.seg/normal/ui/进入.png";
                /// <summary>
                /// Index 0 is _ru_kou_png and index 1 is _jin_ru_png.
                /// </summary>
                public static readonly string[] all = { _ru_kou_png, _jin_ru_png };
            }
        }
        public static partial class write {
            public static partial class audio {
                /// <summary>
                /// The write clip _ru_kou_ogg and the ui image _ru_kou_png share a base name but
                /// differ in folder and extension, so they are distinct paths.
                /// </summary>
                public const string _ru_kou_ogg = "z_0x5165_addition.seg/write/audio/入口.ogg";
                public const string _dong_wu_yuan_de_ru_kou_hen_da_ogg = "z_0x5165_addition.seg/write/audio/动物园的入口很大.ogg";
                public static readonly string[] all = { _ru_kou_ogg, _dong_wu_yuan_de_ru_kou_hen_da_ogg };
            }
            public static partial class prefab {
                public const string embroider_model_prefab = "z_0x5165_addition.seg/write/prefab/embroider_model.prefab";
            }
        }
        public static partial class read {
            public static partial class audio {
                public const string _jin_ru_ogg = "z_0x5165_addition.seg/read/audio/进入.ogg";
            }
            public static partial class prefab {
                /// <summary>
                /// This is read mode's prefab, separate from the write/prefab file above.
                /// </summary>
                public const string magicmirror_model_prefab = "z_0x5165_addition.seg/read/prefab/magicmirror_model.prefab";
            }
        }
    }
}
