/*
 * Defines relative asset paths for one character segment, with nested static classes standing for
 * folders: ui images, write audio with a write prefab, and read audio with a read prefab. The ui
 * and write audio groups also expose all arrays holding their two members.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x7532_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _jia_chong_png = "z_0x7532_addition.seg/normal/ui/甲虫.png";
                public const string _jia_yu_png = "z_0x7532_addition.seg/normal/ui/甲鱼.png";
                public static readonly string[] all = new string[] { _jia_chong_png, _jia_yu_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _wo_de_zhi_jia_gan_gan_jing_jing_ogg = "z_0x7532_addition.seg/write/audio/我的指甲干干净净.ogg";
                public const string _zhi_jia_ogg = "z_0x7532_addition.seg/write/audio/指甲.ogg";
                /// <summary>
                /// Element 0 is the longer sentence clip and element 1 the short clip, matching
                /// declaration order. Code that picks a clip by position relies on this order.
                /// </summary>
                public static readonly string[] all = new string[] { _wo_de_zhi_jia_gan_gan_jing_jing_ogg, _zhi_jia_ogg };
            }
            public static class prefab
            {
                public const string painting_model_prefab = "z_0x7532_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _ma_jia_ogg = "z_0x7532_addition.seg/read/audio/马甲.ogg";
            }
            public static class prefab
            {
                public const string eggtwistingmachine_model_prefab = "z_0x7532_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
}
