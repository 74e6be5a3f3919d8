/*
 * Maps the paths of one scene file and its audio, prefab and asset files to compile-time string
 * constants, grouped in nested static classes that mirror the folder layout under the
 * characterusingmanager.seg root. Each constant's name is the file name with its dot turned into
 * an underscore, so bgmcjyy001.ogg becomes bgmcjyy001_ogg. Its value is the full path from that
 * root, with forward slashes and the extension kept. Most leaf classes also expose an all array
 * that repeats each path of that class as a separate literal, in the same order as the constants.
 * There are no methods and no mutable state, so there is no call order to keep.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.CharacterLearningManager
{
    /// <summary>
    /// Every path string in this tree begins with characterusingmanager.seg/, so moving or renaming
    /// that folder means rewriting each literal here, including the ones inside the all arrays.
    /// </summary>
    public static class characterusingmanager_seg
    {
        /// <summary>
        /// Path of the .unity scene file at the root of the folder; no all array lists it, so it is
        /// reached only through this constant.
        /// </summary>
        public const string characterusingmanager_unity = "characterusingmanager.seg/characterusingmanager.unity";
        /// <summary>
        /// The background track sits directly in this class, while effects and voice lines sit in
        /// the sound and voice subclasses.
        /// </summary>
        public static class audio
        {
            /// <summary>
            /// Not listed in any all array, unlike the sound and voice files beside it.
            /// </summary>
            public const string bgmcjyy001_ogg = "characterusingmanager.seg/audio/bgmcjyy001.ogg";
            /// <summary>
            /// Fourteen numbered sfxcgcjyy effects plus one sfxcggg effect, 15 paths in all.
            /// </summary>
            public static class sound
            {
                public const string sfxcgcjyy001_ogg = "characterusingmanager.seg/audio/sound/sfxcgcjyy001.ogg";
                public const string sfxcgcjyy002_ogg = "characterusingmanager.seg/audio/sound/sfxcgcjyy002.ogg";
                public const string sfxcgcjyy003_ogg = "characterusingmanager.seg/audio/sound/sfxcgcjyy003.ogg";
                public const string sfxcgcjyy004_ogg = "characterusingmanager.seg/audio/sound/sfxcgcjyy004.ogg";
                public const string sfxcgcjyy005_ogg = "characterusingmanager.seg/audio/sound/sfxcgcjyy005.ogg";
                public const string sfxcgcjyy006_ogg = "characterusingmanager.seg/audio/sound/sfxcgcjyy006.ogg";
                public const string sfxcgcjyy007_ogg = "characterusingmanager.seg/audio/sound/sfxcgcjyy007.ogg";
                public const string sfxcgcjyy008_ogg = "characterusingmanager.seg/audio/sound/sfxcgcjyy008.ogg";
                public const string sfxcgcjyy009_ogg = "characterusingmanager.seg/audio/sound/sfxcgcjyy009.ogg";
                public const string sfxcgcjyy010_ogg = "characterusingmanager.seg/audio/sound/sfxcgcjyy010.ogg";
                public const string sfxcgcjyy011_ogg = "characterusingmanager.seg/audio/sound/sfxcgcjyy011.ogg";
                public const string sfxcgcjyy012_ogg = "characterusingmanager.seg/audio/sound/sfxcgcjyy012.ogg";
                public const string sfxcgcjyy013_ogg = "characterusingmanager.seg/audio/sound/sfxcgcjyy013.ogg";
                public const string sfxcgcjyy014_ogg = "characterusingmanager.seg/audio/sound/sfxcgcjyy014.ogg";
                /// <summary>
                /// The one effect outside the numbered sfxcgcjyy run; it is still the last entry of
                /// the all array below.
                /// </summary>
                public const string sfxcggg01056_ogg = "characterusingmanager.seg/audio/sound/sfxcggg01056.ogg";
                /// <summary>
                /// Lists the same 15 paths as the constants above, in the same order, but as fresh
                /// literals rather than references to them, so adding, renaming or removing a sound
                /// means editing both places. Because the constants are const, code in other
                /// assemblies keeps the values it was compiled with until it is rebuilt, while this
                /// static readonly array is read at run time.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "characterusingmanager.seg/audio/sound/sfxcgcjyy001.ogg",
                    "characterusingmanager.seg/audio/sound/sfxcgcjyy002.ogg",
                    "characterusingmanager.seg/audio/sound/sfxcgcjyy003.ogg",
                    "characterusingmanager.seg/audio/sound/sfxcgcjyy004.ogg",
                    "characterusingmanager.seg/audio/sound/sfxcgcjyy005.ogg",
                    "characterusingmanager.seg/audio/sound/sfxcgcjyy006.ogg",
                    "characterusingmanager.seg/audio/sound/sfxcgcjyy007.ogg",
                    "characterusingmanager.seg/audio/sound/sfxcgcjyy008.ogg",
                    "characterusingmanager.seg/audio/sound/sfxcgcjyy009.ogg",
                    "characterusingmanager.seg/audio/sound/sfxcgcjyy010.ogg",
                    "characterusingmanager.seg/audio/sound/sfxcgcjyy011.ogg",
                    "characterusingmanager.seg/audio/sound/sfxcgcjyy012.ogg",
                    "characterusingmanager.seg/audio/sound/sfxcgcjyy013.ogg",
                    "characterusingmanager.seg/audio/sound/sfxcgcjyy014.ogg",
                    "characterusingmanager.seg/audio/sound/sfxcggg01056.ogg",
                };
            }

            /// <summary>
            /// Eight voice lines, vxzty2001 to vxzty2008.
            /// </summary>
            public static class voice
            {
                public const string vxzty2001_ogg = "characterusingmanager.seg/audio/voice/vxzty2001.ogg";
                public const string vxzty2002_ogg = "characterusingmanager.seg/audio/voice/vxzty2002.ogg";
                public const string vxzty2003_ogg = "characterusingmanager.seg/audio/voice/vxzty2003.ogg";
                public const string vxzty2004_ogg = "characterusingmanager.seg/audio/voice/vxzty2004.ogg";
                public const string vxzty2005_ogg = "characterusingmanager.seg/audio/voice/vxzty2005.ogg";
                public const string vxzty2006_ogg = "characterusingmanager.seg/audio/voice/vxzty2006.ogg";
                public const string vxzty2007_ogg = "characterusingmanager.seg/audio/voice/vxzty2007.ogg";
                public const string vxzty2008_ogg = "characterusingmanager.seg/audio/voice/vxzty2008.ogg";
                /// <summary>
                /// The same eight paths as the constants, in the same order, written out again as
                /// literals.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "characterusingmanager.seg/audio/voice/vxzty2001.ogg",
                    "characterusingmanager.seg/audio/voice/vxzty2002.ogg",
                    "characterusingmanager.seg/audio/voice/vxzty2003.ogg",
                    "characterusingmanager.seg/audio/voice/vxzty2004.ogg",
                    "characterusingmanager.seg/audio/voice/vxzty2005.ogg",
                    "characterusingmanager.seg/audio/voice/vxzty2006.ogg",
                    "characterusingmanager.seg/audio/voice/vxzty2007.ogg",
                    "characterusingmanager.seg/audio/voice/vxzty2008.ogg",
                };
            }

        }

        /// <summary>
        /// In boss, maze, prop and ui, each item has a .asset path and a .prefab path with the same
        /// base name, listed side by side.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Two items, littlebear and swallower, each as an .asset and .prefab pair.
            /// </summary>
            public static class boss
            {
                public const string littlebear_asset = "characterusingmanager.seg/prefab/boss/littlebear.asset";
                public const string littlebear_prefab = "characterusingmanager.seg/prefab/boss/littlebear.prefab";
                public const string swallower_asset = "characterusingmanager.seg/prefab/boss/swallower.asset";
                public const string swallower_prefab = "characterusingmanager.seg/prefab/boss/swallower.prefab";
                /// <summary>
                /// Four entries: both pairs, with the asset before the prefab in each.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "characterusingmanager.seg/prefab/boss/littlebear.asset",
                    "characterusingmanager.seg/prefab/boss/littlebear.prefab",
                    "characterusingmanager.seg/prefab/boss/swallower.asset",
                    "characterusingmanager.seg/prefab/boss/swallower.prefab",
                };
            }

            /// <summary>
            /// Two maps, map_1 and map_2, each with an .asset and a .prefab file.
            /// </summary>
            public static class maze
            {
                public const string map_1_asset = "characterusingmanager.seg/prefab/maze/map_1.asset";
                public const string map_1_prefab = "characterusingmanager.seg/prefab/maze/map_1.prefab";
                public const string map_2_asset = "characterusingmanager.seg/prefab/maze/map_2.asset";
                public const string map_2_prefab = "characterusingmanager.seg/prefab/maze/map_2.prefab";
                /// <summary>
                /// Four entries in constant order: the map_1 asset and prefab at indexes 0 and 1,
                /// and map_2 at 2 and 3.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "characterusingmanager.seg/prefab/maze/map_1.asset",
                    "characterusingmanager.seg/prefab/maze/map_1.prefab",
                    "characterusingmanager.seg/prefab/maze/map_2.asset",
                    "characterusingmanager.seg/prefab/maze/map_2.prefab",
                };
            }

            /// <summary>
            /// Props charactercard and thinkbox, again as .asset and .prefab pairs.
            /// </summary>
            public static class prop
            {
                public const string charactercard_asset = "characterusingmanager.seg/prefab/prop/charactercard.asset";
                public const string charactercard_prefab = "characterusingmanager.seg/prefab/prop/charactercard.prefab";
                public const string thinkbox_asset = "characterusingmanager.seg/prefab/prop/thinkbox.asset";
                public const string thinkbox_prefab = "characterusingmanager.seg/prefab/prop/thinkbox.prefab";
                /// <summary>
                /// Four entries, the charactercard pair first, then thinkbox.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "characterusingmanager.seg/prefab/prop/charactercard.asset",
                    "characterusingmanager.seg/prefab/prop/charactercard.prefab",
                    "characterusingmanager.seg/prefab/prop/thinkbox.asset",
                    "characterusingmanager.seg/prefab/prop/thinkbox.prefab",
                };
            }

            /// <summary>
            /// A single progress window, stored as an .asset and .prefab pair.
            /// </summary>
            public static class ui
            {
                public const string ui_wnd_characterusingprogress_asset = "characterusingmanager.seg/prefab/ui/ui_wnd_characterusingprogress.asset";
                public const string ui_wnd_characterusingprogress_prefab = "characterusingmanager.seg/prefab/ui/ui_wnd_characterusingprogress.prefab";
                /// <summary>
                /// Two entries, the asset first.
                /// </summary>
                static readonly public string[] all = new string[] {
                    "characterusingmanager.seg/prefab/ui/ui_wnd_characterusingprogress.asset",
                    "characterusingmanager.seg/prefab/ui/ui_wnd_characterusingprogress.prefab",
                };
            }

            /// <summary>
            /// Holds only a prefab path, with no .asset partner and no all array, so its one path
            /// is reached only through this constant.
            /// </summary>
            public static class guide
            {
                public const string patharrowguide_prefab = "characterusingmanager.seg/prefab/guide/patharrowguide.prefab";
            }

        }
    }
}
