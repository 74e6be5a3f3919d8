/*
 * Maps names to fixed relative asset paths for one interaction step, with nested static classes
 * for prefabs, textures and audio whose names match the folder part of each path. Every path here
 * begins with "z_0x82b1.seg/", so a texture called bookpage.png in this step is a different path
 * from the same-named file of any other step. Each group pairs const strings, which are inlined
 * into callers at compile time, with an all array holding the same literals typed out again. The
 * two are not linked, so any change to a path has to be made in both the constant and its all
 * entry, and callers must be rebuilt to see a new const value.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x82b1
{

public static class z_0x82b1_seg
{
    /// <summary>
    /// Four prefab paths: the step's own prefab, two option item prefabs and one window prefab;
    /// every one has an entry in all.
    /// </summary>
    public static class prefab
    {
        public const string interaction_0x82b1_prefab = "z_0x82b1.seg/prefab/interaction_0x82b1.prefab";

        public const string optionitemobjbase_pattern82b1_prefab = "z_0x82b1.seg/prefab/optionitemobjbase_pattern82b1.prefab";

        public const string optionitemobjbase_vase82b1_prefab = "z_0x82b1.seg/prefab/optionitemobjbase_vase82b1.prefab";

        public const string ui_wnd_flowerarrows_prefab = "z_0x82b1.seg/prefab/ui_wnd_flowerarrows.prefab";

        /// <summary>
        /// Four entries in the same order as the constants; readonly fixes only the reference, so
        /// writing into an element changes the list for every other reader.
        /// </summary>
        public static readonly string[] all = new string[] {
            "z_0x82b1.seg/prefab/interaction_0x82b1.prefab",
            "z_0x82b1.seg/prefab/optionitemobjbase_pattern82b1.prefab",
            "z_0x82b1.seg/prefab/optionitemobjbase_vase82b1.prefab",
            "z_0x82b1.seg/prefab/ui_wnd_flowerarrows.prefab",
        };
    }
    /// <summary>
    /// Nine texture paths: bookpage.png, then four .jpg files and four .png files whose names
    /// differ only in a two-digit suffix from 01 to 04.
    /// </summary>
    public static class texture
    {
        public const string bookpage_png = "z_0x82b1.seg/texture/bookpage.png";

        public const string _xin_han_zi__xin_zi_jiao_xue__di16_ke_dao_ju__hua_ping01_jpg = "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花瓶01.jpg";

        public const string _xin_han_zi__xin_zi_jiao_xue__di16_ke_dao_ju__hua_ping02_jpg = "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花瓶02.jpg";

        public const string _xin_han_zi__xin_zi_jiao_xue__di16_ke_dao_ju__hua_ping03_jpg = "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花瓶03.jpg";

        public const string _xin_han_zi__xin_zi_jiao_xue__di16_ke_dao_ju__hua_ping04_jpg = "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花瓶04.jpg";

        public const string _xin_han_zi__xin_zi_jiao_xue__di16_ke_dao_ju__hua_wen01_png = "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花纹01.png";

        public const string _xin_han_zi__xin_zi_jiao_xue__di16_ke_dao_ju__hua_wen02_png = "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花纹02.png";

        public const string _xin_han_zi__xin_zi_jiao_xue__di16_ke_dao_ju__hua_wen03_png = "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花纹03.png";

        public const string _xin_han_zi__xin_zi_jiao_xue__di16_ke_dao_ju__hua_wen04_png = "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花纹04.png";

        /// <summary>
        /// Order follows the constants, so for suffix n the .jpg file is at index n and the .png
        /// file at index n + 4: suffix 03 gives all[3] for the .jpg and all[7] for the .png.
        /// </summary>
        public static readonly string[] all = new string[] {
            "z_0x82b1.seg/texture/bookpage.png",
            "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花瓶01.jpg",
            "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花瓶02.jpg",
            "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花瓶03.jpg",
            "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花瓶04.jpg",
            "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花纹01.png",
            "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花纹02.png",
            "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花纹03.png",
            "z_0x82b1.seg/texture/新汉字-新字教学-第16课道具-花纹04.png",
        };
    }
    public static class audio
    {
        /// <summary>
        /// Five sound paths numbered 07301 to 07305 with no gap; all[i] ends in 0730(i + 1).
        /// </summary>
        public static class sound
        {
            public const string sfxcgxzhua07301_ogg = "z_0x82b1.seg/audio/sound/sfxcgxzhua07301.ogg";

            public const string sfxcgxzhua07302_ogg = "z_0x82b1.seg/audio/sound/sfxcgxzhua07302.ogg";

            public const string sfxcgxzhua07303_ogg = "z_0x82b1.seg/audio/sound/sfxcgxzhua07303.ogg";

            public const string sfxcgxzhua07304_ogg = "z_0x82b1.seg/audio/sound/sfxcgxzhua07304.ogg";

            public const string sfxcgxzhua07305_ogg = "z_0x82b1.seg/audio/sound/sfxcgxzhua07305.ogg";

            public static readonly string[] all = new string[] {
                "z_0x82b1.seg/audio/sound/sfxcgxzhua07301.ogg",
                "z_0x82b1.seg/audio/sound/sfxcgxzhua07302.ogg",
                "z_0x82b1.seg/audio/sound/sfxcgxzhua07303.ogg",
                "z_0x82b1.seg/audio/sound/sfxcgxzhua07304.ogg",
                "z_0x82b1.seg/audio/sound/sfxcgxzhua07305.ogg",
            };
        }

        /// <summary>
        /// Six voice paths numbered 001 to 006; all below keeps that order, so all[5] is
        /// vxzhua006.ogg.
        /// </summary>
        public static class voice
        {
            public const string vxzhua001_ogg = "z_0x82b1.seg/audio/voice/vxzhua001.ogg";

            public const string vxzhua002_ogg = "z_0x82b1.seg/audio/voice/vxzhua002.ogg";

            public const string vxzhua003_ogg = "z_0x82b1.seg/audio/voice/vxzhua003.ogg";

            public const string vxzhua004_ogg = "z_0x82b1.seg/audio/voice/vxzhua004.ogg";

            public const string vxzhua005_ogg = "z_0x82b1.seg/audio/voice/vxzhua005.ogg";

            public const string vxzhua006_ogg = "z_0x82b1.seg/audio/voice/vxzhua006.ogg";

            public static readonly string[] all = new string[] {
                "z_0x82b1.seg/audio/voice/vxzhua001.ogg",
                "z_0x82b1.seg/audio/voice/vxzhua002.ogg",
                "z_0x82b1.seg/audio/voice/vxzhua003.ogg",
                "z_0x82b1.seg/audio/voice/vxzhua004.ogg",
                "z_0x82b1.seg/audio/voice/vxzhua005.ogg",
                "z_0x82b1.seg/audio/voice/vxzhua006.ogg",
            };
        }
    }
}
}
