/*
 * Holds the z_0x5e03_addition.seg asset paths as constants, one nested static class per folder
 * under that root: normal/ui, write/audio, write/prefab, read/audio and read/prefab.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5e03_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _bu_wa_wa_png = "z_0x5e03_addition.seg/normal/ui/布娃娃.png";
                public const string _mo_bu_png = "z_0x5e03_addition.seg/normal/ui/抹布.png";
                public static readonly string[] all = { _bu_wa_wa_png, _mo_bu_png };
            }

        }

        public static class write
        {
            public static class audio
            {
                public const string _bu_ding_ogg = "z_0x5e03_addition.seg/write/audio/布丁.ogg";
                public const string _wo_xi_huan_chi_bu_ding_ogg = "z_0x5e03_addition.seg/write/audio/我喜欢吃布丁.ogg";
                /// <summary>
                /// Both write clips, with the short clip at index 0 and the sentence at index 1;
                /// the array is built once, before its first use.
                /// </summary>
                public static readonly string[] all = { _bu_ding_ogg, _wo_xi_huan_chi_bu_ding_ogg };
            }

            public static class prefab
            {
                public const string assemblytoy_modify_model_prefab = "z_0x5e03_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                public const string _pu_bu_ogg = "z_0x5e03_addition.seg/read/audio/瀑布.ogg";
            }
            
            public static class prefab
            {
                /// <summary>
                /// The only constant in read/prefab; prefab classes carry no all array.
                /// </summary>
                public const string cottoncandymachine_model_prefab = "z_0x5e03_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }

        }

    }
}
