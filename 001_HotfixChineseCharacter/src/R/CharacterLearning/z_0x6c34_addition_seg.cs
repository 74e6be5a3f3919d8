/*
 * Maps the asset paths under z_0x6c34_addition.seg into nested classes for normal/ui, write/audio,
 * write/prefab, read/audio and read/prefab. Folders with more than one file also expose an `all`
 * array holding the same literals in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x6c34_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _da_shui_png = "z_0x6c34_addition.seg/normal/ui/大水.png";

                public const string _shui_hua_png = "z_0x6c34_addition.seg/normal/ui/水花.png";

                public const string _yu_shui_png = "z_0x6c34_addition.seg/normal/ui/雨水.png";
                /// <summary>
                /// Three entries, the only normal/ui folder in these roots with more than two
                /// images: index 0 is _da_shui_png, 1 is _shui_hua_png and 2 is _yu_shui_png. Code
                /// that assumes two images per normal/ui folder would skip the last one.
                /// </summary>
                public static readonly string[] all = new string[]{"z_0x6c34_addition.seg/normal/ui/大水.png", "z_0x6c34_addition.seg/normal/ui/水花.png", "z_0x6c34_addition.seg/normal/ui/雨水.png"};
            }
        }

        public static class write
        {
            public static class audio
            {
                public const string _wo_de_shui_bei_shi_la_se_de_ogg = "z_0x6c34_addition.seg/write/audio/我的水杯是蓝色的.ogg";

                public const string _shui_bei_ogg = "z_0x6c34_addition.seg/write/audio/水杯.ogg";
                /// <summary>
                /// Index 0 is the sentence clip _wo_de_shui_bei_shi_la_se_de_ogg and index 1 is
                /// _shui_bei_ogg, in declaration order.
                /// </summary>
                public static readonly string[] all = new string[]{"z_0x6c34_addition.seg/write/audio/我的水杯是蓝色的.ogg", "z_0x6c34_addition.seg/write/audio/水杯.ogg"};
            }

            public static class prefab
            {
                public const string assemblytoy_modify_model_prefab = "z_0x6c34_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                public const string _he_shui_ogg = "z_0x6c34_addition.seg/read/audio/河水.ogg";
            }

            public static class prefab
            {
                public const string magicmirror_model_prefab = "z_0x6c34_addition.seg/read/prefab/magicmirror_model.prefab";
            }
        }
    }
}
