/*
 * Holds the z_0x672c_addition.seg asset paths in classes nested by folder: two normal/ui images,
 * two write/audio clips and a write prefab, plus one read/audio clip and a read prefab. Two-file
 * folders add an `all` array with the same paths in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x672c_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _yi_ben_png = "z_0x672c_addition.seg/normal/ui/一本.png";

                public const string _ben_zi_png = "z_0x672c_addition.seg/normal/ui/本子.png";
                public static readonly string[] all = new string[]{"z_0x672c_addition.seg/normal/ui/一本.png", "z_0x672c_addition.seg/normal/ui/本子.png"};
            }
        }

        public static class write
        {
            public static class audio
            {
                public const string _shu_ben_ogg = "z_0x672c_addition.seg/write/audio/书本.ogg";

                public const string _wo_you_xin_shu_ben_la_ogg = "z_0x672c_addition.seg/write/audio/我有新书本啦.ogg";
                public static readonly string[] all = new string[]{"z_0x672c_addition.seg/write/audio/书本.ogg", "z_0x672c_addition.seg/write/audio/我有新书本啦.ogg"};
            }

            public static class prefab
            {
                public const string painting_model_prefab = "z_0x672c_addition.seg/write/prefab/painting_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// The file name matches write.audio._shu_ben_ogg, and so does the member name.
                /// Only the read folder in the path separates the two clips, so callers must
                /// qualify the reference.
                /// </summary>
                public const string _shu_ben_ogg = "z_0x672c_addition.seg/read/audio/书本.ogg";
            }

            public static class prefab
            {
                public const string eggtwistingmachine_model_prefab = "z_0x672c_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
}
