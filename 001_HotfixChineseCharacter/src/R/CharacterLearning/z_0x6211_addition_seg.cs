/*
 * Provides the z_0x6211_addition.seg asset paths, grouped by nested static classes that follow the
 * normal/ui, write and read folders in each string.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x6211_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _wo_men_png = "z_0x6211_addition.seg/normal/ui/我们.png";
                public const string _wo_de_png = "z_0x6211_addition.seg/normal/ui/我的.png";
                public static readonly string[] all = { _wo_men_png, _wo_de_png };
            }

        }

        public static class write
        {
            public static class audio
            {
                public const string _wo_jia_ogg = "z_0x6211_addition.seg/write/audio/我家.ogg";
                public const string _wo_jia_you_yi_zhi_xiao_gou_ogg = "z_0x6211_addition.seg/write/audio/我家有一只小狗.ogg";
                /// <summary>
                /// Short clip at index 0, sentence at index 1. An element written through this
                /// shared array would change it for every reader, since readonly covers only the
                /// field.
                /// </summary>
                public static readonly string[] all = { _wo_jia_ogg, _wo_jia_you_yi_zhi_xiao_gou_ogg };
            }

            public static class prefab
            {
                public const string embroider_model_prefab = "z_0x6211_addition.seg/write/prefab/embroider_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Lone read clip, so read.audio has no all array.
                /// </summary>
                public const string _wo_men_ogg = "z_0x6211_addition.seg/read/audio/我们.ogg";
            }

            public static class prefab
            {
                public const string magicmirror_model_prefab = "z_0x6211_addition.seg/read/prefab/magicmirror_model.prefab";
            }

        }

    }
}
