/*
 * Lists the asset paths under z_0x5de6_addition.seg, split into normal, write and read groups,
 * each a folder chain of nested static classes.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5de6_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _zuo_shou_png = "z_0x5de6_addition.seg/normal/ui/左手.png";
                public const string _zuo_bian_png = "z_0x5de6_addition.seg/normal/ui/左边.png";
                public static readonly string[] all = { _zuo_shou_png, _zuo_bian_png };
            }

        }

        public static class write
        {
            public static class audio
            {
                public const string _xia_ge_lu_kou_xu_yao_zuo_zhuan_ogg = "z_0x5de6_addition.seg/write/audio/下个路口需要左转.ogg";
                public const string _zuo_zhuan_ogg = "z_0x5de6_addition.seg/write/audio/左转.ogg";
                /// <summary>
                /// Sentence clip first and short clip second, so all[1] is _zuo_zhuan_ogg; other
                /// classes put the short clip first, so indices do not carry over between them.
                /// </summary>
                public static readonly string[] all = { _xia_ge_lu_kou_xu_yao_zuo_zhuan_ogg, _zuo_zhuan_ogg };
            }

            public static class prefab
            {
                public const string digsand_model_prefab = "z_0x5de6_addition.seg/write/prefab/digsand_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Single clip in read/audio, so there is no all array here.
                /// </summary>
                public const string _zuo_e_ogg = "z_0x5de6_addition.seg/read/audio/左耳.ogg";
            }

            public static class prefab
            {
                public const string fishing_model_prefab = "z_0x5de6_addition.seg/read/prefab/fishing_model.prefab";
            }

        }

    }
}
