/*
 * Holds the z_0x60a8_addition.seg asset paths as constants; the class chain around each one is the
 * folder chain in its string.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x60a8_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _nin_hao_png = "z_0x60a8_addition.seg/normal/ui/您好.png";
                public const string _nin_de_png = "z_0x60a8_addition.seg/normal/ui/您的.png";
                /// <summary>
                /// Both ui images in declaration order.
                /// </summary>
                public static readonly string[] all = { _nin_hao_png, _nin_de_png };
            }

        }

        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// write.audio._nin_hao_ogg and read.audio._nin_hao_ogg share a name and a file
                /// name but sit in different folders, so which class is named decides the file.
                /// </summary>
                public const string _nin_hao_ogg = "z_0x60a8_addition.seg/write/audio/您好.ogg";
                public const string _ye_ye_nin_hao_ogg = "z_0x60a8_addition.seg/write/audio/爷爷您好.ogg";
                /// <summary>
                /// Short clip first, then the sentence.
                /// </summary>
                public static readonly string[] all = { _nin_hao_ogg, _ye_ye_nin_hao_ogg };
            }

            public static class prefab
            {
                public const string embroider_model_prefab = "z_0x60a8_addition.seg/write/prefab/embroider_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                public const string _nin_hao_ogg = "z_0x60a8_addition.seg/read/audio/您好.ogg";
            }

            public static class prefab
            {
                public const string magicmirror_model_prefab = "z_0x60a8_addition.seg/read/prefab/magicmirror_model.prefab";
            }

        }

    }
}
