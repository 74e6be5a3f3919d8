/*
 * Keeps the z_0x5de5_addition.seg asset paths as constants whose nested class chain repeats the
 * folder chain in the string, such as write.prefab for write/prefab/painting_model.prefab.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5de5_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _gong_ren_png = "z_0x5de5_addition.seg/normal/ui/工人.png";
                public const string _shou_gong_png = "z_0x5de5_addition.seg/normal/ui/手工.png";
                public static readonly string[] all = { _gong_ren_png, _shou_gong_png };
            }

        }

        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// write.audio._gong_ju_ogg and read.audio._gong_ju_ogg share a name and a file
                /// name but point into different folders, so code must use the right enclosing
                /// class.
                /// </summary>
                public const string _gong_ju_ogg = "z_0x5de5_addition.seg/write/audio/工具.ogg";
                public const string _gong_ju_xiang_you_hao_duo_xiu_li_gong_ju_ogg = "z_0x5de5_addition.seg/write/audio/工具箱有好多修理工具.ogg";
                /// <summary>
                /// Listed in declaration order: the short clip, then the sentence.
                /// </summary>
                public static readonly string[] all = { _gong_ju_ogg, _gong_ju_xiang_you_hao_duo_xiu_li_gong_ju_ogg };
            }

            public static class prefab
            {
                public const string painting_model_prefab = "z_0x5de5_addition.seg/write/prefab/painting_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                public const string _gong_ju_ogg = "z_0x5de5_addition.seg/read/audio/工具.ogg";
            }

            public static class prefab
            {
                public const string cottoncandymachine_model_prefab = "z_0x5de5_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }

        }

    }
}
