/*
 * Groups the asset paths stored under z_0x65e5_addition.seg by folder: two normal/ui images, two
 * write/audio clips with a write prefab, and one read/audio clip with a read prefab. Folders
 * holding two files also expose an `all` array that lists the same paths in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x65e5_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _ri_chu_png = "z_0x65e5_addition.seg/normal/ui/日出.png";

                public const string _sheng_ri_png = "z_0x65e5_addition.seg/normal/ui/生日.png";
                public static readonly string[] all = new string[]{"z_0x65e5_addition.seg/normal/ui/日出.png", "z_0x65e5_addition.seg/normal/ui/生日.png"};
            }
        }

        public static class write
        {
            public static class audio
            {
                public const string _hong_ri_ogg = "z_0x65e5_addition.seg/write/audio/红日.ogg";

                public const string _hong_ri_shan_shan_fa_guang_ogg = "z_0x65e5_addition.seg/write/audio/红日闪闪发光.ogg";
                /// <summary>
                /// Index 0 is _hong_ri_ogg and index 1 is _hong_ri_shan_shan_fa_guang_ogg. The
                /// literals are copies, not references, so they must be edited together with the
                /// constants above.
                /// </summary>
                public static readonly string[] all = new string[]{"z_0x65e5_addition.seg/write/audio/红日.ogg", "z_0x65e5_addition.seg/write/audio/红日闪闪发光.ogg"};
            }

            public static class prefab
            {
                public const string painting_model_prefab = "z_0x65e5_addition.seg/write/prefab/painting_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                public const string _ri_guang_ogg = "z_0x65e5_addition.seg/read/audio/日光.ogg";
            }

            public static class prefab
            {
                /// <summary>
                /// The file name fishing_model.prefab also sits under other roots, so only the
                /// z_0x65e5_addition.seg prefix distinguishes this copy.
                /// </summary>
                public const string fishing_model_prefab = "z_0x65e5_addition.seg/read/prefab/fishing_model.prefab";
            }
        }
    }
}
