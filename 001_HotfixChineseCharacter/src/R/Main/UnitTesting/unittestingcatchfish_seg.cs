/*
 * Holds the asset paths of one segment folder as string constants, nested in static classes that
 * follow the folder tree: the scene at the root, then audio split into sound, voice and bgm, then
 * animator and prefab. Each path is the lowercased segment name followed by the subfolder chain
 * and the file name. Each field name is the file name with the dot turned into an underscore.
 * Groups with several files also carry an all array for code that handles the whole group at once.
 */
namespace Hotfix.ChineseCharacter.R.Main.UnitTesting
{
    /// <summary>
    /// 本类为翻译 源表名: UnitTestingCatchFish.seg
    /// </summary>    
    public static class unittestingcatchfish_seg
    {
        /// <summary>
        /// The scene lies directly in the segment folder, so its path has no subfolder. Being
        /// const, its text is compiled into every caller, so changing it means rebuilding that
        /// code.
        /// </summary>
        public const string unittestingcatchfish_unity = "unittestingcatchfish.seg/unittestingcatchfish.unity";

        public static class audio
        {
            public static class sound
            {
                public const string sfxcgcs098_ogg = "unittestingcatchfish.seg/audio/sound/sfxcgcs098.ogg";
                public const string sfxcgcs099_ogg = "unittestingcatchfish.seg/audio/sound/sfxcgcs099.ogg";
                public const string sfxcgcs100_ogg = "unittestingcatchfish.seg/audio/sound/sfxcgcs100.ogg";
                public const string sfxcgcs101_ogg = "unittestingcatchfish.seg/audio/sound/sfxcgcs101.ogg";
                /// <summary>
                /// A suffix after the number carries over into the name: sfxcgcs101_1.ogg becomes
                /// sfxcgcs101_1_ogg, a file separate from sfxcgcs101_ogg.
                /// </summary>
                public const string sfxcgcs101_1_ogg = "unittestingcatchfish.seg/audio/sound/sfxcgcs101_1.ogg";
                public const string sfxcgcs101_2_ogg = "unittestingcatchfish.seg/audio/sound/sfxcgcs101_2.ogg";
                public const string sfxcgcs103_ogg = "unittestingcatchfish.seg/audio/sound/sfxcgcs103.ogg";
                public const string sfxcgcs104_ogg = "unittestingcatchfish.seg/audio/sound/sfxcgcs104.ogg";
                public const string sfxcgcs105_ogg = "unittestingcatchfish.seg/audio/sound/sfxcgcs105.ogg";
                public const string sfxcgcs106_ogg = "unittestingcatchfish.seg/audio/sound/sfxcgcs106.ogg";
                public const string sfxcgcs107_ogg = "unittestingcatchfish.seg/audio/sound/sfxcgcs107.ogg";
                /// <summary>
                /// Lists all 11 sound constants in declaration order, so all[0] is sfxcgcs098_ogg
                /// and all[10] is sfxcgcs107_ogg. A sound declared above but not appended here can
                /// still be used by name, but loops over all will skip it.
                /// </summary>
                public static readonly string[] all = new string[] {sfxcgcs098_ogg,sfxcgcs099_ogg,sfxcgcs100_ogg,sfxcgcs101_ogg,sfxcgcs101_1_ogg,sfxcgcs101_2_ogg,sfxcgcs103_ogg,sfxcgcs104_ogg,sfxcgcs105_ogg,sfxcgcs106_ogg,sfxcgcs107_ogg};
            }

            public static class voice
            {
                public const string vcs05001_ogg = "unittestingcatchfish.seg/audio/voice/vcs05001.ogg";
                public const string vcs05002_ogg = "unittestingcatchfish.seg/audio/voice/vcs05002.ogg";
                public const string vcs05003_ogg = "unittestingcatchfish.seg/audio/voice/vcs05003.ogg";
                public const string vcs05004_ogg = "unittestingcatchfish.seg/audio/voice/vcs05004.ogg";
                public const string vcs05005_ogg = "unittestingcatchfish.seg/audio/voice/vcs05005.ogg";
                public const string vcs05006_ogg = "unittestingcatchfish.seg/audio/voice/vcs05006.ogg";
                public static readonly string[] all = new string[] {vcs05001_ogg,vcs05002_ogg,vcs05003_ogg,vcs05004_ogg,vcs05005_ogg,vcs05006_ogg};
            }

            public static class bgm
            {
                /// <summary>
                /// The only file in this group, so bgm has no all array.
                /// </summary>
                public const string bgmcgcs098_ogg = "unittestingcatchfish.seg/audio/bgm/bgmcgcs098.ogg";
            }
        }

        public static class animator
        {
            public const string xiaodida_controller = "unittestingcatchfish.seg/animator/xiaodida.controller";
        }

        public static class prefab
        {
            public const string ui_wnd_unitcatchfish_prefab = "unittestingcatchfish.seg/prefab/ui_wnd_unitcatchfish.prefab";
        }
    }
}
