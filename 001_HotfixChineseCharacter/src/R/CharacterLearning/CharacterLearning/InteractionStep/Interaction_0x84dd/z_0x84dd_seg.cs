/*
 * Lists fixed relative asset paths for one interaction step as constants in nested static classes
 * for textures, audio and the step's prefab, each path starting with "z_0x84dd.seg/" and its group
 * folder. The const members are inlined wherever they are used, so an edited path reaches callers
 * only when they are recompiled. The texture, sound and voice groups also carry an all array that
 * repeats their literals in declaration order; the prefab group has one path and no such array.
 * Because the arrays do not refer to the constants, each path lives in two places and both must
 * change together.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x84dd
{

public static class z_0x84dd_seg
{
    /// <summary>
    /// Four texture paths: bookpage.png and three .png files; all lists them in this same order.
    /// </summary>
    public static class texture
    {
        public const string bookpage_png = "z_0x84dd.seg/texture/bookpage.png";

        public const string _han_zi_la_tu_biao_png = "z_0x84dd.seg/texture/汉字蓝图标.png";

        public const string _han_zi_la_jin_du_tiao__tu_biao_di_png = "z_0x84dd.seg/texture/汉字蓝进度条-图标底.png";

        public const string _han_zi_la_jin_du_tiao_png = "z_0x84dd.seg/texture/汉字蓝进度条.png";

        public static readonly string[] all = new string[] {
            "z_0x84dd.seg/texture/bookpage.png",
            "z_0x84dd.seg/texture/汉字蓝图标.png",
            "z_0x84dd.seg/texture/汉字蓝进度条-图标底.png",
            "z_0x84dd.seg/texture/汉字蓝进度条.png",
        };
    }
    public static class audio
    {
        /// <summary>
        /// Eleven sound paths from two file-name stems: three from the first, numbered 16501, 16505
        /// and 16506, then eight from the second, numbered 16601 to 16608, so no name can be built
        /// from a running index.
        /// </summary>
        public static class sound
        {
            public const string sfxcgxzhuang16501_ogg = "z_0x84dd.seg/audio/sound/sfxcgxzhuang16501.ogg";

            public const string sfxcgxzhuang16505_ogg = "z_0x84dd.seg/audio/sound/sfxcgxzhuang16505.ogg";

            public const string sfxcgxzhuang16506_ogg = "z_0x84dd.seg/audio/sound/sfxcgxzhuang16506.ogg";

            public const string sfxcgxzlan16601_ogg = "z_0x84dd.seg/audio/sound/sfxcgxzlan16601.ogg";

            public const string sfxcgxzlan16602_ogg = "z_0x84dd.seg/audio/sound/sfxcgxzlan16602.ogg";

            public const string sfxcgxzlan16603_ogg = "z_0x84dd.seg/audio/sound/sfxcgxzlan16603.ogg";

            public const string sfxcgxzlan16604_ogg = "z_0x84dd.seg/audio/sound/sfxcgxzlan16604.ogg";

            public const string sfxcgxzlan16605_ogg = "z_0x84dd.seg/audio/sound/sfxcgxzlan16605.ogg";

            public const string sfxcgxzlan16606_ogg = "z_0x84dd.seg/audio/sound/sfxcgxzlan16606.ogg";

            public const string sfxcgxzlan16607_ogg = "z_0x84dd.seg/audio/sound/sfxcgxzlan16607.ogg";

            public const string sfxcgxzlan16608_ogg = "z_0x84dd.seg/audio/sound/sfxcgxzlan16608.ogg";

            /// <summary>
            /// Eleven entries in declaration order; the second stem starts at index 3, so all[3] is
            /// sfxcgxzlan16601.ogg and all[10] is sfxcgxzlan16608.ogg.
            /// </summary>
            public static readonly string[] all = new string[] {
                "z_0x84dd.seg/audio/sound/sfxcgxzhuang16501.ogg",
                "z_0x84dd.seg/audio/sound/sfxcgxzhuang16505.ogg",
                "z_0x84dd.seg/audio/sound/sfxcgxzhuang16506.ogg",
                "z_0x84dd.seg/audio/sound/sfxcgxzlan16601.ogg",
                "z_0x84dd.seg/audio/sound/sfxcgxzlan16602.ogg",
                "z_0x84dd.seg/audio/sound/sfxcgxzlan16603.ogg",
                "z_0x84dd.seg/audio/sound/sfxcgxzlan16604.ogg",
                "z_0x84dd.seg/audio/sound/sfxcgxzlan16605.ogg",
                "z_0x84dd.seg/audio/sound/sfxcgxzlan16606.ogg",
                "z_0x84dd.seg/audio/sound/sfxcgxzlan16607.ogg",
                "z_0x84dd.seg/audio/sound/sfxcgxzlan16608.ogg",
            };
        }

        /// <summary>
        /// Five voice paths numbered 001 to 005; in all, the file numbered n sits at index n - 1.
        /// </summary>
        public static class voice
        {
            public const string vxzlan001_ogg = "z_0x84dd.seg/audio/voice/vxzlan001.ogg";

            public const string vxzlan002_ogg = "z_0x84dd.seg/audio/voice/vxzlan002.ogg";

            public const string vxzlan003_ogg = "z_0x84dd.seg/audio/voice/vxzlan003.ogg";

            public const string vxzlan004_ogg = "z_0x84dd.seg/audio/voice/vxzlan004.ogg";

            public const string vxzlan005_ogg = "z_0x84dd.seg/audio/voice/vxzlan005.ogg";

            public static readonly string[] all = new string[] {
                "z_0x84dd.seg/audio/voice/vxzlan001.ogg",
                "z_0x84dd.seg/audio/voice/vxzlan002.ogg",
                "z_0x84dd.seg/audio/voice/vxzlan003.ogg",
                "z_0x84dd.seg/audio/voice/vxzlan004.ogg",
                "z_0x84dd.seg/audio/voice/vxzlan005.ogg",
            };
        }
    }
    /// <summary>
    /// A single prefab path with no all array, so code that collects paths only from all arrays
    /// does not see this prefab.
    /// </summary>
    public static class prefab
    {
        public const string interaction_0x84dd_prefab = "z_0x84dd.seg/prefab/interaction_0x84dd.prefab";
    }
}
}
