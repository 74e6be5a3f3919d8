/*
 * Lists the asset paths under z_0x672b_addition.seg as constants nested by folder: normal/ui,
 * write/audio, write/prefab, read/audio and read/prefab. The two-file folders also expose an `all`
 * array of the same paths in declaration order for loading as a group.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x672b_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _zhou_mo_png = "z_0x672b_addition.seg/normal/ui/周末.png";

                public const string _mo_wei_png = "z_0x672b_addition.seg/normal/ui/末尾.png";
                public static readonly string[] all = new string[]{"z_0x672b_addition.seg/normal/ui/周末.png", "z_0x672b_addition.seg/normal/ui/末尾.png"};
            }
        }

        public static class write
        {
            public static class audio
            {
                public const string _yue_mo_ogg = "z_0x672b_addition.seg/write/audio/月末.ogg";

                public const string _yue_mo_shi_yi_ge_yue_de_zui_hou_yi_tian_ogg = "z_0x672b_addition.seg/write/audio/月末是一个月的最后一天.ogg";
                /// <summary>
                /// Index 0 is _yue_mo_ogg and index 1 is
                /// _yue_mo_shi_yi_ge_yue_de_zui_hou_yi_tian_ogg. The array holds literal copies, so
                /// an edited constant does not change it.
                /// </summary>
                public static readonly string[] all = new string[]{"z_0x672b_addition.seg/write/audio/月末.ogg", "z_0x672b_addition.seg/write/audio/月末是一个月的最后一天.ogg"};
            }

            public static class prefab
            {
                public const string magicliquid_model_prefab = "z_0x672b_addition.seg/write/prefab/magicliquid_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                public const string _rou_mo_ogg = "z_0x672b_addition.seg/read/audio/肉末.ogg";
            }

            public static class prefab
            {
                public const string camera_model_prefab = "z_0x672b_addition.seg/read/prefab/camera_model.prefab";
            }
        }
    }
}
