/*
 * Supplies the z_0x5f00_addition.seg asset paths as const strings, grouped by nested classes named
 * after the folders in each path.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5f00_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _kai_guan_png = "z_0x5f00_addition.seg/normal/ui/开关.png";
                public const string _kai_hua_png = "z_0x5f00_addition.seg/normal/ui/开花.png";
                public static readonly string[] all = { _kai_guan_png, _kai_hua_png };
            }

        }
        
        public static class write
        {
            public static class audio
            {
                public const string _ma_ma_yong_yue_chi_kai_men_ogg = "z_0x5f00_addition.seg/write/audio/妈妈用钥匙开门.ogg";
                public const string _kai_men_ogg = "z_0x5f00_addition.seg/write/audio/开门.ogg";
                /// <summary>
                /// Sentence clip first and short clip second, so all[1] is _kai_men_ogg.
                /// </summary>
                public static readonly string[] all = { _ma_ma_yong_yue_chi_kai_men_ogg, _kai_men_ogg };
            }

            public static class prefab
            {
                public const string magicliquid_model_prefab = "z_0x5f00_addition.seg/write/prefab/magicliquid_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// A single read clip, so read.audio needs no all array.
                /// </summary>
                public const string _kai_xin_ogg = "z_0x5f00_addition.seg/read/audio/开心.ogg";
            }

            public static class prefab
            {
                /// <summary>
                /// The read/prefab file name here matches one under other roots; only the root
                /// segment tells them apart.
                /// </summary>
                public const string magicmirror_model_prefab = "z_0x5f00_addition.seg/read/prefab/magicmirror_model.prefab";
            }
            
        }

    }
}
