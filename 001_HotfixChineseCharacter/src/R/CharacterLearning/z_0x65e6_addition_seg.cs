/*
 * Lists the asset paths under z_0x65e6_addition.seg as constants nested by folder: normal/ui
 * images, write/audio clips and a write prefab, and a read/audio clip with a read prefab. Folders
 * with two files carry an `all` array holding the same paths in declaration order, for loading as
 * a group.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x65e6_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _yuan_dan_png = "z_0x65e6_addition.seg/normal/ui/元旦.png";

                public const string _hua_dan_png = "z_0x65e6_addition.seg/normal/ui/花旦.png";
                public static readonly string[] all = new string[]{"z_0x65e6_addition.seg/normal/ui/元旦.png", "z_0x65e6_addition.seg/normal/ui/花旦.png"};
            }
        }

        public static class write
        {
            public static class audio
            {
                public const string _yuan_dan_ogg = "z_0x65e6_addition.seg/write/audio/元旦.ogg";

                public const string _yuan_dan_shi_xin_nian_de_di_yi_tian_ogg = "z_0x65e6_addition.seg/write/audio/元旦是新年的第一天.ogg";
                public static readonly string[] all = new string[]{"z_0x65e6_addition.seg/write/audio/元旦.ogg", "z_0x65e6_addition.seg/write/audio/元旦是新年的第一天.ogg"};
            }

            public static class prefab
            {
                public const string magicliquid_model_prefab = "z_0x65e6_addition.seg/write/prefab/magicliquid_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// This member shares its name with write.audio._yuan_dan_ogg but resolves to the
                /// read/audio folder, so references must be qualified by read or write to select
                /// the intended clip.
                /// </summary>
                public const string _yuan_dan_ogg = "z_0x65e6_addition.seg/read/audio/元旦.ogg";
            }

            public static class prefab
            {
                public const string magicmirror_model_prefab = "z_0x65e6_addition.seg/read/prefab/magicmirror_model.prefab";
            }
        }
    }
}
