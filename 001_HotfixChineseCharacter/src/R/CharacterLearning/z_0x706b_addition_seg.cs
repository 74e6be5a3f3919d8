/*
 * Lists the asset paths under z_0x706b_addition.seg as constants nested by folder: normal/ui
 * images, write/audio clips with a write prefab, and a read/audio clip with a read prefab. Each
 * two-file folder also exposes an `all` array repeating its paths in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x706b_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _da_huo_png = "z_0x706b_addition.seg/normal/ui/大火.png";

                public const string _huo_dui_png = "z_0x706b_addition.seg/normal/ui/火堆.png";
                public static readonly string[] all = new string[]{"z_0x706b_addition.seg/normal/ui/大火.png", "z_0x706b_addition.seg/normal/ui/火堆.png"};
            }
        }

        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// The literal contains full-width punctuation that belongs to the file name. The
                /// member name uses underscores there instead, so an edit must keep the punctuation
                /// in the path.
                /// </summary>
                public const string _kuai_kan__huo_yan_ran_qi_lai_la_ogg = "z_0x706b_addition.seg/write/audio/快看，火焰燃起来啦.ogg";

                public const string _huo_yan_ogg = "z_0x706b_addition.seg/write/audio/火焰.ogg";
                public static readonly string[] all = new string[]{"z_0x706b_addition.seg/write/audio/快看，火焰燃起来啦.ogg", "z_0x706b_addition.seg/write/audio/火焰.ogg"};
            }

            public static class prefab
            {
                public const string assemblytoy_modify_model_prefab = "z_0x706b_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                public const string _huo_che_ogg = "z_0x706b_addition.seg/read/audio/火车.ogg";
            }

            public static class prefab
            {
                public const string magicmirror_model_prefab = "z_0x706b_addition.seg/read/prefab/magicmirror_model.prefab";
            }
        }
    }
}
