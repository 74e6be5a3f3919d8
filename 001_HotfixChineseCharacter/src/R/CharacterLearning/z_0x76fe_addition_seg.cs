/*
 * Collects one character segment's asset paths as constants nested by folder: normal/ui images,
 * write audio and prefab, a bumpercar group with one audio clip, and read audio and prefab. Only
 * the groups with two or more entries carry an all array, so the bumpercar clip and the prefabs
 * must be referenced by field name.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x76fe_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _dun_pai_png = "z_0x76fe_addition.seg/normal/ui/盾牌.png";
                public const string _dun_mian_png = "z_0x76fe_addition.seg/normal/ui/盾面.png";
                public static readonly string[] all = new string[] { _dun_pai_png, _dun_mian_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _mao_dun_ogg = "z_0x76fe_addition.seg/write/audio/矛盾.ogg";
                public const string _lao_shi_bang_wo_men_jie_jue_le_mao_dun_ogg = "z_0x76fe_addition.seg/write/audio/老师帮我们解决了矛盾.ogg";
                public static readonly string[] all = new string[] { _mao_dun_ogg, _lao_shi_bang_wo_men_jie_jue_le_mao_dun_ogg };
            }
            public static class prefab
            {
                public const string digsand_model_prefab = "z_0x76fe_addition.seg/write/prefab/digsand_model.prefab";
            }
        }
        public static class bumpercar
        {
            public static class audio
            {
                /// <summary>
                /// Is the only bumpercar asset in this segment. It does not appear in any all
                /// array, so code that walks those arrays will not see it.
                /// </summary>
                public const string _pai_ogg = "z_0x76fe_addition.seg/bumpercar/audio/牌.ogg";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Shares its base name with normal.ui._dun_pai_png, but it is the .ogg file under
                /// read/audio and refers to a different file.
                /// </summary>
                public const string _dun_pai_ogg = "z_0x76fe_addition.seg/read/audio/盾牌.ogg";
            }
            public static class prefab
            {
                public const string fishing_model_prefab = "z_0x76fe_addition.seg/read/prefab/fishing_model.prefab";
            }
        }
    }
}
