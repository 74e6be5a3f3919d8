/*
 * Provides the z_0x5df2_addition.seg asset paths, each as a const string under a class chain that
 * spells its folder path.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5df2_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _yi_wang_png = "z_0x5df2_addition.seg/normal/ui/已往.png";
                public const string _yi_jing_png = "z_0x5df2_addition.seg/normal/ui/已经.png";
                public static readonly string[] all = { _yi_wang_png, _yi_jing_png };
            }

        }

        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// The comma inside the file name becomes a double underscore in the constant name,
                /// while the string itself keeps the comma, so the path must match the stored file
                /// name exactly.
                /// </summary>
                public const string _tian_yi_jing_hei_le__wo_men_gai_hui_qu_le_ogg = "z_0x5df2_addition.seg/write/audio/天已经黑了，我们该回去了.ogg";
                public const string _yi_jing_ogg = "z_0x5df2_addition.seg/write/audio/已经.ogg";
                /// <summary>
                /// Sentence first, short clip second.
                /// </summary>
                public static readonly string[] all = { _tian_yi_jing_hei_le__wo_men_gai_hui_qu_le_ogg, _yi_jing_ogg };
            }

            public static class prefab
            {
                public const string painting_model_prefab = "z_0x5df2_addition.seg/write/prefab/painting_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// A separate read/audio file from the write clip of the same name.
                /// </summary>
                public const string _yi_jing_ogg = "z_0x5df2_addition.seg/read/audio/已经.ogg";
            }

            public static class prefab
            {
                public const string eggtwistingmachine_model_prefab = "z_0x5df2_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }

        }

    }
}
