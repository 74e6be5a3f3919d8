/*
 * Maps the z_0x5df1_addition.seg assets to compile-time path strings. Every string starts with
 * that root and then the same folders its nested classes are named after.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5df1_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _zhi_ji_png = "z_0x5df1_addition.seg/normal/ui/知己.png";
                public const string _zi_ji_png = "z_0x5df1_addition.seg/normal/ui/自己.png";
                public static readonly string[] all = { _zhi_ji_png, _zi_ji_png };
            }

        }

        public static class write
        {
            public static class audio
            {
                public const string _wo_hui_zi_ji_chi_fan_ogg = "z_0x5df1_addition.seg/write/audio/我会自己吃饭.ogg";
                public const string _zi_ji_ogg = "z_0x5df1_addition.seg/write/audio/自己.ogg";
                /// <summary>
                /// Two write clips with the sentence first; all[0] is _wo_hui_zi_ji_chi_fan_ogg.
                /// </summary>
                public static readonly string[] all = { _wo_hui_zi_ji_chi_fan_ogg, _zi_ji_ogg };
            }

            public static class prefab
            {
                /// <summary>
                /// The only write prefab; prefab classes carry no all array.
                /// </summary>
                public const string painting_model_prefab = "z_0x5df1_addition.seg/write/prefab/painting_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Same constant name and file name as write.audio._zi_ji_ogg, yet a read/audio
                /// path; the two are separate files.
                /// </summary>
                public const string _zi_ji_ogg = "z_0x5df1_addition.seg/read/audio/自己.ogg";
            }

            public static class prefab
            {
                public const string eggtwistingmachine_model_prefab = "z_0x5df1_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }

        }

    }
}
