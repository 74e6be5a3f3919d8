/*
 * Records the asset paths of one character segment as constants nested to match their folders.
 * Alongside the normal, write and read groups, this segment has a bumpercar group holding a single
 * audio clip. Classes with more than one constant in the ui and write audio groups also expose an
 * all array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x7531_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _you_yu_png = "z_0x7531_addition.seg/normal/ui/由于.png";
                public const string _zi_you_png = "z_0x7531_addition.seg/normal/ui/自由.png";
                public static readonly string[] all = new string[] { _you_yu_png, _zi_you_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _xiao_yu_zai_shui_li_zi_you_di_you_ogg = "z_0x7531_addition.seg/write/audio/小鱼在水里自由地游.ogg";
                public const string _zi_you_ogg = "z_0x7531_addition.seg/write/audio/自由.ogg";
                public static readonly string[] all = new string[] { _xiao_yu_zai_shui_li_zi_you_di_you_ogg, _zi_you_ogg };
            }
            public static class prefab
            {
                public const string painting_model_prefab = "z_0x7531_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static class bumpercar
        {
            public static class audio
            {
                /// <summary>
                /// Is the only bumpercar asset in this segment, so its class has no all array. The
                /// path follows the same segment-root-relative layout as the other groups.
                /// </summary>
                public const string _yu_ogg = "z_0x7531_addition.seg/bumpercar/audio/于.ogg";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Has the same file name as write.audio._zi_you_ogg but lies under read/audio, so
                /// it refers to a separate file.
                /// </summary>
                public const string _zi_you_ogg = "z_0x7531_addition.seg/read/audio/自由.ogg";
            }
            public static class prefab
            {
                public const string eggtwistingmachine_model_prefab = "z_0x7531_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
}
