/*
 * Lists the asset paths under z_0x6735_addition.seg as constants nested by folder: normal/ui
 * images, write/audio clips with a write prefab, and a read/audio clip with a read prefab. Each
 * two-file folder also holds an `all` array repeating its paths in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x6735_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _yun_duo_png = "z_0x6735_addition.seg/normal/ui/云朵.png";

                public const string _hua_duo_png = "z_0x6735_addition.seg/normal/ui/花朵.png";
                public static readonly string[] all = new string[]{"z_0x6735_addition.seg/normal/ui/云朵.png", "z_0x6735_addition.seg/normal/ui/花朵.png"};
            }
        }

        public static class write
        {
            public static class audio
            {
                public const string _duo_duo_ogg = "z_0x6735_addition.seg/write/audio/朵朵.ogg";

                public const string _duo_duo_bai_yun_zai_tian_shang_piao_ogg = "z_0x6735_addition.seg/write/audio/朵朵白云在天上飘.ogg";
                public static readonly string[] all = new string[]{"z_0x6735_addition.seg/write/audio/朵朵.ogg", "z_0x6735_addition.seg/write/audio/朵朵白云在天上飘.ogg"};
            }

            public static class prefab
            {
                /// <summary>
                /// embroider_model.prefab is also listed under z_0x6765_addition.seg. The two are
                /// separate paths that differ only in the root prefix.
                /// </summary>
                public const string embroider_model_prefab = "z_0x6735_addition.seg/write/prefab/embroider_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                public const string _e_duo_ogg = "z_0x6735_addition.seg/read/audio/耳朵.ogg";
            }

            public static class prefab
            {
                public const string eggtwistingmachine_model_prefab = "z_0x6735_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
}
