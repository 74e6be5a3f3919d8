/*
 * Collects the asset paths under z_0x65e7_addition.seg into nested classes mirroring normal/ui,
 * write/audio, write/prefab, read/audio and read/prefab. Each two-file folder also has an `all`
 * array of the same literal paths, while each single-file folder exposes only its constant.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x65e7_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _jiu_shu_png = "z_0x65e7_addition.seg/normal/ui/旧书.png";

                public const string _jiu_mu_tou_png = "z_0x65e7_addition.seg/normal/ui/旧木头.png";
                public static readonly string[] all = new string[]{"z_0x65e7_addition.seg/normal/ui/旧书.png", "z_0x65e7_addition.seg/normal/ui/旧木头.png"};
            }
        }

        public static class write
        {
            public static class audio
            {
                public const string _wo_you_yi_jian_jiu_yi_fu_ogg = "z_0x65e7_addition.seg/write/audio/我有一件旧衣服.ogg";

                public const string _jiu_yi_ogg = "z_0x65e7_addition.seg/write/audio/旧衣.ogg";
                /// <summary>
                /// Here the longer file name comes first: index 0 is _wo_you_yi_jian_jiu_yi_fu_ogg
                /// and index 1 is _jiu_yi_ogg. That is the reverse of roots that list the short
                /// clip first, so code indexing `all` cannot assume one order across roots.
                /// </summary>
                public static readonly string[] all = new string[]{"z_0x65e7_addition.seg/write/audio/我有一件旧衣服.ogg", "z_0x65e7_addition.seg/write/audio/旧衣.ogg"};
            }

            public static class prefab
            {
                public const string magicliquid_model_prefab = "z_0x65e7_addition.seg/write/prefab/magicliquid_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                public const string _jiu_shu_ogg = "z_0x65e7_addition.seg/read/audio/旧书.ogg";
            }

            public static class prefab
            {
                public const string magicmirror_model_prefab = "z_0x65e7_addition.seg/read/prefab/magicmirror_model.prefab";
            }
        }
    }
}
