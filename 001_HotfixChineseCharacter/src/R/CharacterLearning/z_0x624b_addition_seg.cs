/*
 * Maps asset paths under the z_0x624b_addition.seg root into nested static classes whose nesting
 * follows the folders in each path: bumpercar/audio, normal/ui, write/audio, write/prefab,
 * read/audio and read/prefab. Each value is a constant relative path that callers read directly.
 * The only runtime state is the `all` arrays, which static initialization fills before their class
 * is first used.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x624b_addition_seg
    {
        public static class bumpercar
        {
            public static class audio
            {
                public const string _da_ogg = "z_0x624b_addition.seg/bumpercar/audio/大.ogg";

                public const string _xi_ogg = "z_0x624b_addition.seg/bumpercar/audio/洗.ogg";
                /// <summary>
                /// The array repeats the two paths as literals instead of referencing the constants
                /// above, so renaming, adding or removing a file means editing both the constant
                /// and this list, keeping the same order.
                /// </summary>
                public static readonly string[] all = new string[]{"z_0x624b_addition.seg/bumpercar/audio/大.ogg", "z_0x624b_addition.seg/bumpercar/audio/洗.ogg"};
            }
        }

        public static class normal
        {
            public static class ui
            {
                public const string _da_shou_png = "z_0x624b_addition.seg/normal/ui/大手.png";

                public const string _xi_shou_png = "z_0x624b_addition.seg/normal/ui/洗手.png";
                public static readonly string[] all = new string[]{"z_0x624b_addition.seg/normal/ui/大手.png", "z_0x624b_addition.seg/normal/ui/洗手.png"};
            }
        }

        public static class write
        {
            public static class audio
            {
                public const string _shou_tao_ogg = "z_0x624b_addition.seg/write/audio/手套.ogg";

                public const string _shou_tao_dai_qi_lai_nuan_hu_hu_de_ogg = "z_0x624b_addition.seg/write/audio/手套戴起来暖乎乎的.ogg";
                public static readonly string[] all = new string[]{"z_0x624b_addition.seg/write/audio/手套.ogg", "z_0x624b_addition.seg/write/audio/手套戴起来暖乎乎的.ogg"};
            }

            public static class prefab
            {
                public const string assemblytoy_modify_model_prefab = "z_0x624b_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }

        public static class read
        {
            /// <summary>
            /// Folders holding a single file, such as this one and both prefab folders, get one
            /// constant and no `all` array, so they cannot be enumerated the way the two-file
            /// folders can.
            /// </summary>
            public static class audio
            {
                public const string _shou_biao_ogg = "z_0x624b_addition.seg/read/audio/手表.ogg";
            }

            public static class prefab
            {
                public const string eggtwistingmachine_model_prefab = "z_0x624b_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
}
