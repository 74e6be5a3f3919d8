/*
 * Maps the asset paths under z_0x672f_addition.seg into nested classes for normal/ui, write/audio,
 * write/prefab, read/audio and read/prefab. Folders with two files also expose an `all` array of
 * the same literals in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x672f_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _suan_shu_png = "z_0x672f_addition.seg/normal/ui/算术.png";

                public const string _mei_shu_png = "z_0x672f_addition.seg/normal/ui/美术.png";
                public static readonly string[] all = new string[]{"z_0x672f_addition.seg/normal/ui/算术.png", "z_0x672f_addition.seg/normal/ui/美术.png"};
            }
        }

        public static class write
        {
            public static class audio
            {
                public const string _shang_mei_shu_ke_la_ogg = "z_0x672f_addition.seg/write/audio/上美术课啦.ogg";

                public const string _mei_shu_ogg = "z_0x672f_addition.seg/write/audio/美术.ogg";
                /// <summary>
                /// The sentence clip is listed first: index 0 is _shang_mei_shu_ke_la_ogg and index
                /// 1 is _mei_shu_ogg, following the declaration order above.
                /// </summary>
                public static readonly string[] all = new string[]{"z_0x672f_addition.seg/write/audio/上美术课啦.ogg", "z_0x672f_addition.seg/write/audio/美术.ogg"};
            }

            public static class prefab
            {
                public const string magicliquid_model_prefab = "z_0x672f_addition.seg/write/prefab/magicliquid_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                public const string _shou_shu_ogg = "z_0x672f_addition.seg/read/audio/手术.ogg";
            }

            public static class prefab
            {
                public const string camera_model_prefab = "z_0x672f_addition.seg/read/prefab/camera_model.prefab";
            }
        }
    }
}
