/*
 * Provides the z_0x5c71_addition.seg asset paths as constants nested by folder: normal/ui images,
 * write clips and prefab, read clip and prefab.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5c71_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _shan_yang_png = "z_0x5c71_addition.seg/normal/ui/山羊.png";
                public const string _gao_shan_png = "z_0x5c71_addition.seg/normal/ui/高山.png";
                public static readonly string[] all = { _shan_yang_png, _gao_shan_png };
            }

        }

        public static class write
        {
            public static class audio
            {
                public const string _da_shan_ogg = "z_0x5c71_addition.seg/write/audio/大山.ogg";
                public const string _da_shan_shang_you_hen_duo_shu_ogg = "z_0x5c71_addition.seg/write/audio/大山上有很多树.ogg";
                /// <summary>
                /// Shared array holding both write clips, short one first. readonly stops the field
                /// being reassigned but not an element being written, and every reader would then
                /// see that write.
                /// </summary>
                public static readonly string[] all = { _da_shan_ogg, _da_shan_shang_you_hen_duo_shu_ogg };
            }

            public static class prefab
            {
                public const string painting_model_prefab = "z_0x5c71_addition.seg/write/prefab/painting_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                public const string _shan_dong_ogg = "z_0x5c71_addition.seg/read/audio/山洞.ogg";
            }

            public static class prefab
            {
                /// <summary>
                /// This prefab file name appears under other roots too; the root segment keeps this
                /// path distinct.
                /// </summary>
                public const string eggtwistingmachine_model_prefab = "z_0x5c71_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }

        }

    }
}
