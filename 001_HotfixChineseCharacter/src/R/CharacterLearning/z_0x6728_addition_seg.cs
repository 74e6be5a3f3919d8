/*
 * Collects the asset paths under z_0x6728_addition.seg. A puzzle folder holds ui images, a
 * fragment clip and a prefab, alongside the write and read folders that each have one audio folder
 * and one prefab. Only ui and write/audio contain several files, so only they carry an `all`
 * array, built from literal copies of their constants.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x6728_addition_seg
    {
        public static class puzzle
        {
            public static class ui
            {
                public const string _zhuo_mu_niao_png = "z_0x6728_addition.seg/puzzle/ui/啄木鸟.png";

                public const string _zhuo_mu_niao_jian_ying_png = "z_0x6728_addition.seg/puzzle/ui/啄木鸟剪影.png";

                public const string _mu_tou_png = "z_0x6728_addition.seg/puzzle/ui/木头.png";

                public const string _mu_tou_jian_ying_png = "z_0x6728_addition.seg/puzzle/ui/木头剪影.png";

                public const string _bei_jing_png = "z_0x6728_addition.seg/puzzle/ui/背景.png";
                /// <summary>
                /// Five entries in declaration order: index 0 and 2 are images, each followed by
                /// its 剪影 counterpart at 1 and 3, and 背景.png is last at index 4.
                /// </summary>
                public static readonly string[] all = new string[]{"z_0x6728_addition.seg/puzzle/ui/啄木鸟.png", "z_0x6728_addition.seg/puzzle/ui/啄木鸟剪影.png", "z_0x6728_addition.seg/puzzle/ui/木头.png", "z_0x6728_addition.seg/puzzle/ui/木头剪影.png", "z_0x6728_addition.seg/puzzle/ui/背景.png"};
            }

            public static class audio
            {
                /// <summary>
                /// Unlike the puzzle audio of z_0x661f and z_0x6c14, this root has a fragment
                /// folder but no sound folder. The fragment folder's single clip comes without an
                /// `all` array.
                /// </summary>
                public static class fragment
                {
                    public const string _xi_huan_ogg = "z_0x6728_addition.seg/puzzle/audio/fragment/喜欢.ogg";
                }
            }

            public static class prefab
            {
                public const string _mu_prefab = "z_0x6728_addition.seg/puzzle/prefab/木.prefab";
            }
        }

        public static class write
        {
            public static class audio
            {
                public const string _wa__zhe_li_you_yi_ge_xiao_mu_wu_ogg = "z_0x6728_addition.seg/write/audio/哇，这里有一个小木屋.ogg";

                public const string _mu_wu_ogg = "z_0x6728_addition.seg/write/audio/木屋.ogg";
                /// <summary>
                /// Index 0 is the sentence clip _wa__zhe_li_you_yi_ge_xiao_mu_wu_ogg and index 1 is
                /// _mu_wu_ogg. Keep this in step with the constants above when either changes.
                /// </summary>
                public static readonly string[] all = new string[]{"z_0x6728_addition.seg/write/audio/哇，这里有一个小木屋.ogg", "z_0x6728_addition.seg/write/audio/木屋.ogg"};
            }

            public static class prefab
            {
                public const string digsand_model_prefab = "z_0x6728_addition.seg/write/prefab/digsand_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                public const string _shu_mu_ogg = "z_0x6728_addition.seg/read/audio/树木.ogg";
            }

            public static class prefab
            {
                public const string balloon_model_prefab = "z_0x6728_addition.seg/read/prefab/balloon_model.prefab";
            }
        }
    }
}
