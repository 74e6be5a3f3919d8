/*
 * Holds the z_0x6765_addition.seg asset paths in nested classes for normal/ui, write/audio,
 * write/prefab, read/audio and read/prefab. Folders with two files also expose an `all` array of
 * the same literal paths in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x6765_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _hui_lai_png = "z_0x6765_addition.seg/normal/ui/回来.png";

                public const string _jin_lai_png = "z_0x6765_addition.seg/normal/ui/进来.png";
                public static readonly string[] all = new string[]{"z_0x6765_addition.seg/normal/ui/回来.png", "z_0x6765_addition.seg/normal/ui/进来.png"};
            }
        }

        public static class write
        {
            public static class audio
            {
                public const string _lai_wang_ogg = "z_0x6765_addition.seg/write/audio/来往.ogg";

                public const string _lu_shang_lai_wang_de_che_liang_hen_duo_ogg = "z_0x6765_addition.seg/write/audio/路上来往的车辆很多.ogg";
                /// <summary>
                /// Index 0 is _lai_wang_ogg and index 1 is
                /// _lu_shang_lai_wang_de_che_liang_hen_duo_ogg. The entries are copies of the
                /// constants and must be edited alongside them.
                /// </summary>
                public static readonly string[] all = new string[]{"z_0x6765_addition.seg/write/audio/来往.ogg", "z_0x6765_addition.seg/write/audio/路上来往的车辆很多.ogg"};
            }

            public static class prefab
            {
                public const string embroider_model_prefab = "z_0x6765_addition.seg/write/prefab/embroider_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                public const string _qi_lai_ogg = "z_0x6765_addition.seg/read/audio/起来.ogg";
            }

            public static class prefab
            {
                public const string fishing_model_prefab = "z_0x6765_addition.seg/read/prefab/fishing_model.prefab";
            }
        }
    }
}
