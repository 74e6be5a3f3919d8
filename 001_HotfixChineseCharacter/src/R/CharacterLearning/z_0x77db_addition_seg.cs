namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// Maps one character segment's assets to constant relative paths, with nested classes matching
    /// folders: normal/ui, write/audio, write/prefab, read/audio and read/prefab. The ui and write
    /// audio groups are also available as all arrays, listed in declaration order.
    /// </summary>
    public static class z_0x77db_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _mao_tou_png = "z_0x77db_addition.seg/normal/ui/矛头.png";
                public const string _chang_mao_png = "z_0x77db_addition.seg/normal/ui/长矛.png";
                public static readonly string[] all = new string[] { _mao_tou_png, _chang_mao_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _wo_men_zhi_jian_you_dian_xiao_mao_dun_ogg = "z_0x77db_addition.seg/write/audio/我们之间有点小矛盾.ogg";
                public const string _mao_dun_ogg = "z_0x77db_addition.seg/write/audio/矛盾.ogg";
                public static readonly string[] all = new string[] { _wo_men_zhi_jian_you_dian_xiao_mao_dun_ogg, _mao_dun_ogg };
            }
            public static class prefab
            {
                public const string digsand_model_prefab = "z_0x77db_addition.seg/write/prefab/digsand_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Shares its base name with normal.ui._chang_mao_png but is the read audio clip,
                /// so changing one path does not affect the other.
                /// </summary>
                public const string _chang_mao_ogg = "z_0x77db_addition.seg/read/audio/长矛.ogg";
            }
            public static class prefab
            {
                public const string fishing_model_prefab = "z_0x77db_addition.seg/read/prefab/fishing_model.prefab";
            }
        }
    }
}
