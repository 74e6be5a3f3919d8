/*
 * Holds the z_0x5b83_addition.seg asset paths in the same normal, write and read layout as
 * z_0x5979_addition_seg, even sharing constant names such as _ta_men_png and
 * read.prefab.fishing_model_prefab. The strings differ in root and file name, so the outer class
 * decides which asset a caller gets.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5b83_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _ta_men_png = "z_0x5b83_addition.seg/normal/ui/它们.png";
                public const string _ta_de_png = "z_0x5b83_addition.seg/normal/ui/它的.png";
                public static readonly string[] all = { _ta_men_png, _ta_de_png };
            }

        }

        public static class write
        {
            public static class audio
            {
                public const string _ta_de_ogg = "z_0x5b83_addition.seg/write/audio/它的.ogg";
                public const string _ta_de_e_duo_chang_chang_de_ogg = "z_0x5b83_addition.seg/write/audio/它的耳朵长长的.ogg";
                /// <summary>
                /// Short clip first, sentence second; a caller that picks by index gets _ta_de_ogg
                /// at 0.
                /// </summary>
                public static readonly string[] all = { _ta_de_ogg, _ta_de_e_duo_chang_chang_de_ogg };
            }

            public static class prefab
            {
                /// <summary>
                /// This is the only prefab under write, and it has no all array.
                /// </summary>
                public const string magicliquid_model_prefab = "z_0x5b83_addition.seg/write/prefab/magicliquid_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                public const string _ta_men_ogg = "z_0x5b83_addition.seg/read/audio/它们.ogg";
            }

            public static class prefab
            {
                public const string fishing_model_prefab = "z_0x5b83_addition.seg/read/prefab/fishing_model.prefab";
            }

        }

    }
}
