/*
 * Lists the z_0x5c0f_addition.seg asset paths. Besides the normal, write and read groups, a puzzle
 * group adds images and a prefab of its own. Each nested class is one folder, and each all array
 * repeats its own class's constants in declaration order, so a constant added without also being
 * added to all is left out of that array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5c0f_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _xiao_yang_png = "z_0x5c0f_addition.seg/normal/ui/小羊.png";
                public const string _xiao_niao_png = "z_0x5c0f_addition.seg/normal/ui/小鸟.png";
                public static readonly string[] all = { _xiao_yang_png, _xiao_niao_png };
            }

        }

        public static class puzzle
        {
            public static class ui
            {
                /// <summary>
                /// Same identifier as normal.ui._xiao_yang_png, but a separate file in puzzle/ui;
                /// the enclosing class chooses which one.
                /// </summary>
                public const string _xiao_yang_png = "z_0x5c0f_addition.seg/puzzle/ui/小羊.png";
                public const string _xiao_yang_jian_ying_png = "z_0x5c0f_addition.seg/puzzle/ui/小羊剪影.png";
                public const string _xiao_niao_png = "z_0x5c0f_addition.seg/puzzle/ui/小鸟.png";
                public const string _xiao_niao_jian_ying_png = "z_0x5c0f_addition.seg/puzzle/ui/小鸟剪影.png";
                public const string _bei_jing_png = "z_0x5c0f_addition.seg/puzzle/ui/背景.png";
                /// <summary>
                /// Five entries: each picture comes before its _jian_ying counterpart, with
                /// _bei_jing_png last, so all[4] is the background path.
                /// </summary>
                public static readonly string[] all = { _xiao_yang_png, _xiao_yang_jian_ying_png, _xiao_niao_png, _xiao_niao_jian_ying_png, _bei_jing_png };
            }
            public static class prefab
            {
                /// <summary>
                /// The puzzle prefab has no all array, so it must be named directly.
                /// </summary>
                public const string _xiao_prefab = "z_0x5c0f_addition.seg/puzzle/prefab/小.prefab";
            }

        }

        public static class write
        {
            public static class audio
            {
                public const string _xiao_ji_ogg = "z_0x5c0f_addition.seg/write/audio/小鸡.ogg";
                public const string _xiao_ji_de_yang_zi_xiang_xiao_zi_ogg = "z_0x5c0f_addition.seg/write/audio/小鸡的样子像小字.ogg";
                /// <summary>
                /// Index 0 is the short clip, index 1 the sentence.
                /// </summary>
                public static readonly string[] all = { _xiao_ji_ogg, _xiao_ji_de_yang_zi_xiang_xiao_zi_ogg };
            }

            public static class prefab
            {
                public const string embroider_model_prefab = "z_0x5c0f_addition.seg/write/prefab/embroider_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                public const string _xiao_yu_ogg = "z_0x5c0f_addition.seg/read/audio/小鱼.ogg";
            }

            public static class prefab
            {
                public const string cottoncandymachine_model_prefab = "z_0x5c0f_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }

        }

    }
}
