/*
 * Maps the z_0x6708_addition.seg asset paths into nested classes for normal/ui, write/audio,
 * write/prefab, read/audio and read/prefab. Folders with two files also expose an `all` array of
 * the same literals in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x6708_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _yue_liang_png = "z_0x6708_addition.seg/normal/ui/月亮.png";

                public const string _yue_bing_png = "z_0x6708_addition.seg/normal/ui/月饼.png";
                public static readonly string[] all = new string[]{"z_0x6708_addition.seg/normal/ui/月亮.png", "z_0x6708_addition.seg/normal/ui/月饼.png"};
            }
        }

        public static class write
        {
            public static class audio
            {
                public const string _wan_wan_de_yue_liang_xiang_xiang_qiao_ogg = "z_0x6708_addition.seg/write/audio/弯弯的月亮像香蕉.ogg";

                public const string _yue_liang_ogg = "z_0x6708_addition.seg/write/audio/月亮.ogg";
                /// <summary>
                /// The sentence clip is listed first: index 0 is
                /// _wan_wan_de_yue_liang_xiang_xiang_qiao_ogg and index 1 is _yue_liang_ogg,
                /// matching the declaration order above rather than a fixed word-then-sentence
                /// order.
                /// </summary>
                public static readonly string[] all = new string[]{"z_0x6708_addition.seg/write/audio/弯弯的月亮像香蕉.ogg", "z_0x6708_addition.seg/write/audio/月亮.ogg"};
            }

            public static class prefab
            {
                public const string painting_model_prefab = "z_0x6708_addition.seg/write/prefab/painting_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                public const string _yue_bing_ogg = "z_0x6708_addition.seg/read/audio/月饼.ogg";
            }

            public static class prefab
            {
                public const string fishing_model_prefab = "z_0x6708_addition.seg/read/prefab/fishing_model.prefab";
            }
        }
    }
}
