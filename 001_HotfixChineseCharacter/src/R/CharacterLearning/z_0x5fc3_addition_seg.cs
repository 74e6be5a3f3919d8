/*
 * Lists the z_0x5fc3_addition.seg asset paths under normal, write and read groups, each path
 * spelled out by the nested classes that hold it.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5fc3_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _kai_xin_png = "z_0x5fc3_addition.seg/normal/ui/开心.png";
                public const string _yong_xin_png = "z_0x5fc3_addition.seg/normal/ui/用心.png";
                public static readonly string[] all = { _kai_xin_png, _yong_xin_png };
            }

        }

        public static class write
        {
            public static class audio
            {
                public const string _ai_xin_ogg = "z_0x5fc3_addition.seg/write/audio/爱心.ogg";
                /// <summary>
                /// The double underscore in the identifier marks the comma in the file name, which
                /// the string keeps.
                /// </summary>
                public const string _kan__yi_ge_da_ai_xin_ogg = "z_0x5fc3_addition.seg/write/audio/看，一个大爱心.ogg";
                /// <summary>
                /// Short clip at index 0, sentence at index 1.
                /// </summary>
                public static readonly string[] all = { _ai_xin_ogg, _kan__yi_ge_da_ai_xin_ogg };
            }

            public static class prefab
            {
                public const string embroider_model_prefab = "z_0x5fc3_addition.seg/write/prefab/embroider_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                public const string _guan_xin_ogg = "z_0x5fc3_addition.seg/read/audio/关心.ogg";
            }

            public static class prefab
            {
                /// <summary>
                /// Same prefab file name as under other roots, yet a distinct path because of the
                /// root segment.
                /// </summary>
                public const string camera_model_prefab = "z_0x5fc3_addition.seg/read/prefab/camera_model.prefab";
            }

        }

    }
}
