/*
 * Provides constant relative paths for one character segment's assets, organized in nested static
 * classes that copy the folder structure. The folders are normal/ui, write (audio plus one prefab)
 * and read (audio plus one prefab).
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x76ee_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _bi_mu_yu_png = "z_0x76ee_addition.seg/normal/ui/比目鱼.png";
                public const string _mu_guang_png = "z_0x76ee_addition.seg/normal/ui/目光.png";
                public static readonly string[] all = new string[] { _bi_mu_yu_png, _mu_guang_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// Shares its base name with normal.ui._bi_mu_yu_png, but it names the .ogg file
                /// under write/audio, so the two are different assets.
                /// </summary>
                public const string _bi_mu_yu_ogg = "z_0x76ee_addition.seg/write/audio/比目鱼.ogg";
                public const string _bi_mu_yu_zai_hai_li_you_ogg = "z_0x76ee_addition.seg/write/audio/比目鱼在海里游.ogg";
                public static readonly string[] all = new string[] { _bi_mu_yu_ogg, _bi_mu_yu_zai_hai_li_you_ogg };
            }
            public static class prefab
            {
                public const string embroider_model_prefab = "z_0x76ee_addition.seg/write/prefab/embroider_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _jie_mu_ogg = "z_0x76ee_addition.seg/read/audio/节目.ogg";
            }
            public static class prefab
            {
                public const string camera_model_prefab = "z_0x76ee_addition.seg/read/prefab/camera_model.prefab";
            }
        }
    }
}
