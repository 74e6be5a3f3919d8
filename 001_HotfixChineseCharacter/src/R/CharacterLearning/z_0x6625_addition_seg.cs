/*
 * Holds the asset paths under z_0x6625_addition.seg in classes nested by folder: normal/ui images,
 * write/audio clips with a write prefab, and a read/audio clip with a read prefab. Two-file
 * folders add an `all` array repeating their paths in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x6625_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _chun_tian_png = "z_0x6625_addition.seg/normal/ui/春天.png";

                public const string _chun_feng_png = "z_0x6625_addition.seg/normal/ui/春风.png";
                public static readonly string[] all = new string[]{"z_0x6625_addition.seg/normal/ui/春天.png", "z_0x6625_addition.seg/normal/ui/春风.png"};
            }
        }

        public static class write
        {
            public static class audio
            {
                public const string _chun_jie_ogg = "z_0x6625_addition.seg/write/audio/春节.ogg";

                /// <summary>
                /// The literal keeps full-width punctuation between the Chinese words, because the
                /// string is the asset path itself. The member name uses underscores at those
                /// spots, so an edit must preserve the punctuation in the path, not in the name.
                /// </summary>
                public const string _chun_jie_dao_le__wo_men_tie_chun_lian__fang_bian_pao_ogg = "z_0x6625_addition.seg/write/audio/春节到了，我们贴春联、放鞭炮.ogg";
                public static readonly string[] all = new string[]{"z_0x6625_addition.seg/write/audio/春节.ogg", "z_0x6625_addition.seg/write/audio/春节到了，我们贴春联、放鞭炮.ogg"};
            }

            public static class prefab
            {
                public const string playgift_modify_model_prefab = "z_0x6625_addition.seg/write/prefab/playgift_modify_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                public const string _chun_tian_ogg = "z_0x6625_addition.seg/read/audio/春天.ogg";
            }

            public static class prefab
            {
                public const string camera_model_prefab = "z_0x6625_addition.seg/read/prefab/camera_model.prefab";
            }
        }
    }
}
