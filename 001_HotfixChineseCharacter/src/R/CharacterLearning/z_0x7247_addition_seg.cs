/*
 * Gathers the resource paths of one character segment as constants whose nested class names follow
 * the folders below the segment root. For example, write.audio holds files from write/audio. Only
 * normal/ui and write/audio carry an all array; the prefab and read audio classes hold one path
 * each.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x7247_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _yi_pian_png = "z_0x7247_addition.seg/normal/ui/一片.png";
                public const string _ka_pian_png = "z_0x7247_addition.seg/normal/ui/卡片.png";
                public static readonly string[] all = new string[] { _yi_pian_png, _ka_pian_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _dong_hua_pian_ogg = "z_0x7247_addition.seg/write/audio/动画片.ogg";
                public const string _wo_xi_huan_kan_dong_hua_pian_ogg = "z_0x7247_addition.seg/write/audio/我喜欢看动画片.ogg";
                /// <summary>
                /// Lists the two paths above in the same order. Code that walks this array sees
                /// only these entries, so any new write audio constant must be appended here as
                /// well.
                /// </summary>
                public static readonly string[] all = new string[] { _dong_hua_pian_ogg, _wo_xi_huan_kan_dong_hua_pian_ogg };
            }
            public static class prefab
            {
                public const string painting_model_prefab = "z_0x7247_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _zhao_pian_ogg = "z_0x7247_addition.seg/read/audio/照片.ogg";
            }
            public static class prefab
            {
                public const string balloon_model_prefab = "z_0x7247_addition.seg/read/prefab/balloon_model.prefab";
            }
        }
    }
}
