/*
 * Keeps the z_0x5f13_addition.seg asset paths as compile-time strings, with each nested class
 * naming one folder of the path.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5f13_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _gong_jian_png = "z_0x5f13_addition.seg/normal/ui/弓箭.png";
                public const string _dan_gong_png = "z_0x5f13_addition.seg/normal/ui/弹弓.png";
                public static readonly string[] all = { _gong_jian_png, _dan_gong_png };
            }

        }

        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// The comma in the file name turns into a double underscore in the identifier; the
                /// path string itself keeps the full-width comma.
                /// </summary>
                public const string _wo_yong_li_la_gong__she_chu_le_jian_ogg = "z_0x5f13_addition.seg/write/audio/我用力拉弓，射出了箭.ogg";
                public const string _la_gong_ogg = "z_0x5f13_addition.seg/write/audio/拉弓.ogg";
                /// <summary>
                /// Index 0 holds the sentence, index 1 the short clip.
                /// </summary>
                public static readonly string[] all = { _wo_yong_li_la_gong__she_chu_le_jian_ogg, _la_gong_ogg };
            }

            public static class prefab
            {
                public const string assemblytoy_modify_model_prefab = "z_0x5f13_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Read clip with no all array, since the class holds only this one constant.
                /// </summary>
                public const string _dan_gong_ogg = "z_0x5f13_addition.seg/read/audio/弹弓.ogg";
            }

            public static class prefab
            {
                public const string cottoncandymachine_model_prefab = "z_0x5f13_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }

        }

    }
}
